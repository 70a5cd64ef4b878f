/*
 * Serializable record pairing an outline curve with an opening UID and a point list that starts
 * empty.
 */
using LanmeNo.Revit.Extentions.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class SerializableExtendedOutline
    {
        public SerializableCurve OutLine;

        public string OpeningUid;

        public System.Collections.Generic.List<XYZ> PointsInOutline = new System.Collections.Generic.List<XYZ>();
    }
}
