/*
 * Works out the rebar-set geometry that framing-view dimensioning needs: each set's bounding
 * outline, the edge references to dimension to, groups of sets lying in one plane, and the points
 * where a curve meets an element's faces. Everything starts from a RebarPredimensionInfo. Its
 * view, driving curve, plane, spacing and line-picking settings decide which geometry lines are
 * read and kept. Line collection feeds the sorting and reference-picking methods. The
 * face-intersection methods read the element's own geometry. GetRebarOutline also writes the
 * outline and a priority line into the info's OverlapInfo, so callers that read OverlapInfo must
 * call it first. Most methods swallow exceptions and return whatever was built so far, an empty
 * list, or null.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Utilities;
using LanmeNo.WorkshopDrawings.TextNote;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Geometry.Comparers;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies.Rebar.Helpper
{
    public class RebarDimensionManager
    {
     

        /// <summary>
        /// Treats two outlines as overlapping if they intersect within the tolerance or if either
        /// one contains the other, so nested boxes also count as a hit.
        /// </summary>
        public bool IsoutlinesIntersectingInAnyWay(Outline o1, Outline o2, double tolerance)
        {
            if (o1.Intersects(o2, tolerance) || o1.ContainsOtherOutline(o2, tolerance) ||
                o2.ContainsOtherOutline(o1, tolerance))
            {
                return true;
            }

            return false;
        }

      
       
        /// <summary>
        /// Returns null when the info has no distribution path or when any step throws. Callers
        /// must handle null, and in that case OverlapInfo is left as it was.
        /// </summary>
        public static Outline GetRebarOutline(RebarPredimensionInfo rInfo)
        {
            Outline outline = null;
            try
            {
                // p1 and p2 are the driving curve's ends, which is the first bar. Below, bottom
                // and top are those ends moved along the whole distribution path, which is the
                // last bar.
                XYZ p1 = rInfo.RebarDrivingCurve.GetEndPoint(0);
                XYZ p2 = rInfo.RebarDrivingCurve.GetEndPoint(1);
                XYZ top = null;
                XYZ bottom = null;
                bool containsFirstBar = rInfo.RebarOrRebarInSystem.GetParameterValueAsBooleanNotNullable(BuiltInParameter.REBAR_SYSTEM_LAYOUT_INCLUDE_FIRST_BAR);
                bool containsLastBar = rInfo.RebarOrRebarInSystem.GetParameterValueAsBooleanNotNullable(BuiltInParameter.REBAR_SYSTEM_LAYOUT_INCLUDE_LAST_BAR);
                Line distributionPath = rInfo.GetDistributionPath();
                if (distributionPath != null)
                {
                    bottom = p1 + (distributionPath.Direction *
                                   distributionPath.Length);
                    top = p2 + (distributionPath.Direction *
                                distributionPath.Length);

                    // An excluded first bar moves the start in by one MaxSpacing. For example,
                    // with a path of length 10 along X, spacing 2 and p1 at the origin, p1 becomes
                    // (2,0,0) while bottom stays (10,0,0).
                    if (!containsFirstBar)
                    {
                        p1 = p1 + (distributionPath.Direction *
                                   rInfo.MaxSpacing);
                        p2 = p2 + (distributionPath.Direction * rInfo.MaxSpacing);
                    }

                    // An excluded last bar pulls the far end back by one MaxSpacing. In the same
                    // example bottom becomes (8,0,0), so with both bars excluded the set spans 2
                    // to 8.
                    if (!containsLastBar)
                    {
                        bottom = bottom - (distributionPath.Direction *
                                           rInfo.MaxSpacing);
                        top = top - (distributionPath.Direction * rInfo.MaxSpacing);
                    }

                    // A distributed set with a non-zero path gets its priority line across the
                    // bars, from first to last. A single bar, or a zero-length path, gets a short
                    // line along the normal whose length is one bar diameter, so the line never
                    // collapses to a point.
                    if (rInfo.Layout != RebarLayoutRule.Single &&
                        !DoubleUtilities.IsDoublesEqual(distributionPath.Length, 0))       
                    {
                       rInfo.OverlapInfo.LineRepresentingForPriority=LineUtils.NewLineBound(p1,bottom);
                    }
                    else
                    {
                        
                        rInfo.OverlapInfo.LineRepresentingForPriority =  LineUtils.NewLineBound(p1,p1 + (rInfo.Normal *
                            rInfo.GetBarDiameter()));
                    }
                    
                    // Outline needs a true minimum and maximum corner, so the two diagonal corners
                    // are reordered first. Because p1 and top are passed by ref, both are changed
                    // in place.
                    BoundingBoxUtils.FixBBoxMinMax(ref p1, ref top);
                    outline = new Outline(p1, top);
                    rInfo.OverlapInfo.OutlineBox = outline;
                }
            }
            catch (Exception)
            {
            }

            return outline;
        }
        /// <summary>
        /// When the plane check is off, every item comes back as one group, and that group is the
        /// caller's own list, not a copy. Otherwise the work runs on a copy, so the caller's list
        /// keeps all its items.
        /// </summary>
        static List<List<RebarPredimensionInfo>> GroupRebarsBySamePlane(View v,
            List<RebarPredimensionInfo> verticalWithNumberSpacingOrg, bool checkForSamePlane)
        {
            if (!checkForSamePlane)
            {
                return new List<List<RebarPredimensionInfo>>()
                {
                    verticalWithNumberSpacingOrg
                };
            }
            List<List<RebarPredimensionInfo>> finalList = new List<List<RebarPredimensionInfo>>();
            List<RebarPredimensionInfo> verticalWithNumberSpacing = new List<RebarPredimensionInfo>(verticalWithNumberSpacingOrg);

            while (verticalWithNumberSpacing.Count > 0)
            {
                // Each pass takes the first item left and collects every item whose rebar plane
                // contains that item's plane origin.
                List<RebarPredimensionInfo>
                    samePlane = verticalWithNumberSpacing.FindAll(x => PlaneUtils.PointLiesOnThePlane(
                        x.RebarPlaneWhereMainDrivingCurvesLies.Normal, x.RebarPlaneWhereMainDrivingCurvesLies.Origin,
                        verticalWithNumberSpacing[0].RebarPlaneWhereMainDrivingCurvesLies.Origin));

                finalList.Add(samePlane);
                if (samePlane.Count == 0)
                {
                    finalList.Add(new List<RebarPredimensionInfo>() {verticalWithNumberSpacing[0]});
                }

                // Removal goes by element Id, so several entries for the same element leave the
                // work list together with their group.
                verticalWithNumberSpacing.RemoveAll(x => samePlane.Any(y => y.RebarOrRebarInSystem.Id == x.RebarOrRebarInSystem.Id));
            }

            return finalList;
        }
    
        /// <summary>
        /// Two bars count as aligned when the distance from x's start to its projection on the i-th
        /// bar's unbound driving curve is a whole multiple of kvp.Key, within 0.001. For example, a
        /// distance of 0.5 with a key of 0.2 leaves 0.1, so those bars are not aligned.
        /// </summary>
        private static bool IsAlligned(KeyValuePair<double, List<RebarPredimensionInfo>> kvp, int i, RebarPredimensionInfo x)
        {
            double remainder = x.RebarStartP.DistanceTo(kvp
                .Value[i].RebarDrivingCurveUnbound
                .GetPointProjected(x.RebarStartP)) % kvp.Key;
            return DoubleUtilities.IsDoublesEqual(remainder, 0, 0.001) ||
                   DoubleUtilities.IsDoublesEqual(remainder, kvp.Key, 0.001);
        }
        /// <summary>
        /// Appends every reference of ra2 to ra, and ra is changed in place. If an append throws,
        /// the references added before the failure stay and the rest are skipped.
        /// </summary>
        public static void JoinRa(ReferenceArray ra, ReferenceArray ra2)
        {
            try
            {
                foreach (Reference referenceMain in ra2)
                {
                    ra.Append(referenceMain);
                }
               
             
            }
            catch
            {
                // ignored
            }
          
        }
    
        /// <summary>
        /// The first non-null of R, RIS and RbContainerItem decides which overload runs. If none is
        /// set, the result is an empty list, not null.
        /// </summary>
        public static List<Curve> GetRebarCenterLines(RebarPredimensionInfo rInfo)
        {
            if (rInfo.R != null)
            {
                return GetRebarCenterLines(rInfo.R);
            }

            if (rInfo.RIS != null)
            {
                return GetRebarCenterLines(rInfo.RIS);
            }

            if (rInfo.RbContainerItem != null)
            {
                return GetRebarCenterLines(rInfo.RbContainerItem);
            }

            return new List<Curve>();
        }
        /// <summary>
        /// Only this overload passes MultiplanarOption.IncludeOnlyPlanarCurves. The other two pass
        /// the flags false, true, true instead.
        /// </summary>
        private static List<Curve> GetRebarCenterLines(Autodesk.Revit.DB.Structure.Rebar r)
        {
            return RebarUtils.GetRebarCenterLines(r, false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves);
        }
        private static List<Curve> GetRebarCenterLines(RebarInSystem ris)
        {
            return RebarUtils.GetRebarCenterLines(ris, false, true, true);
        }
        private static List<Curve> GetRebarCenterLines(RebarContainerItem rci)
        {
            return RebarUtils.GetRebarCenterLines(rci, false, true, true);
        }
        /// <summary>
        /// Indices are picked from the sorted lines. With TakeEveryOtherLine = 1 every line is
        /// kept. With StartTakingLinesFromIndex = 1 and TakeEveryOtherLine = 2, indices 1, 3, 5 and
        /// so on are kept. Lines without a reference are skipped, because a dimension cannot use
        /// them.
        /// </summary>
        private static ReferenceArray GetReferenceArrayNotSingle(RebarPredimensionInfo rInfo, bool measureWidth)
        {
            ReferenceArray ra = new ReferenceArray();
            try
            {
                 List<Line> sortedLinesWithoutCenterLines =
                    GetHidenLinesAndSort(rInfo, measureWidth);

                for (int i = 0; i < sortedLinesWithoutCenterLines.Count; i++)
                {
                    if (i == rInfo.StartTakingLinesFromIndex || i % rInfo.TakeEveryOtherLine == rInfo.StartTakingLinesFromIndex ||
                        rInfo.TakeEveryOtherLine == 1)
                    {
                        if (((Curve)sortedLinesWithoutCenterLines[i]).Reference != null)
                        {
                            ra.Append(((Curve)sortedLinesWithoutCenterLines[i]).Reference);
                        }
                    }
                }


            }
            catch
            {
            }


            return ra;
        }
        /// <summary>
        /// Uses the same index rule as GetReferenceArrayNotSingle, but pairs each reference with
        /// its line's start point, so callers also get a position for every reference.
        /// </summary>
        public static List<Tuple<XYZ, Reference>> GetReferenceArrayNotSingleLR(RebarPredimensionInfo rInfo, bool measureWidth)
        {
            List<Tuple<XYZ, Reference>> ra = new List<Tuple<XYZ, Reference>>();
            try
            {
                List<Line> sortedLinesWithoutCenterLines =
                    GetHidenLinesAndSort(rInfo, measureWidth);

                for (int i = 0; i < sortedLinesWithoutCenterLines.Count; i++)
                {
                    if (i == rInfo.StartTakingLinesFromIndex || i % rInfo.TakeEveryOtherLine == rInfo.StartTakingLinesFromIndex ||
                        rInfo.TakeEveryOtherLine == 1)
                    {
                        if (sortedLinesWithoutCenterLines[i].Reference != null)
                        {
                            ra.Add(new Tuple<XYZ, Reference>(sortedLinesWithoutCenterLines[i].GetEndPoint(0), sortedLinesWithoutCenterLines[i].Reference));
                        }
                    }
                }


            }
            catch
            {
            }


            return ra;
        }
        /// <summary>
        /// Keeps only the geometry lines that run parallel to the driving curve in either sense and
        /// lie in the rebar plane within 0.001. Duplicates are removed with LineComparer.
        /// </summary>
        private static List<Line> GetHidenLinesAndSort(RebarPredimensionInfo rInfo, bool measureWidth, bool mode = false)
        {
            List<Line> geLines = GetAlllinesInGeometry(rInfo);
            geLines.RemoveAll(x => !x.Direction.IsVectorsEqualAnySide(rInfo.RebarDrivingCurveVec));
            var geLinesAll = geLines.Distinct(new LineComparer()).ToList();
            geLinesAll.RemoveAll(x => !(PlaneUtils.LineLiesOnThePlane(rInfo.RebarPlaneWhereMainDrivingCurvesLies, x, 0.001)));
            List<Line> linesForTarget = new List<Line>();
            // Lines are visited longest first, and a line is dropped if it lies on a line already
            // kept. Overlapping pieces of one bar edge therefore collapse into the longest piece.
            foreach (Line l in geLinesAll.OrderByDescending(x => x.ApproximateLength).ToList())
            {
                if (!linesForTarget.Any(x => CurveUtils.IsOnCurve(l, x, 0.001)))
                {
                    linesForTarget.Add(l);
                }
            }

            LineByDirectionComparer comparer = null;
            // Measuring width orders the lines along the view's right direction, and measuring
            // height orders them along its up direction. A true mode swaps the two.
            if (mode == false)
            {
                if (measureWidth)
                {
                    comparer = new LineByDirectionComparer(rInfo.V.RightDirection, rInfo.V.Document);
                }
                else
                {
                    comparer = new LineByDirectionComparer(rInfo.V.UpDirection, rInfo.V.Document);
                }
            }
            else
            {
                if (measureWidth)
                {
                    comparer = new LineByDirectionComparer(rInfo.V.UpDirection, rInfo.V.Document);
                }
                else
                {
                    comparer = new LineByDirectionComparer(rInfo.V.RightDirection, rInfo.V.Document);
                }
            }

                linesForTarget.Sort(comparer);
            return linesForTarget;
        }
        /// <summary>
        /// With two or more lines, returns the cross product of the first two line vectors, which
        /// is a zero vector if they are parallel. With fewer lines, or if that step throws, the
        /// view direction is returned.
        /// </summary>
        private static XYZ GetVecToCross(View v, List<Line> geLines2)
        {



            var r = v.RightDirection;
            try
            {
                if (geLines2.Count > 1)
                {
                   return geLines2[0].GetVectorOfCurve().CrossProduct(geLines2[1].GetVectorOfCurve());
                }
               
            }
            catch
            {
            }

            return v.ViewDirection;
        }
        /// <summary>
        /// Reads the geometry lines with container items split per item. For each straight
        /// centreline it keeps the first geometry line that LineUtils.AreLinesEqual matches. Arcs
        /// are ignored, and a centreline with no match adds nothing.
        /// </summary>
        public static List<Line> GetLinesWithRefereneceEqualToRebarCenterlines(RebarPredimensionInfo rInfo, bool measureWidth, PositionType position, bool useView = true)
        {
            List<Line> geLinesFinal = new List<Line>();
            try
            {
                var geLines = GetAlllinesInGeometry(rInfo, useView, true);

                var cpLines = GetRebarCenterLines(rInfo).FindAll(x => x is Line).ToList();
                foreach (Line ll in cpLines)
                {
                    var find = geLines.Find(x => LineUtils.AreLinesEqual(ll, x));
                    if (find != null)
                    {
                        // Entries are added per centreline, so one geometry line that matches two
                        // centrelines appears twice.
                        geLinesFinal.Add(find);
                    }
                }
            }
            catch
            {
            }

            return geLinesFinal;
        }
        /// <summary>
        /// Pairs each point with the face at the same index. This relies on the overload below
        /// appending to both lists in step, starting from the empty face list passed here. If
        /// anything throws, the result is null rather than an empty list.
        /// </summary>
        public static List<PointAndFace> GetIntersections(Curve curve, Element element, View v)
        {
            try
            {
                List<PointAndFace> allP = new List<PointAndFace>();

                List<Face> oFaces = new List<Face>();
                var allPPoints = GetIntersections(curve, element, ref oFaces, v);
                for (int i = 0; i < allPPoints.Count; i++)
                {
                    PointAndFace pf = new PointAndFace(allPPoints[i], oFaces[i]);
                    allP.Add(pf);
                }

                return allP;
            }
            catch (Exception)
            {
            }


            return null;
        }
        /// <summary>
        /// Among the lines perpendicular to line, intersects their unbound extensions with line's
        /// unbound extension. It returns the reference of the hit nearest line's endPoint end, and
        /// sets l to that line. For example, with line from (0,0,0) to (10,0,0), endPoint 1 and
        /// perpendicular lines at x = 2 and x = 9, the line at x = 9 is chosen.
        /// </summary>
        private static Reference Get90DegreeIntersectons(Document doc, List<Line> geLinesAll, Line line, int endPoint, out Line l)
        {
            Reference ra = null;
            l = null;
            try
            {
                List<Tuple<XYZ, Line>> intersections = new List<Tuple<XYZ, Line>>();

                foreach (Line sp in geLinesAll)
                {
                    Line l1 = CurveUtils.GetEndPoint(line, 0).NewLineUnbound(line.GetVectorOfCurve());
                    if (line.IsLinesPerpendicular(sp))
                    {
                        Line l2 = CurveUtils.GetEndPoint(sp, 0).NewLineUnbound(sp.GetVectorOfCurve());
                        XYZ gg = l1.GetIntersectPointFirst(l2);
                        if (gg != null)
                        {
                            intersections.Add(new Tuple<XYZ, Line>(gg, sp));
                        }
                    }
                }

                if (intersections.Count > 0)
                {
                    XYZ p0 = CurveUtils.GetEndPoint(line, endPoint);

                    var intersectionRet = intersections.Select(x => new {x, distance = x.Item1.DistanceTo(p0)})
                            .OrderBy(x => x.distance).Select(x => x.x)
                            .First();

                    ra = intersections.Select(x => new {x, distance = x.Item1.DistanceTo(p0)})
                        .OrderBy(x => x.distance).Select(x => x.x.Item2.Reference).First();

                    // The reference from the nearest intersection overwrites the one picked just
                    // above, and the same entry also sets the out line.
                    if (intersectionRet != null)
                    {
                        ra = intersectionRet.Item2.Reference;
                        l = intersectionRet.Item2;
                    }
                }
            }
            catch
            {
            }

            return ra;
        }
        /// <summary>
        /// ComputeReferences is set so that the returned lines carry references a dimension can
        /// attach to. Non-visible objects are included, and setting the view limits the geometry to
        /// what that view generates.
        /// </summary>
        public static List<Line> GetAlllinesInGeometry(RebarPredimensionInfo rInfo, bool useView = true, bool rebarContainerTakeLinesByItem = true)
        {
            List<Line> geLines = new List<Line>();
            try
            {
                Options options = rInfo.RebarOrRebarInSystem.Document.Application.Create.NewGeometryOptions();
                options.ComputeReferences = true;
                options.IncludeNonVisibleObjects = true;
                if (useView)
                {
                    options.View = rInfo.V;
                }

               
                if (rInfo.RbContainerItem != null)
                {
                    GeometryElement rbGEle = rInfo.RebarOrRebarInSystem.get_Geometry(options);
                    if (rbGEle != null)
                    {
                        // Only top-level Line objects are taken. Lines nested inside geometry
                        // instances are not read.
                        geLines = rbGEle.OfType<Line>().ToList();
                    }

                    // The container element's geometry covers all of its items. Only the lines
                    // that are a subset of, or equal to, this item's own centreline curves are
                    // kept, so the result can be empty even when the container has lines.
                    if (rebarContainerTakeLinesByItem)
                    {
                        List<Curve> centerLinesItem =
                            rInfo.RbContainerItem.GetCenterlineCurves(false, true, true) as
                                List<Curve>;
                        List<Line> geLinesItem = new List<Line>();
                        foreach (Curve cCurve in centerLinesItem)
                        {
                            geLinesItem.AddRange(geLines.FindAll(x => x.IsCurvesSubsetOrEqual(cCurve)));
                        }

                        geLines = geLinesItem;
                    }
                }
                else
                {
                    GeometryElement rrGEle = rInfo.RebarOrRebarInSystem.get_Geometry(options);
                    if (rrGEle != null)
                    {
                        geLines = rrGEle.OfType<Line>().ToList();
                    }
                }
            }
            catch
            {
            }

            return geLines;
        }
        /// <summary>
        /// Faces are appended to oFaces, not cleared first. The index pairing with the returned
        /// points only holds if the list starts empty. A null oFaces is replaced with a new list.
        /// </summary>
        public static List<XYZ> GetIntersections(Curve oCurve, Element oElement, ref List<Face> oFaces, View v)
        {
            List<XYZ> xyz = new List<XYZ>();

            if (oFaces == null)
                oFaces = new List<Face>();
            Options rOpt = oElement.Document.Application.Create.NewGeometryOptions();

            // References are computed so the collected faces can be used as dimension references,
            // and the view limits the geometry to that view.
            rOpt.ComputeReferences = true;
            rOpt.View = v;
            GeometryElement oGeomElem = oElement.get_Geometry(rOpt);
            if (oGeomElem != null)
            {
                foreach (GeometryObject oGeomObj in oGeomElem)
                {

                    if (oGeomObj is Solid)
                    {
                        Solid oSolid = (Solid)oGeomObj;

                        if (oSolid.Faces != null)
                        {
                            FaceArrayIterator oFaceIter = oSolid.Faces.ForwardIterator();

                            while (oFaceIter.MoveNext())
                            {
                                if (oFaceIter.Current is Face)
                                {
                                    Face oFace = (Face)oFaceIter.Current;

                                    IntersectionResultArray oResultArray = null;
                                    // Only an Overlap result is read. Each hit point is added
                                    // together with its face, so a face the curve meets twice
                                    // appears twice.
                                    if (oFace.Intersect(oCurve, out oResultArray) ==
                                        SetComparisonResult.Overlap)
                                    {
                                        IEnumerator oResultIter = oResultArray.GetEnumerator();

                                        while (oResultIter.MoveNext())
                                        {
                                            if (oResultIter.Current is IntersectionResult)
                                            {
                                                IntersectionResult oIntRes = (IntersectionResult)oResultIter.Current;

                                                if (oIntRes.XYZPoint != null)
                                                {
                                                    XYZ point = oIntRes.XYZPoint;
                                                    xyz.Add(point);
                                                    oFaces.Add(oFace);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                    // Solids inside geometry instances are read through GetInstanceGeometry, so
                    // their faces and hit points are in model coordinates like those of the
                    // top-level solids.
                    if (oGeomObj is GeometryInstance)
                    {
                        GeometryElement gs = ((GeometryInstance)oGeomObj).GetInstanceGeometry();

                        if (gs != null)

                        {
                            foreach (var geometryObject in gs)
                            {
                                if (geometryObject is Solid)
                                {
                                    Solid oSolid = (Solid)geometryObject;

                                    if (oSolid.Faces != null)
                                    {
                                        FaceArrayIterator oFaceIter = oSolid.Faces.ForwardIterator();

                                        while (oFaceIter.MoveNext())
                                        {
                                            if (oFaceIter.Current is Face)
                                            {
                                                Face oFace = (Face)oFaceIter.Current;

                                                IntersectionResultArray oResultArray = null;
                                                if (oFace.Intersect(oCurve, out oResultArray) ==
                                                    SetComparisonResult.Overlap)
                                                {
                                                    IEnumerator oResultIter = oResultArray.GetEnumerator();

                                                    while (oResultIter.MoveNext())
                                                    {
                                                        if (oResultIter.Current is IntersectionResult)
                                                        {
                                                            IntersectionResult oIntRes = (IntersectionResult)oResultIter.Current;

                                                            if (oIntRes.XYZPoint != null)
                                                            {
                                                                XYZ point = oIntRes.XYZPoint;
                                                                xyz.Add(point);
                                                                oFaces.Add(oFace);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return xyz;
        }
      
    }
}
