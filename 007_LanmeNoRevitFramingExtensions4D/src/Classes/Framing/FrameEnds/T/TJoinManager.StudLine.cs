/*
 * The T-join gap boxes of the frame as the stud line work last gathered them (StudLinesFactory keeps
 * them here), and whether a point of a stud falls in one of them (StudLineModifier leaves such a stud
 * whole). Not stored with the frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    public partial class TJoinManager
    {
        [XmlIgnore]
        public List<OrientedXYZBox> TJoinGapBoxes { get; set; } = new List<OrientedXYZBox>();

        public bool FrameStudXWithTjoinGapBox(XYZ point)
        {
            return point != null && TJoinGapBoxes != null && TJoinGapBoxes.Any(x => x != null && x.IsPointInSolid(point));
        }
    }
}
