/*
 * Writes a "Delta_Z" parameter on each vertical member, bottom plate and top plate of the managed
 * wall frame. The value is how far the member's lowest end sits above a shared reference point.
 * That reference is the lowest end point among the verticals that cross a bottom profile curve
 * parallel to the datum plane's left-to-right direction. If the host profile has no such bottom
 * curve, or no vertical crosses one, every member gets a fixed default delta instead. The
 * persisted-point setter uses this class as its fallback.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ
{
    public class DeltaZFromFrameLowestPoint : ISetZDeltas
    {
        private readonly WallFramingManager _framingManager;
        private readonly Document _doc;

        public DeltaZFromFrameLowestPoint(WallFramingManager framingManager, Document doc)
        {
            _framingManager = framingManager;
            _doc = doc;
        }

        public void SetZDeltas()
        {
            try
            {
                // This default is used whenever no reference point is found; with the imperial
                // display unit system a different constant replaces it.
                double defaultZDelta = 2;
                if (_doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
                {
                    defaultZDelta = 1.96850394;
                }
                TotalFrame totalFrame = _framingManager.Frame;
                List<LineBeamAndSegmentUID> verticals = totalFrame.GetVerticalLinesAndBeams(_doc);
                // True when any bottom profile curve runs parallel to LeftToRight in either sense;
                // the top flag below applies the same test to the top curves.
                bool leftBottomRightBottomCurveIntersect = _framingManager.FrameHostProfileCurveModel.BottomCurves
                                                                         .Any(x => VectorUtils.IsVectorsEqualAnySide(x.GetVectorOfCurve(),
                                                                                                                _framingManager.DatumPlane.LeftToRight));
                bool leftTopRightTopCurveIntersect = _framingManager.FrameHostProfileCurveModel.TopCurves
                                                                         .Any(x => VectorUtils.IsVectorsEqualAnySide(x.GetVectorOfCurve(),
                                                                                                                _framingManager.DatumPlane.LeftToRight));
                if (leftBottomRightBottomCurveIntersect || leftTopRightTopCurveIntersect)
                {
                    // Orders points along the frame's bottom-to-top vector, so after sorting the
                    // first point is the lowest in the frame's own upward direction.
                    var comparer = new XYZ_ByDirectionComparer(totalFrame.CommonWallFrameInfo.FrameV.BottomToTop);
                    // Uses the same test as the bottom flag, so this list is empty whenever that
                    // flag is false, even if this block runs because of the top flag.
                    var bottomCurvesConsCurve = _framingManager.FrameHostProfileCurveModel.BottomCurves
                                                             .FindAll(x => VectorUtils.IsVectorsEqualAnySide(x.GetVectorOfCurve(),
                                                                                                    _framingManager.DatumPlane.LeftToRight));
                    var verticalsBottomIntersect = new List<LineBeamAndSegmentUID>();
                    foreach (var vert in verticals)
                    {
                        // The vertical's segment is made unbound before the test, so a stud whose
                        // segment stops short of a bottom curve still counts if its line would
                        // reach it.
                        if (bottomCurvesConsCurve.Any(vertBottom =>
                       vertBottom.IsCurvesIntersectingInAnyWay(CurveUtils.MakeUnbound(vert.SegmentLine))))
                        {
                            verticalsBottomIntersect.Add(vert);
                        }
                    }
                    // The lowest end point of all crossing verticals becomes the reference; with
                    // no crossing verticals this is null.
                    var commonPoint = verticalsBottomIntersect
                                        .SelectMany(x => x.SegmentLine.GetEndPoints())
                                               .OrderBy(x => x, comparer)
                                               .FirstOrDefault();
                    if (commonPoint is not null)
                    {
                        foreach (var vert in verticals)
                        {
                            if (vert.SegmentLine != null)
                            {
                                XYZ vertLeastOfPoint = vert.SegmentLine
                                                    .GetEndPoints()
                                                   .OrderBy(x => x, comparer)
                                                   .FirstOrDefault();
                                if (vertLeastOfPoint != null)
                                {
                                    // Example: if this vertical's lowest end has Z 10.5 and the
                                    // reference has Z 10.0, Delta_Z becomes 0.5; a member below
                                    // the reference gets a negative value.
                                    var deltaZ = vertLeastOfPoint.Z - commonPoint.Z;
                                    SetDeltaZ(vert.SegmentBeam, deltaZ);
                                }
                            }
                        }
                        foreach (FamilyInstance bottomBeam in totalFrame.GetAllBottomPlateBeams(_doc))
                        {
                            var bottomBeamLeastPoint = bottomBeam.GetLocationCurveCurve()
                                                                .GetEndPoints()
                                                              .OrderBy(x => x, comparer)
                                                               .FirstOrDefault();
                            if (bottomBeamLeastPoint != null)
                            {
                                var deltaZ = bottomBeamLeastPoint.Z - commonPoint.Z;
                                SetDeltaZ(bottomBeam, deltaZ);
                            }
                        }
                    }
                    else
                    {
                        // Without a reference, verticals and bottom plates fall back to the
                        // default.
                        verticals.ForEach(x => SetDeltaZ(x.SegmentBeam, defaultZDelta));
                        totalFrame.GetAllBottomPlateBeams(_doc).ForEach(x => SetDeltaZ(x, defaultZDelta));
                    }
                    // Top plates are measured from the same reference, so verticals, bottom plates
                    // and top plates all share one zero level.
                    if (commonPoint is not null)
                    {
                        foreach (FamilyInstance topBeam in totalFrame.GetAllTopPlateBeams(_doc))
                        {
                            var topBeamLeast = topBeam.GetLocationCurveCurve()
                                                                .GetEndPoints()
                                                              .OrderBy(x => x, comparer)
                                                               .FirstOrDefault();
                            if (topBeamLeast != null)
                            {
                                var deltaZ = topBeamLeast.Z - commonPoint.Z;
                                SetDeltaZ(topBeam, deltaZ);
                            }
                        }
                    }
                    else
                    {
                        totalFrame.GetAllTopPlateBeams(_doc).ForEach(x => SetDeltaZ(x, defaultZDelta));
                    }
                }

                // When only the top profile had a horizontal curve, the bottom list above was
                // empty and defaults were already written; this pass writes them again and also
                // covers the case where neither flag was set.
                if (!leftBottomRightBottomCurveIntersect)
                {
                    verticals.ForEach(x => SetDeltaZ(x.SegmentBeam, defaultZDelta));
                    totalFrame.GetAllBottomPlateBeams(_doc).ForEach(x => SetDeltaZ(x, defaultZDelta));
                }
                // Top plates need handling here only when the block above was skipped entirely.
                if (!leftTopRightTopCurveIntersect && !leftBottomRightBottomCurveIntersect)
                {
                    totalFrame.GetAllTopPlateBeams(_doc).ForEach(x => SetDeltaZ(x, defaultZDelta));
                }

            }
            catch
            {
                throw;
            }
        }



        /// <summary>
        /// Writes the value to the element's "Delta_Z" parameter and passes on the utility's
        /// boolean result.
        /// </summary>
        private static bool SetDeltaZ(Element beam, double zDelta)
        {
            return FramingParameterUtils.SetParameterValue(beam,
                                           "Delta_Z",
                                           zDelta);
        }

    }
}
