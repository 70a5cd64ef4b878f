/*
 * One place where a profile is split: the point on the layout line, the split line through the
 * profile at that point (and the plane that carries it), the side it belongs to and what
 * produced it. Points made by the same opening share a SplitGuid.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.SplitExtentions.Enums;

namespace LanmeNo.SplitExtentions.Models
{
    public class LayoutSplitPoint
    {
        public LayoutSplitPoint()
        {
        }

        public LayoutSplitPoint(FrameSide side, XYZ p)
        {
            Side = side;
            P = p;
        }

        public XYZ P { get; set; }

        public Curve L { get; set; }

        public Plane SplitPlane { get; set; }

        public FrameSide Side { get; set; } = FrameSide.Undefined;

        public SplitBy SplitBy { get; set; } = SplitBy.Undefined;

        public string SplitGuid { get; set; }

        /// <summary>The profile curves that meet at the point that produced this split.</summary>
        public List<Curve> SplitPointIntersectingCurves { get; set; } = new List<Curve>();
    }
}
