/*
 * Distributes split definitions onto the top and bottom plate profile segments of a frame and
 * turns them into split framing beam pieces. The public CalculateSplits overloads first reset each
 * segment's Splits and fill them with the T-join and top/bottom plate splits whose SplitTop or
 * SplitBottom setting is true. They then run Calculate per segment. Calculate asks GetNeededSplits
 * for the pieces each plate needs; SplitSegment builds those pieces from plane–line intersections,
 * and Calculate reconciles each FramingBeam's SplittedBeams with them. GetBoxesFomSplits and
 * GetGapBox separately build oriented boxes around split planes, and most steps swallow
 * exceptions, so a failure leaves segments partly updated without any signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate.Segments;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Stateless; every member works only on its arguments and on the segments and beams reachable
    /// from them.
    /// </summary>
    public static class SplitPlateUtilities
    {
        /// <summary>
        /// Top-profile entry point. Left and right groups receive the same filtered split list;
        /// which splits actually cut a given segment is decided later by plate number in
        /// GetNeededSplits and by the plane–line intersection in SplitSegment.
        /// </summary>
        public static void CalculateSplits(Document doc, LeftProfileSegmentGroup<TopProfileSegment> neededTopLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> neededTopRightSegmentGroup,
                                           List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits, int plateCountOffset, int plateRowOffset, TotalFrame frame, StudType plateType)
        {
            try
            {
                if (neededTopLeftSegmentGroup?.Segments != null)
                {
                    // Each segment's split state is replaced, so a rerun starts from an empty list
                    // instead of appending to the results of an earlier run.
                    neededTopLeftSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits { }; });

                    // FindAll builds a new list for each segment, so the AddRange below only
                    // extends that segment's own list. A null neededTJoinSplits throws here, and
                    // the outer catch then skips everything that follows, including the right
                    // group.
                    neededTopLeftSegmentGroup.Segments.ForEach(y => y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null &&
                                                                                                                     x.GetSettingBool(SettingsConstants.SplitTop)));

                    // The top/bottom plate splits are optional; a failure while adding them is
                    // swallowed, and the T-join splits already assigned stay in place.
                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            neededTopLeftSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null &&
                                                                                                                                             x.GetSettingBool(SettingsConstants.SplitTop))));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // Same filling steps as the left group, applied to the right group.
                if (neededTopRightSegmentGroup?.Segments != null)
                {
                    neededTopRightSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits { }; });

                    neededTopRightSegmentGroup.Segments.ForEach(y => y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null &&
                                                                                                                       x.GetSettingBool(SettingsConstants.SplitTop)));

                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            neededTopRightSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null &&
                                                                                                                                              x.GetSettingBool(SettingsConstants.SplitTop))));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // Pieces are computed only after both groups have their split lists, one segment
                // at a time through the List<TopProfileSegment> overload.
                if (neededTopLeftSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, neededTopLeftSegmentGroup.Segments, plateCountOffset, plateRowOffset, frame, plateType);
                }

                if (neededTopRightSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, neededTopRightSegmentGroup.Segments, plateCountOffset, plateRowOffset, frame, plateType);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Bottom-profile counterpart of the method above. It reads SplitBottom straight from the
        /// Settings dictionary and casts it to bool, so a non-bool value under that key throws and
        /// is swallowed by the enclosing catch. It also recomputes the uncut segments of the bottom
        /// groups.
        /// </summary>
        public static void CalculateSplits(Document doc, BottomProfileModel bottomProfileModel, List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits,
                                           int plateCountOffset, int plateRowOffset, TotalFrame frame, StudType plateType)
        {
            try
            {
                // A null bottomProfileModel throws here; the outer catch then turns the whole call
                // into a no-op.
                var neededBottomLeftSegmentGroup = bottomProfileModel.LeftSegmentGroup;
                var neededBottomRightSegmentGroup = bottomProfileModel.RightSegmentGroup;

                if (neededBottomLeftSegmentGroup?.Segments != null)
                {
                    neededBottomLeftSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits { }; });

                    neededBottomLeftSegmentGroup.Segments.ForEach(y => y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null &&
                                                                                                                        x.Settings.ContainsKey(SettingsConstants.SplitBottom) &&
                                                                                                                        (bool)x.Settings[SettingsConstants.SplitBottom]));

                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            neededBottomLeftSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null &&
                                                                                                                                                x.Settings.ContainsKey(SettingsConstants.SplitBottom) &&
                                                                                                                                                (bool)x.Settings[SettingsConstants.SplitBottom])));
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    //now process uncut plate splits
                    var unCutSegments = neededBottomLeftSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment);

                    if (unCutSegments.Any())
                    {
                        foreach (var seg in unCutSegments)
                        {
                            // The uncut segment is given the parent's splits, so it is cut at the
                            // same planes as the segment it belongs to.
                            seg.UnCutSegment.Splits = seg.Splits;
                            // Uncut segments are passed with both offsets at zero, so their plate
                            // and row numbers are used without subtracting the caller's offsets.
                            Calculate(doc, seg.UnCutSegment, 0, 0, frame, plateType);
                        }
                    }
                }

                if (neededBottomRightSegmentGroup?.Segments != null)
                {
                    neededBottomRightSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits { }; });

                    neededBottomRightSegmentGroup.Segments.ForEach(y => y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null &&
                                                                                                                         x.Settings.ContainsKey(SettingsConstants.SplitBottom) &&
                                                                                                                         (bool)x.Settings[SettingsConstants.SplitBottom]));

                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            neededBottomRightSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null &&
                                                                                                                                                 x.Settings.ContainsKey(SettingsConstants.SplitBottom) &&
                                                                                                                                                 (bool)x.Settings[SettingsConstants.SplitBottom])));
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    //now process uncut plate splits
                    var unCutSegments = neededBottomRightSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment);

                    if (unCutSegments.Any())
                    {
                        foreach (var seg in unCutSegments)
                        {
                            seg.UnCutSegment.Splits = seg.Splits;
                            Calculate(doc, seg.UnCutSegment, 0, 0, frame, plateType);
                        }
                    }
                }

                // Regular bottom segments are processed after their uncut segments and after both
                // groups are filled.
                if (neededBottomLeftSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, neededBottomLeftSegmentGroup.Segments, plateCountOffset, plateRowOffset, frame, plateType);
                }

                if (neededBottomRightSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, neededBottomRightSegmentGroup.Segments, plateCountOffset, plateRowOffset, frame, plateType);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Each segment starts from the caller's plateCountOffset, because Calculate receives it by
        /// value and only its local copy can be reset. The try wraps the whole loop, so an
        /// exception in one segment also skips the segments after it.
        /// </summary>
        public static void CalculateSplits(Document doc, List<TopProfileSegment> segments, int plateCountOffset, int plateRowOffset, TotalFrame frame, StudType plateType)
        {
            try
            {
                if (segments != null)
                {
                    foreach (var seg in segments)
                    {
                        Calculate(doc, seg, plateCountOffset, plateRowOffset, frame, plateType);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Bottom-segment version of the loop above, with the same offset and exception behaviour.
        /// </summary>
        private static void CalculateSplits(Document doc, List<BottomProfileSegment> segments, int plateCountOffset, int plateRowOffset, TotalFrame frame, StudType plateType)
        {
            try
            {
                if (segments != null)
                {
                    foreach (var seg in segments)
                    {
                        Calculate(doc, seg, plateCountOffset, plateRowOffset, frame, plateType);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Reconciles every framing beam of the segment's profile curve with the pieces
        /// GetNeededSplits produced for its index. A segment with no Splits is still processed when
        /// any beam already has split pieces, so stale pieces are removed or refreshed. There is no
        /// catch here; exceptions reach the caller's handler.
        /// </summary>
        private static void Calculate(Document doc, ProfileSegment seg, int plateCountOffset, int plateRowOffset, TotalFrame frame, StudType plateType)
        {
            if (seg != null)
            {
                //there are splits in beams, dont delete split, just update them
                var haveToSplitBeams = seg.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null && seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(x => x.SplittedBeams != null &&
                                                                                                                                                          x.SplittedBeams.Count > 0);

                if (seg.Splits != null || haveToSplitBeams)
                {
                    // GetNeededSplits may reset plateCountOffset to zero through ref; this only
                    // changes the local copy held by this call.
                    var neededSplits = GetNeededSplits(doc, seg, ref plateCountOffset, plateRowOffset, frame, plateType);

                    // The Item1 values in neededSplits are positions in this same FramingBeams
                    // list.
                    for (int i = 0; i < seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                    {
                        var takeIndex = i;

                        if (neededSplits.Any(x => x.Item1 == takeIndex))
                        {
                            var fb = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                            var ns = neededSplits.Find(x => x.Item1 == takeIndex);
                            // The number of pieces this beam must end up with.
                            var count = ns.Item2.Count;

                            if (fb.SplittedBeams == null)
                            {
                                fb.SplittedBeams = new List<FramingBeam> { };
                            }

                            // Existing pieces are reused by position. Example: 4 existing and 2
                            // needed removes pieces 2 and 3 from the document and trims the list
                            // to 2; 1 existing and 3 needed appends 2 empty beams. A tuple with an
                            // empty list removes every piece but leaves an empty, non-null list,
                            // unlike DeleteSplits.
                            if (fb.SplittedBeams.Count > count)
                            {
                                for (var j = count; j < fb.SplittedBeams.Count; j++)
                                {
                                    fb.SplittedBeams[j].RemoveAll(doc);
                                }

                                fb.SplittedBeams.RemoveRange(count, fb.SplittedBeams.Count - count);
                            }
                            else if (fb.SplittedBeams.Count < count)
                            {
                                for (int j = fb.SplittedBeams.Count; j < count; j++)
                                {
                                    fb.SplittedBeams.Add(new FramingBeam());
                                }
                            }

                            for (int j = 0; j < count; j++)
                            {
                                // The kept beam objects are updated from the new pieces instead of
                                // being replaced in the list.
                                fb.SplittedBeams[j].UpdateFrom(ns.Item2[j]);
                            }
                        }
                        else
                        {
                            // A beam with no entry for its index loses all its pieces. This also
                            // happens when GetNeededSplits returned nothing because of an
                            // exception or an empty split list.
                            DeleteSplits(doc, seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every split piece of the beam from the document and sets SplittedBeams to null.
        /// An exception in any RemoveAll stops the loop and leaves the list non-null.
        /// </summary>
        public static void DeleteSplits(Document doc, FramingBeam framingBeam)
        {
            try
            {
                if (framingBeam?.SplittedBeams != null)
                {
                    framingBeam.SplittedBeams.ForEach(x => x.RemoveAll(doc));
                    framingBeam.SplittedBeams = null;
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Groups the segment's splits by plate number and shifts those numbers into indexes of the
        /// segment's FramingBeams list. It then adds row-based splits from a custom connection and
        /// cuts each indexed beam with SplitSegment. Returns (beam index, pieces) pairs, or an
        /// empty list when there are no splits or an early step throws. plateCountOffset is set to
        /// zero through ref only when every split carried plate number -99.
        /// </summary>
        public static List<Tuple<int, List<FramingBeam>>> GetNeededSplits(Document doc, ProfileSegment segment, ref int plateCountOffset, int plateRowOffset, TotalFrame frame, StudType plateType)
        {
            var result = new List<Tuple<int, List<FramingBeam>>> { };

            try
            {
                if (segment?.Splits?.Splits != null && segment.Splits.Splits.Count > 0)
                {
                    // Null entries are dropped. FindAll returns a new list, so the RemoveAll below
                    // never alters segment.Splits.Splits.
                    var neededSplits = segment.Splits.Splits.FindAll(x => x != null);

                    if (neededSplits.Any())
                    {
                        //get split offsets per plate number

                        var customConnection = segment.GetSegmentPlateSetting(frame, plateType)?.Block;

                        //get row numbers from custom connection
                        var rowsSplits = neededSplits.Where(x => x.Settings.ContainsKey(SettingsConstants.PlateRowNumber))
                            .GroupBy(x => (int)x.Settings[SettingsConstants.PlateRowNumber])
                            .Select(x => new cv<int, List<SegmentSplitInfo>>(x.Key, x.ToList()))
                            .ToList();

                        // With a custom connection, row-numbered splits are handled only by the
                        // row binding further down, so they are removed from the plate-number
                        // grouping. Without one they stay and are grouped by their PlateNumber
                        // setting like any other split.
                        if (customConnection != null)
                        {
                            neededSplits.RemoveAll(x => x.Settings.ContainsKey(SettingsConstants.PlateRowNumber));
                        }

                        // Every remaining split must carry an int under PlateNumber; a value that
                        // is not an int throws, and the outer catch returns an empty result.
                        var platesAndSplits = neededSplits.GroupBy(x => (int)x.Settings[SettingsConstants.PlateNumber])
                            .Select(x => new PlateNumberAndSplits { PlateNumber = x.Key, Splits = x.ToList() }).ToList();

                        //for some user cases with link columns, this data is wrong, so here we fix it
                        //convert -99 to all plate numbers
                        var platesForAny = platesAndSplits.Find(x => x.PlateNumber == -99);
                        // notCorrectData stays true unless every split was tagged -99. While it is
                        // true, cover and pad plate types take their offset from the associated
                        // top/bottom plate count instead of plateCountOffset.
                        var notCorrectData = true;
                        if (platesForAny != null)
                        {
                            // Example: groups for plates 3, 5 and -99 become groups 3 and 5, and
                            // each of them is extended with the -99 splits.
                            platesAndSplits.RemoveAll(x => x.PlateNumber == -99);

                            foreach (var plateAndSplit in platesAndSplits)
                            {
                                plateAndSplit.Splits.AddRange(platesForAny.Splits);
                            }

                            //rare case when -99 is all data
                            if (platesAndSplits.Count == 0)
                            {
                                // When -99 was the only group, one group is created for each
                                // framing beam with numbers 0..Count-1. Those numbers are already
                                // list positions, so the offset is zeroed (also for the caller
                                // through ref) and the cover/pad remapping is turned off.
                                for (var i = 0; i < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                                {
                                    platesAndSplits.Add(new PlateNumberAndSplits { PlateNumber = i, Splits = platesForAny.Splits.ToList() });
                                }

                                plateCountOffset = 0;
                                notCorrectData = false;
                            }
                        }

                        try
                        {
                            foreach (var plate in platesAndSplits)
                            {
                                // The offset is chosen per plate, but it is the same value for
                                // every plate in the loop.
                                var correctPlateCountOffset = plateCountOffset;

                                if (notCorrectData && plateType.IsTopCoverOrBottomPad())
                                {
                                    // For cover and pad plate types, the offset is the plate count
                                    // of the associated top or bottom plate segment rather than
                                    // the passed plateCountOffset.
                                    correctPlateCountOffset = frame.GetPlateCount(segment.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, plateType), plateType.GetTopBottomPlateFromPadCover());
                                }

                                // Example: with offset 2, plate 2 maps to index 0 and plate 5 maps
                                // to index 3, while plate 1 becomes -1, which the final loop
                                // skips.
                                if (plate.PlateNumber >= correctPlateCountOffset)
                                {
                                    plate.PlateNumber = plate.PlateNumber - correctPlateCountOffset;
                                }
                                else
                                {
                                    plate.PlateNumber = -1;
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                        //got row numbers, aggregate splits as separate plates(row splitting logic), need to bind this to plate numbers
                        try
                        {
                            // Row splits are used only with a custom connection. The binder
                            // returns, for each row key, entries that carry a PlateNumber for the
                            // beams on that row.
                            if (rowsSplits.Any() && customConnection != null)
                            {
                                var beamsAndPlateNumberOnTheirRows = CustomJoinToBeamsBinder.BindRowNumbersToFramingBeams(segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams,
                                                                                                                          customConnection, doc);

                                // Chosen by the same rule as correctPlateCountOffset above.
                                var plateOffset = plateCountOffset;
                                if (notCorrectData && plateType.IsTopCoverOrBottomPad())
                                {
                                    plateOffset = frame.GetPlateCount(segment.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, plateType), plateType.GetTopBottomPlateFromPadCover());
                                }

                                //offset plate numbers anyway here because Revit binding for plate number doesnt work here
                                if (plateType.IsTopCoverOrBottomPad())
                                {
                                    // For cover and pad types, the row offset is replaced by the
                                    // associated plate's row count, whether or not notCorrectData
                                    // is set.
                                    plateRowOffset = frame.GetPlateRowCount(segment.GetAssociatedTopBottomPlateSegmentFromPadOrCover(frame, plateType), plateType.GetTopBottomPlateFromPadCover());
                                }

                                //offset plate numbers and rows anyway here because Revit binding for plate and row number doesnt work here
                                beamsAndPlateNumberOnTheirRows.Values.ForEachExt(kvp => kvp.ForEach(x => x.PlateNumber += plateOffset));

                                foreach (var rowWithFramingBeams in beamsAndPlateNumberOnTheirRows)
                                {
                                    // Row keys from the binder are matched against the splits'
                                    // PlateRowNumber after adding plateRowOffset. Example: with
                                    // offset 2, key 1 picks the splits grouped under row 3.
                                    var foundSplitsInfoForRow = rowsSplits.Find(x => x.PlateRowNumer == plateRowOffset + rowWithFramingBeams.Key);

                                    if (foundSplitsInfoForRow != null)
                                    {
                                        foreach (var plateNumberAndFramingBeam in rowWithFramingBeams.Value)
                                        {
                                            // plateOffset was added to every PlateNumber just
                                            // above and is subtracted again here, so the lookup
                                            // compares the binder's own numbers against the group
                                            // indexes.
                                            var findPlate = platesAndSplits.FirstOrDefault(x => x.PlateNumber == plateNumberAndFramingBeam.PlateNumber - plateOffset);

                                            if (findPlate != null)
                                            {
                                                // An existing group for that index gets the row's
                                                // splits appended; otherwise a new group is added
                                                // for that index.
                                                findPlate.Splits.AddRange(foundSplitsInfoForRow.Splits);
                                            }
                                            else
                                            {
                                                platesAndSplits.Add(new PlateNumberAndSplits
                                                {
                                                    PlateNumber = plateNumberAndFramingBeam.PlateNumber - plateOffset,
                                                    Splits = foundSplitsInfoForRow.Splits
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }

                        try
                        {
                            // Only groups whose number is a valid index into FramingBeams are cut;
                            // the -1 entries from the offset step and out-of-range numbers are
                            // dropped silently.
                            foreach (var item in platesAndSplits)
                            {
                                var index = item.PlateNumber;

                                if (index >= 0 && index < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count)
                                {
                                    var plate = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];

                                    // An empty list comes back when no split plane meets the line,
                                    // and it is still returned as a tuple.
                                    var splittedPlates = SplitSegment(doc, segment, item.Splits, plate);

                                    result.Add(new Tuple<int, List<FramingBeam>>(item.PlateNumber, splittedPlates));
                                }
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Cuts the segment's line at each split plane into consecutive FramingBeam pieces and
        /// records what kind of join sits at each piece's start and end. A split with SplitOffset 0
        /// cuts at a single point, while a non-zero offset leaves a gap of that length centred on
        /// the intersection. Returns an empty list when no plane meets the line or when an
        /// exception occurs.
        /// </summary>
        private static List<FramingBeam> SplitSegment(Document doc, ProfileSegment segment, List<SegmentSplitInfo> splitData, FramingBeam segmentPlate)
        {
            var result = new List<FramingBeam>();

            try
            {
                if (segment != null && splitData != null)
                {
                    // The profile curve is handled as a straight line; its Direction drives the
                    // ordering and the gap offsets below.
                    var curve = segment.ProfileCurve.GetLine();

                    var points = new List<Tuple<XYZ, SegmentSplitInfo>>();

                    foreach (var split in splitData)
                    {
                        if (split.SplitPlane != null)
                        {
                            // Splits without a plane, or whose plane yields no intersection point,
                            // produce no cut.
                            var point = split.SplitPlane.LinePlaneIntersectionRealNotProjection(curve);

                            if (point != null)
                            {
                                points.Add(new Tuple<XYZ, SegmentSplitInfo>(point, split));
                            }
                        }
                    }

                    if (points.Count > 0)
                    {
                        // The cut points are sorted with a comparer built on the line direction;
                        // the walk below starts at end 0 and relies on this order.
                        points = points
                            .OrderBy(x => x, new TupleXYZComparer(curve.Direction, doc)).ToList();

                        // start marks where the next piece begins and moves past each cut that
                        // produces a piece.
                        var start = CurveUtils.GetEndPoint(curve, 0);
                        var isFirst = true;
                        SegmentSplitInfo previousSplit = null;
                        // Holds the start-side join info built for the previous cut, so the next
                        // piece can begin with a matching join.
                        StudsSplitsPlateInfo previousSplitDataForEnd = null;

                        foreach (var data in points)
                        {
                            Line line = null;

                            if (data.Item2.SplitOffset == 0)
                            {
                                // When NewLineBound returns null, no piece is made and start does
                                // not move, but the split is still remembered as previousSplit.
                                line = start.NewLineBound(data.Item1);

                                if (line == null)
                                {
                                    previousSplit = data.Item2;
                                    continue;
                                }

                                start = data.Item1;
                            }
                            else
                            {
                                // Example: SplitOffset 2 at point P ends this piece at P −
                                // 1·direction and starts the next piece at P + 1·direction,
                                // leaving a 2-long gap.
                                var half = data.Item2.SplitOffset / 2;
                                var newPoint = data.Item1 + curve.Direction.Negate() * half;

                                line = start.NewLineBound(newPoint);

                                if (line == null)
                                {
                                    previousSplit = data.Item2;
                                    continue;
                                }

                                start = data.Item1 + curve.Direction * half;
                            }

                            StudsSplitsPlateInfo splitStart = null;
                            TJoinGapSplitInfo gapStart = null;

                            // Start info is chosen from this cut's reason. A top/bottom plate
                            // split takes lengthening data from the previous cut, and a gap keeps
                            // the T-join settings; any other reason falls back to a plate split
                            // only when the previous cut was one.
                            if (data.Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                splitStart = new StudsSplitsPlateInfo
                                {
                                    SplitReason = SplitReasons.TopBottomPlateSplit,
                                    SplitsAtStart = true,
                                    AutoPlateSplitData = previousSplit?.GetSplitLengtheningData()
                                };
                            }
                            else if (data.Item2.SplitReason == SplitReasons.GapInLayer || data.Item2.SplitReason == 0)
                            {
                                // A reason of 0 is handled as GapInLayer here and in every reason
                                // test below.
                                gapStart = new TJoinGapSplitInfo
                                {
                                    SplitReason = SplitReasons.GapInLayer,
                                    SplitsAtStart = true
                                };

                                if (data.Item2.HasSetting(SettingsConstants.SettingsFromTJoinInstance))
                                {
                                    gapStart.FrameEndSplitData = data.Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                                }
                            }
                            else if (previousSplit?.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                splitStart = new StudsSplitsPlateInfo
                                {
                                    SplitReason = SplitReasons.TopBottomPlateSplit,
                                    SplitsAtStart = true,
                                    AutoPlateSplitData = previousSplit.GetSplitLengtheningData()
                                };
                            }

                            // The piece spans from the previous start to this cut, or to the near
                            // edge of the gap.
                            var fb = new FramingBeam { LocationCurve = new SerializableCurve((Curve)line) };

                            // The end info follows this cut's reason: a plate split, a gap in the
                            // layer, or otherwise a simple T-join end.
                            if (data.Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                var splitEnd = new StudsSplitsPlateInfo { SplitReason = SplitReasons.TopBottomPlateSplit, SplitsAtStart = false };

                                // Frame end settings are attached to the end only on the first
                                // piece, and only when the split is marked as coming from the left
                                // wall end.
                                if (isFirst && data.Item2.HasSetting(SettingsConstants.SplitIsFromLeftWallEnd) &&
                                    data.Item2.GetSettingBool(SettingsConstants.SplitIsFromLeftWallEnd))
                                {
                                    splitEnd.FrameEndSplitData = data.Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SplitFromFrameEndSettings);
                                }

                                splitEnd.AutoPlateSplitData = data.Item2.GetSplitLengtheningData();

                                fb.SetEndSplitInfo(splitEnd);
                            }
                            else if (data.Item2.SplitReason == SplitReasons.GapInLayer || data.Item2.SplitReason == 0)
                            {
                                var splitEnd = new TJoinGapSplitInfo { SplitReason = SplitReasons.GapInLayer, SplitsAtStart = false };

                                if (data.Item2.HasSetting(SettingsConstants.SettingsFromTJoinInstance))
                                {
                                    splitEnd.FrameEndSplitData = data.Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                                }

                                fb.SetEndGapInLayerSplitInfo(splitEnd);
                            }
                            else
                            {
                                fb.SetTJoinSimpleEndSplitInfo();
                            }

                            // No start info is set on the first piece, which begins at the
                            // segment's own end. If the previous cut left gap info, that same gap
                            // info is used as this start, so both sides of the gap carry the same
                            // data.
                            if (splitStart != null && !isFirst)
                            {
                                if (!(previousSplitDataForEnd is TJoinGapSplitInfo))
                                {
                                    fb.SetStartSplitInfo(splitStart);
                                }
                                else if (previousSplitDataForEnd is TJoinGapSplitInfo info)
                                {
                                    fb.SetStarGapInLayertSplitInfo(info);
                                }
                            }

                            // For a gap cut, the new gap info is used as the start only when the
                            // previous cut was also a gap; otherwise the previous cut's plate
                            // split info is reused.
                            if (gapStart != null && !isFirst)
                            {
                                if (previousSplitDataForEnd is TJoinGapSplitInfo)
                                {
                                    fb.SetStarGapInLayertSplitInfo(gapStart);
                                }
                                else
                                {
                                    if (previousSplitDataForEnd != null)
                                    {
                                        fb.SetStartSplitInfo(previousSplitDataForEnd);
                                    }
                                }
                            }

                            // This runs after the start calls above whenever the previous cut left
                            // no join info, including after a cut with some other reason.
                            if (previousSplitDataForEnd == null && !isFirst)
                            {
                                fb.SetTJoinSimpleStartSplitInfo();
                            }

                            result.Add(fb);
                            isFirst = false;
                            // previousSplit supplies the lengthening data for the next cut's start
                            // info.
                            previousSplit = data.Item2;

                            // Stores the info for the next piece: plate split and gap cuts keep
                            // what was built for them, and any other reason clears it.
                            if (data.Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                previousSplitDataForEnd = splitStart;
                            }
                            else if (data.Item2.SplitReason == SplitReasons.GapInLayer || data.Item2.SplitReason == 0)
                            {
                                previousSplitDataForEnd = gapStart;
                            }
                            else
                            {
                                previousSplitDataForEnd = null;
                            }
                        }

                        // The tail piece runs from the last start to end 1. It is skipped when it
                        // cannot be built or equals the whole curve within 0.0001, for example
                        // when every cut was skipped.
                        var line1 = start.NewLineBound(CurveUtils.GetEndPoint(curve, 1));

                        if (line1 != null && !CurveUtils.IsCurvesEqual(curve, line1, 0.0001))
                        {
                            var fb = new FramingBeam { LocationCurve = new SerializableCurve((Curve)line1) };

                            // The tail's start mirrors the last cut. Frame end data is attached
                            // only when that split is explicitly not from the left wall end, the
                            // counterpart of the first-piece rule above.
                            if (points.Last().Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                var splitStart = new StudsSplitsPlateInfo { SplitReason = SplitReasons.TopBottomPlateSplit, SplitsAtStart = true };

                                if (points.Last().Item2.HasSetting(SettingsConstants.SplitIsFromLeftWallEnd) &&
                                    !points.Last().Item2.GetSettingBool(SettingsConstants.SplitIsFromLeftWallEnd))
                                {
                                    splitStart.FrameEndSplitData = points.Last().Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SplitFromFrameEndSettings);
                                }

                                splitStart.AutoPlateSplitData = points.Last().Item2.GetSplitLengtheningData();

                                fb.SetStartSplitInfo(splitStart);
                            }
                            else if (points.Last().Item2.SplitReason == SplitReasons.GapInLayer || points.Last().Item2.SplitReason == 0)
                            {
                                var gapStart = new TJoinGapSplitInfo { SplitReason = SplitReasons.GapInLayer, SplitsAtStart = true };

                                if (points.Last().Item2.HasSetting(SettingsConstants.SettingsFromTJoinInstance))
                                {
                                    gapStart.FrameEndSplitData = points.Last().Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                                }

                                fb.SetStarGapInLayertSplitInfo(gapStart);
                            }
                            else
                            {
                                // Any other reason gives the tail a simple T-join start.
                                fb.SetTJoinSimpleStartSplitInfo();
                            }

                            result.Add(fb);
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return result;
        }

        /// <summary>
        /// Builds one gap box per split, in input order. An exception, such as a null list or a
        /// split with no plane, stops the loop and returns the boxes made so far.
        /// </summary>
        public static List<OrientedXYZBox> GetBoxesFomSplits(List<SegmentSplitInfo> layerSplits, XYZ normalOfBox, XYZ widthVecOfBox)
        {
            var output = new List<OrientedXYZBox>();

            try
            {
                foreach (var split in layerSplits)
                {
                    var box = GetGapBox(normalOfBox, widthVecOfBox, split);
                    output.Add(box);
                }
            }
            catch
            {
                // ignored
            }

            return output;
        }

        /// <summary>
        /// Builds a box centred on the split plane's origin. Example with origin O, SplitOffset 2,
        /// width vector w, normal n and p = n×w: p1 = O − w + 100n − 100p, p2 = O + w − 100n −
        /// 100p, p3 = p1 + 200p, p4 = p2 + 200p.
        /// </summary>
        public static OrientedXYZBox GetGapBox(XYZ normalOfBox, XYZ widthVecOfBox, SegmentSplitInfo split)
        {
            // Half-extent of the box along the normal and along the cross-product direction, in
            // the same units as the inputs.
            var offsetBegin = 100;

            var origin = split.SplitPlane.FramePlane.Origin;
            var boxPoint1 = origin + widthVecOfBox.Negate() * split.SplitOffset / 2;
            var boxPoint2 = origin + widthVecOfBox * split.SplitOffset / 2;

            boxPoint1 = boxPoint1 + normalOfBox * offsetBegin;
            boxPoint2 = boxPoint2 + normalOfBox.Negate() * offsetBegin;

            // The third box axis. If normalOfBox and widthVecOfBox are parallel, it is zero, and
            // points 3 and 4 coincide with points 1 and 2.
            var otherPerpendicular = normalOfBox.CrossProduct(widthVecOfBox);

            boxPoint1 = boxPoint1 + otherPerpendicular.Negate() * offsetBegin;
            boxPoint2 = boxPoint2 + otherPerpendicular.Negate() * offsetBegin;

            var boxPoint3 = boxPoint1 + otherPerpendicular * offsetBegin * 2;
            var boxPoint4 = boxPoint2 + otherPerpendicular * offsetBegin * 2;

            return new OrientedXYZBox(boxPoint1, boxPoint2, boxPoint3, boxPoint4, normalOfBox, widthVecOfBox, false) { IsGap = true };
        }

        /// <summary>
        /// Working pair of a plate number and its splits. PlateNumber starts as the PlateNumber
        /// setting and is rewritten in place to an index into the segment's FramingBeams, or to -1.
        /// </summary>
        class PlateNumberAndSplits
        {
            public int PlateNumber;
            public List<SegmentSplitInfo> Splits;
        }
    }
}
