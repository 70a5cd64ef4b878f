/*
 * Static helpers, many of them Revit API extension methods, that turn element bounding boxes,
 * point pairs and curve sets into Outline objects, read midpoints and corners, and grow boxes
 * along vectors. Many methods catch any exception and return null, false, the input box or a zero
 * outline instead, so callers must check what comes back. Several methods chain: GetOutline(XYZ,
 * XYZ) orders corners through ArrangePoints4Outline, the Expand3 overloads derive outward vectors
 * for the four-argument Expand3, and GetOutline(EdgeArray) reuses the curve-list overload, which
 * relies on FixBBoxMinMax. The expanding methods change the passed box or outline in place.
 */
#region Namespaces

using LanmeNo.Geometry.Extensions;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

#endregion Namespaces

namespace LanmeNo.Geometry
{
    /// <summary>
    /// The class holds no fields, so each result reflects the element or box at the moment of the
    /// call.
    /// </summary>
    public static class BoundingBoxUtils
    {
        /// <summary>Whether the other outline lies wholly inside this one, within the tolerance.</summary>
        public static bool ContainsOtherOutline(this Outline outline, Outline other, double tolerance) =>
            outline.Contains(other.MinimumPoint, tolerance) && outline.Contains(other.MaximumPoint, tolerance);

        #region Methods

