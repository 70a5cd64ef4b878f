/*
 * Turns a parsed frame's member position outlines, hole outlines and hosted curves into numbered
 * laser outline records, then writes them as text commands. AddMembersPostionLayout walks each
 * parsed layer. For a main layer it can split members between the layer's two faces and project
 * hosted curves onto the nearer face. CreateLaserOutline then converts each group's curves into
 * LaserCode paths in frame-local XY and computes a Z height from the layer stack. WriteOutlines,
 * called separately on the collected list, emits each record as an SP header, a ZH height, and PA,
 * PD, AT and CI path lines in millimetres.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class LaserOutlineCalculator
    {
        /// <summary>
        /// Only WriteOutlines reads this, to reach the project document for millimetre conversion.
        /// </summary>
        private readonly DocumentContainer _docH;

        private LaserOutlineCalculator(DocumentContainer docH) => _docH = docH;

        public static LaserOutlineCalculator Create(DocumentContainer docH) => new LaserOutlineCalculator(docH);

        /// <summary>
        /// Appends one LaserOutlineCode per non-empty outline group to layeredHost.LaserOutlines.
        /// SP numbers run 1, 2, 3 across all layers of the frame and are used up only by groups
        /// that produce output.
        /// </summary>
        public void AddMembersPostionLayout(LayeredHostM layeredHost, IParsedHost frame)
        {
            var fixSpNum = 1;
            var cornersOnly = layeredHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ExportLaserOutlinesCornersOnly;
            var cornerExtensionLength = layeredHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.LaserCornerExtensionLength;

            // This is always true, so the face split below depends only on whether the layer's
            // first layer is main.
            var stickedToCorePlane = true;

            foreach (var parsedLayer in frame.ParsedLayers)
            {
                var memberPosition = new MemberPositionOutlineWithOtherLines
                {
                    MemberPositionOutlines = parsedLayer.GetMemberPositionOutlines()
                };

                // Layers with no member position outlines yield no record and use up no SP number.
                if (!memberPosition.MemberPositionOutlines.IsNotEmpty()) continue;

                var twinLines = false;
                var leftOutlines = new MemberPositionOutlineWithOtherLines();
                var rightOutlines = new MemberPositionOutlineWithOtherLines();
                // For a main layer, the members are split into those that belong to the exterior
                // face and those that belong to the interior face, so each face can get its own
                // record.
                if (parsedLayer.FirstLayer().IsMain && stickedToCorePlane)
                {
                    // The exterior plane is the layer plane whose normal points along the frame
                    // normal. The interior plane is the one whose normal points against it.
                    var layerExteriorPlane = parsedLayer.BP.AllPlanes
                        .Where(p => p.Normal.AngleTo(frame.FrameVectors.Normal).IsZero())
                        .FirstOrDefault();
                    var layerInteriorPlane = parsedLayer.BP.AllPlanes
                        .Where(p => p.Normal.AngleTo(-frame.FrameVectors.Normal).IsZero())
                        .FirstOrDefault();

                    // If either face plane is missing, the whole layer is skipped, not just left
                    // unsplit.
                    if (layerExteriorPlane == null) continue;
                    if (layerInteriorPlane == null) continue;

                    // A member that touches neither face passes both filters, so it appears in
                    // both the left and the right group.
                    leftOutlines.MemberPositionOutlines = memberPosition.MemberPositionOutlines
                        .Where(m => ParsedElementSticksToPlane(layerExteriorPlane, layerInteriorPlane,
                            m.ParsedElement))
                        .ToList();
                    rightOutlines.MemberPositionOutlines = memberPosition.MemberPositionOutlines
                        .Where(m => ParsedElementSticksToPlane(layerInteriorPlane, layerExteriorPlane,
                            m.ParsedElement))
                        .ToList();

                    // With at least one member on a face, two records are produced instead of one,
                    // even if one side is empty.
                    if (leftOutlines.MemberPositionOutlines.IsNotEmpty() ||
                        rightOutlines.MemberPositionOutlines.IsNotEmpty())
                        twinLines = true;

                    // Each hosted geometry list keeps only its curves. Each curve is projected
                    // onto the exterior face when it is no farther from it than from the interior
                    // face. Lists left empty are dropped.
                    leftOutlines.OtherLines = frame.Frame.HostedGeometryObjects
                        .Select(l =>
                            l.Where(c => c is Curve).Select(c => c as Curve)
                                .Select(c => ProjectCurvesToCloserPlane(c, layerExteriorPlane, layerInteriorPlane))
                                .Where(c => c != null).ToList())
                        .Where(l => l.Count > 0).ToList();
                    rightOutlines.OtherLines = frame.Frame.HostedGeometryObjects
                        .Select(l =>
                            l.Where(c => c is Curve).Select(c => c as Curve)
                                .Select(c => ProjectCurvesToCloserPlane(c, layerInteriorPlane, layerExteriorPlane))
                                .Where(c => c != null).ToList())
                        .Where(l => l.Count > 0).ToList();
                }

                // The interior-side group goes first, so it gets the lower SP number.
                var outlineGroups = new List<MemberPositionOutlineWithOtherLines>();
                if (twinLines)
                {
                    outlineGroups.Add(rightOutlines);
                    outlineGroups.Add(leftOutlines);
                }
                else
                    outlineGroups.Add(memberPosition);

                foreach (var outlinesWithOtherLines in outlineGroups)
                {
                    var laserOutlineCode = CreateLaserOutline(fixSpNum, frame, parsedLayer,
                        outlinesWithOtherLines, cornersOnly, cornerExtensionLength);

                    // A group with no resulting paths gets no record, and the counter does not
                    // advance.
                    if (!laserOutlineCode.Outlines.IsNotEmpty()) continue;

                    layeredHost.LaserOutlines.Add(laserOutlineCode);
                    fixSpNum++;
                }
            }
        }

        /// <summary>
        /// Builds one record. It contains the member outer contours, then their inner outlines
        /// (round holes become circles), then the hosted curves. The Z height is taken from the
        /// layer's position relative to the core.
        /// </summary>
        private LaserOutlineCode CreateLaserOutline(int spCount, IParsedHost frame, IParsedLayer layer,
            MemberPositionOutlineWithOtherLines memberOutlines, bool cornersOnly, double cornerExtensionLength)
        {
            var laserOutlineCode = new LaserOutlineCode
            {
                SpNumber = "SP" + spCount
            };

            laserOutlineCode.Z = layer.IsExteriorFromCore()
                ? CalculateZExternal(frame, layer)
                : CalculateZInternal(layer);

            foreach (var memberPositionOutline in memberOutlines.MemberPositionOutlines)
            {
                laserOutlineCode.Outlines.AddRange(CreateOutline(frame, memberPositionOutline.GetOutline(), cornersOnly,
                    cornerExtensionLength));
                var innerOutlines = memberPositionOutline.GetInnerOutlines();
                if (innerOutlines.IsNotEmpty())
                {
                    var rounds = CreateLaserCodes(innerOutlines, frame, cornersOnly, cornerExtensionLength);
                    laserOutlineCode.Outlines.AddRange(rounds);
                }
            }

            // OtherLines is set only on split groups, so unsplit layers emit member outlines only.
            if (!memberOutlines.OtherLines.IsNullOrEmptyList())
            {
                var lines = new List<LaserCode>();
                foreach (var line in memberOutlines.OtherLines)
                {
                    var createLaserLine = CreateLaserLine(line, frame);
                    lines.AddRange(createLaserLine);
                }

                laserOutlineCode.Outlines.AddRange(lines);
            }

            return laserOutlineCode;
        }

        /// <summary>
        /// Each curve list becomes a single circle code when IsRoundHole accepts it. Otherwise it
        /// goes through CreateOutline, which may split it into corner pieces.
        /// </summary>
        private List<LaserCode> CreateLaserCodes(List<List<Curve>> curvesList, IParsedHost frame,
            bool cornersOnly, double cornerExtensionLength)
        {
            var laserCodes = new List<LaserCode>();
            foreach (var curves in curvesList)
            {
                // For a round hole, only the first curve is used, read as an Arc for its centre
                // and radius.
                if (curves.IsRoundHole())
                {
                    laserCodes.Add(CreateRound(frame, curves[0] as Arc));
                    continue;
                }

                laserCodes.AddRange(CreateOutline(frame, curves, cornersOnly, cornerExtensionLength));
            }

            return laserCodes;
        }

        /// <summary>
        /// Returns the curve projected onto mainPlane, or null when the planes are not parallel,
        /// when a line or arc is not parallel to the planes, or when the curve lies closer to
        /// oppositePlane. A curve exactly midway passes for both faces.
        /// </summary>
        private Curve ProjectCurvesToCloserPlane(Curve c, Plane mainPlane, Plane oppositePlane)
        {
            if (!mainPlane.Normal.IsParallel(oppositePlane.Normal))
                return null;

            // Curve types other than Line and Arc keep both distances at zero, so they pass the
            // distance test and are projected.
            var mainDist = 0.0;
            var oppoDist = 0.0;
            if (c is Line)
            {
                var line = c as Line;
                if (!mainPlane.IsCurveParallelToPlane(line))
                    return null;
                mainDist = mainPlane.DistanceToLine(line);
                oppoDist = oppositePlane.DistanceToLine(line);
            }

            if (c is Arc)
            {
                var arcPlane = (c as Arc).GetArcPlane();
                if (!arcPlane.Normal.IsParallel(mainPlane.Normal))
                    return null;
                mainDist = arcPlane.GetDistanceBetweenPlanes(mainPlane);
                oppoDist = arcPlane.GetDistanceBetweenPlanes(oppositePlane);
            }

            if (!DoubleUtilities.IsLessOrEqual(mainDist, oppoDist)) return null;

            return ProjectionUtils.CurveProjectionOnPlane(c, mainPlane);
        }

        /// <summary>
        /// True when one of the element's planes parallel to mainPlane lies on mainPlane, or when
        /// none lies on either face. An element that touches only oppositePlane is false.
        /// </summary>
        private static bool ParsedElementSticksToPlane(Plane mainPlane, Plane oppositePlane,
            IParsedElement parsedElement)
        {
            // The two planes must face exactly opposite ways (angle π); otherwise nothing counts
            // as sticking.
            if (!mainPlane.Normal.AngleTo(oppositePlane.Normal).IsDoublesEqual(System.Math.PI))
                return false;

            // Both normal directions qualify, so these are the element's faces parallel to the
            // layer faces. Sticking means the smallest origin-to-plane distance is zero.
            var pPlanes = parsedElement.BP.AllPlanes
                .Where(p => p.Normal.AreParallel(mainPlane.Normal))
                .ToList();

            var stickedToMain = pPlanes.Select(p => mainPlane.DistanceToPlane(p.Origin)).Min().IsZero();
            var stickedToOppo = pPlanes.Select(p => oppositePlane.DistanceToPlane(p.Origin)).Min().IsZero();

            if (stickedToMain || (!stickedToMain && !stickedToOppo)) return true;

            return false;
        }

        /// <summary>
        /// Z for a layer inside the core. It is the layer's own thickness plus each next inner
        /// layer, up to and including the first main layer. Example: 20 + 15 (non-main) + 100
        /// (main) = 135. If no main layer follows, every remaining layer is summed.
        /// </summary>
        private double CalculateZInternal(IParsedLayer layer)
        {
            var zPos = layer.GetThickness();
            var nextLayer = layer.FirstLayer().NextInnerLayer;
            while (nextLayer != null)
            {
                zPos += nextLayer.Thickness;
                if (nextLayer.IsMain)
                    break;
                nextLayer = nextLayer.NextInnerLayer;
            }

            return zPos;
        }

        /// <summary>
        /// Same walk as CalculateZInternal, but it first adds the thickness of every parsed layer
        /// not exterior from the core. Example: layer 20 with internal parsed layers 12 and 10,
        /// then main 100 next: 20 + 22 + 100 = 142.
        /// </summary>
        private double CalculateZExternal(IParsedHost frame, IParsedLayer layer)
        {
            var zPos = layer.GetThickness();
            var internalLayers = frame.ParsedLayers.FindAll(l => !l.IsExteriorFromCore());

            if (internalLayers.IsNotEmpty())
                internalLayers.ForEach(l => zPos += l.GetThickness());

            var nextLayer = layer.FirstLayer().NextInnerLayer;
            while (nextLayer != null)
            {
                zPos += nextLayer.Thickness;
                if (nextLayer.IsMain)
                    break;
                nextLayer = nextLayer.NextInnerLayer;
            }

            return zPos;
        }

        /// <summary>
        /// A code with a radius and no following points. WriteOutlines emits this as a CI circle at
        /// Sp.
        /// </summary>
        private LaserCode CreateRound(IParsedHost frame, Arc arc)
        {
            return new LaserCode
            {
                Sp = arc.Center.RecalculatePointByPlanesXY(frame.BP.Left, frame.BP.Bottom, roundToMilimeters: true),
                Radius = arc.Radius
            };
        }


        /// <summary>
        /// Splits the curves into continuous chains and turns each into one path. It starts at the
        /// first curve's start point and lists each curve's end point. Before an arc's end it also
        /// inserts the arc midpoint and records that midpoint's index.
        /// </summary>
        private List<LaserCode> CreateLaserLine(List<Curve> originalCurves, IParsedHost frame)
        {
            var laserCodes = new List<LaserCode>();
            var groupedCurves = LanmeNo.Geometry.CurveUtils.MakeContinuousCurveGroups(originalCurves, new List<List<Curve>>());
            foreach (var curveList in groupedCurves)
            {
                if (curveList.IsRoundHole())
                {
                    laserCodes.Add(CreateRound(frame, curveList[0] as Arc));
                    continue;
                }

                // Chains with any unbound curve are dropped, since they have no end points to
                // trace.
                if (!curveList.All(c => c.IsBound))
                    continue;

                var laser = new LaserCode
                {
                    Sp = CurveExtensions.EndPoint(curveList[0], 0)
                        .RecalculatePointByPlanesXY(frame.BP.Left, frame.BP.Bottom, roundToMilimeters: true)
                };
                for (var i = 0; i < curveList.Count; i++)
                {
                    // Example: a line then an arc give FollowingPoints [lineEnd, arcMid, arcEnd]
                    // and ArcMidPointsAt [1].
                    if (curveList[i] is Arc)
                    {
                        var midPoint = (curveList[i] as Arc).MiddlePoint();
                        laser.ArcMidPointsAt.Add(laser.FollowingPoints.Count);
                        laser.FollowingPoints.Add(midPoint.RecalculatePointByPlanesXY(frame.BP.Left, frame.BP.Bottom,roundToMilimeters: true));
                    }

                    laser.FollowingPoints.Add(CurveExtensions.EndPoint(curveList[i], 1)
                        .RecalculatePointByPlanesXY(frame.BP.Left, frame.BP.Bottom,roundToMilimeters: true));
                }

                laserCodes.Add(laser);
            }

            return laserCodes;
        }

        /// <summary>
        /// Takes the contour loop's points in frame-local XY, rounded to millimetres. Sp is the
        /// last point and FollowingPoints holds every point, so the path goes Sp, p0, …, pLast and
        /// closes on itself.
        /// </summary>
        private List<LaserCode> CreateOutline(IParsedHost frame, List<Curve> outline,
            bool cornersOnly, double cornerExtensionLength)
        {
            var allPoints = outline.First().FindContourLoop(outline).GetAllPoints();
            var recalculated = new List<XYZ>();
            allPoints.ForEach(p =>
                recalculated.Add(
                    p.RecalculatePointByPlanesXY(frame.BP.Left, frame.BP.Bottom, roundToMilimeters: true)));
            var laser = new LaserCode
            {
                Sp = recalculated.Last(),
                FollowingPoints = recalculated
            };
            // In corners-only mode the closed path is replaced by short pieces around each corner.
            if (cornersOnly) return BreakDownToCorners(cornerExtensionLength, laser);
            return new List<LaserCode>() {laser};
        }

        /// <summary>
        /// Groups loop points that lie within length of their neighbour into clusters. Each cluster
        /// is extended by up to length toward the loop points on either side. Example: a 1000×500
        /// rectangle with length 50 gives four L-shaped pieces, each with two 50-long legs meeting
        /// at a corner.
        /// </summary>
        private List<LaserCode> BreakDownToCorners(double length, LaserCode lc)
        {
            // A negative extension is treated as zero, so only coincident neighbouring points
            // cluster.
            if (length < 0)
                length = 0;

            var neighbors = new List<List<XYZ>>();

            // False means every neighbouring pair is within length, so no gap exists to start a
            // cluster. The unbroken outline is then returned as is.
            bool wasLoop = CollectNeighboursInLoop(length, lc, ref neighbors);

            if (wasLoop)
            {
                var list = new List<LaserCode>();

                foreach (var nbrs in neighbors)
                {
                    // The neighbours are found by IndexOf in the original loop. The extension is
                    // capped at the edge length, so it never passes the adjacent point.
                    var prevNbr = GetPreviousNeighborInLoop(nbrs.First(), lc.FollowingPoints);
                    var addLengthBefore = Math.Min(length, (prevNbr - nbrs.First()).GetLength());
                    var startPoint = nbrs.First() + (prevNbr - nbrs.First()).Normalize() * addLengthBefore;

                    var nextNbr = GetNextNeighborInLoop(nbrs.Last(), lc.FollowingPoints);
                    var addLengthAfter = Math.Min(length, (nextNbr - nbrs.Last()).GetLength());
                    var endPoint = nbrs.Last() + (nextNbr - nbrs.Last()).Normalize() * addLengthAfter;

                    // The piece runs from the extension point before the cluster, through the
                    // cluster points, to the extension point after it.
                    nbrs.Insert(0, startPoint);
                    nbrs.Add(endPoint);
                    list.Add(new LaserCode {Sp = nbrs.First(), FollowingPoints = nbrs.GetRange(1, nbrs.Count - 1)});
                }

                return list;
            }

            return new List<LaserCode>() {lc};
        }

        /// <summary>
        /// Wraps index 0 to the last point of the loop. GetNextNeighborInLoop wraps the last point
        /// back to index 0.
        /// </summary>
        private static XYZ GetPreviousNeighborInLoop(XYZ point, List<XYZ> loop)
        {
            var nbrIndex = loop.IndexOf(point);
            var previousIndex = nbrIndex == 0 ? loop.Count - 1 : nbrIndex - 1;
            return loop[previousIndex];
        }

        private static XYZ GetNextNeighborInLoop(XYZ point, List<XYZ> loop)
        {
            var nbrIndex = loop.IndexOf(point);
            var nextIndex = nbrIndex == loop.Count - 1 ? 0 : nbrIndex + 1;
            return loop[nextIndex];
        }

        /// <summary>
        /// Fills neighbors with runs of consecutive points whose spacing is at most length.
        /// </summary>
        private bool CollectNeighboursInLoop(double length, LaserCode lc, ref List<List<XYZ>> neighbors)
        {
            // The queue is rotated until its first and last points are farther apart than length.
            // That way no cluster wraps across the start of the queue. A full rotation without
            // such a gap returns false.
            var loopCopy = new Queue<XYZ>(lc.FollowingPoints);
            var loopCount = 0;
            while (loopCopy.First().DistanceTo(loopCopy.Last()) <= length && loopCount < loopCopy.Count)
            {
                loopCopy.Enqueue(loopCopy.Dequeue());
                loopCount++;
            }

            if (loopCount == loopCopy.Count) return false;
            neighbors.Add(new List<XYZ>());
            var current = loopCopy.Dequeue();
            neighbors.Last().Add(current);
            // Each point joins the current cluster if it is within length of the previous point.
            // Otherwise it starts a new cluster.
            while (loopCopy.IsNotEmpty())
            {
                if (current.DistanceTo(loopCopy.Peek()) <= length)
                {
                    current = loopCopy.Dequeue();
                    neighbors.Last().Add(current);
                    continue;
                }

                current = loopCopy.Dequeue();
                neighbors.Add(new List<XYZ> {current});
            }

            return true;
        }

        /// <summary>
        /// For each record it writes "SPn;", "PU;" and "ZH z;". For each code it writes a "PA x,
        /// y;" move to Sp, then either a circle or a path. All values are converted to millimetres
        /// with 3 decimals and written with invariant culture, so the decimal separator is always a
        /// point.
        /// </summary>
        public void WriteOutlines(StreamWriter wr, List<LaserOutlineCode> laserOutlines)
        {
            if (laserOutlines.IsNotEmpty())
            {
                foreach (var laserOutlineCode in laserOutlines)
                {
                    wr.WriteLine($"{laserOutlineCode.SpNumber};");
                    wr.WriteLine($"PU;");
                    wr.WriteLine(
                        FormattableString.Invariant($"ZH {MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(laserOutlineCode.Z, _docH.CurrentProjectDocument, 3)};"));
                    foreach (var laserCode in laserOutlineCode.Outlines)
                    {
                        wr.WriteLine(
                            FormattableString.Invariant($"PA {MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(laserCode.Sp.X, _docH.CurrentProjectDocument, 3)}, {MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(laserCode.Sp.Y, _docH.CurrentProjectDocument, 3)};"));
                        // A code with no following points is a round hole. It is drawn as PD, then
                        // CI with the radius, then PU.
                        if (laserCode.FollowingPoints.IsEmpty())
                        {
                            wr.WriteLine("PD;");
                            wr.WriteLine(
                                FormattableString.Invariant($"CI {MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(laserCode.Radius, _docH.CurrentProjectDocument, 3)};"));
                            wr.WriteLine("PU;");
                        }
                        else
                        {
                            // Builds x and y strings, two entries per point, so the X entry for
                            // point i sits at list index i*2.
                            var list = new List<string>();
                            var index = 0;
                            foreach (var point in laserCode.FollowingPoints)
                            {
                                list.Add(FormattableString.Invariant($"{MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(point.X, _docH.CurrentProjectDocument, 3)}"));
                                list.Add(FormattableString.Invariant($"{MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(point.Y, _docH.CurrentProjectDocument, 3)}"));
                                index++;
                            }
                            if (laserCode.ArcMidPointsAt.IsNotEmpty())
                            {
                                foreach(var pos in laserCode.ArcMidPointsAt)
                                {
                                    // An arc midpoint's X gets an AT prefix. If the entry already
                                    // carries a PD prefix from the previous arc, it becomes "PD
                                    // AT".
                                    list[ (pos ) *2 ] = list[ pos * 2 ].StartsWith("PD ") ? "PD AT " + list[ pos * 2 ].Substring(3) : "AT " + list[ pos * 2 ];
                                    // When a point follows the arc's end, the end's Y is closed
                                    // with ";" and the next X gets "PD ". Example: points [A, M,
                                    // E, B] with midpoint index 1 yield "PD Ax, Ay, AT Mx, My, Ex,
                                    // Ey; PD Bx, By;".
                                    if( (pos + 2) * 2 < list.Count )
                                    {
                                        list[ (pos + 1) * 2 + 1] = list[ (pos + 1) * 2 + 1] + ";";
                                        list[ (pos + 1) * 2 + 2] = "PD " + list[ (pos + 1) * 2 + 2];
                                    }
                                }

                            }
                            // Joining with ", " leaves ";," at each command boundary, and this
                            // replacement turns it into "; ".
                            var toWrite = string.Join(", ", list).Replace(";,", ";");
                            wr.WriteLine("PD " + toWrite + ";");
                            wr.WriteLine($"PU;");
                        }
                    }
                }
            }
        }
    }
}
