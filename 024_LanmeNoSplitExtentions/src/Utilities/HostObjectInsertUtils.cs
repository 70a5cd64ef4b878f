/*
 * Turns wall openings into HostInsert intervals on a wall's location line and uses them to place,
 * move or filter the points where the wall is split. Openings become inserts by projecting their
 * outline corners onto the wall line, and overlapping inserts are cut into non-overlapping pieces.
 * Split points are then pushed beyond an insert by its split distance, dropped when they fall
 * inside a neighbouring insert or when a gap around them touches one, or generated on each side of
 * an insert. Points and curves are ordered with direction comparers, so the code assumes insert
 * lines point the same way as the wall line.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.DataClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.Extentions.ExplodeWall;
using LanmeNo.SplitExtentions.Enums;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.SplitExtentions.Persistance;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.SplitExtentions.Utilities;

/// <summary>
/// Stateless static helpers; the only types that hold data are the two nested result classes
/// SplitPoint and HostInsertSplitPoints.
/// </summary>
public class HostObjectInsertUtils
{
    /// <summary>
    /// Picks the split distance and minimum width for the opening's category, then builds one
    /// insert spanning the opening along the wall. With a null config both values are 0, so the
    /// insert has zero split distance and always passes the width check. Any exception makes it
    /// return null, which GetHostInserts drops.
    /// </summary>
    public static HostInsert GetAsHostInsert(OpeningInformation opening, SplitByElementsSettings config, Curve projectionLine)
    {
        try
        {
            // The category id is compared with long literals below.
            var category = opening.Category.Id.IntOrLong();

            InsertCategory kategoria;
            double splitDistance, minWidth;
            // Only the two listed ids map to Window and Door; every other category falls into
            // Generic and uses the generic settings.
            switch (category)
            {
                case -2000014L: // Okno
                    kategoria = InsertCategory.Window;
                    splitDistance = config?.WindowSplitDistance ?? 0;
                    minWidth = config?.MinSplittingWindowWidth ?? 0;
                    break;
                case -2000023L: // Drzwi
                    kategoria = InsertCategory.Door;
                    splitDistance = config?.DoorSplitDistance ?? 0;
                    minWidth = config?.MinSplittingDoorWidth ?? 0;
                    break;
                default: // Generic/Other
                    kategoria = InsertCategory.Generic;
                    splitDistance = config?.GenericSplitDistance ?? 0;
                    minWidth = config?.MinSplittingGenericWidth ?? 0;
                    break;
            }

            // The interval the opening covers on the wall line, oriented like the projection line.
            var locationLine = GetLocationLineBasedOnOutline(opening.OpeningOutline, projectionLine);
            var isOk = locationLine.Length.IsMoreOrEqual(minWidth);

            // Both side flags are true because a freshly built insert's ends are the opening's
            // real edges; Arround asks for split points on both sides of it.
            return new HostInsert(
                opening.Guid,
                locationLine,
                kategoria,
                splitDistance,
                true,
                true,
                isOk,
                InsertSplittingType.Arround
                );
        }
        catch (Exception)
        {
        }
        // Reached only after an exception; the default of the class type is null.
        return default;
    }

    /// <summary>
    /// Keeps the input order and skips openings that yield null. The per-opening try lets one
    /// failing opening leave the others in the result.
    /// </summary>
    public static List<HostInsert> GetHostInserts(List<OpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
    {
        var inserts = new List<HostInsert>();
        foreach (var opening in openings)
        {
            try
            {
                var insert = GetAsHostInsert(opening, config, projectionLine);
                if (insert != null)
                {
                    inserts.Add(insert);
                }
            }
            catch (Exception)
            {
            }
        }
        return inserts;
    }

    /// <summary>
    /// System openings are always Generic and use the generic distance and width. The config is
    /// read without a null check, and exceptions are not caught here.
    /// </summary>
    public static List<HostInsert> GetHostInserts(List<SystemOpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
    {
        var inserts = new List<HostInsert>();
        foreach (var opening in openings)
        {
            double dist = config.GenericSplitDistance;
            var locationLine = GetLocationLineBasedOnOutline(opening.OpeningOutline, projectionLine);
            var isOk = locationLine.Length.IsMoreOrEqual(config.MinSplittingGenericWidth);
            inserts.Add(new(
                opening.Guid,
                locationLine,
                InsertCategory.Generic,
                dist,
                true,
                true,
                isOk,
                InsertSplittingType.Arround
                ));
        }
        return inserts;
    }

    /// <summary>
    /// Profile openings get the ProfileOpening category with the system distance and width, and an
    /// empty id string.
    /// </summary>
    public static List<HostInsert> GetHostInserts(List<ProfileOpeningInformation> openings, SplitByElementsSettings config, Curve projectionLine)
    {
        var inserts = new List<HostInsert>();
        foreach (var opening in openings)
        {
            double dist = config.SystemSplitDistance;
            var locationLine = GetLocationLineBasedOnOutline(opening.OpeningOutline, projectionLine);
            var isOk = locationLine.Length.IsMoreOrEqual(config.MinSplittingSystemWidth);
            inserts.Add(new(
                "",
                locationLine,
                InsertCategory.ProfileOpening,
                dist,
                true,
                true,
                isOk,
                InsertSplittingType.Arround
                ));
        }
        return inserts;
    }

    /// <summary>
    /// Projects the outline's minimum and maximum corners perpendicular onto the projection line.
    /// The line is unbound first, so corners beyond the wall's ends still project. Example: wall
    /// along +X, outline corners at x=3 and x=5, result is a line from x=3 to x=5 on the wall line.
    /// </summary>
    public static Curve GetLocationLineBasedOnOutline(Outline outline, Curve projectionLine)
    {
        Curve locationLine = null;
        // MakeUnbound changes the curve it is called on, so a clone keeps the caller's line
        // bounded.
        var projLine = projectionLine.Clone();
        projLine.MakeUnbound();
        var p0 = ProjectionUtils.GetPointProjectedPerpendicular(projLine, outline.MinimumPoint);
        var p1 = ProjectionUtils.GetPointProjectedPerpendicular(projLine, outline.MaximumPoint);
        locationLine = LineUtils.NewLineBound(p0, p1);
        // Reverses the result when its direction differs from the wall line's, so later sorting
        // and endpoint-index logic can treat endpoint 0 as the start along the wall.
        if (!VectorUtils.IsVectorsEqual(VectorUtils.GetVectorOfCurve(locationLine), VectorUtils.GetVectorOfCurve(projectionLine)))
        {
            locationLine = (Line)locationLine.CreateReversed();
        }

        return locationLine;
    }


    /// <summary>
    /// Sorts the inserts along the first insert's direction and folds them in one at a time. Each
    /// newcomer splits the pieces accumulated so far, so the result has no overlapping intervals.
    /// An empty input gives an empty list, and a single insert is returned unchanged in a new list.
    /// </summary>
    public static List<HostInsert> GetHostInsertSplitedByIntersections(List<HostInsert> inserts)
    {
        List<HostInsert> outputInserts = new List<HostInsert>();

        if (inserts.Count == 0)
        {
            return outputInserts;
        }
        if (inserts.Count == 1)
        {
            outputInserts.Add(inserts[0]);
            return outputInserts;
        }

        // The first insert's direction orders all inserts, which assumes they share the wall's
        // direction.
        var comparer = new CurveByDirectionComparer(VectorUtils.GetVectorOfCurve(inserts[0].LocationLine), false);
        var insertsSorted = inserts.OrderBy(k => k.LocationLine, comparer).ToList();

        for (int i = 0; i < insertsSorted.Count; i++)
        {
            // Each step builds a fresh list from the previous one plus the next insert in sorted
            // order.
            outputInserts = GetHostInsertSplittedByIntersection(outputInserts, insertsSorted[i]);
        }

        return outputInserts;
    }

    /// <summary>
    /// Walks the existing pieces while the splitter shrinks to its right remainder after each
    /// overlap. Example: piece A window [0,4] with splitter B door [2,6] gives A's left part [0,2]
    /// as a window, overlap [2,4] as Mixed with distance 0 and DoNotSplit, and the splitter becomes
    /// door [4,6]; that part is appended after the loop.
    /// </summary>
    private static List<HostInsert> GetHostInsertSplittedByIntersection(List<HostInsert> insertToSplit, HostInsert splittingInsert)
    {
        List<HostInsert> _newInserts = new List<HostInsert>();
        var splittingHostInsert = splittingInsert;

        for (int i = 0; i < insertToSplit.Count; i++)
        {
            // Once the splitter is fully consumed, the remaining pieces are copied unchanged.
            if (splittingHostInsert == null)
            {
                _newInserts.Add(insertToSplit[i]);
                continue;
            }

            var result = GetLineIntersection(splittingHostInsert.LocationLine, insertToSplit[i].LocationLine);

            // With no overlap, the existing piece is kept whole and the splitter stays intact for
            // the next pieces.
            if (result.IntersectionLine == null)
            {
                _newInserts.Add(insertToSplit[i]);
                continue;
            }

            // Cut pieces keep only the flag of the side that is still an opening edge; the side
            // created by the cut is false.
            if (result.Line1LeftReminder != null)
            {
                _newInserts.Add(new HostInsert("", result.Line1LeftReminder, splittingHostInsert.Category, splittingHostInsert.SplitDistance, splittingHostInsert.IsLeftSideOriginal, false, splittingHostInsert.IsProperWidth, splittingHostInsert.SplittingType));
            }

            if (result.Line2LeftReminder != null)
            {
                _newInserts.Add(new HostInsert("", result.Line2LeftReminder, insertToSplit[i].Category, insertToSplit[i].SplitDistance, insertToSplit[i].IsLeftSideOriginal, false, insertToSplit[i].IsProperWidth, insertToSplit[i].SplittingType));
            }

            // The overlap has no original sides. With equal categories it keeps the category and
            // the splitter's distance, is proper width only if both are, and keeps the splitting
            // type only if both agree. Otherwise it becomes Mixed with distance 0, not proper
            // width, and DoNotSplit.
            _newInserts.Add(new HostInsert("", result.IntersectionLine,
                splittingHostInsert.Category == insertToSplit[i].Category ? splittingHostInsert.Category : InsertCategory.Mixed,
                splittingHostInsert.Category == insertToSplit[i].Category ? splittingHostInsert.SplitDistance : 0,
                false,
                false,
                splittingHostInsert.Category == insertToSplit[i].Category ? splittingHostInsert.IsProperWidth && insertToSplit[i].IsProperWidth : false,
                splittingHostInsert.Category == insertToSplit[i].Category ? (splittingHostInsert.SplittingType == insertToSplit[i].SplittingType ? splittingHostInsert.SplittingType : InsertSplittingType.DoNotSplit) : InsertSplittingType.DoNotSplit));

            if (result.Line1RightReminder != null)
            {
                // The splitter's part beyond the overlap carries on to the next piece, and its
                // left side is no longer original.
                splittingHostInsert = new HostInsert("", result.Line1RightReminder, splittingHostInsert.Category, splittingHostInsert.SplitDistance, false, splittingHostInsert.IsRightSideOriginal, splittingHostInsert.IsProperWidth, splittingHostInsert.SplittingType);
            }
            else
            {
                splittingHostInsert = null;
            }

            if (result.Line2RightReminder != null)
            {
                _newInserts.Add(new HostInsert("", result.Line2RightReminder, insertToSplit[i].Category, insertToSplit[i].SplitDistance, false, insertToSplit[i].IsRightSideOriginal, insertToSplit[i].IsProperWidth, insertToSplit[i].SplittingType));
            }
        }

        // Any part of the splitter that no piece overlapped is appended last, so the output is not
        // guaranteed to be sorted.
        if (splittingHostInsert != null)
        {
            _newInserts.Add(splittingHostInsert);
        }

        return _newInserts;
    }

    /// <summary>
    /// Compares endpoints along line1's direction, assuming both lines run that way with endpoint 0
    /// first. They overlap when line1 starts no later than line2 ends and ends no earlier than
    /// line2 starts. Touching at a single shared endpoint does not count. pmax is the later start
    /// and pmin the earlier end.
    /// </summary>
    private static LineIntersectionResult GetLineIntersection(Curve line1, Curve line2)
    {
        LineIntersectionResult result = new LineIntersectionResult();

        var comparer = new XYZ_ByDirectionComparer(VectorUtils.GetVectorOfCurve(line1));
        var l1P0 = CurveUtils.GetEndPoint(line1, 0);
        var l1P1 = CurveUtils.GetEndPoint(line1, 1);
        var l2P0 = CurveUtils.GetEndPoint(line2, 0);
        var l2P1 = CurveUtils.GetEndPoint(line2, 1);

        if (!PointUtils.IsTwoPointsEqual(l1P1, l2P0) && !PointUtils.IsTwoPointsEqual(l2P1, l1P0) && comparer.Compare(l1P0, l2P1) <= 0 && comparer.Compare(l1P1, l2P0) >= 0)
        {
            var pmax = comparer.Compare(l1P0, l2P0) >= 0 ? l1P0 : l2P0;
            var pmin = comparer.Compare(l1P1, l2P1) <= 0 ? l1P1 : l2P1;
            result.IntersectionLine = LineUtils.NewLineBound(pmax, pmin);

            // Remainders are created only where a line reaches strictly beyond the overlap, so
            // equal ends produce no zero-length pieces.
            if (comparer.Compare(l1P0, pmax) < 0)
                result.Line1LeftReminder = LineUtils.NewLineBound(l1P0, pmax);
            if (comparer.Compare(l1P1, pmin) > 0)
                result.Line1RightReminder = LineUtils.NewLineBound(pmin, l1P1);

            if (comparer.Compare(l2P0, pmax) < 0)
                result.Line2LeftReminder = LineUtils.NewLineBound(l2P0, pmax);
            if (comparer.Compare(l2P1, pmin) > 0)
                result.Line2RightReminder = LineUtils.NewLineBound(pmin, l2P1);
        }
        else
        {
            // With no overlap, IntersectionLine stays null and both whole lines are returned as
            // left remainders.
            result.Line1LeftReminder = line1;
            result.Line2LeftReminder = line2;
        }
        return result;
    }

    /// <summary>
    /// Scans inserts from lastInsertIdx. Each insert's zone is its extent widened by its split
    /// distance on both sides, clipped to the previous insert's end and the next insert's start, or
    /// to the wall ends for the first and last insert. The first zone holding the point strictly
    /// inside wins, and lastInsertIdx is moved to it. Points and inserts must be sorted along the
    /// direction for this resumable scan to work.
    /// </summary>
    public static HostInsert GetIntersectingHostInsert(List<HostInsert> inserts, ref int lastInsertIdx, XYZ splittingPoint, XYZ_ByDirectionComparer comparer, XYZ direction, XYZ startPoint, XYZ endPoint)
    {
        HostInsert intersectingHostInsert = null;
        for (int i = lastInsertIdx; i < inserts.Count; i++)
        {
            // Sorting by the comparer makes First the lower endpoint along the direction, whatever
            // the curve's orientation.
            List<XYZ> endPoints = CurveUtils.GetEndPoints(new List<Curve> { inserts[i].LocationLine }, true);
            endPoints.Sort(comparer);

            var hostInsertStartPoint = endPoints.First() + direction.Negate() * inserts[i].SplitDistance;
            var hostInsertEndPoint = endPoints.Last() + direction * inserts[i].SplitDistance;

            // Example: inserts [2,3] and [4,5], each with distance 1.5. The first zone [0.5,4.5]
            // is clipped to [0.5,4], and the second zone start 2.5 is clipped to the previous end
            // 3, giving [3,6.5]. Point 3.5 matches the first insert because it is checked first.
            if (i > 0)
            {
                var prevLineEndPoints = CurveUtils.GetEndPoints(new List<Curve> { inserts[i - 1].LocationLine }, true);
                prevLineEndPoints.Sort(comparer);
                var prevLineEnd = prevLineEndPoints.Last();
                if (comparer.IsGreater(prevLineEnd, hostInsertStartPoint))
                {
                    hostInsertStartPoint = prevLineEnd;
                }
            }
            else
            {
                if (comparer.IsGreater(startPoint, hostInsertStartPoint))
                {
                    hostInsertStartPoint = startPoint;
                }
            }

            if (i < inserts.Count - 1)
            {
                var nextLineEndPoints = CurveUtils.GetEndPoints(new List<Curve> { inserts[i + 1].LocationLine }, true);
                nextLineEndPoints.Sort(comparer);
                var nextLineStart = nextLineEndPoints.First();
                if (comparer.IsGreater(hostInsertEndPoint, nextLineStart))
                {
                    hostInsertEndPoint = nextLineStart;
                }
            }
            else
            {
                if (comparer.IsGreater(hostInsertEndPoint, endPoint))
                {
                    hostInsertEndPoint = endPoint;
                }
            }

            // A point exactly on a zone end is not counted, so the index is left unchanged and
            // null is returned if nothing matches.
            if (CurveUtils.IsPointOnMiddleOfCurveNotOnEnds(LineUtils.NewLineBound(hostInsertStartPoint, hostInsertEndPoint), splittingPoint))
            {
                lastInsertIdx = i;
                intersectingHostInsert = inserts[i];
                break;
            }
        }

        return intersectingHostInsert;
    }

    /// <summary>
    /// Moves the point beyond the insert end on its side of the midpoint, by the split distance, if
    /// that side is original; otherwise returns null. Example: insert [2,4] with distance 0.5 and
    /// point 3.5 gives 4.5 when the right side is original. A point exactly at the midpoint counts
    /// as left.
    /// </summary>
    public static XYZ GetModifiedPointByHostInsert(XYZ point, HostInsert insert, XYZ direction)
    {
        XYZ newPoint = null;
        XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(direction);
        var hostInsertMiddlePoint = CurveUtils.GetMiddlePointOfCurve(insert.LocationLine);
        var hostInsertEndPoints = CurveUtils.GetEndPoints(new List<Curve> { insert.LocationLine }, true);
        hostInsertEndPoints.Sort(comparer);
        var startPoint = hostInsertEndPoints.First();
        var endPoint = hostInsertEndPoints.Last();
        if (insert.IsRightSideOriginal && comparer.IsGreater(point, hostInsertMiddlePoint))
        {
            newPoint = endPoint + direction * insert.SplitDistance;
        }
        else if (insert.IsLeftSideOriginal && !comparer.IsGreater(point, hostInsertMiddlePoint))
        {
            newPoint = startPoint + direction.Negate() * insert.SplitDistance;
        }
        return newPoint;
    }

    /// <summary>
    /// Same widened zone as in GetIntersectingHostInsert, but without clipping against neighbours
    /// or wall ends.
    /// </summary>
    private static bool DoesPointIntersectWithHostInsert(XYZ point, HostInsert insert, XYZ direction, XYZ_ByDirectionComparer comparer)
    {
        var hostInsertEndPoints = CurveUtils.GetEndPoints(new List<Curve> { insert.LocationLine }, true);
        hostInsertEndPoints.Sort(comparer);
        var startPoint = hostInsertEndPoints.First();
        var endPoint = hostInsertEndPoints.Last();
        var lineStartPoint = startPoint + direction.Negate() * insert.SplitDistance;
        var lineEndPoint = endPoint + direction * insert.SplitDistance;
        return CurveUtils.IsPointOnMiddleOfCurveNotOnEnds(LineUtils.NewLineBound(lineStartPoint, lineEndPoint), point);
    }

    /// <summary>
    /// Tests every insert except the one at insertIdx, first backwards and then forwards, and stops
    /// at the first hit.
    /// </summary>
    public static bool DoesPointIntersectWithNeighbourHostInsert(XYZ newPoint, int insertIdx, List<HostInsert> insert, XYZ direction, XYZ_ByDirectionComparer comparer)
    {
        for (int i = insertIdx - 1; i >= 0; i--)
        {
            if (DoesPointIntersectWithHostInsert(newPoint, insert[i], direction, comparer))
            {
                return true;
            }
        }
        for (int i = insertIdx + 1; i < insert.Count; i++)
        {
            if (DoesPointIntersectWithHostInsert(newPoint, insert[i], direction, comparer))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each sorted point is kept, moved out of its insert's zone, or dropped. Points outside any
    /// zone, or inside a proper-width Throught insert, are kept. With the Split action, points
    /// inside a proper-width Arround insert of a listed category are moved; all other points inside
    /// zones are dropped. Survivors then go through the gap filter.
    /// </summary>
    private static List<XYZ> GetPointsModifiedByHostInserts(List<XYZ> points,
        List<HostInsert> inserts,
        Line locationLine,
        IntersectingSplitAction splitAction,
        List<InsertCategory> splittingCategories,
        double minLength,
        double gap)
    {
        var newPoints = new List<XYZ>();
        if (inserts.Count == 0)
        {
            // Without inserts the points come back as a copy, unsorted and without the gap filter.
            return new List<XYZ>(points);
        }

        XYZ direction = locationLine.Direction;
        // Reassigning the parameter sorts a new list, while points.Sort below reorders the
        // caller's own list.
        inserts = inserts.OrderBy(i => i.LocationLine, new CurveByDirectionComparer(direction, false)).ToList();
        XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(direction);
        points.Sort(comparer);
        XYZ lineStartPoint = CurveUtils.GetEndPoint(locationLine, 0);
        XYZ lineEndPoint = CurveUtils.GetEndPoint(locationLine, 1);
        // Shared across iterations, so the insert scan moves forward along with the sorted points.
        int lastInsertIdx = 0;
        XYZ prevPoint = lineStartPoint;
        for (int i = 0; i < points.Count; i++)
        {
            var point = points[i];
            var insert = GetIntersectingHostInsert(inserts, ref lastInsertIdx, points[i], comparer, direction, lineStartPoint, lineEndPoint);
            if (insert is null || (insert.SplittingType == InsertSplittingType.Throught && insert.IsProperWidth))
            {
                newPoints.Add(point);
                prevPoint = point;
            }
            else
            {
                if (splitAction == IntersectingSplitAction.Split && insert.SplittingType == InsertSplittingType.Arround && splittingCategories.Contains(insert.Category) && insert.IsProperWidth)
                {
                    var newPoint = GetModifiedPointByHostInsert(point, insert, direction);
                    if (newPoint != null)
                    {
                        // A moved point must lie beyond the last accepted point, so the output
                        // stays ordered.
                        if (comparer.IsGreater(newPoint, prevPoint))
                        {
                            // The point needs minLength + gap of room before the next original
                            // point, unless it is the last point. Example: moved point 4.5, next
                            // point 6, minLength 1, gap 0.2; 1.5 ≥ 1.2, so it passes.
                            if ((i < points.Count - 1 && (comparer.IsGreater(points[i + 1], newPoint) && points[i + 1].GetDistance(newPoint, 0).IsMoreOrEqual(minLength + gap))) || i == points.Count - 1)
                            {
                                if (!DoesPointIntersectWithNeighbourHostInsert(newPoint, lastInsertIdx, inserts, direction, comparer))
                                {
                                    // Points moved past the wall line's ends are rejected, using a
                                    // tolerance of 0.001.
                                    if (CurveUtils.IsOnCurve(locationLine, newPoint, 0.001))
                                    {
                                        newPoints.Add(newPoint);
                                        prevPoint = newPoint;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }
        if (newPoints.Count > 0)
        {
            newPoints = GetPointsWhichGapDontIntersectAnyInsert(newPoints, gap, inserts, direction);
        }
        return newPoints;
    }

    /// <summary>
    /// Projects inserts and points onto an unbound line through the origin along the direction and
    /// compares positions along that axis. A point is dropped when the gap interval centred on it
    /// overlaps any insert. Touching at an end counts only for ProfileOpening. Example: gap 0.4 at
    /// point 2 gives [1.8,2.2]; a window [2.2,3] keeps the point, while a profile opening there
    /// drops it.
    /// </summary>
    public static List<XYZ> GetPointsWhichGapDontIntersectAnyInsert(List<XYZ> points, double gap, List<HostInsert> inserts, XYZ direction)
    {
        var newPoints = new List<XYZ>();
        Line dirLine = LineUtils.NewLineUnbound(XYZ.Zero, direction);
        List<Line> projInserts = new List<Line>();
        foreach (var insert in inserts)
        {
            var projInsert = ProjectionUtils.LineProjectationOnLine(insert.LocationLine, dirLine);
            // Reversed when needed so endpoint 0 is the start along the direction, as the
            // comparisons below require.
            if (!VectorUtils.IsVectorsEqual(projInsert.Direction, direction))
            {
                projInsert = (Line)projInsert.CreateReversed();
            }
            projInserts.Add(projInsert);
        }

        XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(direction);

        for (int i = 0; i < points.Count; i++)
        {
            var point = points[i];
            var pointProjection = ProjectionUtils.GetPointProjectedPerpendicular(dirLine, point);
            var gapPointStart = pointProjection + direction.Negate() * gap / 2;
            var gapPointEnd = pointProjection + direction * gap / 2;

            bool insertLocationInterferes = false;
            for (int j = 0; j < inserts.Count; j++)
            {
                var insertProjection = projInserts[j];
                var insert = inserts[j];

                var insStart = LineUtils.GetEndPoint(insertProjection, 0);
                var insEnd = LineUtils.GetEndPoint(insertProjection, 1);
                if (comparer.Compare(gapPointEnd, insStart) < 0) continue;
                if (comparer.Compare(gapPointEnd, insStart) == 0 && insert.Category != InsertCategory.ProfileOpening) continue;
                if (comparer.Compare(insEnd, gapPointStart) < 0) continue;
                if (comparer.Compare(insEnd, gapPointStart) == 0 && insert.Category != InsertCategory.ProfileOpening) continue;

                insertLocationInterferes = true;
                break;
            }

            if (!insertLocationInterferes)
            {
                newPoints.Add(point);
            }
        }
        return newPoints;
    }

    /// <summary>
    /// thats the trick, we creating splitting points around given opening.
    /// that points literary splitting from wall wall line on sides what we need
    /// so when we create wall by points, and we add inserts it should be perfectly rendered 
    /// </summary>
    public static List<XYZ> GetSplitPointsAroundHostInsert(HostInsert hostInsert, HostInsert prevHostInsert, HostInsert nextHostInsert, Curve wallLocationLine)
    {
        // Yields at most two points. The left point is measured from the wall start when there is
        // no previous insert, or from the spacing to the previous insert otherwise; the right
        // point is measured the same way against the wall end or the next insert. Narrow or
        // non-Arround inserts give an empty list, and sides that are not original are skipped.
        List<XYZ> outputSplitPoints = new List<XYZ>();

        if (!hostInsert.IsProperWidth)
        {
            return outputSplitPoints;
        }

        if (hostInsert.SplittingType != InsertSplittingType.Arround)
        {
            return outputSplitPoints;
        }

        if (prevHostInsert == null)
        {
            // The wall-end rule applies only when this insert end projects onto the wall line.
            if (hostInsert.IsLeftSideOriginal && !DoesExceedWallLineBoundaries(wallLocationLine, hostInsert, 0))
            {
                var splitPoint = GetSplitPointByWallLocationEndPoint(hostInsert, wallLocationLine, 0);
                if (splitPoint != null)
                {
                    outputSplitPoints.Add(splitPoint);
                }
            }
        }
        else
        {
            if (hostInsert.IsLeftSideOriginal)
            {
                var splitPoint = GetSplitPointByAdjacentHostInsert(hostInsert, prevHostInsert);
                if (splitPoint != null)
                {
                    outputSplitPoints.Add(splitPoint);
                }
            }
        }

        if (nextHostInsert == null)
        {
            if (hostInsert.IsRightSideOriginal && !DoesExceedWallLineBoundaries(wallLocationLine, hostInsert, 1))
            {
                var splitPoint = GetSplitPointByWallLocationEndPoint(hostInsert, wallLocationLine, 1);
                if (splitPoint != null)
                {
                    outputSplitPoints.Add(splitPoint);
                }
            }
        }
        else
        {
            if (hostInsert.IsRightSideOriginal)
            {
                var splitPoint = GetSplitPointByAdjacentHostInsert(hostInsert, nextHostInsert);
                if (splitPoint != null)
                {
                    outputSplitPoints.Add(splitPoint);
                }
            }
        }
        return outputSplitPoints;
    }

    /// <summary>
    /// Returns split points around one inserts with information on which side of the inserts frame it was created
    /// </summary>
    public static HostInsertSplitPoints GetSplitPointsAroundHostInsertWithSideNames(HostInsert hostInsert, HostInsert prevHostInsert, HostInsert nextHostInsert, Curve wallLocationLine)
    {
        // Same rules as GetSplitPointsAroundHostInsert, but each point is tagged Left or Right and
        // grouped with the insert. A rejected insert gives null rather than an empty result, and a
        // side without a point stays null.
        if (!hostInsert.IsProperWidth)
        {
            return null;
        }

        if (hostInsert.SplittingType != InsertSplittingType.Arround)
        {
            return null;
        }

        SplitPoint left = null;
        if (prevHostInsert == null)
        {
            if (hostInsert.IsLeftSideOriginal && !DoesExceedWallLineBoundaries(wallLocationLine, hostInsert, 0))
            {
                var splitPoint = GetSplitPointByWallLocationEndPoint(hostInsert, wallLocationLine, 0);
                if (splitPoint != null)
                    left = new(splitPoint, FrameSide.Left);
            }
        }
        else
        {
            if (hostInsert.IsLeftSideOriginal)
            {
                var splitPoint = GetSplitPointByAdjacentHostInsert(hostInsert, prevHostInsert);
                if (splitPoint != null)
                    left = new(splitPoint, FrameSide.Left);
            }
        }

        SplitPoint right = null;
        if (nextHostInsert == null)
        {
            if (hostInsert.IsRightSideOriginal && !DoesExceedWallLineBoundaries(wallLocationLine, hostInsert, 1))
            {
                var splitPoint = GetSplitPointByWallLocationEndPoint(hostInsert, wallLocationLine, 1);
                if (splitPoint != null)
                    right = new(splitPoint, FrameSide.Right);
            }
        }
        else
        {
            if (hostInsert.IsRightSideOriginal)
            {
                var splitPoint = GetSplitPointByAdjacentHostInsert(hostInsert, nextHostInsert);
                if (splitPoint != null)
                    right = new(splitPoint, FrameSide.Right);
            }
        }

        return new(hostInsert, left, right);
    }

    /// <summary>
    /// The point is changed only by ProjectOntoPlane, and a null plane leaves it as it is.
    /// </summary>
    public class SplitPoint
    {
        public SplitPoint(XYZ point, FrameSide frameSide)
        {
            Point = point;
            FrameSide = frameSide;
        }
        public XYZ Point { get; private set; }

        public FrameSide FrameSide { get; }

        public void ProjectOntoPlane(Plane plane)
        {
            if (plane is not null)
            {
                Point = ProjectionUtils.PointProjectionOnPlane(plane, Point);
            }
        }
    }

    /// <summary>
    /// Groups an insert with its side points; either point may be null.
    /// </summary>
    public class HostInsertSplitPoints
    {
        public HostInsertSplitPoints(HostInsert insert, SplitPoint leftPoint, SplitPoint rightPoint)
        {
            Insert = insert;
            LeftPoint = leftPoint;
            RightPoint = rightPoint;
        }
        public HostInsert Insert { get; }
        public SplitPoint LeftPoint { get; }
        public SplitPoint RightPoint { get; }
    }

    /// <summary>
    /// A null projection of the insert end onto the wall line is treated as the end lying outside
    /// the wall line.
    /// </summary>
    private static bool DoesExceedWallLineBoundaries(Curve wallLocationLine, HostInsert insert, int endPointIdx)
    {
        var endPoint = CurveUtils.GetEndPoint(insert.LocationLine, endPointIdx);
        var projInsertEndPoint = ProjectionUtils.GetPointProjectedPerpendicular(wallLocationLine, endPoint);
        return projInsertEndPoint == null;
    }

    /// <summary>
    /// Measures the distance along the wall direction from the matching wall end to the insert end,
    /// and places a point only when it is strictly greater than the split distance. Example: wall
    /// start at 0, insert start at 1.0 and distance 0.8 give a point at 0.2; a distance of 1.0
    /// gives null.
    /// </summary>
    private static XYZ GetSplitPointByWallLocationEndPoint(HostInsert insert, Curve wallLocationLine, int endPointIdx)
    {
        XYZ newSplitPoint = null;
        XYZ insertEndPoint = CurveUtils.GetEndPoint(insert.LocationLine, endPointIdx);

        double distBetweenLocEndPoints = PointUtils.GetDistance(CurveUtils.GetEndPoint(wallLocationLine, endPointIdx), insertEndPoint, VectorUtils.GetVectorOfCurve(wallLocationLine), 0);
        XYZ direction = null;
        if (endPointIdx == 0)
        {
            // At the start end the point moves backwards along the insert, and at the other end it
            // moves forwards.
            direction = VectorUtils.GetVectorOfCurve(insert.LocationLine).Negate();
        }
        else
        {
            direction = VectorUtils.GetVectorOfCurve(insert.LocationLine);
        }
        if (distBetweenLocEndPoints > insert.SplitDistance)
        {
            newSplitPoint = insertEndPoint + direction * insert.SplitDistance;
        }
        return newSplitPoint;
    }

    /// <summary>
    /// Uses the insert's end (index 1) when it lies before the adjacent insert along its direction,
    /// and its start otherwise, then pushes that end outward by the split distance.
    /// </summary>
    private static XYZ GetSplitPointByAdjacentHostInsert(HostInsert insert, HostInsert adjacentInsert)
    {
        XYZ newSplitPoint = null;
        CurveByDirectionComparer comparer = new CurveByDirectionComparer(VectorUtils.GetVectorOfCurve(insert.LocationLine), false);
        int insertEndPointIdx;
        if (comparer.Compare(insert.LocationLine, adjacentInsert.LocationLine) < 0)
        {
            insertEndPointIdx = 1;
        }
        else
        {
            insertEndPointIdx = 0;
        }

        XYZ insertEndPoint = CurveUtils.GetEndPoint(insert.LocationLine, insertEndPointIdx);
        double distInserts = LineUtils.Distance(insert.LocationLine, adjacentInsert.LocationLine);

        // A point is created when the space between the inserts exceeds both split distances
        // together. When the space equals that sum exactly, only the earlier insert creates the
        // point, so the shared point appears once. Example: [2,3] and [5,6] with distance 1 each
        // give one point at 4; with a 2.5 spacing each insert gives its own point.
        if ((distInserts.IsDoublesEqual(insert.SplitDistance + adjacentInsert.SplitDistance) && insertEndPointIdx == 1 ||
            (!distInserts.IsDoublesEqual(insert.SplitDistance + adjacentInsert.SplitDistance) && distInserts - insert.SplitDistance - adjacentInsert.SplitDistance > 0)))
        {
            XYZ direction = null;
            if (insertEndPointIdx == 0)
            {
                direction = VectorUtils.GetVectorOfCurve(insert.LocationLine).Negate();
            }
            else
            {
                direction = VectorUtils.GetVectorOfCurve(insert.LocationLine);
            }
            newSplitPoint = insertEndPoint + direction * insert.SplitDistance;
        }
        return newSplitPoint;
    }

    /// <summary>
    /// Builds a gap line of width gap centred on the split point along each insert's direction.
    /// Returns true when the midpoint of a Window, Door, Generic or Dependent insert lies strictly
    /// inside it, within 0.0001. A gap of zero or less returns false. Example: gap 1 around 5
    /// catches a midpoint at 5.3 but not one at 5.5, which is an endpoint.
    /// </summary>
    public static bool IsGapAroundAnyInsertLocation(XYZ splitPoint, double gap, List<HostInsert> inserts)
    {
        if (gap > 0)
        {
            foreach (var insert in inserts)
            {
                if (insert.Category == InsertCategory.Window ||
                    insert.Category == InsertCategory.Door ||
                    insert.Category == InsertCategory.Generic ||
                    insert.Category == InsertCategory.Dependent)
                {
                    var middlePoint = CurveUtils.GetMiddlePointOfCurve(insert.LocationLine);
                    var dir = VectorUtils.GetVectorOfCurve(insert.LocationLine);
                    XYZ gap1 = splitPoint + dir * (gap / 2);
                    XYZ gap2 = splitPoint + dir.Negate() * (gap / 2);
                    Line gapLine = LineUtils.NewLineBound(gap1, gap2);
                    if (CurveUtils.IsOnCurveAndNotEndPoint(gapLine, middlePoint, 0.0001))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Unlike the method above, any overlap with a profile opening counts, touching ends included.
    /// With gap 0 it reports whether the split point lies within the opening's closed range.
    /// Example: opening [2,3] with gap 0.4 around 3.2 touches at 3, so it returns true.
    /// </summary>
    public static bool IsGapAroundAnyProfileOpening(XYZ splitPoint, double gap, List<HostInsert> inserts)
    {
        foreach (var insert in inserts)
        {
            if (insert.Category == InsertCategory.ProfileOpening)
            {
                var dir = VectorUtils.GetVectorOfCurve(insert.LocationLine);
                var insStart = CurveUtils.GetEndPoint(insert.LocationLine, 0);
                var insEnd = CurveUtils.GetEndPoint(insert.LocationLine, 1);
                XYZ gapPointStart = splitPoint + dir.Negate() * (gap / 2);
                XYZ gapPointEnd = splitPoint + dir * (gap / 2);
                XYZ_ByDirectionComparer comparer = new XYZ_ByDirectionComparer(dir);
                if (comparer.Compare(insStart, gapPointEnd) <= 0 && comparer.Compare(insEnd, gapPointStart) >= 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
