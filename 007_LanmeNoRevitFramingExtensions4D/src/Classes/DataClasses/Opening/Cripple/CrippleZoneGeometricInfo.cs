/*
 * The end points of the zone in which the cripples of one opening side stand, on the line the
 * cripples start from.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple
{
    public class CrippleZoneGeometricInfo
    {
        public XYZ CrippleZoneStartPoint { get; set; }

        public XYZ CrippleZoneEndPoint { get; set; }
    }
}
