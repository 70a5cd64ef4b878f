/*
 * Extension helpers that read and write a Revit element's Location, checking for LocationPoint or
 * LocationCurve and, in a few cases, falling back to TextNote coordinates or Rebar centerlines.
 * Most readers funnel through GetLocationCurveCurve or GetLocationPointPoint and pass the result
 * to CurveUtils or VectorUtils. Most methods catch every exception and return null, false or 0
 * instead, so callers must check results rather than expect errors. The setters change the
 * document and are meant to run where Revit allows model edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
namespace LanmeNo.Geometry
{
    public static class LocationUtils
    {
        /// <summary>
        /// Gives the active project location's position at the point; any failure, such as an
        /// unusable point, yields null.
        /// </summary>
        public static ProjectPosition GetProjectPositionForPoint(Document doc, XYZ point)
        {
            try
            {
                return doc.ActiveProjectLocation.GetProjectPosition(point);
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Unlike the other readers this has no null guard, so a null element throws here.
        /// </summary>
        public static Location GetLocation(Element element)
        {
            return element.Location;
        }

        public static LocationCurve GetLocationCurve(this Element element)
        {
            try
            {
                return element?.Location as LocationCurve;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Null element, an element whose Location is not a LocationCurve, or any exception all
        /// give null.
        /// </summary>
        public static Curve GetLocationCurveCurve(this Element element)
        {
            try
            {
                var lc = element?.Location as LocationCurve;
                if (lc == null)
                {
                    return null;
                }

                return lc.Curve;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        //get points
        public static List<XYZ> GetLocationPoints(this Element element)
        {
            XYZ point = element.GetLocationPointPoint();
            if (point != null)
            {
                return new List<XYZ>() { point };
            }

            Curve curve = element.GetLocationCurveCurve();
            if (curve == null)
            {
                return null;
            }

            return new List<Curve>() { curve }.GetAllPoints();

        }

        public static bool IsElementCurveBased(this Element element)
        {
            var lc = element?.Location as LocationCurve;
            return lc != null;
        }

        public static bool IsElementPointBased(this Element element)
        {
            var lc = element?.Location as LocationPoint;
            return lc != null;
        }

        /// <summary>
        /// True only for a straight Line location curve; arcs and other curves give false even
        /// though IsElementCurveBased is true for them.
        /// </summary>
        public static bool IsElementLineBased(this Element element)
        {
            var lc = element?.GetLocationCurveCurve() as Line;
            return lc != null;
        }

        /// <summary>
        /// End index 0 is the curve's start; null when the element has no location curve.
        /// </summary>
        public static XYZ GetLocationCurvesStartPoint(this Element element)
        {
            return element.GetLocationCurveCurve()?.GetEndPoint(0);
        }

        public static LocationPoint GetLocationPoint(this Element element)
        {
            try
            {
                return element?.Location as LocationPoint;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// A LocationPoint wins; otherwise a TextNote gives its Coord; every other element,
        /// including curve-based ones, gives null.
        /// </summary>
        public static XYZ GetLocationPointPoint(this Element element)
        {
            try
            {
                if (element?.Location != null)
                {
                    if (element.Location is LocationPoint)
                    {
                        return (element.Location as LocationPoint).Point;
                    }

                    if (element is TextNote)
                    {
                        return (element as TextNote).Coord;
                    }

                }

            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Gets transformed location point of element on link
        /// </summary>
        public static XYZ GetLocationPointPoint(this Element element, Instance linkedDocInstance)
        {
            // The point is read before the try, so if the transform fails the untransformed point
            // is still returned.
            var pnt = element.GetLocationPointPoint();
            try
            {
                if (pnt != null && linkedDocInstance != null)
                {
                    pnt = linkedDocInstance.GetTransform().OfPoint(pnt);
                }

            }
            catch (Exception e)
            {
            }

            return pnt;

        }

        /// <summary>
        /// commonPoint is reset to null first, so a caller never sees a stale value when the curves
        /// are missing or the check throws.
        /// </summary>
        public static bool IsCollinearLocationCurveCurves(this Element element1, Element element2, ref XYZ commonPoint)
        {
            try
            {
                commonPoint = null;
                Curve cur1 = element1.GetLocationCurveCurve();
                Curve cur2 = element2.GetLocationCurveCurve();
                return CurveUtils.IsCollinearCurves(cur1, cur2, ref commonPoint);

            }
            catch (Exception e)
            {
            }

            return false;
        }

        public static bool IsCollinearLocationCurveCurves(this Element element1, Element element2)
        {
            XYZ comPnt = null;
            return element1.IsCollinearLocationCurveCurves(element2, ref comPnt);
        }

        /// <summary>
        /// Returns the end index (0 or 1) and writes that end to leftPoint. vect is the direction
        /// from start to midpoint and orderPnt is Z crossed with the wall's Orientation. Example:
        /// Orientation (0,1,0) gives orderPnt (-1,0,0); a line from (0,0,0) to (10,0,0) has vect
        /// (1,0,0), equal to -orderPnt, so an unflipped wall returns 0 with (0,0,0), and a flipped
        /// one returns 1 with (10,0,0).
        /// </summary>
        public static int GetLeftPointOfLocationLineOfCurtainWallByItsOrientation(this Wall wall, ref XYZ leftPoint)
        {
            try
            {
                Curve curve = null;
                if (wall.Location is LocationCurve)
                {
                    curve = (wall.Location as LocationCurve).Curve;
                }

                XYZ pnt = (CurveUtils.GetEndPoint(curve, 0) + CurveUtils.GetEndPoint(curve, 1)) / 2;
                XYZ orderPnt = XYZ.BasisZ.CrossProduct(wall.Orientation);
                XYZ vect = (pnt - CurveUtils.GetEndPoint(curve, 0)).Normalize();

                // Flipped swaps the chosen end, because the same geometric test then points at the
                // opposite side.
                if (!wall.Flipped)
                {
                    if (vect.IsAlmostEqualTo(-orderPnt))
                    {
                        leftPoint = CurveUtils.GetEndPoint(curve, 0);
                        return 0;
                    }
                    else
                    {
                        leftPoint = CurveUtils.GetEndPoint(curve, 1);
                        return 1;
                    }
                }
                else
                {
                    if (vect.IsAlmostEqualTo(-orderPnt))
                    {
                        leftPoint = CurveUtils.GetEndPoint(curve, 1);
                        return 1;
                    }
                    else
                    {
                        leftPoint = CurveUtils.GetEndPoint(curve, 0);
                        return 0;
                    }
                }
            }
            catch (Exception e)
            {
            }

            // Reached only on an exception, for instance when the wall has no location curve;
            // leftPoint is then left as the caller passed it.
            return 0;
        }

        public static Line GetLocationCurveLine(this Element element)
        {
            try
            {
                var lc = element?.GetLocationCurveCurve();
                if (lc != null && lc is Line)
                {
                    return lc as Line;
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Clone gives a separate Line, so changes to it do not touch the element's location.
        /// </summary>
        public static Line GetLocationCurveLineAsCopy(this Element element)
        {
            try
            {
                var lc = element?.GetLocationCurveCurve();
                if (lc != null && lc is Line)
                {
                    return lc.Clone() as Line;
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        public static Curve GetLocationCurveCurveAsCopy(this Element element)
        {
            try
            {
                // A null element or a non-curve location reaches Clone on null; the resulting
                // exception is caught and null is returned.
                return element.GetLocationCurveCurve().Clone();
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Assigning lc.Curve moves the element in the model; a refused assignment throws and is
        /// reported as false.
        /// </summary>
        public static bool SetLocationCurveCurve(this Element element, Curve curve)
        {
            try
            {
                if ((element != null) && (curve != null))
                {
                    var lc = element?.Location as LocationCurve;
                    if (lc != null)
                    {
                        lc.Curve = curve;
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
            }

            return false;
        }


        /// <summary>
        /// Writes only when the current curve and the new one are not equal within 0.0001. False
        /// means either nothing changed or the element has no location curve, so callers cannot
        /// tell these apart from the result.
        /// </summary>
        public static bool SetLocationCurveCurveIfCurvesDiffers(this Element element, Curve curve)
        {
            try
            {
                if ((element != null) && (curve != null))
                {
                    var lc = element?.Location as LocationCurve;
                    if ((lc != null) && (!CurveUtils.IsCurvesEqual(lc.Curve, curve, 0.0001)))
                    {
                        lc.Curve = curve;
                        return true;
                    }

                }
            }
            catch (Exception e)
            {
            }

            return false;
        }

        /// <summary>
        /// False also covers a null element, a null curve or a non-curve location, not only a real
        /// mismatch.
        /// </summary>
        public static bool IsLocationCurveEqualToCurve(this Element element, Curve curve)
        {
            try
            {
                if ((element != null) && (curve != null))
                {
                    var lc = element?.Location as LocationCurve;
                    if (lc != null)
                    {
                        return CurveUtils.IsCurvesEqual(lc.Curve, curve, 0.0001);
                    }
                }
            }
            catch (Exception e)
            {
            }

            return false;
        }

        /// <summary>
        /// Tessellate approximates the curve with points from start to end; a Line gives just its
        /// two end points.
        /// </summary>
        public static List<XYZ> GetPointsTessellatedOfLocationLine(this Element element)
        {
            try
            {
                var lc = element.GetLocationCurveCurve();
                if (lc == null)
                {
                    return null;
                }

                return lc.Tessellate().ToList();
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// No location curve gives XYZ.Zero, while an exception gives null, so callers may need to
        /// test for both.
        /// </summary>
        public static XYZ GetVectorOfElementLocationLine(this Element element)
        {
            try
            {
                var lc = element.GetLocationCurveCurve();
                if (lc == null)
                {
                    return XYZ.Zero;
                }

                return VectorUtils.GetVectorOfCurve(lc);
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// For arcs the tangent at end 0 is used instead of the general curve vector.
        /// </summary>
        public static XYZ GetVectorOfElementLocationCurve(this Element element)
        {
            try
            {
                var gc = element.GetLocationCurveCurve();
                if (gc is Arc arc)
                {
                    return CurveUtils.GetArcTangetVectorAtEnd(arc, 0);
                }
                return VectorUtils.GetVectorOfCurve(gc);
            }
            catch (Exception e)
            {
            }

            return null;
        }

        public static XYZ GetMiddlePointOfElementLocationCurve(this Element el)
        {
            try
            {
                return CurveUtils.GetMiddlePointOfCurve(el.GetLocationCurveCurve());
            }
            catch (Exception e)
            {
            }

            return null;
        }
        /// <summary>
        /// Checks run in order: a LocationPoint returns the point, a LocationCurve returns its
        /// middle; only an element with some other location reaches the Rebar branch.
        /// </summary>
        public static XYZ GelLocationMiddlePoint(this Element element)
        {
            try
            {
                if ((element != null) && (element.Location != null))
                {
                    if (element.Location is LocationPoint)
                    {
                        return GetLocationPointPoint(element);
                    }
                    else if (element.Location is LocationCurve)
                    {
                        return GetMiddlePointOfElementLocationCurve(element);
                    }
                    if (element is Rebar)
                    {
                        // Takes bar position 0 with hooks and bends kept and only planar curves,
                        // then the middle of the first centerline curve; an empty set passes null
                        // on.
                        return CurveUtils.GetMiddlePointOfCurve((element as Rebar)
                            .GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, 0).FirstOrDefault());
                    }
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Cloning before MakeUnbound keeps the element's own curve bounded; non-line curves give
        /// null.
        /// </summary>
        public static Line GetLocationCurveCurveAsLineUnbound(this Element element)
        {
            try
            {
                var lcLine = element.GetLocationCurveCurve() as Line;
                if (lcLine != null)
                {
                    Line resultLine = lcLine.Clone() as Line;
                    resultLine.MakeUnbound();
                    return resultLine;
                }
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Grids keep their geometry in Grid.Curve rather than Location; any other element gives
        /// null.
        /// </summary>
        public static Curve GetGridCurve(this Element element)
        {
            try
            {
                return (element as Grid)?.Curve;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Not an extension method and has no try, so a null element throws; missing curves are
        /// passed on as null.
        /// </summary>
        public static bool IsLocationCurvesOfEqualLength(Element first, Element second)
        {
            var curve1 = first.GetLocationCurveCurve();
            var curve2 = second.GetLocationCurveCurve();
            return CurveUtils.IsLengthOfCurvesEqual(curve1, curve2);
        }
    }
}
