/*
 * Where a diagonal brace was picked to start or end: the member picked (vertical or horizontal)
 * and the member crossing it closest to the picked point, which together make the corner the
 * brace runs into.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace
{
    public class BracingPickedPointInfo
    {
        public LineBeamAndSegmentUID PickedSegment { get; set; }

        public LineBeamAndSegmentUID ClosestIntersectingSegment { get; set; }

        public BracePickedType PickedSegmentType { get; set; }

        /// <summary>
        /// The vertical and the horizontal member of the corner, read from the document by their ids;
        /// null where one is gone.
        /// </summary>
        public void GetCornerBeams(Document doc, out FamilyInstance vertical, out FamilyInstance horizontal)
        {
            var picked = CollectorUtils.GetElement(doc, PickedSegment?.SegmentBeamUID) as FamilyInstance;
            var closest = CollectorUtils.GetElement(doc, ClosestIntersectingSegment?.SegmentBeamUID) as FamilyInstance;
            if (PickedSegmentType == BracePickedType.Horizontal)
            {
                horizontal = picked;
                vertical = closest;
            }
            else
            {
                vertical = picked;
                horizontal = closest;
            }
        }
    }
}
