/*
 * Computes automatic cut points for the horizontal nogging segments of one wall frame and stores
 * them as tagged split records on each noggings manager. The constructor reads the maximum cut
 * length, the stud-snapping flag and the minimum piece length from the frame's tool settings, and
 * prepares a lazily built list of frame verticals. For each segment in both nogging lists,
 * CalculateSingleSegmentSplits walks from one end and asks one of two GetSplit overloads for the
 * next cut: either the farthest vertical within reach or a point a fixed distance ahead.
 * CreateSplitInfo tags each record so that a later run can remove the previous automatic splits
 * and leave other splits alone.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.NoggingSplit
{
    public class AutoNoggingSplitter : IAutoPlateSplitter
    {
        private readonly WallFramingManager _frameManager;
        private readonly AutoSplitSettings _autoSplitSettings;
        /// <summary>
        /// Built on first use inside the stud-snapping GetSplit and then reused for every segment,
        /// so the verticals are gathered at most once per splitter instance.
        /// </summary>
        private readonly Lazy<List<LineBeamAndSegmentUID>> _frameVerticals;

        public AutoNoggingSplitter(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
            _autoSplitSettings = new AutoSplitSettings
            {
                SplitLength = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.MaximumNoggingCutLength.Value,
                SplitAtStud = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.SplitNoggingAtStud,
                MinimalTimberLength = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.MinimumLegthOfTimberSplit,
            };
            _frameVerticals = TotalFrameUtils.GetSplittingVerticals(_frameManager);
        }

        public bool UpdateAutoCalculatedSplits()
        {
            var frameWasUpdated = false;

            try
            {
                foreach (var nm in _frameManager.Frame.GetNoggingManagers())
                {
                    // The |= keeps the flag true once any manager has changed. An exception from
                    // one manager stops the loop, but the flag gathered up to that point is still
                    // returned.
                    frameWasUpdated |= UpdateAutoCalculatedSplits(nm);
                }
            }
            catch
            {
                // ignored
            }

            return frameWasUpdated;
        }

        public bool UpdateAutoCalculatedSplits(NoggingsManager nm)
        {
            var frameWasUpdated = false;

            // New splits are computed before the old automatic ones are removed. Only records
            // carrying the SplitReasonIsAutoNoggingSplit key are removed, so other splits on the
            // manager survive. The result is true whenever old automatic splits existed or new
            // ones were found, even if the two sets are identical.
            var manual = CalculateNoggingManagerSplits(nm);
            if (nm.Splits?.Splits != null && nm.Splits.Splits.RemoveAll(x => x != null && x.Settings?.ContainsKey(SettingsConstants.SplitReasonIsAutoNoggingSplit) == true) > 0)
            {
                frameWasUpdated = true;
            }
            if (manual.Any())
            {
                if (nm.Splits == null)
                {
                    nm.Splits = new FrameSplits();
                }
                nm.Splits.Splits.AddRange(manual);

                frameWasUpdated = true;
            }
            return frameWasUpdated;
        }

        /// <summary>
        /// Unlike UpdateAutoCalculatedSplits, this replaces old automatic splits only when the new
        /// calculation yields at least one split, so a manager whose segments no longer need
        /// cutting keeps its previous automatic splits. The results are written into the managers,
        /// and the returned list is always empty.
        /// </summary>
        public List<SegmentSplitInfo> CalculateAutoSplitsOfPlates()
        {
            try
            {
                foreach (var nm in _frameManager.Frame.GetNoggingManagers())
                {
                    var manual = CalculateNoggingManagerSplits(nm);
                    if (manual.Any())
                    {
                        if (nm.Splits == null)
                        {
                            nm.Splits = new FrameSplits();
                        }
                        nm.Splits.Splits.RemoveAll(x => x != null && x.Settings?.ContainsKey(SettingsConstants.SplitReasonIsAutoNoggingSplit) == true);
                        nm.Splits.Splits.AddRange(manual);
                    }
                }
            }
            catch
            {
                // ignored
            }
            return [];
        }

        /// <summary>
        /// Concatenates the splits of every segment in Noggings and then Noggings2. A null manager
        /// or null lists contribute nothing.
        /// </summary>
        private List<SegmentSplitInfo> CalculateNoggingManagerSplits(NoggingsManager nm)
        {
            var noggingsSplits = new List<SegmentSplitInfo>();

            if (nm?.Noggings != null)
            {
                foreach (var segment in nm.Noggings)
                {
                    noggingsSplits.AddRange(CalculateSingleSegmentSplits(nm, segment));
                }
            }
            if (nm?.Noggings2 != null)
            {
                foreach (var segment in nm.Noggings2)
                {
                    noggingsSplits.AddRange(CalculateSingleSegmentSplits(nm, segment));
                }
            }

            return noggingsSplits;
        }

        private List<SegmentSplitInfo> CalculateSingleSegmentSplits(NoggingsManager nm, HorizontalFrameSegment segment)
        {
            var resultSplits = new List<SegmentSplitInfo>();

            try
            {
                var segmentCurve = segment.ProfileCurve.GetCurve();
                var splitLength = _autoSplitSettings.SplitLength;

                // Segments no longer than one full cut plus the minimum piece get no splits. For
                // example, with SplitLength 4000 and MinimalTimberLength 300, a 4200 segment is
                // skipped.
                if ((segmentCurve.Length > (splitLength + _autoSplitSettings.MinimalTimberLength)))
                {
                    var lengthCorrection = new SplitNoggingStartEndLengthener(segment.GetAllBeams(_frameManager.FrameHost.Document).FirstOrDefault(), _frameManager.Frame);
                    // The lengthen amounts come from the segment's first beam and extend the
                    // measured length past both curve ends.
                    var beamLength = segmentCurve.Length + lengthCorrection.GetStartLengthen() + lengthCorrection.GetEndLengthen();

                    if (beamLength > splitLength)
                    {
                        // (SplitFromEndPoint + 1) % 2 picks the opposite end (0 gives 1, 1 gives
                        // 0), so the vector runs from the starting end toward the other end.
                        var splitVector = VectorUtils.GetVector(CurveUtils.GetEndPoint(segmentCurve, _autoSplitSettings.SplitFromEndPoint),
                            CurveUtils.GetEndPoint(segmentCurve, (_autoSplitSettings.SplitFromEndPoint + 1) % 2));
                        var baseVector = PickBaseVector(splitVector, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight);
                        var splitStartPoint = CurveUtils.GetEndPoint(segmentCurve, _autoSplitSettings.SplitFromEndPoint);

                        // The start point is moved back by the lengthening of whichever end the
                        // walk starts from, so distances are measured from the beam's actual end
                        // rather than from the curve end.
                        if (_autoSplitSettings.SplitFromEndPoint == 0)
                        {
                            splitStartPoint += splitVector.Negate() * lengthCorrection.GetStartLengthen();
                        }
                        else
                        {
                            splitStartPoint += splitVector.Negate() * lengthCorrection.GetEndLengthen();
                        }

                        var firstRun = true;
                        var stillWorking = true;

                        while (stillWorking)
                        {
                            double? currentSplitDistance;
                            var currentSplitLength = splitLength;

                            // Only the first cut is shortened by SplitLengthening. This shortening
                            // affects the reach in the stud overload, while the fixed-distance
                            // overload always steps the full SplitLength.
                            if (firstRun)
                            {
                                firstRun = false;
                                currentSplitLength = splitLength - _autoSplitSettings.SplitLengthening;
                            }

                            SegmentSplitInfo split = null;
                            if (_autoSplitSettings.SplitAtStud)
                            {
                                split = GetSplit(nm, segment, splitVector, splitStartPoint, baseVector, out currentSplitDistance,
                                    currentSplitLength, beamLength);
                            }
                            else
                            {
                                split = GetSplit(nm, segment, splitVector, splitStartPoint, out currentSplitDistance, beamLength);
                            }

                            if (split != null)
                            {
                                // A zero distance means a vertical sits at the current start
                                // point. Stopping here prevents a loop that would never advance.
                                if (currentSplitDistance.Value.IsZero())
                                {
                                    stillWorking = false;
                                }
                                else
                                {
                                    // Fixed-distance example with SplitLength 4000,
                                    // MinimalTimberLength 300, no lengthening and a 9000 beam: a
                                    // cut at 4000 leaves 5000, and a second cut leaves 1000, which
                                    // is within 4000, so the walk ends with two splits.
                                    resultSplits.Add(split);
                                    splitStartPoint += splitVector * currentSplitDistance.Value;
                                    beamLength -= currentSplitDistance.Value;

                                    // check if length after split satify constraint
                                    if (beamLength.IsLessOrEqual(splitLength))
                                    {
                                        stillWorking = false;
                                    }
                                }
                            }
                            else
                            {
                                stillWorking = false;
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            // After any exception, the splits found before it are still returned.
            return resultSplits;
        }

        /// <summary>
        /// Measures each vertical's midpoint as a distance along splitVector from the current
        /// start, groups verticals at exactly equal distances and sorts the groups in ascending
        /// order. Verticals behind the start are then dropped.
        /// </summary>
        private SegmentSplitInfo GetSplit(NoggingsManager nm, HorizontalFrameSegment segment, XYZ splitVector, XYZ splitStartPoint, XYZ baseVector,
            out double? splitDistanceFromSplitPoint, double splitLength, double remainingBeamLength)
        {
            splitDistanceFromSplitPoint = null;

            try
            {
                var distancesAndUidsOfVerticals = _frameVerticals.Value.GroupBy(x => GetDistanceOnSlope(splitVector, splitStartPoint,
                        x.SegmentLine.GetMiddlePointOfCurve(), baseVector)).ToDictionary(x => x.Key, x => x.ToList())
                    .OrderBy(x => x.Key).ToList();
                distancesAndUidsOfVerticals.RemoveAll(x => x.Key < 0);

                LineBeamAndSegmentUID result = null;
                // Because the list is ascending and each qualifying entry overwrites the previous
                // one, the farthest vertical within splitLength that still leaves at least
                // MinimalTimberLength after SplitLengthening is chosen. Example: with a reach of
                // 4000, 9000 remaining, a minimum of 300 and verticals every 600, the vertical at
                // 3600 wins and the one at 4200 is out of reach.
                foreach (var distanceAndUidsOfVerticals in distancesAndUidsOfVerticals)
                {
                    if (distanceAndUidsOfVerticals.Key >= 0 && distanceAndUidsOfVerticals.Key < splitLength ||
                        distanceAndUidsOfVerticals.Key.IsDoublesEqual(splitLength))
                    {
                        if ((remainingBeamLength - distanceAndUidsOfVerticals.Key - _autoSplitSettings.SplitLengthening).IsMoreOrEqual(_autoSplitSettings.MinimalTimberLength))
                        {
                            splitDistanceFromSplitPoint = distanceAndUidsOfVerticals.Key;
                            result = distanceAndUidsOfVerticals.Value.FirstOrDefault();
                        }
                    }
                }

                if (splitDistanceFromSplitPoint != null && result != null)
                {
                    // The cut goes through the start point of the chosen vertical's line, and its
                    // UID is recorded. Within a group of equally distant verticals, the first one
                    // is used.
                    return CreateSplitInfo(nm, segment, CurveUtils.GetEndPoint(result.SegmentLine, 0), result.SegmentBeamUID);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// The SplitReasonIsAutoNoggingSplit entry is the marker the update methods use to find and
        /// remove these records on the next run. The list index is 2 when the segment's UID is
        /// found in Noggings2 and 1 otherwise, which covers segments from Noggings. Settings.Add
        /// would throw on a duplicate key, so each record must start with fresh settings.
        /// </summary>
        private SegmentSplitInfo CreateSplitInfo(NoggingsManager nm,
            HorizontalFrameSegment segment, XYZ splitPoint, string splittingStudUid)
        {
            var result = new SegmentSplitInfo();

            result.SplitPlateType = SplitPlateTypes.OneWithNumber;
            result.SplitReason = SplitReasons.NoggingSplit;

            if (!string.IsNullOrWhiteSpace(splittingStudUid))
            {
                result.Settings.Add(SettingsConstants.SplitingStudUID, splittingStudUid);
            }

            result.Settings.Add(SettingsConstants.PlateNumber, -99);
            result.Settings.Add(SettingsConstants.NoggingNumber, segment.Number);
            
            result.Settings.Add(SettingsConstants.SplitReasonIsAutoNoggingSplit, true);

            if (nm.Noggings2?.Find(x => x.UID == segment.UID) != null)
            {
                result.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, 2);
            }
            else
            {
                result.Settings.Add(SettingsConstants.IndexOfNoggingsInNoggingManager, 1);
            }

            // The split plane passes through splitPoint and is built from the datum plane's
            // LeftToRight vector.
            result.SplitPlane = new Profile.FrameDatumPlane(_frameManager.FrameHost, PlaneUtils.NewPlane(_frameManager.DatumPlane.LeftToRight, splitPoint));
            return result;
        }

        /// <summary>
        /// Places the cut a full SplitLength ahead of the start, but only when the length remaining
        /// after it and after SplitLengthening is still at least MinimalTimberLength; otherwise it
        /// returns null, which ends the walk. The empty stud UID means no SplitingStudUID entry is
        /// written.
        /// </summary>
        private SegmentSplitInfo GetSplit(NoggingsManager nm, HorizontalFrameSegment segment, XYZ splitVector, XYZ splitStartPoint,
            out double? splitDistanceFromSplitPoint, double remainingBeamLength)
        {
            splitDistanceFromSplitPoint = null;
            try
            {
                var splitPoint = splitStartPoint + splitVector * (_autoSplitSettings.SplitLength);
                if ((remainingBeamLength - _autoSplitSettings.SplitLength - _autoSplitSettings.SplitLengthening).IsMoreOrEqual(_autoSplitSettings.MinimalTimberLength))
                {
                    splitDistanceFromSplitPoint = _autoSplitSettings.SplitLength;
                    return CreateSplitInfo(nm, segment, splitPoint, string.Empty);
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        #region private helper methods

        /// <summary>
        /// Returns the frame's left-to-right vector or its negation, depending on
        /// IsVectorPointingToSide. GetDistanceOnSlope divides one dot product with this vector by
        /// another, so flipping its sign leaves that distance unchanged.
        /// </summary>
        private XYZ PickBaseVector(XYZ splitVector, XYZ baseVector)
        {
            if (splitVector.IsVectorPointingToSide(baseVector, 0))
                return baseVector;
            return baseVector.Negate();
        }

        /// <summary>
        /// Converts an offset measured along baseVector into a distance along slopeVector by
        /// dividing by their dot product, which is the cosine when both are unit vectors. Example:
        /// a vertical 1000 ahead along baseVector, with slopeVector at 60 degrees to it (cosine
        /// 0.5), is 2000 along the slope. Points behind the start give negative results.
        /// </summary>
        public double GetDistanceOnSlope(XYZ slopeVector, XYZ otherSlopeP0, XYZ otherSlopeP1, XYZ baseVector)
        {
            var lengthOnBaseVector = GetLengthOnBaseVector(otherSlopeP0, otherSlopeP1, baseVector);
            var cosAlpha = slopeVector.DotProduct(baseVector);
            return lengthOnBaseVector / cosAlpha;
        }

        /// <summary>
        /// Multiplies the point-to-point distance by the dot product of their direction with
        /// baseVector. When both vectors are unit length, the result is the signed projection of
        /// slopeP0 to slopeP1 onto baseVector.
        /// </summary>
        public static double GetLengthOnBaseVector(XYZ slopeP0, XYZ slopeP1, XYZ baseVector)
        {
            var slopeVector = VectorUtils.GetVector(slopeP0, slopeP1);
            var cosAlpha = slopeVector.DotProduct(baseVector);
            return slopeP0.DistanceTo(slopeP1) * cosAlpha;
        }
        #endregion
    }
}
