/*
 * The two arrays' noggings where they follow the plates (diagonal placement, or an array attached to
 * the top/bottom plate side): each row runs parallel to a plate segment, top plates for arrays from
 * the top, bottom plates for arrays from the bottom, at the array's distances from it. With placement
 * "only sloped" or "only horizontal" just those plate segments get parallel rows; over the others the
 * rows run horizontally, as far along the frame as the plate goes. Written from its callers (DiagonalNoggingUpdater).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging
{
    public class DiagonalTwoArrayNoggingsManager : TwoArrayNoggingsManager
    {
        public DiagonalTwoArrayNoggingsManager(NoggingsManager noggingsManager, FramingHost frameHost, FramePolygon framePolygon,
            TotalFrame frame, ConfigurationType configurationType)
            : base(noggingsManager, frameHost, framePolygon, frame, configurationType)
        {
        }

        protected override List<Curve> GetArrayRowCurves(ArrayNoggings array)
        {
            var placement = _noggingsManager?.Settings?.Settings?.DiagonalSettings?.PlacementType ?? DiagonalNoggingPlacementType.All;
            bool fromTop = array.ArrayDirection.IsFromTop();
            var fv = _frame.CommonWallFrameInfo.FrameV;
            var plates = (fromTop ? _frame.GetTopPlateSegments() : _frame.GetBottomPlateSegments(false))
                ?.Where(x => x?.ProfileCurve?.GetCurve() is Line).ToList();
            if (plates == null || plates.Count == 0)
                return base.GetArrayRowCurves(array);

            var rows = new List<Curve>();
            foreach (double distance in GetRowDistances(array))
            {
                foreach (var plate in plates)
                {
                    var curve = plate.ProfileCurve.GetCurve();
                    XYZ start = curve.GetEndPoint(0), end = curve.GetEndPoint(1);
                    if (!FollowsPlate(curve, placement, fv.BottomToTop))
                        end = start + fv.LeftToRight * (end - start).DotProduct(fv.LeftToRight);
                    if (start.DistanceTo(end) <= Tolerance)
                        continue;
                    XYZ push = fv.BottomToTop * (fromTop ? -distance : distance);
                    rows.Add(Line.CreateBound(start + push, end + push));
                }
            }

            return rows;
        }

        private static bool FollowsPlate(Curve curve, DiagonalNoggingPlacementType placement, XYZ up)
        {
            bool sloped = !DoubleUtilities.IsDoublesEqual((curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize().DotProduct(up), 0);
            switch (placement)
            {
                case DiagonalNoggingPlacementType.OnlySloped:
                    return sloped;
                case DiagonalNoggingPlacementType.OnlyHorizontal:
                    return !sloped;
                default:
                    return true;
            }
        }
    }
}
