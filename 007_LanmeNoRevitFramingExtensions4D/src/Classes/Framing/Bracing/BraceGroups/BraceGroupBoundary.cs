/*
 * The two studs a brace group stands between, by their lines, beams and ids.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups
{
    public class BraceGroupBoundary
    {
        public BraceGroupBoundary()
        {
        }

        public BraceGroupBoundary(LineBeamAndSegmentUID boundary1, LineBeamAndSegmentUID boundary2)
        {
            Boundary1 = boundary1;
            Boundary2 = boundary2;
        }

        public LineBeamAndSegmentUID Boundary1 { get; set; }

        public LineBeamAndSegmentUID Boundary2 { get; set; }

        /// <summary>
        /// Reads both studs again from the document (they may have moved) and keeps Boundary1 the
        /// left one along the frame.
        /// </summary>
        public void Refresh(Document doc, FrameVectors fv)
        {
            Boundary1?.GetSegmentBeamAndRefreshInfo(doc);
            Boundary2?.GetSegmentBeamAndRefreshInfo(doc);
            if (fv?.LeftToRight != null && Boundary1?.SegmentLine != null && Boundary2?.SegmentLine != null &&
                (Boundary2.SegmentLine.GetEndPoint(0) - Boundary1.SegmentLine.GetEndPoint(0)).DotProduct(fv.LeftToRight) < 0)
            {
                (Boundary1, Boundary2) = (Boundary2, Boundary1);
            }
        }
    }
}
