/*
 * The transaction smart connections are inserted in, kept in SmartConnectionsGlobalTransaction
 * while an insertion runs; nothing reads anything from it.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public partial class SmartConnectionsTransaction
    {
    }
}
