/*
 * The plane a frame member's end is lengthened (or cut) to, with how it came about and settings of
 * its own. The plane is stored by its origin and normal, so that a segment keeps it when the frame
 * is stored.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using SerializableXYZ = LanmeNo.Revit.Extentions.Serialization.XYZ;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class EndLengthen
    {
        public EndLengthen()
        {
        }

        public EndLengthen(Plane plane, EndLengthenType lengthenType)
        {
            Plane = plane;
            LengthenType = lengthenType;
        }

        public EndLengthen(XYZ normal, XYZ origin, EndLengthenType lengthenType)
            : this(Plane.CreateByNormalAndOrigin(normal, origin), lengthenType)
        {
        }

        public EndLengthenType LengthenType { get; set; }

        public SerializableXYZ Origin { get; set; }

        public SerializableXYZ Normal { get; set; }

        public AdditionalSettingsBase Settings { get; set; }

        [XmlIgnore]
        public Plane Plane
        {
            get => Origin == null || Normal == null ? null : Plane.CreateByNormalAndOrigin(Normal.GetXYZ(), Origin.GetXYZ());
            set
            {
                Origin = value == null ? null : new SerializableXYZ(value.Origin);
                Normal = value == null ? null : new SerializableXYZ(value.Normal);
            }
        }

        /// <summary>
        /// The end's own lengthening: a plane facing along direction, lengthen past the point (the
        /// member's end), kept in the given lengthen's place with its settings.
        /// </summary>
        public static EndLengthen CreateOrSetToPoint(EndLengthen endLengthen, XYZ point, XYZ direction, double lengthen)
        {
            var result = endLengthen ?? new EndLengthen();
            result.LengthenType = EndLengthenType.Lengthened;
            result.Plane = Plane.CreateByNormalAndOrigin(direction.Normalize(), point + direction.Normalize() * lengthen);
            return result;
        }
    }
}
