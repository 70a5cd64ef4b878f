/*
 * Turns nailing cut info into one point cut per nail. It keeps only generating elements whose
 * detail command name is "nail", takes their location points, and assigns each point to the first
 * beam face it lies on. For each face, the face normal selects a bounding plane and a position on
 * the beam, and every nail on that face becomes a zero-length, zero-spacing NailingLineCut. Two
 * private helpers hold further logic: one splits ordered points into runs of equal spacing, and
 * the other groups points into collinear lines along candidate directions.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing
{
    public class NailContourCutByDetailParser : ICutParser
    {
        public NailContourCutByDetailParser() { }

        /// <summary>
        /// Lowercases the detail command name and compares it to "nail"; a null element or any
        /// exception during the lookup yields false, so such elements are simply left out.
        /// </summary>
        public static bool IsNail(Element e)
        {
            try
            {
                if (e != null)
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e, false).ToLower() == "nail";
            }
            catch { }
            return false;
        }

        public List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo)
        {
            try
            {
                // Only NailingLine cuts with at least one generating element are processed; any
                // other input falls through to the empty list at the end.
                if (cutInfo != null && cutInfo.Type == CutType.NailingLine && cutInfo.GeneratingElements.IsNotEmpty())
                {
                    var nailPoints = cutInfo.GeneratingElements.FindAll(x => IsNail(x))
                        .Select(x => LocationUtils.GetLocationPoint(x).Point).ToList();

                    // Nail points that lie on none of the beam faces get no key in the result, so
                    // they produce no cut.
                    var groupedNailsByFace = GroupPointsByFaces(beam.Faces, nailPoints);
                    var result = new List<ICut>();
                    foreach (var groupedFacesNails in groupedNailsByFace)
                    {
                        var position = CutPosition.None;
                        // position starts as None and is passed by ref so FindPlaneByNormal can
                        // set it for this face's normal.
                        var nailingPlane = beam.BP.FindPlaneByNormal(groupedFacesNails.Key.GetNormal(), ref position);
                        foreach (var nails in groupedFacesNails.Value)
                        {
                            // Each nail is its own cut with StartP equal to EndP and Spacing 0, so
                            // nails on the same face are never joined into a line here.
                            result.Add(new NailingLineCut()
                            {
                                StartP = nails,
                                EndP = nails,
                                Spacing = 0.0,
                                Position = position,
                                CutPositionPlane = nailingPlane,
                            });
                        }
                    }

                    return result;
                }
            }
            catch (Exception ex) { System.Diagnostics.Trace.TraceError(ex.ToString()); }
            // Exceptions are traced and, like input that fails the type check, give an empty list
            // instead of propagating.
            return new List<ICut>();
        }

        /// <summary>
        /// create a dictionary with keys as faces and values as list of nailing points on the given face
        /// </summary>
        private static Dictionary<Face, List<XYZ>> GroupPointsByFaces(IEnumerable<FaceInfo> faces, IEnumerable<XYZ> points)
        {
            var pointsByFaces = new Dictionary<Face, List<XYZ>>();
            foreach (var point in points)
            {
                foreach (var faceInfo in faces)
                {
                    // Uses a tolerance of 0.0001, and the break assigns a point lying on two faces
                    // (for example on a shared edge) only to the first matching face in
                    // enumeration order.
                    if (PointUtils.IsPointOnFace(faceInfo.F, point, 0.0001))
                    {
                        if (!pointsByFaces.ContainsKey(faceInfo.F))
                            pointsByFaces[faceInfo.F] = new List<XYZ>();
                        pointsByFaces[faceInfo.F].Add(point);
                        break;
                    }
                }
            }
            return pointsByFaces;
        }

        private static List<NailingLineCut> GetNailingLineCutsFromLine(Line line, List<XYZ> nailPoints, CutPosition cutPosition,
            Autodesk.Revit.DB.Plane cutPositionPlane)
        {
            var res = new List<NailingLineCut>();
            try
            {
                if (nailPoints.Count == 0)
                    return res;
                if (nailPoints.Count == 1)
                {
                    res.Add(new NailingLineCut() { StartP = nailPoints[0], EndP = nailPoints[0], Spacing = 0.0, 
                        Position = cutPosition, CutPositionPlane = cutPositionPlane, NailingCurve = line});
                    return res;
                }

                // Points are taken in list order, so they must already be sorted along the line.
                // Example: positions 0, 2, 4, 7, 10 give spacing 2, and the gaps 2, 2 match while
                // 3 does not. The first cut therefore runs 0 to 4 with spacing 2, and the
                // recursion turns 7, 10 into a second cut with spacing 3.
                int index = 1;
                double spacing = (nailPoints[1] - nailPoints[0]).GetLength();
                while (index < nailPoints.Count && DoubleUtilities.IsDoublesEqual(spacing, (nailPoints[index] - nailPoints[index - 1]).GetLength()))
                    index++;


                res.Add(new NailingLineCut() { StartP = nailPoints[0], EndP = nailPoints[index - 1], Spacing = spacing,
                    Position = cutPosition, CutPositionPlane = cutPositionPlane, NailingCurve = line});
                if (index < nailPoints.Count)
                {
                    var remainingPoints = nailPoints.GetRange(index, nailPoints.Count - index);
                    // Recursion continues until every point belongs to a run; a final single point
                    // becomes a zero-spacing cut through the Count == 1 branch.
                    res.AddRange(GetNailingLineCutsFromLine(line, remainingPoints, cutPosition, cutPositionPlane));
                }
            }
            catch { }
            return res;
        }

        /// <summary>
        /// dictionary where th key is the curve and the value is the list of points that fit on the curve
        /// </summary>
        private static Dictionary<Line, List<XYZ>> OrganizeNailsInLines(IEnumerable<XYZ> nailPoints)
        {
            if (nailPoints.IsEmpty())
                return new Dictionary<Line, List<XYZ>>();

            //get possible directions for nails
            var directions = new List<XYZ>();
            //get possible directions for each nail point
            foreach (var nail1 in nailPoints)
            {
                // ReferenceEquals skips only the same instance. Directions are deduplicated with a
                // direction and its negation counted as one, so A→B and B→A add a single entry.
                foreach (var nail2 in nailPoints.Where(n => !ReferenceEquals(n, nail1)))
                {
                    var dir = (nail2 - nail1).Normalize();
                    if (!directions.Any(d => PointUtils.EqualsXYZ(d, dir) || PointUtils.EqualsXYZ(d, dir.Negate())))
                        directions.Add(dir);
                }
            }

            //get nails on each direction
            var lineGroupedNailingPoints = new Dictionary<XYZ, Dictionary<Line, List<XYZ>>>();
            foreach (var dir in directions)
            {
                lineGroupedNailingPoints[dir] = new Dictionary<Line, List<XYZ>>();
                // Each direction starts from a fresh copy of all points, so every direction groups
                // the full set independently.
                var nailsList = new List<XYZ>(nailPoints);
                for (int i = nailsList.Count - 1; i >= 0; i--)
                {
                    // An unbound line is drawn through the current point. Remaining points that
                    // lie on it, and that no line for this direction has claimed yet, join that
                    // line's group and are removed from the working list.
                    var line = Line.CreateUnbound(nailsList[i], dir);
                    lineGroupedNailingPoints[dir][line] = new List<XYZ>() { nailsList[i] };
                    nailsList.RemoveAt(i);
                    for (int j = nailsList.Count - 1; j >= 0; j--)
                    {
                        if (line.IsOnCurve(nailsList[j]) && !lineGroupedNailingPoints[dir].Values.Any(x => x.Contains(nailsList[j])))
                        {
                            lineGroupedNailingPoints[dir][line].Add(nailsList[j]);
                            nailsList.RemoveAt(j);
                            i--;
                        }
                    }
                }
            }

            //get main nailing curve
            var longestLine = lineGroupedNailingPoints
                .OrderBy(x=>x.Value.Count).First().Value;
            var comparer = new XYZ_ByDirectionComparer(longestLine.First().Key.Direction);
            foreach (var linedNailingPoint in longestLine.Values)
                linedNailingPoint.Sort(comparer);

            // Repeats the same ordering and returns the grouping whose lists were just sorted.
            return lineGroupedNailingPoints.OrderBy(x => x.Value.Count).FirstOrDefault().Value;
        }
    }
}
