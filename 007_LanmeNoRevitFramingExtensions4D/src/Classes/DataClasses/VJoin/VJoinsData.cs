/*
 * What the framing of one end of a host needs to know about the V join there: whether this host is
 * the free one, the mitre's normal and plane, the planes of the opposite host's outer faces (the
 * closer and the farther one), and how far the end's members are lengthened along the host (and
 * their solids) to reach the join.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VJoin
{
    public class VJoinsData
    {
        public bool IsFreeEnd { get; set; }

        [XmlIgnore]
        public XYZ MiterNormal { get; set; }

        [XmlIgnore]
        public Plane MiterPlane { get; set; }

        [XmlIgnore]
        public Plane OppositeJoinClosestOuterPlane { get; set; }

        [XmlIgnore]
        public Plane OppositeJoinFartherOuterPlane { get; set; }

        /// <summary>How far the end's members are lengthened to the join, in internal units.</summary>
        public double LengthenV { get; set; }

        /// <summary>How far the end's solids are lengthened to the join, in internal units.</summary>
        public double LengthenSolidV { get; set; }
    }
}
