/*
 * Diagonal top cripples, written from the callers (CreateUpdateTopCrippleStuds and the joined
 * opening's top cripples) and from CreateUpdateTopCrippleBySide beside it. The zone over the header
 * is cut into bays (CrippleStudManager.CalculateTopDiagonalData: count, bay length, rise height);
 * in each bay one cripple runs from the header at one end of the bay up to the other end, the bays
 * alternating their direction. The far end stands on what the straight cripple there would meet,
 * or, with a rise height, that height over the header. Aligned with the studs, the bay ends are
 * where the studs cross the zone.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.ElementUtils.StorageClasses;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
    public partial class TopCrippleUpdater
    {
        /// <summary>
        /// Builds one side's diagonal top cripples and returns one insert line per bay, including
        /// bays whose beam was removed as too short. It returns an empty list, changing nothing but
        /// the manager's length, when the segment has no profile curve or any of its beams is
        /// locked. Any exception is swallowed and the lines built so far are returned.
        /// </summary>
        public List<VerticalFrameSegment> CreateUpdateTopCrippleBySideDiagonal(int bays, VerticalFrameSegment segment, XYZ pushVector,
            double riseHeight, double bayLength, List<VerticalFrameSegment> verticalSegments, bool useVerticalSegments,
            double crippleLength, string openingUid, OpeningOffsets offsets)
        {
            var placingSegments = new List<VerticalFrameSegment>();
            try
            {
                if (segment?.ProfileCurve == null)
                {
                    return placingSegments;
                }
                _topCrippleStudsManager.Length = crippleLength;
                if (segment.ProfileCurve.IsAnyBeamLocked(_doc)) return placingSegments;

                // The zone starts at the segment's end point, moved back against the push vector
                // by the left-side initial top cripple offset.
                var o_1 = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(_fOpening, _frame, _doc, FrameSide.Left, out _);
                var zoneStart = segment.ProfileCurve.GetEndPoint() + pushVector.Negate() * o_1;

                var points = new List<XYZ>();
                // Aligned case: each stud line is made unbounded and intersected with a zone line
                // crippleLength long. Studs that miss are dropped and the rest are sorted by
                // distance along the push vector, so bay ends follow position, not list order.
                if (useVerticalSegments && verticalSegments != null)
                {
                    var zoneLine = LineUtils.NewLineBound(zoneStart, zoneStart + pushVector * crippleLength);
                    points = verticalSegments.Select(x => x.ProfileCurve.GetLine().MakeLineUnbound().GetCurvesIntersectionPoint(zoneLine))
                        .Where(x => x != null).OrderBy(x => (x - zoneStart).DotProduct(pushVector)).ToList();
                }
                else
                {
                    // Even case: bays + 1 points spaced bayLength apart. For example, bays 3 and
                    // bayLength 2 give offsets 0, 2, 4 and 6 from zoneStart.
                    for (int i = 0; i <= bays; i++)
                    {
                        points.Add(zoneStart + pushVector * (bayLength * i));
                    }
                }

                // There is one cripple per pair of neighbouring points, so one or no point gives
                // zero cripples. The loop indexes FramingBeams up to count - 1, so the resize call
                // must come first.
                int count = System.Math.Max(0, points.Count - 1);
                AddRemoveCrippleFramingBeams(count, _fOpening, segment, _doc);
                // TopUID is cleared and then set by every bay whose far end reports one, so the
                // last such bay wins. BottomUID is always the header's top segment.
                segment.TopUID = "";
                segment.BottomUID = _openingHeader.Header.TopSegment.UID;
                var lineProvider = GetLineProvider(openingUid, offsets?.TopOffset ?? 0);
                var up = _frame.CommonWallFrameInfo.FrameV.BottomToTop;

                for (int i = 0; i < count; i++)
                {
                    // Even bays rise along the push vector, odd bays against it.
                    var low = i % 2 == 0 ? points[i] : points[i + 1];
                    // With points p0 to p3, bay 0 runs p0 to p1, bay 1 runs p2 to p1 and bay 2
                    // runs p2 to p3, so neighbouring bays share their ends.
                    var high = i % 2 == 0 ? points[i + 1] : points[i];
                    var lowData = lineProvider.GetTopCrippleInsertLineData(ref low);
                    var highData = lineProvider.GetTopCrippleInsertLineData(ref high);
                    if (highData.TopUID != null) segment.TopUID = highData.TopUID;

                    // The cripple starts at the bottom of the low point's straight insert line and
                    // ends at the top of the high point's line, so it leaves the header at one end
                    // and meets the top element at the other.
                    var start = lowData.InsertLine.GetEndPoint(0);
                    var end = highData.InsertLine.GetEndPoint(1);
                    // A rise height only lowers the end. Example: with the high line starting at
                    // height 10 and ending at 18 and riseHeight 5, the end is lowered to 15; an
                    // end at 12 stays at 12.
                    if (riseHeight > 0)
                    {
                        var raised = highData.InsertLine.GetEndPoint(0) + up * riseHeight;
                        if ((end - raised).DotProduct(up) > 0) end = raised;
                    }
                    var insertLine = LineUtils.NewLineBound(start, end);

                    var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                    framingBeam.RemoveSetting("SideCutOutCripple");
                    framingBeam.JoinstoOnEnd = highData.TopIntersectCustom;

                    Element beam = null;
                    // The usable length is the line minus half the top flange at the high end and
                    // half the bottom flange at the low end. Below the minimum for top cripple
                    // studs the slot's beams are removed, but the line still goes into
                    // placingSegments.
                    if (insertLine.GetLength() - highData.TopFlange / 2d - lowData.BottomFlange / 2d <
                        _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TopCrippleStud))
                    {
                        framingBeam.RemoveAll(_doc);
                    }
                    else
                    {
                        beam = CreateUpdateDiagonalCrippleBeam(segment, i, insertLine, openingUid);
                    }

                    // Only a beam that exists is registered with the overlay manager.
                    if (beam != null) _overlayManagerSingleton.Add(beam, StudType.TopCrippleStud, openingUid, segment.TMP_TAG);
                    placingSegments.Add(new VerticalFrameSegment(insertLine, 0, FrameSide.Undefined));
                }
            }
            catch { }
            return placingSegments;
        }

        /// <summary>
        /// As CreateUpdateTopCrippleBeam, for a line that is not upright.
        /// </summary>
        private Element CreateUpdateDiagonalCrippleBeam(VerticalFrameSegment segment, int index, Line insertLine, string openingUid)
        {
            // Places the beam at index along a sloped line. A locked beam is returned untouched.
            // With no header, or when the overlay manager refuses the line, the slot's beams are
            // removed and null is returned.
            var framingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index];
            var beam = framingBeam.GetBeam(_doc);
            if (beam.IsBeamLocked())
            {
                return beam;
            }

            if (!_openingHeader.Header.HeaderExists(_doc) ||
                !_overlayManagerSingleton.CanAddElement(insertLine, _topCrippleSymbol, null, StudType.TopCrippleStud, openingUid, _frame.Get180()))
            {
                framingBeam.RemoveAll(_doc);
                return null;
            }

            var disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            // An existing beam is moved onto the new line. Otherwise a new beam is created and
            // wrapped in a FramingBeam built from the old entry, replacing it at the same index.
            if (beam != null)
            {
                UtilsWallPlus.AssignLocationCurve(beam, insertLine, _topCrippleSymbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
            }
            else
            {
                beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId, _doc, _topCrippleSymbol, _frameHostLevel, insertLine, disallowJoins, false, openingUid);
                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[index] = new FramingBeam(beam, framingBeam, "");
            }

            // Center and common parameters, rotation, roof slope and the top slope and flange are
            // applied alike to reused and new beams.
            if (beam != null)
            {
                beam.SetCenterAndOtherCommonParameters(_frame.GetCreateBeamData(), false);
                CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam as FamilyInstance, _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _topCrippleStudsManager.Rotate180First, framingBeam);
                BeamCreator.SetRoofSlope(beam, segment, _frame, ExtendEndsData.GetDefault(), true, true);
                OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(_openingHeader, beam, framingBeam, _frame, true);
            }
            return beam;
        }
    }
}
