/*
 * Shortens or lengthens the top and bottom plates at a frame end, as the end's plate split settings
 * ask (LengthenShortenByConnectedLayer), by each plate row's LengthenDistance. The plates of the
 * segment nearest the frame end are matched to the settings as PlateSplitFromFrameEnds does: one entry
 * for each item of the plate block, each item giving as many plates as its count. Rows split at a
 * stud are left to the split (ApplyGapInLayerSettings). Written from FramingUpdater.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds
{
    public class PlateShortenFromFrameEnds
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public PlateShortenFromFrameEnds(WallFramingManager frameManager)
        {
            _frame = frameManager.Frame;
            _doc = frameManager.FrameHost.Document;
        }

        public void UpdatePlateShortenParameterOrLengthenFromWallEnd(EndFrameSegment frameEnd)
        {
            var splitInfo = frameEnd?.ConnectionConfig?.PlatesSplitInfo;
            var endPoint = frameEnd?.ProfileCurve?.GetStartPoint();
            if (splitInfo == null || endPoint == null) return;

            Update(_frame.GetTopPlateSegments(), splitInfo.TopPlate, _frame.DefaultFrameInfo.TopPlateSettings.Block, endPoint);
            Update(_frame.GetBottomPlateSegments(false), splitInfo.BottomPlate, _frame.DefaultFrameInfo.BottomPlateSettings.Block, endPoint);
        }

        private void Update(List<ProfileSegment> segments, PlateSplitShortenSettings settings, CustomConnectionBase block, XYZ endPoint)
        {
            if (segments == null || settings?.PlateSplitData == null || block?.Definition?.Items == null) return;

            var nearest = segments.Where(x => x?.ProfileCurve?.Curve != null)
                .Select(x => new { Segment = x, Start = DistanceOnPlan(x.ProfileCurve.GetStartPoint(), endPoint), End = DistanceOnPlan(x.ProfileCurve.GetEndPoint(), endPoint) })
                .OrderBy(x => Math.Min(x.Start, x.End)).FirstOrDefault();
            if (nearest == null) return;

            var parameterName = nearest.Start <= nearest.End
                ? GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName()
                : GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName();
            var beams = nearest.Segment.GetAllBeams(_doc);

            var plateCounter = 0;
            for (var index = 0; index < settings.PlateSplitData.Count && index < block.Definition.Items.Count; index++)
            {
                var data = settings.PlateSplitData[index];
                var count = Math.Max(1, block.Definition.Items[index].JoinItemDefinition.Count);
                if (data.LengthenShortenByConnectedLayer != Shorthen1OrLengthen2.None && !data.HasSplitAndValidStudNumber())
                {
                    var distance = Math.Abs(data.LengthenDistance);
                    if (data.LengthenShortenByConnectedLayer == Shorthen1OrLengthen2.Shorthen)
                        distance = -distance;

                    foreach (var beam in beams.Skip(plateCounter).Take(count))
                    {
                        beam.SetParameterValue(parameterName, distance);
                    }
                }
                plateCounter += count;
            }
        }

        private static double DistanceOnPlan(XYZ point, XYZ other)
        {
            return point == null ? double.MaxValue : new XYZ(point.X - other.X, point.Y - other.Y, 0).GetLength();
        }
    }
}
