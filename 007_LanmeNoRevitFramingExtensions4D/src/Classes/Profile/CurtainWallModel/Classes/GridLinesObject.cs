/*
 * Records, for one curtain grid line, which of its segments exist. The full constructor stores the
 * line, its id and curve, then sorts every segment curve along the curve's direction and flags
 * each one found among the existing segments.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes
{
    public class GridLinesObject
    {
        public CurtainGridLine CurtainGridLine { get; set; }
        public ElementId ElementId { get; set; }
        public Curve Curve { get; set; }

        /// <summary>
        /// Holds one flag per segment, in sorted order, so three segments with the middle one
        /// removed give [true, false, true].
        /// </summary>
        public List<bool> SegmentsVisibility = new List<bool>();

        public GridLinesObject() { }

        public GridLinesObject(CurtainGridLine curtainGridLine, ElementId elementId, Curve curve)
        {
            CurtainGridLine = curtainGridLine;
            ElementId = elementId;
            Curve = curve;

            // Uses CurtainGridLine and Curve, so both must be set first; the parameterless
            // constructor leaves the list empty.
            AnalyseVisibleSegments();
        }

        private void AnalyseVisibleSegments()
        {
            var allCurvesList = CurveArrayUtils.ToList(CurtainGridLine.AllSegmentCurves);

            if (!allCurvesList.IsNullOrEmptyIList())
            {
                var curveComparer = new CurveByDirectionComparer(Curve.GetVectorOfCurve(), false);
                allCurvesList.Sort(curveComparer);

                var existingCurvesList = CurveArrayUtils.ToList(CurtainGridLine.ExistingSegmentCurves);

                foreach (var sC in allCurvesList)
                {
                    // A segment counts as existing if it matches within 0.0001 in either
                    // direction; no existing segments means every flag is false.
                    SegmentsVisibility.Add(!existingCurvesList.IsNullOrEmptyIList() && existingCurvesList.Any(x =>
                    x.AreEqualInAnyDirection(sC, 0.0001)));
                }
            }
        }
    }
}
