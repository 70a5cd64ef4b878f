/*
 * Whether a nogging comes nearer a plate of its frame than the tool settings allow
 * (ToolSettings.NoggingToPlateLimits): the distance is taken across the frame (along its
 * bottom-to-top direction), between the axes of nogging and plate or between their faces (the
 * axis distance less half the height of each). With no minimal distance set no nogging is too near.
 * Written from its caller (UpdateNoggingsProcessManager), which deletes the noggings too near.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service
{
    public class DeleteNoggingIfLessThenMinimalDistanceFromPlates
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private List<FamilyInstance> _plates;

        public DeleteNoggingIfLessThenMinimalDistanceFromPlates(TotalFrame frame, FramingHost frameHost)
        {
            _frame = frame;
            _frameHost = frameHost;
        }

        public bool IsNoggingIntersectingPlate(FamilyInstance nogging)
        {
            var limits = _frame?.CommonWallFrameInfo?.ToolsSettings?.NoggingToPlateLimits;
            if (nogging == null || limits == null || limits.MinimalDistance <= 0)
                return false;

            Curve noggingCurve = LocationUtils.GetLocationCurveCurve(nogging);
            if (noggingCurve == null)
                return false;
            XYZ up = _frame.CommonWallFrameInfo.FrameV.BottomToTop;
            XYZ middle = noggingCurve.Evaluate(0.5, true);

            foreach (var plate in GetPlates())
            {
                Curve plateCurve = LocationUtils.GetLocationCurveCurve(plate);
                var projected = plateCurve?.Project(middle);
                if (projected == null)
                    continue;
                double distance = Math.Abs((middle - projected.XYZPoint).DotProduct(up));
                if (!limits.MeasureDistanceBetweenAxis)
                    distance -= (FramingBeamUtils.GetB(nogging) + FramingBeamUtils.GetB(plate)) / 2;
                if (distance < limits.MinimalDistance)
                    return true;
            }

            return false;
        }

        private List<FamilyInstance> GetPlates()
        {
            if (_plates == null)
            {
                var doc = _frameHost.Document;
                _plates = _frame.GetBottomPlateSegments().Concat(_frame.GetTopPlateSegments())
                    .Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).Where(x => x != null).ToList();
            }

            return _plates;
        }
    }
}
