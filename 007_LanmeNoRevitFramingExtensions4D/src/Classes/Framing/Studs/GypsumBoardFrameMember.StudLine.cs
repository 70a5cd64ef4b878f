/*
 * The solid boxes of a gypsum board frame member that a stud line is cut against (StudLineModifier):
 * the blocking member's boxes, the opening member's boxes and the protection boxes. They are worked
 * out for each framing run and not stored with the frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public partial class GypsumBoardFrameMember
    {
        [XmlIgnore]
        public List<OrientedXYZBox> BlockingMember { get; set; } = new List<OrientedXYZBox>();

        [XmlIgnore]
        public List<OrientedXYZBox> OpeningMember { get; set; } = new List<OrientedXYZBox>();

        [XmlIgnore]
        public List<OrientedXYZBox> ProtectionSolidBoxes { get; set; } = new List<OrientedXYZBox>();

        /// <summary>Where the line enters and leaves the opening member's boxes, from its start.</summary>
        public List<XYZ> GetOpeningMemberIntersectionsPoints(Line line)
        {
            return OpeningMember.GetIntersectionSolidLinePoints(line).ToList();
        }

        /// <summary>Whether the opening member crosses the line (it gives at least an entry and an exit).</summary>
        public bool GetOpeningMemberByIntersectionLimitPointsIntersects(Line line)
        {
            return GetOpeningMemberIntersectionsPoints(line).Count > 1;
        }
    }
}
