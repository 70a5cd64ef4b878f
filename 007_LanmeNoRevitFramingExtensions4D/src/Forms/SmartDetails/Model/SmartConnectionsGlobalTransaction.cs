/*
 * A single static SmartConnectionsTransaction field that any code can read or replace.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public static class SmartConnectionsGlobalTransaction
    {
        public static SmartConnectionsTransaction Transaction;
    }
}
