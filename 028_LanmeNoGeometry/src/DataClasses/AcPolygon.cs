/*
 * Represents a polygon both by its model points and by their images in a flat frame spanned by
 * xVector and yVector, and tests whether points lie inside it. Each constructor gathers points,
 * from tessellated curves, a given list or profile-side endpoints. It then builds a plane
 * transform anchored at the first point and maps the points. FixPointInXYPlane shifts them to
 * non-negative coordinates and folds that shift into the transform. IsPointInPolygon either counts
 * ray crossings against the original curves, which exist only with the curve constructor, or maps
 * the test point and runs an even-odd test on the flat points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.DataClasses
{
    public class AcPolygon
    {
        private XYZ _xVector;
        private XYZ _yVector;
        /// <summary>
        /// This is set only by the curve constructor. The intersection path of IsPointInPolygon and
        /// curve drawing in Draw depend on it.
        /// </summary>
        private List<Curve> _polygonCurves;

        private readonly List<XYZ> _pointsInModel = new List<XYZ>();
        private List<XYZ> _pointsInXyPlane = new List<XYZ>();
        /// <summary>
        /// The identity default remains, with empty point lists, when the curve or profile
        /// constructor gets null.
        /// </summary>
        private Transform _transformToXyPlane = Transform.Identity;

        public AcPolygon(List<Curve> polygonCurves, XYZ xVector, XYZ yVector)
        {
            if (polygonCurves != null)
            {
                _xVector = xVector;
                _yVector = yVector;
                _polygonCurves = polygonCurves;
                _pointsInModel = CurveUtils.TessellatePointsOfCurves(polygonCurves);
                // First throws on an empty point list, so every constructor needs at least one
                // point.
                _transformToXyPlane = TransformUtils.GetTransformToXYPlane(xVector, yVector, _pointsInModel.First());
                _pointsInModel.ForEach(pointInModel => { _pointsInXyPlane.Add(_transformToXyPlane.OfPoint(pointInModel)); });
                FixPointInXYPlane();
            }
        }

        public AcPolygon(List<XYZ> pointsInModel, XYZ xVector, XYZ yVector)
        {
            _xVector = xVector;
            _yVector = yVector;
            _pointsInModel = pointsInModel;
            _transformToXyPlane = TransformUtils.GetTransformToXYPlane(xVector, yVector, _pointsInModel.First());
            _pointsInModel.ForEach(pointInModel => { _pointsInXyPlane.Add(_transformToXyPlane.OfPoint(pointInModel)); });
            FixPointInXYPlane();
        }
        
        public List<XYZ> PointsInModel => _pointsInModel;


        /// <summary>
        /// Removes repeated points, such as endpoints shared by adjacent curves, keeping first-seen
        /// order. It then shifts any negative axis by twice its magnitude, so the minimum becomes
        /// positive. For example, minX of -3 gives a shift of 6 and a new minimum of 3, while a
        /// minY of 2 gives no shift.
        /// </summary>
        private void FixPointInXYPlane()
        {
            _pointsInXyPlane = _pointsInXyPlane.Distinct(new XYZEqualityComparer()).ToList();
            var minX = _pointsInXyPlane.Min(x => x.X);
            var minY = _pointsInXyPlane.Min(x => x.Y);
            var fixXValue = 0.0;
            if (minX < 0) fixXValue = Math.Abs(minX) * 2;
            var fixYValue = 0.0;
            if (minY < 0) fixYValue = Math.Abs(minY) * 2;
            var transform = Transform.CreateTranslation(new XYZ(fixXValue, fixYValue, 0));
            // The translation is applied after the plane transform, so test points later mapped in
            // IsPointInPolygon land in the same shifted frame as the stored points.
            _transformToXyPlane = transform * _transformToXyPlane;
            for (int i = 0; i < _pointsInXyPlane.Count; i++)
            {
                _pointsInXyPlane[i] = transform.OfPoint(_pointsInXyPlane[i]);
            }
        }

        /// <summary>
        /// Collects both endpoints of every side curve in top, right, bottom, left order, and that
        /// order becomes the vertex order for the crossing test; shared endpoints are removed later
        /// by FixPointInXYPlane.
        /// </summary>
        public AcPolygon(ProfileCurveModel profileModel, XYZ xVector, XYZ yVector)
        {
            if (profileModel != null)
            {
                foreach (var curve in profileModel.TopCurves)
                {
                    _pointsInModel.Add(curve.GetEndPoint(0));
                    _pointsInModel.Add(curve.GetEndPoint(1));
                }

                foreach (var curve in profileModel.RightSideCurves)
                {
                    _pointsInModel.Add(curve.GetEndPoint(0));
                    _pointsInModel.Add(curve.GetEndPoint(1));
                }

                foreach (var curve in profileModel.BottomCurves)
                {
                    _pointsInModel.Add(curve.GetEndPoint(0));
                    _pointsInModel.Add(curve.GetEndPoint(1));
                }

                foreach (var curve in profileModel.LeftSideCurves)
                {
                    _pointsInModel.Add(curve.GetEndPoint(0));
                    _pointsInModel.Add(curve.GetEndPoint(1));
                }

                _transformToXyPlane = TransformUtils.GetTransformToXYPlane(xVector, yVector, _pointsInModel.First());

                _pointsInModel.ForEach(pointInModel =>
                {
                    _pointsInXyPlane.Add(_transformToXyPlane.OfPoint(pointInModel));
                });
                FixPointInXYPlane();
            }
        }

        /// <summary>
        /// Checks if point is in polygon
        /// </summary>
        /// <param name="point">point in space</param>
        /// <param name="canBeOnEdge">whether point location can be on the edge of polygon</param>
        /// <param name="checkByIntersection">if true,  if it is intersecting then ignore to project the point on datum plane</param>
        /// <param name="whenCheckingWithIntersectionCheckBothSides">For when this plane is not oriented in such a way as XYZ Descartian and there are weird results. Also when xVector is reveresed the polygon needs to be in the same area- same point, barring  points which have slight advantage of being in the polygon. it only checks one way- change it to check both sides.</param>
        ///  <param name="checkOnlyWithIntersection">if checkby intersections there will be cases when polygon is not sued thus the test is immediatly false- if checkByIntersection is true checkOnlyWithIntersection will disregard the XYZ point mathematics</param>
        /// <returns></returns>
        public bool IsPointInPolygon(XYZ point, bool canBeOnEdge = false, bool checkByIntersection = false, bool whenCheckingWithIntersectionCheckBothSides = false, Plane datumPlane = null, bool checkOnlyWithIntersection = false)
        {
            try
            {
                if (point != null)
                {

                    // This path only runs when the polygon was built from curves; otherwise
                    // control falls through to the flat test.
                    if (checkByIntersection && !_polygonCurves.IsNullOrEmptyIList())
                    {
                        var projectOverDatumIntersect = false;
                        try
                        {
                            //first find point of intersection with the line perpendicular to point as input ( latter checks  both sides in case, but in general case again it should be valid that if a point is projected on polygon and in valid, from that point onwards in  direction of  _yVector it should be valid)
                            var l = LineUtils.NewLine(point, point + _xVector * 1000, true);
                            var intersected = IntersectionUtils.GetIntersectionPointsAndCurvesWithCurve(_polygonCurves, l, datumPlane);

                            // When points on an edge are allowed, hits at the point itself are
                            // removed and a flag records that the point lay on the boundary.
                            if (canBeOnEdge)
                            {
                                var intersectedCount = intersected.Count;
                                intersected.RemoveAll(x => x.Item1.IsTwoPointsEqual(point));
                                projectOverDatumIntersect = intersectedCount != intersected.Count;
                            }

                            // For example, a point inside a rectangle gives 1 crossing and returns
                            // true, while a point left of the rectangle crosses two sides and does
                            // not.
                            if (!intersected.IsNullOrEmptyIList() && intersected.Count % 2 != 0)
                            {
                                if (!whenCheckingWithIntersectionCheckBothSides) return true;
                                // The reverse ray is tested without the datum plane, and it must
                                // also give an odd count.
                                l = LineUtils.NewLine(point, point + _xVector.Negate() * 1000, true);
                                intersected = IntersectionUtils.GetIntersectionPointsAndCurvesWithCurve(_polygonCurves, l, null);
                                if (!intersected.IsNullOrEmptyIList() && intersected.Count % 2 != 0) return true;
                            }

                            // In this mode there is no fallback to the flat test, so the result is
                            // just the on-edge flag.
                            if (checkOnlyWithIntersection)
                            {
                                if (projectOverDatumIntersect) return true;
                                return false;
                            }
                        }
                        catch (Exception ex)
                        {
                        }


                        // Both-sides mode also skips the flat test, so only a boundary hit can
                        // still return true here.
                        if (whenCheckingWithIntersectionCheckBothSides)
                        {
                            if (projectOverDatumIntersect) return true;
                            return false;
                        }
                    }
                    // Maps the point into the shifted flat frame; only X and Y are used
                    // afterwards.
                    point = _transformToXyPlane.OfPoint(point);
                    return IsPointInXYPlanePolygon(point, canBeOnEdge);
                }
            }
            catch (Exception ex)
            {
            }

            // Reached for a null point or any swallowed exception.
            return false;
        }


        /// <summary>
        /// Even-odd ray casting in the flat frame, counting edge crossings strictly to the left of
        /// the test point.
        /// </summary>
        private bool IsPointInXYPlanePolygon(XYZ testPoint, bool canBeOnEdge = false)
        {
            var j = _pointsInXyPlane.Count - 1;
            var oddNodes = false;

            var y = testPoint.Y;
            var x = testPoint.X;

            var min2MaxX =
                new List<double>(_pointsInXyPlane.Select(c => c.X).OrderBy(xx => xx));

            // A point outside the vertices' X range is rejected at once, even if it would lie on
            // an edge.
            if ((x.IsMoreOrEqual(min2MaxX.FirstOrDefault())) && (x.IsLessOrEqual(min2MaxX.LastOrDefault())))
            {
                if (canBeOnEdge)
                {
                    try
                    {
                        // Each segment, plus the closing segment from the last vertex to the
                        // first, counts as a hit when the projected point matches the test point
                        // within 0.0001.
                        for (var i = 0; i < _pointsInXyPlane.Count - 1; i++)
                        {
                            if (LineUtils.NewLineBound( _pointsInXyPlane[i], _pointsInXyPlane[i + 1])
                                .GetPointProjected( testPoint)
                                .IsTwoPointsEqualByDoubleComparison(testPoint, 0.0001))
                                return true;
                        }

                        if (LineUtils.NewLineBound( _pointsInXyPlane[0], _pointsInXyPlane[_pointsInXyPlane.Count - 1])
                            .GetPointProjected( testPoint)
                            .IsTwoPointsEqualByDoubleComparison(testPoint, 0.0001))
                            return true;
                    }
                    catch (Exception ex)
                    {
                    }
                }

                // j trails i, starting at the last vertex, so each (j, i) pair is one edge,
                // including the closing edge.
                for (var i = 0; i < _pointsInXyPlane.Count; i++)
                {
                    //If both switchSizes are less than testtest point and greater then whole and then switch lower and greater (doesn't matter this is for first and second and then second and third, and whatever)
                    if (((_pointsInXyPlane[i].Y < y && _pointsInXyPlane[j].Y.IsMoreOrEqual(y)) ||
                         (_pointsInXyPlane[j].Y < y && _pointsInXyPlane[i].Y.IsMoreOrEqual(y))))
                        if ((_pointsInXyPlane[i].X.IsLessOrEqual(x)) || _pointsInXyPlane[j].X.IsLessOrEqual(x))
                        {
                            //technically this is for finding if it crosses the intersection with the a system of lines parallel to axis and this point
                            var doesItCrossTheLineX =
                                (_pointsInXyPlane[i].X + (y - _pointsInXyPlane[i].Y) /
                                 (_pointsInXyPlane[j].Y - _pointsInXyPlane[i].Y) *
                                 (_pointsInXyPlane[j].X - _pointsInXyPlane[i].X));
                            if (doesItCrossTheLineX.IsValid() && doesItCrossTheLineX < x)
                                oddNodes = !oddNodes;
                        }

                    j = i;
                }
            }

            return oddNodes;
        }

        /// <summary>
        /// Draws the original curves if there are any; otherwise it draws a closed loop through the
        /// model points, ending with a segment from the last point back to the first.
        /// </summary>
        public void Draw(Document doc)
        {
            try
            {
                if (_polygonCurves != null)
                {
                    _polygonCurves.ForEach(x => { doc.DrawCurve(x); });
                }
                else
                {
                    for (var i = 0; i < _pointsInModel.Count; i++)
                    {
                        if (_pointsInModel[i].IsTwoPointsEqual(_pointsInModel[(i + 1) % _pointsInModel.Count]))
                            continue;
                        if (i == _pointsInModel.Count - 1)
                            doc.DrawCurve(LineUtils.NewLineBound(_pointsInModel[i], _pointsInModel[0]));
                        else
                            doc.DrawCurve(LineUtils.NewLineBound(_pointsInModel[i], _pointsInModel[i + 1]));
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
