/*
 * Repairs a list of lines and then orders it, in two passes over one shared list of items. The
 * constructor wraps each line in an item and at once removes lines shorter than a fixed threshold,
 * stretching the two lines touching each short line so that they meet at their common
 * intersection. GetLinesContinuos then walks the repaired items, each time taking the unused line
 * with the nearest end. It groups them into chains that break wherever that nearest end lies more
 * than 0.0001 away. The Proceeded flag on each item carries state through both passes and is
 * cleared between them.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry
{
    public class ProceedLinesData
    {
        public List<ProceedLinesDataItem> Data;
        /// <summary>
        /// Length threshold: lines shorter than this are removed by the constructor, and in
        /// chaining a stored line is reused as is when its far end lies closer than this to the
        /// chain end. It is static and settable, so a change affects every instance.
        /// </summary>
        public static double RevitShortCurveTolerance = 0.0025602645572916664;
        private List<Line> _lines;
        public ProceedLinesData(List<Line> lines)
        {
            _lines = lines;
            Data = new List<ProceedLinesDataItem>();
            foreach (Line line in lines)
            {
                Data.Add(new ProceedLinesDataItem(line));
            }
            // Runs before the constructor returns, so Data is already repaired; only the items'
            // Line fields are replaced, and the caller's list keeps its own lines.
            RemoveLinesShorteeThenRevitTolerance();
        }

        private void RemoveLinesShorteeThenRevitTolerance()
        {
            List<Line> deleteShortLines = new List<Line>();
            // The short lines are collected up front, so a neighbour shortened below the
            // threshold during this pass is not removed in it.
            var shortLines = Data.FindAll(x => x.Line.Length < RevitShortCurveTolerance);
            foreach (ProceedLinesDataItem itemToFind in shortLines)
            {
                var startPoint = CurveUtils.GetEndPoint(itemToFind.Line, 0);
                var endPoint = CurveUtils.GetEndPoint(itemToFind.Line, 1);
                // Marking the short line as used keeps it from being picked as its own
                // neighbour, since its own ends lie at distance zero. Earlier short lines stay
                // marked as well, so they cannot serve as neighbours either.
                itemToFind.Proceeded = true;
                // For every item, the point is measured to both ends; the smaller distance
                // becomes dist and the opposite end becomes nextPoint, and on a tie end 0 is
                // taken. Items are then sorted by dist and used items are dropped. The query
                // is lazy and runs at ToList below, after the flag above has been set.
                var startCandidates = Data.Select(item => new { item, dist0 = startPoint.DistanceTo(LineUtils.GetEndPoint(item.Line, 0)) })
                    .Select(entry => new { withDist0 = entry, dist1 = startPoint.DistanceTo(LineUtils.GetEndPoint(entry.item.Line, 1)) })
                    .Select(entry => new { withDist1 = entry, dist = entry.withDist0.dist0 < entry.dist1 ? entry.withDist0.dist0 : entry.dist1 })
                    .Select(entry => new { withDist = entry, nextPoint = entry.withDist1.withDist0.dist0 < entry.withDist1.dist1 ? LineUtils.GetEndPoint(entry.withDist1.withDist0.item.Line, 1) : LineUtils.GetEndPoint(entry.withDist1.withDist0.item.Line, 0) })
                    .OrderBy(entry => entry.withDist.dist).Where(entry => entry.withDist.withDist1.withDist0.item.Proceeded == false)
                    .Select(entry => new
                    {
                        entry.withDist.dist,
                        entry.nextPoint,
                        entry.withDist.withDist1.withDist0.dist0,
                        entry.withDist.withDist1.dist1,
                        item = entry.withDist.withDist1.withDist0.item
                    });
                var endCandidates = Data.Select(item => new { item, dist0 = endPoint.DistanceTo(LineUtils.GetEndPoint(item.Line, 0)) })
                    .Select(entry => new { withDist0 = entry, dist1 = endPoint.DistanceTo(LineUtils.GetEndPoint(entry.item.Line, 1)) })
                    .Select(entry => new { withDist1 = entry, dist = entry.withDist0.dist0 < entry.dist1 ? entry.withDist0.dist0 : entry.dist1 })
                    .Select(entry => new { withDist = entry, nextPoint = entry.withDist1.withDist0.dist0 < entry.withDist1.dist1 ? LineUtils.GetEndPoint(entry.withDist1.withDist0.item.Line, 1) : LineUtils.GetEndPoint(entry.withDist1.withDist0.item.Line, 0) })
                    .OrderBy(entry => entry.withDist.dist).Where(entry => entry.withDist.withDist1.withDist0.item.Proceeded == false)
                    .Select(entry => new
                    {
                        entry.withDist.dist,
                        entry.nextPoint,
                        entry.withDist.withDist1.withDist0.dist0,
                        entry.withDist.withDist1.dist1,
                        item = entry.withDist.withDist1.withDist0.item
                    });
                // This is the nearest unused line for each end, or null when every other line
                // is already used.
                var startNeighbour = startCandidates.ToList().FirstOrDefault();
                var endNeighbour = endCandidates.ToList().FirstOrDefault();

                // Both neighbours must touch the short line within the tolerance of
                // IsDoublesEqual; a short line with a free end, or one merely near another
                // line, stays in Data.
                if (startNeighbour != null && endNeighbour != null &&
                    DoubleUtilities.IsDoublesEqual(startNeighbour.dist, 0) &&
                    DoubleUtilities.IsDoublesEqual(endNeighbour.dist, 0))
                {
                    // Unbound copies let the intersection lie beyond either neighbour's
                    // current ends.
                    var sideLine1_0 = LineUtils.MakeLineUnbound(startNeighbour.item.Line);
                    var sideLine2_0 = LineUtils.MakeLineUnbound(endNeighbour.item.Line);
                    // A null point leaves the short line and both neighbours untouched.
                    var intPoint = IntersectionUtils.GetCurvesIntersectionPoint(sideLine1_0, sideLine2_0, null);
                    if (intPoint != null)
                    {
                        var spPoint = CurveUtils.GetEndPoint(startNeighbour.item.Line, 0);
                        var epPoint = CurveUtils.GetEndPoint(startNeighbour.item.Line, 1);
                        // The neighbour's end nearer the intersection is replaced and its far
                        // end is kept. For a line from (0,0,0) to (10,0,0) and an intersection
                        // at (10.002,0,0), the distances are 10.002 and 0.002, so the else
                        // branch builds (0,0,0) to (10.002,0,0), which keeps its direction.
                        if (PointUtils.GetDistance(intPoint, spPoint, 0) < PointUtils.GetDistance(intPoint, epPoint, 0))
                        {
                            startNeighbour.item.Line = LineUtils.NewLineBound(intPoint, epPoint);
                        }
                        else
                        {
                            startNeighbour.item.Line = LineUtils.NewLineBound(spPoint, intPoint);
                        }

                        // The neighbour at the short line's end is trimmed in the same way.
                        var spPoint1 = CurveUtils.GetEndPoint(endNeighbour.item.Line, 0);
                        var epPoint1 = CurveUtils.GetEndPoint(endNeighbour.item.Line, 1);
                        if (PointUtils.GetDistance(intPoint, spPoint1, 0) < PointUtils.GetDistance(intPoint, epPoint1, 0))
                        {
                            endNeighbour.item.Line = LineUtils.NewLineBound(intPoint, epPoint1);
                        }
                        else
                        {
                            endNeighbour.item.Line = LineUtils.NewLineBound(spPoint1, intPoint);
                        }

                        // A short line is queued for removal only after both of its neighbours
                        // have been reshaped.
                        deleteShortLines.Add(itemToFind.Line);
                    }
                }
            }

            try
            {
                // Clearing the flags hands GetLinesContinuos a list in which every item is unused.
                Data.ForEach(x => x.Proceeded = false);
                // Lines are matched by geometry in either direction within 0.0001.
                if (deleteShortLines.Any())
                    Data.RemoveAll(x => deleteShortLines.Any(y => x.Line.AreEqualInAnyDirection(y, 0.0001)));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Data must hold at least one item. The first chain starts with a copy of Data[0] in its
        /// stored direction, and its end 1 becomes the point to extend from.
        /// </summary>
        public List<List<Curve>> GetLinesContinuos()
        {
            List<List<Curve>> linesResult = new List<List<Curve>>();
            List<Curve> curves = new List<Curve>();
            Line line = Data[0].Line.Clone() as Line;
            XYZ nextPoint = LineUtils.GetEndPoint(line, 1);
            curves.Add(line);
            Data[0].Proceeded = true;


            // The count caps the number of iterations; normally the loop ends at the break once
            // every item is used.
            for (int i = 0; i < 9999; i++)
            {
                var candidates = Data.Select(item => new { item, dist0 = nextPoint.DistanceTo(LineUtils.GetEndPoint(item.Line, 0)) })
                    .Select(entry => new { withDist0 = entry, dist1 = nextPoint.DistanceTo(LineUtils.GetEndPoint(entry.item.Line, 1)) })
                    .Select(entry => new { withDist1 = entry, dist = entry.withDist0.dist0 < entry.dist1 ? entry.withDist0.dist0 : entry.dist1 })
                    .Select(entry => new { withDist = entry, nextPoint = entry.withDist1.withDist0.dist0 < entry.withDist1.dist1 ? LineUtils.GetEndPoint(entry.withDist1.withDist0.item.Line, 1) : LineUtils.GetEndPoint(entry.withDist1.withDist0.item.Line, 0) })
                    .OrderBy(entry => entry.withDist.dist).Where(entry => entry.withDist.withDist1.withDist0.item.Proceeded == false)
                    .Select(entry => new
                    {
                        entry.withDist.dist,
                        entry.nextPoint,
                        entry.withDist.withDist1.withDist0.dist0,
                        entry.withDist.withDist1.dist1,
                        item = entry.withDist.withDist1.withDist0.item
                    });
                if (candidates.Count() == 0) break;
                var nextLineItem = candidates.First();
                // For example, with the chain ending at (5,0,0), a line from (20,0,0) to (25,0,0)
                // has dist 15. The current chain is therefore stored, and a new chain starts with
                // that line, extending from its end 1.
                if (nextLineItem.dist > 0.0001)
                {
                    linesResult.Add(curves);
                    curves = new List<Curve>();
                    line = nextLineItem.item.Line.Clone() as Line;
                    curves.Add(line);
                    nextPoint = LineUtils.GetEndPoint(line, 1);
                    nextLineItem.item.Proceeded = true;
                    continue;
                }

                // This distance from the chain end to the candidate's far end is roughly the
                // candidate's length. Below the threshold, the stored line is appended unchanged.
                if (PointUtils.GetDistance(nextPoint, nextLineItem.nextPoint, 0) < RevitShortCurveTolerance)
                {
                    line = nextLineItem.item.Line;
                }
                else
                {
                    // Drawing a new line from the chain end closes any gap of up to 0.0001 and
                    // orients the line head to tail. For example, with the chain end at (5,0,0)
                    // and a stored line from (5,3,0) to (5,0,0), dist1 is 0, so the appended line
                    // runs from (5,0,0) to (5,3,0).
                    line = LineUtils.NewLineBound(nextPoint, nextLineItem.nextPoint);
                }

                curves.Add(line);
                nextPoint = LineUtils.GetEndPoint(line, 1);
                nextLineItem.item.Proceeded = true;
            }

            // The last open chain is added here, so the result always holds at least one chain.
            linesResult.Add(curves);
            return linesResult;
        }
    }


    /// <summary>
    /// A mutable pair of a line and a use flag, shared by both passes.
    /// </summary>
    public class ProceedLinesDataItem
    {
        public Line Line;
        /// <summary>
        /// Set while a line is being repaired, or once it has been placed in a chain.
        /// </summary>
        public bool Proceeded;


        public ProceedLinesDataItem(Line Line)
        {
            this.Line = Line;
            Proceeded = false;
        }
    }
}
