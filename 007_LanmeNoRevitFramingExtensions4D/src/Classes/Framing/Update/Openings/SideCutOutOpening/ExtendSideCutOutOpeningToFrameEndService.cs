/*
 * Stretches a side-cut opening's profile out to the frame end. For each side that fails
 * validation, the outer top and bottom curves are trimmed or extended to the frame's left or right
 * plane. The side curve is rebuilt between their new ends, and the opening's derived data is
 * refreshed. The left side is handled first, so the right side's check runs after the left
 * refresh.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    public class ExtendSideCutOutOpeningToFrameEndService
    {
        private WallFramingManager _frameManager;

        public ExtendSideCutOutOpeningToFrameEndService(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public void ExtendIfNeeded(FrameOpening fOpening)
        {
            try
            {
                // Only openings that have a profile and count as side-cut, optionally including
                // top and bottom cuts, are touched; all others pass through unchanged.
                if (fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening(SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings))
                {
                    if (!fOpening.OpeningInfo.IsOpeningLeftSideValid(SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings))
                    {
                        // The left frame boundary plane, with normal LeftToRight, placed at the
                        // frame's left origin.
                        var plane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight,
                            TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Left));

                        var l = (fOpening.OpeningInfo.ProfileOfOpening.TopCurves.FirstOrDefault() as Line)
                            .TrimLineToPlane(plane, false);
                        // A null trim result leaves the original curve in place.
                        if (l != null) fOpening.OpeningInfo.ProfileOfOpening.TopCurves[0] = l;

                        l = (fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.FirstOrDefault() as Line)
                            .TrimLineToPlane(plane, false);
                        if (l != null) fOpening.OpeningInfo.ProfileOfOpening.BottomCurves[0] = l;

                        if (fOpening.OpeningInfo.ProfileOfOpening.LeftSideCurves.Any() &&
                            fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.Any() &&
                            fOpening.OpeningInfo.ProfileOfOpening.TopCurves.Any())
                        {
                            // The side curve runs from the start of the first bottom curve to the
                            // start of the first top curve, so it follows the moved ends. It is
                            // rebuilt only when all three lists have entries.
                            fOpening.OpeningInfo.ProfileOfOpening.LeftSideCurves[0] = LineUtils.NewLineBound(fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.FirstOrDefault().GetEndPoint(0), fOpening.OpeningInfo.ProfileOfOpening.TopCurves.FirstOrDefault().GetEndPoint(0));
                        }
                        // Refreshes right after the profile changes so data derived from it
                        // matches the new curves.
                        TriggerRecalculationOfDataWhenOpeningProfileChanges(fOpening);
                    }

                    if (!fOpening.OpeningInfo.IsOpeningRightSideValid(SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings))
                    {
                        // The right boundary plane uses the negated direction at the frame's right
                        // origin, mirroring the left side.
                        var plane = PlaneUtils.NewPlane(_frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(),
                            TotalFrameUtils.GetLeftRightOrigin(_frameManager, FrameSide.Right));

                        // The right side uses the last top and bottom curves and their end points,
                        // not the first curves and start points used on the left.
                        var l = (fOpening.OpeningInfo.ProfileOfOpening.TopCurves.LastOrDefault() as Line)
                            .TrimLineToPlane(plane, false);
                        if (l != null)
                            fOpening.OpeningInfo.ProfileOfOpening.TopCurves[
                                    fOpening.OpeningInfo.ProfileOfOpening.TopCurves.Count - 1] =
                                l;

                        l = (fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.LastOrDefault() as Line)
                            .TrimLineToPlane(plane, false);
                        if (l != null)
                            fOpening.OpeningInfo.ProfileOfOpening.BottomCurves[
                                    fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.Count - 1] =
                                l;

                        if (fOpening.OpeningInfo.ProfileOfOpening.RightSideCurves.Any() &&
                            fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.Any() &&
                            fOpening.OpeningInfo.ProfileOfOpening.TopCurves.Any())
                        {

                            // Joins the end of the last bottom curve to the end of the last top
                            // curve.
                            fOpening.OpeningInfo.ProfileOfOpening.RightSideCurves[0] = LineUtils.NewLineBound(fOpening.OpeningInfo.ProfileOfOpening.BottomCurves[fOpening.OpeningInfo.ProfileOfOpening.BottomCurves.Count - 1].GetEndPoint(1), fOpening.OpeningInfo.ProfileOfOpening.TopCurves[fOpening.OpeningInfo.ProfileOfOpening.TopCurves.Count - 1].GetEndPoint(1));
                        }

                        TriggerRecalculationOfDataWhenOpeningProfileChanges(fOpening);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Recalculates the opening info from the frame host's document, frame and manager after
        /// any profile edit.
        /// </summary>
        private void TriggerRecalculationOfDataWhenOpeningProfileChanges(FrameOpening fOpening)
        {
            OpeningUpdater.RefreshOpeningInfo(fOpening, _frameManager.FrameHost.Document, _frameManager.Frame, _frameManager);
        }
    }
}
