/*
 * The naming part that gives the CNC part number of the member (its "CNC Part Number" parameter).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    public class CNCPartNumberNI : NamingItemByParameter
    {
        public CNCPartNumberNI() : base("CNC Part Number")
        {
        }
    }
}
