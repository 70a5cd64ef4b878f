/*
 * Sums the areas of a frame's openings. GetOpeningProfileModels gets the frame manager and
 * computes opening changes between the host's openings and the frame's stored ones. It then walks
 * each single opening of each FrameOpening, sets its top point, refreshes its info, and builds its
 * offset profile curve model. A failure on one opening drops only that opening, and an outer
 * failure returns what was collected so far. Calculate turns each model into continuous curves and
 * adds their polygon areas, so no openings give 0; errors there propagate.
 */
using LanmeNo.Geometry.DataClasses;
using static LanmeNo.Geometry.LocationUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Area
{
    public class FrameOpeningsAreaCalculator : ICalculator
    {
        private readonly FramingHost _frameHost;
        private readonly TotalFrame _frame;

        public FrameOpeningsAreaCalculator(FramingHost frameHost, TotalFrame frame)
        {
            _frameHost = frameHost;
            _frame = frame;
        }

        public double Calculate()
        {
            var openingsArea = 0.0;
            try
            {
                var openingsModels = GetOpeningProfileModels();
                foreach (var item in openingsModels)
                {
                    try
                    {
                        var curves = item.GetAllCurvesInContiniousManerLikeInCurveArray();
                        var itemArea = new PolygonAreaCalculator(curves).Calculate();
                        openingsArea += itemArea;
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            catch
            {
                throw;
            }

            return openingsArea;
        }

        private List<ProfileCurveModel> GetOpeningProfileModels()
        {
            var profileCurves = new List<ProfileCurveModel>();
            try
            {
                var frameManager = WallFramingManager.GetFrameManager(_frameHost, _frame);
                var frameOpenings = frameManager.FrameHostOpenings.ToList();
                OpeningUpdater.GetOpeningChanges(frameOpenings, frameManager.Frame.FrameOpenings, out var openingsToCreate, out var openingsToUpdate, out var openingsToDelete, _frameHost.Document, _frameHost, _frame, frameManager.FrameHostProfile.ProfilePlane);

                foreach (FrameOpening item in _frame.FrameOpenings)
                {
                    foreach (var singleOpening in item.GetSingleFrameOpenings(false))
                    {
                        try
                        {
                            // The top point is set from the frame's bottom-to-top direction before
                            // the refresh and profile build, which both follow it.
                            singleOpening.OpeningInfo.SetTopPoint(_frame.CommonWallFrameInfo.FrameV.BottomToTop);
                            OpeningUpdater.RefreshOpeningInfo(item, _frameHost.Document, _frame, frameManager);

                            // Offsets from GetTopOffset and GetBottomOffset are applied, so the
                            // measured outline is the offset opening, not the raw one.
                            var profileCurveModel = singleOpening.OpeningInfo.GetOffsetedProfileCurveModelOfOpening(singleOpening, _frame.CommonWallFrameInfo.FrameV, true, singleOpening.GetTopOffset(true), singleOpening.GetBottomOffset(true), true, true);
                            profileCurves.Add(profileCurveModel);
                        }
                        catch
                        {
                            //ignored
                        }
                    }
                }
            }
            catch
            {
                //ignored
            }

            return profileCurves;
        }
    }
}
