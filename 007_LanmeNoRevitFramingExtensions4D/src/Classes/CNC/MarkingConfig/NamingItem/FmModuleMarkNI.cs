/*
 * The naming part that gives the mark of the module the member belongs to (its "FM Module Mark" parameter).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    public class FmModuleMarkNI : NamingItemByParameter
    {
        public FmModuleMarkNI() : base("FM Module Mark")
        {
        }
    }
}
