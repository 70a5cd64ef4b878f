/*
 * Assigns running siding numbers to a wall frame's vertical members and, unless wood-element
 * formulas are enabled, sets the brace-insert flags by whether each number is odd or even. With
 * special stud numbering and Both or FreeBoth spacing, left-side and right-side studs are
 * collected and numbered separately, each from its own wall end. Cripples on that path are reset
 * to zero. Otherwise all fetched verticals get fresh lines, are sorted once along one direction
 * and are numbered in a single run. End studs are then numbered per side when special numbering is
 * off, and touching walls are processed last.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.Numbering
{
    /// <summary>
    /// Holds no state; every method works only on the frame and document passed in.
    /// </summary>
    public class VerticalElementNumbering
    {
        /// <summary>
        /// Writes numbers and flags onto the frame's beams in place. Any exception ends the method
        /// silently, so members numbered before the failure keep their new values.
        /// </summary>
        internal void SortVerticalElements(TotalFrame frame, Document doc)
        {
            try
            {
                // The fetch settings start with studs and top and bottom cripples enabled, and
                // each path below adjusts them before fetching.
                var fls = GetFetchSettings();

                // Brace-insert flags are written only when wood-element formulas are off, so with
                // formulas on only SIDING_NUMBER changes.
                bool setInsertLeftRight = !frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;

                bool SpecialStudNumb = frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering;

                // This path numbers the two sides independently, so both the left run and the
                // right run start at 1.
                if ((frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering)
                    &&
                    (frame.CommonWallFrameInfo.StudSpacingType == DefaultConfig.Config.SpacingType.Both ||
                    frame.CommonWallFrameInfo.StudSpacingType == DefaultConfig.Config.SpacingType.FreeBoth))
                {
                    // When set, stud segments whose beams are gone still produce an entry, keeping
                    // their position in the count.
                    bool alignCripplesWithStuds = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;
                    NumberVerticals(GetVerticalLinesBeamsForStudsLeft(frame, doc, alignCripplesWithStuds).OrderBy(x => x.SegmentLine.GetEndPoint(0), new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight)).ToList(), frame.CommonWallFrameInfo.FrameV.LeftToRight, setInsertLeftRight);
                    // The negated direction makes the right side's run start at its own end, and
                    // position ties are judged along that direction.
                    NumberVerticals(GetVerticalLinesBeamsForStudsRight(frame, doc, alignCripplesWithStuds).OrderBy(x => x.SegmentLine.GetEndPoint(0), new XYZ_ByDirectionComparer(frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate())).ToList(), frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate(), setInsertLeftRight);

                    // With Studs cleared, the fetch returns only the other enabled kinds, the
                    // cripples. On this path they get number 0 and both brace flags false.
                    fls.Studs = false;
                    foreach (var v in frame.GetVerticalLinesAndBeams(doc, null, fls, true).Where(x => x.SegmentBeam != null))
                    {
                        ParameterUtilsAc.SetParameterValue(v.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, 0);
                        ParameterUtilsAc.SetParameterValue(v.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                        ParameterUtilsAc.SetParameterValue(v.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    }
                }
                else
                {
                    // By default numbering runs left to right. End spacing with special numbering
                    // reverses it, so counting starts from the right end.
                    XYZ startToEndDirection = frame.CommonWallFrameInfo.FrameV.LeftToRight;
                    if (frame.CommonWallFrameInfo.ToolsSettings.SpecialStudNumbering &&
                        frame.CommonWallFrameInfo.StudSpacingType == DefaultConfig.Config.SpacingType.End)
                    {
                        startToEndDirection = frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                    }

                    // End studs join the single run only under special numbering. Without it they
                    // are left out here and numbered per side by NumberFrameSides afterwards.
                    fls.FrameEnds = SpecialStudNumb;
                    // Vertical noggings are fetched only under special numbering and when
                    // GLOBAL_STATE reports a concrete floor.
                    fls.VerticalNoggings = SpecialStudNumb && GLOBAL_STATE.IsFloorConcrete();
                    fls.TakeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value;

                    // Entries without a SegmentLine are dropped, because both the sort and
                    // NumberVerticals read its start point.
                    var vertical = frame.GetVerticalLinesAndBeams(doc, null, fls, false).Where(x => x.SegmentLine != null).ToList();

                    // Обновление BlockCenterLine в потенциально переназначенных брусках
                    SetBlockCenterLineForEachBeam(frame, doc, vertical);

                    // The sort must follow the line refresh above, because the refreshed lines
                    // decide the order.
                    vertical = vertical.OrderBy(x => x.SegmentLine.GetEndPoint(0), new XYZ_ByDirectionComparer(startToEndDirection)).ToList();

                    // BeforeSort receives the sorted list before any numbers are written, and
                    // AfterSort after. AfterSort is given SetNumber, so any number it assigns also
                    // sets the brace flags by the same parity rule.
                    BridazoMovedNewStudsCopyNumberFromOriginal movedNewStuds = new BridazoMovedNewStudsCopyNumberFromOriginal(frame);
                    movedNewStuds.BeforeSort(vertical);

                    NumberVerticals(vertical, startToEndDirection, setInsertLeftRight);

                    movedNewStuds.AfterSort(vertical, (seg, number) => SetNumber(seg, number, setInsertLeftRight));
                }


                // Runs only when special numbering is off. Any SIDING_NUMBER written to an end
                // beam above is then overwritten with its per-side count.
                if (!SpecialStudNumb)
                {
                    NumberFrameSides(frame, doc);
                }

                // Runs after all numbering in this method, so it sees the final values.
                TouchingWallsCopyNumberFromMainFrame ttt = new TouchingWallsCopyNumberFromMainFrame();
                ttt.SortVerticalElements(frame, doc);
            }
            catch { }
        }

        /// <summary>
        /// Gives every entry that shares a SegmentUID the profile line of its vertical segment. The
        /// lookup repeats entry by entry until a line is found, and segments tagged TMP_SIDE_TAG
        /// supply none. For example, three beams on one segment all receive the same line, so they
        /// sort together and share one number. An exception leaves entries already updated as they
        /// are.
        /// </summary>
        private static void SetBlockCenterLineForEachBeam(TotalFrame frame, Document doc, List<LineBeamAndSegmentUID> vertical)
        {
            try
            {
                foreach (var segmentGroup in vertical.GroupBy(x => x.SegmentUID))
                {
                    Line line = null;
                    foreach (var seg in segmentGroup)
                    {
                        if (line == null)
                        {
                            var verticalFrameSegment = seg.GetVerticalSegment(frame, doc);

                            if (verticalFrameSegment.TMP_TAG != GLOBAL_PARAMETERS.TMP_SIDE_TAG)
                            {
                                line = verticalFrameSegment?.ProfileCurve?.GetLine();
                            }
                        }

                        if (line != null)
                        {
                            // Entries before the first found line, and entries in groups where
                            // none is found, keep the line they came with.
                            seg.SegmentLine = line;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts from the none settings and turns on only studs and top and bottom cripples.
        /// Callers then change fields on the returned object before fetching.
        /// </summary>
        public static FetchVerticalLinesAndBeamsSettings GetFetchSettings()
        {
            var fls = FetchVerticalLinesAndBeamsSettings.GetNoneSettings();
            fls.OpeningSettings.None = false;
            fls.Studs = true;
            fls.OpeningSettings.TopCripple = true;
            fls.OpeningSettings.BottomCripple = true;
            return fls;
        }

        /// <summary>
        /// Numbers entries in list order. A new number starts only when an entry's start point is
        /// offset from the previous entry's along startToEndDirection. For example, offsets of 0,
        /// 0, 600 and 1200 along the direction give 1, 1, 2, 3. An empty list writes nothing.
        /// </summary>
        private void NumberVerticals(List<LineBeamAndSegmentUID> vertical, XYZ startToEndDirection, bool setInsertLeftRight)
        {
            int number = 0;
            XYZ prevPoint = null;

            foreach (var vert in vertical)
            {
                XYZ pnt = vert.SegmentLine.GetEndPoint(0);
                if (prevPoint == null)
                {
                    number++;
                }
                else
                {
                    // Only the signed offset along startToEndDirection is tested against zero,
                    // within the tolerance of IsDoublesEqual. Points that differ only in other
                    // directions therefore share a number.
                    if (!DoubleUtilities.IsDoublesEqual(
                        prevPoint.GetDistanceInVerctorWithSign(pnt, startToEndDirection), 0d))
                    {
                        number++;
                    }
                }

                prevPoint = pnt;

                // Tag keeps the same number as text on the entry for later readers of the list.
                vert.Tag = number.ToString();

                SetNumber(vert, number, setInsertLeftRight);
            }
        }
        /// <summary>
        /// Odd numbers set BRACE_INSERT_LEFT and clear RIGHT, and even numbers do the reverse. For
        /// example, 3 gives left true and right false, and 0 or 2 gives right true and left false.
        /// SIDING_NUMBER is written regardless of setInsertLeftRight.
        /// </summary>
        private static void SetNumber(LineBeamAndSegmentUID vert, int number, bool setInsertLeftRight)
        {
            FramingParameterUtils.SetParameterValue(vert.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, number);

            if (setInsertLeftRight)
            {
                bool evenNumber = number % 2 == 0;
                FramingParameterUtils.SetParameterValue(vert.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, evenNumber);
                FramingParameterUtils.SetParameterValue(vert.SegmentBeam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, !evenNumber);
            }
        }

        /// <summary>
        /// Numbers the beams of the left end segment and of the right end segment separately, each
        /// ordered from its own end inward. Unlike NumberVerticals, every beam gets its own number
        /// even when positions coincide; two beams at the left end get 1 and 2.
        /// </summary>
        private void NumberFrameSides(TotalFrame totalWallFrame, Document doc)
        {
            List<LineBeamAndSegmentUID> leftSectionSegments = new List<LineBeamAndSegmentUID>();
            List<LineBeamAndSegmentUID> rightSectionSegments = new List<LineBeamAndSegmentUID>();

            VerticalFrameSegment segmentLeftEnd = totalWallFrame.GetLeftEndFrameSegment();

            List<FamilyInstance> segmentLeftEndBeams = segmentLeftEnd?.GetAllBeams(doc) ?? new List<FamilyInstance>();
            foreach (var b in segmentLeftEndBeams)
            {
                leftSectionSegments.Add(new LineBeamAndSegmentUID(b.GetLocationCurveLineAsCopy(), segmentLeftEnd, b, StudType.WallEndStud));
            }

            VerticalFrameSegment segmentRightEnd = totalWallFrame.GetRightEndFrameSegment();

            List<FamilyInstance> segmentRightEndBeams = segmentRightEnd?.GetAllBeams(doc) ?? new List<FamilyInstance>();
            foreach (var b in segmentRightEndBeams)
            {

                rightSectionSegments.Add(new LineBeamAndSegmentUID(b.GetLocationCurveLineAsCopy(), segmentRightEnd, b, StudType.WallEndStud));
            }

            XYZ_ByDirectionComparer compLeft = new XYZ_ByDirectionComparer(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight);
            leftSectionSegments = leftSectionSegments.OrderBy(x => x.SegmentLine.GetEndPoint(0), compLeft).ToList();

            // The negated direction makes the right end's count start at the outermost right beam.
            XYZ_ByDirectionComparer compRight = new XYZ_ByDirectionComparer(totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight.Negate());
            rightSectionSegments = rightSectionSegments.OrderBy(x => x.SegmentLine.GetEndPoint(0), compRight).ToList();

            int i = 1;
            foreach (var l in leftSectionSegments)
            {
                FramingParameterUtils.SetParameterValue(l.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, i);
                i++;
            }

            // The counter restarts, so the right end also starts at 1.
            i = 1;
            foreach (var l in rightSectionSegments)
            {
                FramingParameterUtils.SetParameterValue(l.SegmentBeam, GLOBAL_PARAMETERS.SIDING_NUMBER, i);
                i++;
            }
        }

        /// <summary>
        /// Collects the stud segments of all left-side groups, then the beams of the left end
        /// segment marked WallEndStud. An exception returns an empty list.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStudsLeft(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false)
        {
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            try
            {
                foreach (var group in frame.VerticalSegmentGroups.FindAll(x => x.Side == FrameSide.Left))
                {
                    foreach (var seg in group.Segments)
                    {
                        var b = seg.GetAllBeams(doc);
                        // The placeholder uses the segment's profile line and has no beam, so the
                        // empty position still takes a number in NumberVerticals.
                        if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !b.Any())
                        {
                            vertical.Add(new LineBeamAndSegmentUID(seg.ProfileCurve.GetLine(), seg, null, StudType.VerticalStud));
                        }

                        foreach (var bb in b)
                        {
                            vertical.Add(new LineBeamAndSegmentUID(bb.GetLocationCurveLineAsCopy(), seg, bb, StudType.VerticalStud));
                        }
                    }
                }

                var leftEnd = frame.GetLeftEndFrameSegment();

                var leftEndBeams = leftEnd?.GetAllBeams(doc);
                // The end beams are walked only when an end segment exists, so a frame without one
                // yields only the side studs.
                if (leftEnd != null)
                {
                    foreach (var b in leftEndBeams)
                    {
                        vertical.Add(new LineBeamAndSegmentUID(b.GetLocationCurveLineAsCopy(), leftEnd, b, StudType.WallEndStud));
                    }
                }
            }
            catch (Exception ex)
            { vertical.Clear(); }

            return vertical;
        }
        /// <summary>
        /// Mirrors GetVerticalLinesBeamsForStudsLeft for the right-side groups and the right end
        /// segment.
        /// </summary>
        private List<LineBeamAndSegmentUID> GetVerticalLinesBeamsForStudsRight(TotalFrame frame, Document doc, bool takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted = false)
        {
            List<LineBeamAndSegmentUID> vertical = new List<LineBeamAndSegmentUID>();

            try
            {
                foreach (var group in frame.VerticalSegmentGroups.FindAll(x => x.Side == FrameSide.Right))
                {
                    foreach (var seg in group.Segments)
                    {
                        var b = seg.GetAllBeams(doc);
                        if (takeStudssEvenIfNoBeamsPresentMeaningThatTheyAreDeleted && !b.Any())
                        {
                            vertical.Add(new LineBeamAndSegmentUID(seg.ProfileCurve.GetLine(), seg, null, StudType.VerticalStud));
                        }

                        foreach (var bb in b)
                        {
                            vertical.Add(new LineBeamAndSegmentUID(bb.GetLocationCurveLineAsCopy(), seg, bb, StudType.VerticalStud));
                        }
                    }
                }

                var rightEnd = frame.GetRightEndFrameSegment();

                var rightEndBeams = rightEnd?.GetAllBeams(doc);
                if (rightEnd != null)
                {
                    foreach (var b in rightEndBeams)
                    {
                        vertical.Add(new LineBeamAndSegmentUID(b.GetLocationCurveLineAsCopy(), rightEnd, b, StudType.WallEndStud));
                    }
                }
            }
            catch (Exception ex)
            { vertical.Clear(); }

            return vertical;
        }
    }
}