        /// <summary>
        /// Returns only the plan (X, Y) center and drops Z; e.g. Min (2,4,0) and Max (10,8,3) give
        /// (6,6).
        /// </summary>
        public static UV GetCenterPoint(this BoundingBoxXYZ box)
        {
            return new UV((box.Max.X - box.Min.X) / 2 + box.Min.X,
                                    (box.Max.Y - box.Min.Y) / 2 + box.Min.Y);
        }
        /// <summary>
        /// A null box yields null, and any exception while building the Outline is swallowed and
        /// also yields null.
        /// </summary>
        public static Outline GetOutline(this BoundingBoxXYZ boundingBox)
        {
            try
            {
                if (boundingBox != null)
                {
                    return new Outline(boundingBox.Min, boundingBox.Max);
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Uses the model bounding box with no view; the result is null when the element has no
        /// box.
        /// </summary>
        public static Outline GetOutline(this Element element)
        {
            return GetOutline(GetBoundingBox(element));
        }
        public static Outline GetOutline(this Element element, View view)
        {
            return GetOutline(GetBoundingBox(element, view));
        }
        /// <summary>
        /// The first element's outline is the seed and is grown in place by the min and max corners
        /// of each later element, skipping elements without a box. If the first element has no box,
        /// null is returned without looking at the rest; an empty list also returns null.
        /// </summary>
        public static Outline GetOutline<T>(this List<T> elements) where T : Element
        {
            if (elements.Any())
            {
                Outline outline = elements.First().GetOutline();
                if (outline != null)
                {
                    for (int j = 1; j < elements.Count; j++)
                    {
                        Outline tpOul = elements[j].GetOutline();
                        if (tpOul != null)
                        {
                            outline.AddPoint(tpOul.MinimumPoint);
                            outline.AddPoint(tpOul.MaximumPoint);
                        }
                    }
                }
                return outline;
            }
            return null;
        }
        /// <summary>
        /// Averages Min and Max; e.g. (0,0,0) and (4,2,6) give (2,1,3).
        /// </summary>
        public static XYZ GetBoundingBoxMidPoint(this BoundingBoxXYZ oBoundingBoxXYZ)
        {
            try
            {
                if (oBoundingBoxXYZ == null)
                {
                    return null;
                }
                return (oBoundingBoxXYZ.Min + oBoundingBoxXYZ.Max) / 2;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// With no view the model bounding box is read, with a view the box as seen in that view;
        /// exceptions give null.
        /// </summary>
        public static BoundingBoxXYZ GetBoundingBox(this Element element, View view = null)
        {
            try
            {
                if (view != null)
                {
                    return element.get_BoundingBox(view);
                }
                return element.get_BoundingBox(null);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Reads the model box and averages its corners through the box overload; null when the
        /// element has no box.
        /// </summary>
        public static XYZ GetBoundingBoxMidPoint(this Element element)
        {
            try
            {
                BoundingBoxXYZ oBoundingBoxXYZ = element.get_BoundingBox(null);
                if (oBoundingBoxXYZ != null)
                {
                    return GetBoundingBoxMidPoint(oBoundingBoxXYZ);
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Starts from the model box, replaces it with the view's box when a view is given, then
        /// projects Min and Max onto the curve in that order. A missing box throws inside the try
        /// and the method returns null.
        /// </summary>
        public static List<XYZ> GetBoundingBoxPointsOnCurve(Element element, Curve curve, View view = null)
        {
            try
            {
                List<XYZ> points = new List<XYZ>();
                BoundingBoxXYZ boundingBoxXYZ = element.get_BoundingBox(null);
                if (view != null)
                {
                    boundingBoxXYZ = element.get_BoundingBox(view);
                }
                points.Add(curve.GetPointProjected(boundingBoxXYZ.Min));
                points.Add(curve.GetPointProjected(boundingBoxXYZ.Max));
                return points;
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Takes X from Min, Y from Max and Z from Min, which is the corner at low X and high Y on
        /// the bottom face. A null box makes it return null.
        /// </summary>
        public static XYZ GetBoundingBoxUpperLeftPoint(Element element, View view)
        {
            try
            {
                BoundingBoxXYZ boundingBoxXYZ = element.get_BoundingBox(view);
                return new XYZ(boundingBoxXYZ.Min.X, boundingBoxXYZ.Max.Y, boundingBoxXYZ.Min.Z);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// A null view or any failure returns null.
        /// </summary>
        public static BoundingBoxXYZ GetSectionBox(View3D view3d)
        {
            try
            {
                if (view3d != null)
                {
                    return view3d.GetSectionBox();
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// Any failure reading the viewport outline returns null.
        /// </summary>
        public static Outline GetBoxOutline(Autodesk.Revit.DB.Viewport viewport)
        {
            try
            {
                return viewport.GetBoxOutline();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Reports success as true and any exception from the API as false, so the caller must
        /// check the result.
        /// </summary>
        public static bool SetSectionBox(View3D view3d, BoundingBoxXYZ boundingBoxXYZ)
        {
            try
            {
                view3d.SetSectionBox(boundingBoxXYZ);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// At least two points are needed; fewer, or a null array, returns null. The first two seed
        /// the outline through GetXYZMin and GetXYZMax, and each later point widens it with
        /// AddPoint.
        /// </summary>
        public static Outline GetOutlineFromPoints(params XYZ[] points)
        {
            try
            {
                if ((points != null) && (points.Length > 1))
                {
                    Outline outline = new Outline(points[0].GetXYZMin(points[1]), points[0].GetXYZMax(points[1]));
                    if (points.Length > 2)
                    {
                        for (int j = 2; j < points.Length; j++)
                        {
                            outline.AddPoint(points[j]);
                        }
                    }
                    return outline;
                }
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Bounds a profile by the tessellated points of each curve; an empty array returns null.
        /// </summary>
        public static Outline GeOutline(this CurveArray newProfile)
        {
            Outline outline = null;
            foreach (Curve tpCur in newProfile)
            {
                // An unbound arc is a full circle, so it seeds the outline from its first two
                // tessellated points instead of from end points.
                if ((tpCur is Arc) && !(tpCur as Arc).IsBound)
                {
                    var points = tpCur.Tessellate();
                    if ((points != null) && (points.Count > 1))
                    {
                        if (outline == null)
                        {
                            outline = new Outline(points[0], points[1]);
                        }
                        for (int j = 0; j < points.Count; j++)
                        {
                            outline.AddPoint(points[j]);
                        }
                    }
                }
                else
                {
                    if (outline == null)
                    {
                        // Only the first curve seeds from its two ends; later curves just add
                        // their tessellated points.
                        outline = new Outline(CurveUtils.GetEndPoint(tpCur, 0), CurveUtils.GetEndPoint(tpCur, 1));
                    }
                    foreach (XYZ tpPt in tpCur.Tessellate())
                    {
                        outline.AddPoint(tpPt);
                    }
                }
            }
            return outline;
        }

        /// <summary>
        /// Same as the CurveArray overload without the unbound-arc branch; an empty list returns
        /// null.
        /// </summary>
        public static Outline GeOutline(List<Curve> newProfile)
        {
            Outline outline = null;
            foreach (Curve tpCur in newProfile)
            {
                if (outline == null)
                {
                    outline = new Outline(CurveUtils.GetEndPoint(tpCur, 0), CurveUtils.GetEndPoint(tpCur, 1));
                }
                foreach (XYZ tpPt in tpCur.Tessellate())
                {
                    outline.AddPoint(tpPt);
                }
            }
            return outline;
        }

        /// <summary>
        /// Writes into p0 and p1 a low corner and a high corner for an Outline built from two
        /// arbitrary points.
        /// </summary>
        public static void ArrangePoints4Outline(XYZ point0, XYZ point1, ref XYZ p0, ref XYZ p1)
        {
            // When the points share X and Y within 0.001 the box is a vertical segment: both
            // outputs keep point0's X and Y and only the Z values are ordered, lower first. E.g.
            // (1,1,9) and (1,1,2) give p0 (1,1,2) and p1 (1,1,9).
            if ((Math.Abs(point0.X - point1.X) < 0.001) && (Math.Abs(point0.Y - point1.Y) < 0.001))
            {
                p0 = new XYZ(point0.X, point0.Y, point0.Z);
                p1 = new XYZ(point0.X, point0.Y, point1.Z);
                if (point0.Z > point1.Z)
                {
                    p0 = new XYZ(point0.X, point0.Y, point1.Z);
                    p1 = new XYZ(point0.X, point0.Y, point0.Z);
                }
            }
            else
            {
                // Four points that pair each input's X and Y with both input Z values, used as
                // bases for lines along X.
                XYZ p00 = new XYZ(point0.X, point0.Y, point0.Z);
                XYZ p01 = new XYZ(point0.X, point0.Y, point1.Z);
                XYZ p10 = new XYZ(point1.X, point1.Y, point1.Z);
                XYZ p11 = new XYZ(point1.X, point1.Y, point0.Z);
                Line line_L1 = LineUtils.NewLineUnbound(p00, XYZ.BasisX);
                Line line_L2 = LineUtils.NewLineUnbound(p01, XYZ.BasisX);
                Line line_L3 = LineUtils.NewLineUnbound(p10, XYZ.BasisX);
                Line line_L4 = LineUtils.NewLineUnbound(p11, XYZ.BasisX);
                // Both inputs are projected onto the four X-direction lines; with orthogonal
                // projection the eight results are the corners of the box the inputs span, e.g.
                // (5,0,0) and (0,3,2) give corners from (0,0,0) to (5,3,2).
                List<XYZ> list0 = new List<XYZ> {
                  line_L1.GetPointProjected(point0),
                  line_L2.GetPointProjected(point0),
                  line_L3.GetPointProjected(point0),
                  line_L4.GetPointProjected(point0),
                  line_L1.GetPointProjected(point1),
                  line_L2.GetPointProjected(point1),
                  line_L3.GetPointProjected(point1),
                  line_L4.GetPointProjected(point1)};
                // Sorting by rounded X, then Y, then Z puts the corner with the smallest
                // coordinates first, and it becomes p0; rounding to 5 decimals keeps tiny noise
                // from changing the order.
                var orderedPoints = list0.OrderBy(item => Math.Round(item.X, 5)).ThenBy(item => Math.Round(item.Y, 5)).ThenBy(item => Math.Round(item.Z, 5));
                var sl0 = orderedPoints.First();
                p0 = sl0;
                // p1 is the candidate farthest from p0, the diagonally opposite corner, e.g.
                // (5,3,2) in the example above.
                var orderedPoints2 = list0.Select(item => new { item, dist = sl0.DistanceTo(item) }).OrderByDescending(a => a.dist).Select(a => a.item);
                p1 = orderedPoints2.First();
            }
        }

        /// <summary>
        /// Builds a vertical segment outline from point by distanceUp; a negative distance is
        /// swapped so the lower point stays the minimum. E.g. point (0,0,5) with -2 gives (0,0,3)
        /// to (0,0,5).
        /// </summary>
        public static Outline GetOutline(XYZ point, double distanceUp)
        {
            try
            {
                XYZ pt0 = point + XYZ.BasisZ * distanceUp;
                if (point.Z > pt0.Z)
                {
                    XYZ temp = point;
                    point = pt0;
                    pt0 = temp;
                }
                return new Outline(point, pt0);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Orders the points through ArrangePoints4Outline first so the Outline gets a valid min
        /// and max; any failure returns null.
        /// </summary>
        public static Outline GetOutline(this XYZ point0, XYZ point1)
        {
            try
            {
                XYZ p0 = null;
                XYZ p1 = null;
                ArrangePoints4Outline(point0, point1, ref p0, ref p1);
                XYZ minP = p0;
                XYZ maxP = p1;
                return new Outline(minP, maxP);
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// The growth length is twice the outline's Y extent, measured from Min to (Min.X, Max.Y,
        /// Min.Z); e.g. a Y extent of 3 makes ExpandOutline move a corner 6 along expandVector. A
        /// null outline or vector leaves it unchanged.
        /// </summary>
        public static void ExpandBBoxTwoTimes(ref Outline outline, XYZ expandVector, Instance instance = null)
        {
            if ((outline != null) && (expandVector != null))
            {
                XYZ tmp = new XYZ(outline.MinimumPoint.X, outline.MaximumPoint.Y, outline.MinimumPoint.Z);
                double lengthenDistance = (outline.MinimumPoint.DistanceTo(tmp)) * 2;
                ExpandOutline(ref outline, expandVector, lengthenDistance);
            }
        }
        public static void ExpandOutline(ref Outline outline, XYZ expandVector, double lenght)
        {
            if ((outline != null) && (expandVector != null))
            {
                // A flat outline (equal Z) has no higher corner to pick, so Min is the one moved.
                if (DoubleUtilities.IsDoublesEqual(outline.MinimumPoint.Z, outline.MaximumPoint.Z))
                {
                    outline.MinimumPoint = outline.MinimumPoint + expandVector * lenght;
                }
                else
                {
                    // Otherwise the corner nearer a probe point, the center moved lenght along the
                    // vector, is pushed, so the box grows toward the vector. E.g. Min (0,0,0), Max
                    // (4,4,2), vector (1,0,0), lenght 6: probe (8,2,1) is nearer Max, which
                    // becomes (10,4,2).
                    XYZ tmp_City = ((outline.MinimumPoint + outline.MaximumPoint) / 2) + expandVector * lenght;
                    if (outline.MinimumPoint.DistanceTo(tmp_City) < outline.MaximumPoint.DistanceTo(tmp_City))
                    {
                        outline.MinimumPoint = outline.MinimumPoint + expandVector * lenght;
                    }
                    else
                    {
                        outline.MaximumPoint = outline.MaximumPoint + expandVector * lenght;
                    }
                }
                try
                {
                    // The result is then flattened to a slab 0.1 thick starting at the center Z,
                    // keeping X and Y; the example gives (0,0,1) to (10,4,1.1). If that slab is
                    // empty or its construction throws, the moved outline is kept.
                    XYZ center = (outline.MaximumPoint + outline.MinimumPoint) / 2;
                    Outline tpoutline = new Outline(new XYZ(outline.MinimumPoint.X, outline.MinimumPoint.Y, center.Z),
                                            new XYZ(outline.MaximumPoint.X, outline.MaximumPoint.Y, (center + XYZ.BasisZ * 0.1).Z));

                    if (!tpoutline.IsEmpty)
                    {
                        outline = tpoutline;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Moves one corner of the outline in place; a probe 10 units from the center along the
        /// vector picks the nearer corner, which then moves lengthenDistance along the vector.
        /// </summary>
        public static void aa(Outline outline, XYZ expandVector, double lengthenDistance)
        {
            XYZ tmp_City = ((outline.MinimumPoint + outline.MaximumPoint) / 2) + expandVector * 10;
            if (outline.MinimumPoint.DistanceTo(tmp_City) < outline.MaximumPoint.DistanceTo(tmp_City))
            {
                outline.MinimumPoint = outline.MinimumPoint + expandVector * lengthenDistance;
            }
            else
            {
                outline.MaximumPoint = outline.MaximumPoint + expandVector * lengthenDistance;
            }
        }

        /// <summary>
        /// Same corner choice as aa, applied in place to a BoundingBoxXYZ.
        /// </summary>
        public static void Expand(BoundingBoxXYZ bbox, XYZ expandVector, double lengthenDistance)
        {
            XYZ tmp_City = ((bbox.Min + bbox.Max) / 2) + expandVector * 10;
            if (bbox.Min.DistanceTo(tmp_City) < bbox.Max.DistanceTo(tmp_City))
            {
                bbox.Min = bbox.Min + expandVector * lengthenDistance;
            }
            else
            {
                bbox.Max = bbox.Max + expandVector * lengthenDistance;
            }
        }

        public static void Expand(XYZ Min, XYZ Max, XYZ expandVector, double lengthenDistance)
        {
            XYZ tmp_City = ((Min + Max) / 2) + expandVector * 10;
            if (Min.DistanceTo(tmp_City) < Max.DistanceTo(tmp_City))
            {
                Min = Min + expandVector * lengthenDistance;
            }
            else
            {
                Max = Max + expandVector.Negate() * lengthenDistance;
            }
        }
        /// <summary>
        /// For each vector, a probe 10 units from the center decides which corner lies on its side;
        /// that corner moves with the vector and the other against it, so with outward-pointing
        /// vectors both corners move out by lengthenDistance per vector.
        /// </summary>
        public static void Expand3(this BoundingBoxXYZ bbox, XYZ expandVector0, XYZ expandVector1, double lengthenDistance)
        {
            XYZ tmp_City = ((bbox.Min + bbox.Max) / 2) + expandVector0 * 10;
            if (bbox.Min.DistanceTo(tmp_City) < bbox.Max.DistanceTo(tmp_City))
            {
                bbox.Min = bbox.Min + expandVector0 * lengthenDistance;
                bbox.Max = bbox.Max + expandVector0.Negate() * lengthenDistance;
            }
            else
            {
                bbox.Min = bbox.Min + expandVector0.Negate() * lengthenDistance;
                bbox.Max = bbox.Max + expandVector0 * lengthenDistance;
            }
            tmp_City = ((bbox.Min + bbox.Max) / 2) + expandVector1 * 10;
            if (bbox.Max.DistanceTo(tmp_City) < bbox.Min.DistanceTo(tmp_City))
            {
                bbox.Max = bbox.Max + expandVector1 * lengthenDistance;
                bbox.Min = bbox.Min + expandVector1.Negate() * lengthenDistance;
            }
            else
            {
                bbox.Max = bbox.Max + expandVector1.Negate() * lengthenDistance;
                bbox.Min = bbox.Min + expandVector1 * lengthenDistance;
            }
        }

        /// <summary>
        /// Only when the Outline from these corners is empty (some min coordinate above its max)
        /// are the points rebuilt component-wise; e.g. (5,1,0) and (2,3,4) become (2,1,0) and
        /// (5,3,4). Valid pairs are left untouched.
        /// </summary>
        public static void FixBBoxMinMax(ref XYZ min, ref XYZ max)
        {
            Outline j_Outline = new Outline(min, max);
            if (j_Outline.IsEmpty)
            {
                XYZ tmpMin = new XYZ(min.X, min.Y, min.Z);
                XYZ tmpMax = new XYZ(max.X, max.Y, max.Z);
                min = new XYZ(new List<double>() { tmpMin.X, tmpMax.X }.Min(), new List<double>() { tmpMin.Y, tmpMax.Y }.Min(), new List<double>() { tmpMin.Z, tmpMax.Z }.Min());
                max = new XYZ(new List<double>() { tmpMin.X, tmpMax.X }.Max(), new List<double>() { tmpMin.Y, tmpMax.Y }.Max(), new List<double>() { tmpMin.Z, tmpMax.Z }.Max());
            }
        }
        /// <summary>
        /// The two vectors point from the center to Min and to Max, so each corner moves outward
        /// along the diagonal by twice lengthenDistance.
        /// </summary>
        public static void Expand3(BoundingBoxXYZ bbox, double lengthenDistance)
        {
            XYZ center = (bbox.Min + bbox.Max) / 2;
            XYZ expandVector0 = (bbox.Min - center).Normalize();
            XYZ expandVector1 = (bbox.Max - center).Normalize();

            Expand3(bbox, expandVector0, expandVector1, lengthenDistance);
        }
        /// <summary>
        /// The step is a quarter of the diagonal growth because each of the two corners moves twice
        /// the step, which makes the diagonal times as long. E.g. diagonal 10 and times 3: step (30
        /// - 10) / 4 = 5, each corner moves 10, new diagonal 30.
        /// </summary>
        public static void Expand3(BoundingBoxXYZ bbox, int times)
        {
            double lengthenDistance = bbox.Min.DistanceTo(bbox.Max);
            double lengthenDistance2 = ((lengthenDistance * times) - lengthenDistance) / 4;
            XYZ center = (bbox.Min + bbox.Max) / 2;
            XYZ expandVector0 = (bbox.Min - center).Normalize();
            XYZ expandVector1 = (bbox.Max - center).Normalize();

            Expand3(bbox, expandVector0, expandVector1, lengthenDistance2);
        }

        /// <summary>
        /// For a Viewport the box comes from its box outline; any other element, or a failure
        /// there, falls back to the element's bounding box in the given view, and null input
        /// returns null.
        /// </summary>
        public static BoundingBoxXYZ GetBoundingBoxWithoutLabel(this Element viewPort, View view = null)
        {
            try
            {
                if (viewPort != null)
                {
                    Outline oBoundOu = (viewPort as Viewport).GetBoxOutline();
                    return new BoundingBoxXYZ { Min = oBoundOu.MinimumPoint, Max = oBoundOu.MaximumPoint };
                }
            }
            catch
            {
            }
            return viewPort?.get_BoundingBox(view);
        }
        /// <summary>
        /// Copies transform, enabled flag, corners and per-direction flags into a new box. Each
        /// group is copied in its own try so one failing group does not stop the rest; if building
        /// the copy fails entirely, the input box itself is returned.
        /// </summary>
        public static BoundingBoxXYZ Clone(BoundingBoxXYZ box)
        {
            try
            {
                BoundingBoxXYZ retBox = new BoundingBoxXYZ();

                retBox.Transform = new Transform(box.Transform);
                retBox.Enabled = box.Enabled;
                retBox.Max = box.Max;
                retBox.Min = box.Min;
                try
                {
                    retBox.set_BoundEnabled(0, 0, box.get_BoundEnabled(0, 0));
                    retBox.set_BoundEnabled(0, 1, box.get_BoundEnabled(0, 1));
                    retBox.set_BoundEnabled(0, 2, box.get_BoundEnabled(0, 2));
                }
                catch
                {
                }
                try
                {
                    retBox.set_BoundEnabled(1, 0, box.get_BoundEnabled(1, 0));
                    retBox.set_BoundEnabled(1, 1, box.get_BoundEnabled(1, 1));
                    retBox.set_BoundEnabled(1, 2, box.get_BoundEnabled(1, 2));
                }
                catch
                {
                }

                try
                {
                    retBox.set_Bounds(0, box.get_Bounds(0));
                    retBox.set_Bounds(1, box.get_Bounds(1));
                }
                catch
                {
                }
                try
                {
                    retBox.set_MaxEnabled(0, box.get_MaxEnabled(0));
                    retBox.set_MaxEnabled(1, box.get_MaxEnabled(1));
                    retBox.set_MaxEnabled(2, box.get_MaxEnabled(2));
                }
                catch
                {
                }
                try
                {
                    retBox.set_MinEnabled(0, box.get_MinEnabled(0));
                    retBox.set_MinEnabled(1, box.get_MinEnabled(1));
                    retBox.set_MinEnabled(2, box.get_MinEnabled(2));
                }
                catch
                {
                }
                return retBox;
            }
            catch
            {
            }
            return box;
        }

        /// <summary>
        /// The zero outline at the origin is returned when the edge list is empty or conversion
        /// fails; otherwise the curves go through the curve-list overload.
        /// </summary>
        public static Outline GetOutline(EdgeArray ea)
        {
            Outline spoints = new(XYZ.Zero, XYZ.Zero);
            try
            {
                List<Curve> curves = ea.ConvertToCurveList();
                if (!curves.IsNullOrEmptyIList())
                {
                    spoints = BoundingBoxUtils.GetOutline(curves);
                }
            }
            catch
            {
            }
            return spoints;
        }

        /// <summary>
        /// A zero outline at the origin serves as the not-yet-set marker; an exception returns
        /// whatever has been built so far.
        /// </summary>
        public static Outline GetOutline(this List<Curve> curves)
        {
            Outline spoints = new(XYZ.Zero, XYZ.Zero);
            try
            {
                foreach (Curve curve in curves)
                {
                    // While the outline still equals that marker, the next curve's end points, put
                    // in min/max order by FixBBoxMinMax, replace it; later curves add their ends.
                    if (spoints.MaximumPoint.IsAlmostEqualTo(XYZ.Zero) && spoints.MinimumPoint.IsAlmostEqualTo(XYZ.Zero))
                    {
                        XYZ point0 = CurveUtils.GetEndPoint(curve, 0);
                        XYZ point1 = CurveUtils.GetEndPoint(curve, 1);
                        FixBBoxMinMax(ref point0, ref point1);
                        spoints = new Outline(point0, point1);
                    }
                    else
                    {
                        spoints.AddPoint(CurveUtils.GetEndPoint(curve, 0));
                        spoints.AddPoint(CurveUtils.GetEndPoint(curve, 1));
                    }
                    // End points alone miss the bulge of cyclic curves, so an arc also adds its
                    // point at normalized parameter 0.5 and an ellipse adds all its tessellated
                    // points.
                    if (curve.IsCyclic)
                    {
                        if (curve is Arc)
                        {
                            Arc tempArc = curve as Arc;
                            if (tempArc != null)
                            {
                                spoints.AddPoint(tempArc.Evaluate(0.5, true));
                            }
                        }
                        else if (curve is Ellipse)
                        {
                            foreach (XYZ xyz in curve.Tessellate())
                            {
                                spoints.AddPoint(xyz);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return spoints;
        }

        /// <summary>
        /// A rectangle on the bottom face at Min.Z is passed to SolidUtilities.GetInflatedSolid
        /// with the up direction and the box height (Max.Z - Min.Z); a null box or any failure
        /// gives null.
        /// </summary>
        public static Solid GetBoundingBoxAsSolid(BoundingBoxXYZ box)
        {
            Solid solid = null;
            try
            {
                if (box != null)
                {
                    XYZ p0 = new XYZ(box.Min.X, box.Min.Y, box.Min.Z);
                    XYZ p1 = new XYZ(box.Min.X, box.Min.Y, box.Max.Z);
                    XYZ p2 = new XYZ(box.Max.X, box.Max.Y, box.Min.Z);
                    XYZ p3 = new XYZ(box.Max.X, box.Min.Y, box.Min.Z);
                    XYZ p4 = new XYZ(box.Min.X, box.Max.Y, box.Min.Z);
                    List<Curve> snakeCurves = new List<Curve>() { p0.NewLine(p3, true), p3.NewLine(p2, true), p2.NewLine(p4, true), p4.NewLine(p0, true) };
                    solid = SolidUtilities.GetInflatedSolid(snakeCurves, XYZ.BasisZ, p1.DistanceTo(p0));
                }
            }
            catch
            {
            }
            return solid;
        }

        /// <summary>
        /// Absolute extents keep the volume positive even when Min and Max are swapped; e.g.
        /// (0,0,0) and (2,3,4) give 24. A null box gives 0.
        /// </summary>
        public static double GetBoundingBoxVolume(BoundingBoxXYZ boundingBox)
        {
            if (boundingBox == null)
            {
                return 0;
            }
            XYZ min = boundingBox.Min;
            XYZ max = boundingBox.Max;

            var width = Math.Abs(max.X - min.X);
            var height = Math.Abs(max.Y - min.Y);
            var length = Math.Abs(max.Z - min.Z);
            return width * height * length;
        }

        #endregion Methods
    }
}
