/*
 * The naming part that gives the CNC part name of the member (its "CNC Part Name" parameter).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    public class CNCPartNameNI : NamingItemByParameter
    {
        public CNCPartNameNI() : base("CNC Part Name")
        {
        }
    }
}
