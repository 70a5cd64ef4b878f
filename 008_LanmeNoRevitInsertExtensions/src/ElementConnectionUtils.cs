/*
 * Classifies how an element with a location curve meets the element joined at one of its ends: T,
 * L (interior or exterior), V, perpendicular or parallel. Join lists are read from the
 * LocationCurve in two ways. ElementConnectionsArray swaps the end index for unflipped walls, and
 * ConnectingByEndsCallOnlyPrechecked uses the raw index. The L test is a chain:
 * GetConnectedToElement, a mutual-join check, then a test curve from GetTestLine intersected with
 * the other element's faces, and finally an angle test in IsLInternal or IsLExternal. Several
 * checks catch every exception and fall back to a fixed answer.
 */
using LanmeNo.Revit.Extentions.BID.WallJoins.Enums;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using System;

namespace LanmeNo.Revit.InsertExtensions
{
    /// <summary>
    /// Stateless helpers; every method is static, so no instance is needed.
    /// </summary>
    public class ElementConnectionUtils
    {
        public ElementConnectionUtils() { }

        /// <summary>
        /// A part is first replaced by its host. For a wall whose Flipped is false the end index is
        /// swapped: value 0 reads end 1, and any other value reads end 0 (1 gives 0, 2 also gives
        /// 0). Flipped walls and other elements use value unchanged. The cast throws when the
        /// resolved element has no LocationCurve.
        /// </summary>
        public static ElementArray ElementConnectionsArray(Element element, int value)
        {
            if (element is Part)
            {
                element = ElementUtils.PartUtilities.PartUtilities.GetPartsHost(element as Part);
            }
            if (element is Wall)
            {
                if ((element as Wall).Flipped == false)
                {
                    if (value == 0)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                }
            }
            return ((LocationCurve)element.Location).get_ElementsAtJoin(value);
        }
        /// <summary>
        /// Returns true unless some other element in elementsArray lists mainElement among its own
        /// joins at either end, read with the flip swap of ElementConnectionsArray. An empty array
        /// gives true, and the scan never stops early.
        /// </summary>
        public static bool IsTBConnection(Element mainElement, ElementArray elementsArray)
        {
            bool isTBConnection = true;
            foreach (Element item in elementsArray)
            {
                if (item.Id != mainElement.Id)
                {
                    ElementArray joinsAtEnd0 = ElementConnectionsArray(item, 0);
                    if (joinsAtEnd0.Size > 0)
                    {
                        foreach (Element joinedAtEnd0 in joinsAtEnd0)
                        {
                            // Self-entries are skipped; a hit means this item ends at mainElement.
                            if (item.Id != joinedAtEnd0.Id && joinedAtEnd0.Id == mainElement.Id)
                            {
                                isTBConnection = false;
                            }
                        }
                    }
                    ElementArray joinsAtEnd1 = ElementConnectionsArray(item, 1);
                    if (joinsAtEnd1.Size > 0)
                    {
                        foreach (Element joinedAtEnd1 in joinsAtEnd1)
                        {
                            if (item.Id != joinedAtEnd1.Id && joinedAtEnd1.Id == mainElement.Id)
                            {
                                isTBConnection = false;
                            }
                        }
                    }
                }
            }
            return isTBConnection;
        }

        /// <summary>
        /// Only the first element whose Id differs from mainElement is compared, because the result
        /// is returned from inside the loop. An exception while reading either line gives false, as
        /// does an array holding only mainElement.
        /// </summary>
        public static bool IsLinesParallel(Element mainElement, ElementArray elementsArray)
        {
            foreach (Element item in elementsArray)
            {
                if (item.Id != mainElement.Id)
                {
                    try
                    {
                        Line mainLine = Geometry.LocationUtils.GetLocationCurveLine(mainElement);
                        Line itemLine = Geometry.LocationUtils.GetLocationCurveLine(item);
                        return Geometry.LineUtils.IsLinesParallel(mainLine, itemLine);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the direction vectors of both location curves. If this throws, the empty catch
        /// falls through to true, so IsVConnection then reports false for that pair.
        /// </summary>
        public static bool Is90DegreeConnection(Element mainElement, Element connectedTo)
        {
            try
            {
                return Geometry.VectorUtils.IsVectorsPerpendicular(Geometry.LocationUtils.GetVectorOfElementLocationCurve(mainElement), Geometry.LocationUtils.GetVectorOfElementLocationCurve(connectedTo));
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// True when the smaller angle between the two directions equals 0 or π by
        /// DoubleUtilities.IsDoublesEqual, that is, same or opposite direction; any exception gives
        /// false.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(Element mainElement, Element connectedTo)
        {
            try
            {
                double minAngle = Geometry.AngleUtils.GetMinAngle(Geometry.LocationUtils.GetVectorOfElementLocationCurve(mainElement), Geometry.LocationUtils.GetVectorOfElementLocationCurve(connectedTo));
                if (Utilities.DoubleUtilities.IsDoublesEqual(minAngle, Math.PI) || Utilities.DoubleUtilities.IsDoublesEqual(minAngle, 0.0))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// V means a joined element exists at that end and is neither perpendicular nor parallel,
        /// for example walls meeting at 45 degrees.
        /// </summary>
        public static bool IsVConnection(Element mainElement, int startOrEnd)
        {
            Element connectedToElement = GetConnectedToElement(mainElement, startOrEnd);
            if (connectedToElement != null && !Is90DegreeConnection(mainElement, connectedToElement) && !IsZeroOr180DegreeConnection(mainElement, connectedToElement))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the join list at that end, with the unflipped-wall swap, and returns the first
        /// entry other than mainElement itself, or null.
        /// </summary>
        public static Element GetConnectedToElement(Element mainElement, int startOrEnd)
        {
            foreach (Element item in ElementConnectionsArray(mainElement, startOrEnd))
            {
                if (item.Id != mainElement.Id)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires a joined element that is not collinear and that both elements list each other
        /// at an end (explicit connection). The wall0End and wall1End found there, not startOrEnd,
        /// tell the later tests which ends meet. Any exception gives false.
        /// </summary>
        public static bool IsLBConnection(Element mainElement, int startOrEnd, EndConnections connectionType)
        {
            try
            {
                Curve mainCurve = Geometry.LocationUtils.GetLocationCurveCurve(mainElement);
                Element connectedToElement = GetConnectedToElement(mainElement, startOrEnd);
                if (connectedToElement != null)
                {
                    Curve connectedToCurve = Geometry.LocationUtils.GetLocationCurveCurve(connectedToElement);
                    if (!Geometry.CurveUtils.IsCollinearCurves(mainCurve, connectedToCurve) && (ConnectingByEndsCallOnlyPrechecked(mainElement, connectedToElement, out int wall0End, out int wall1End, out WallConnectionType wtc, out Element _, out Element _) && wtc == WallConnectionType.ExplicitConnectionByEnds))
                    {
                        return IsWallEndIntersectableWithItself(mainElement, connectedToElement, mainCurve, wall0End, wall1End, connectionType);
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Z of the curve's start point plus the wall's base offset, for example 10.0 + (-0.5) =
        /// 9.5.
        /// </summary>
        public static double GetWallBottomZ(Wall wall1, Curve lc1)
        {
            double z = Geometry.CurveUtils.GetEndPoint(lc1, 0).Z;
            var parameter = ElementUtils.ParameterUtilsAc.GetParameter(wall1, BuiltInParameter.WALL_BASE_OFFSET);
            return z + parameter.AsDouble();
        }

        /// <summary>
        /// Starts with an unbound copy of lc0. It is replaced by lc0 projected onto a horizontal
        /// plane through its wallEnd0 endpoint: at the bottom Z from GetWallBottomZ when the bottom
        /// is not attached, otherwise at the Z of the element's lowest geometry point. A null
        /// lowest point or an exception keeps the unbound curve.
        /// </summary>
        private static Curve GetTestLine(Element mainElement, int wallEnd0, Curve lc0)
        {
            Curve curve = Geometry.CurveUtils.MakeUnbound(lc0);
            try
            {
                Wall wall = null;
                if (mainElement is Wall)
                {
                    wall = mainElement as Wall;
                }
                bool bottomIsAttached = ElementUtils.ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(mainElement, BuiltInParameter.WALL_BOTTOM_IS_ATTACHED);
                if (!bottomIsAttached)
                {
                    curve = Geometry.ProjectionUtils.CurveProjectionOnPlane(lc0, Geometry.PlaneUtils.NewPlane(XYZ.BasisZ, Geometry.PointUtils.GetXYZWithZ(Geometry.CurveUtils.GetEndPoint(lc0, wallEnd0), GetWallBottomZ(wall, lc0))));
                }
                else
                {
                    XYZ mostDistantPointOfElement = ElementUtils.GeometryUtils.ElementGeometryBoundaryUtils.GetMostDistantPointOfElement(mainElement, XYZ.BasisZ.Negate());
                    if (mostDistantPointOfElement != null)
                    {
                        curve = Geometry.ProjectionUtils.CurveProjectionOnPlane(lc0, Geometry.PlaneUtils.NewPlane(XYZ.BasisZ, Geometry.PointUtils.GetXYZWithZ(Geometry.CurveUtils.GetEndPoint(lc0, wallEnd0), mostDistantPointOfElement.Z)));
                    }
                }
            }
            catch
            {
            }
            return curve;
        }

        /// <summary>
        /// Any face of connectedTo hit by the test curve gives false at once. Otherwise only a
        /// perpendicular pair goes on to IsLInternal or IsLExternal, which check connectedTo's end
        /// wallEnd1. Other connection types and any exception give false.
        /// </summary>
        private static bool IsWallEndIntersectableWithItself(Element mainElement, Element connectedTo, Curve lc0, int wallEnd0, int wallEnd1, EndConnections connectionType)
        {
            try
            {
                Curve testLine = GetTestLine(mainElement, wallEnd0, lc0);
                System.Collections.Generic.List<Face> interFaces = new System.Collections.Generic.List<Face>();
                // interFaces is filled by reference and starts empty, so a non-empty list means a
                // hit.
                Geometry.IntersectionUtils.FindIntersectionsMethod(testLine, connectedTo, ref interFaces, connectedTo.Document.Application);
                if (interFaces != null && interFaces.Count > 0)
                {
                    return false;
                }

                if (Is90DegreeConnection(mainElement, connectedTo))
                {
                    if (connectionType == EndConnections.InteriorConnection)
                    {
                       return IsLInternal(mainElement, connectedTo, wallEnd1);
                    }
                    else if (connectionType == EndConnections.ExteriorConnection)
                    {
                        return IsLExternal(mainElement, connectedTo, wallEnd1);
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Wall Orientation, a part's host-wall Orientation, or a family instance's
        /// FacingOrientation. Anything else gives null, and IsLInternal and IsLExternal then fail
        /// on CrossProduct.
        /// </summary>
        public static XYZ GetElementNormal(Element element)
        {
            if (element is Wall)
            {
                return (element as Wall).Orientation;
            }
            else if (element is Part)
            {
                return (ElementUtils.PartUtilities.PartUtilities.GetPartsHost(element as Part) as Wall).Orientation;
            }
            else if (element is FamilyInstance)
            {
                return (element as FamilyInstance).FacingOrientation;
            }
            return null;
        }
        private static bool IsLTypeJoinNotConnectedWalls(Element mainElement, Element connectedTo, int wall0End, out int neededWallEnd)
        {
            neededWallEnd = -1;
            try
            {
                Curve mainCurve = Geometry.LocationUtils.GetLocationCurveCurve(mainElement);
                Curve connectedToCurve = Geometry.LocationUtils.GetLocationCurveCurve(connectedTo);
                Plane plane = Geometry.PlaneUtils.NewPlane(GetElementNormal(mainElement), Geometry.CurveUtils.GetEndPoint(connectedToCurve, 0));
                if (!Geometry.CurveUtils.IsCollinearCurves(mainCurve, connectedToCurve))
                {
                    XYZ intersection = Geometry.IntersectionUtils.LinePlaneIntersection(plane.Normal, plane.Origin, Geometry.CurveUtils.GetEndPoint(mainCurve, 0), Geometry.CurveUtils.GetEndPoint(mainCurve, 1));
                    if (intersection != null)
                    {
                        Geometry.CurveUtils.IsPointOnCurve(mainCurve, intersection);
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        /// <summary>
        /// Uses raw end indices with no flip swap. wall0End is mainElement's end that lists
        /// connectedTo, and wall1End is connectedTo's end that lists mainElement. Both found gives
        /// ExplicitConnectionByEnds. One found gives ImplicitConnection, with connector set to the
        /// element whose end lists the other. Neither found returns false with ends -1 and wtc
        /// still Explicit, so read the outputs only after a true result.
        /// </summary>
        public static bool ConnectingByEndsCallOnlyPrechecked(Element mainElement, Element connectedTo, out int wall0End, out int wall1End, out WallConnectionType wtc, out Element connector, out Element connectsTo)
        {
            connector = null;
            connectsTo = null;
            wtc = WallConnectionType.ExplicitConnectionByEnds;
            wall0End = -1;
            wall1End = -1;
            // These casts throw for elements without a curve location.
            LocationCurve mainLocation = (LocationCurve)mainElement.Location;
            LocationCurve connectedToLocation = (LocationCurve)connectedTo.Location;
            bool mainJoinsConnectedTo = false;
            bool connectedToJoinsMain = false;
            for (int i = 0; i < 2; i++)
            {
                foreach (Element item in mainLocation.get_ElementsAtJoin(i))
                {
                    if (item.Id == connectedTo.Id)
                    {
                        wall0End = i;
                        mainJoinsConnectedTo = true;
                        // break leaves only the inner foreach, so a match at both ends ends with
                        // index 1.
                        break;
                    }
                }
            }
            for (int j = 0; j < 2; j++)
            {
                foreach (Element item in connectedToLocation.get_ElementsAtJoin(j))
                {
                    if (item.Id == mainElement.Id)
                    {
                        wall1End = j;
                        connectedToJoinsMain = true;
                        break;
                    }
                }
            }
            if (mainJoinsConnectedTo & connectedToJoinsMain)
            {
                wtc = WallConnectionType.ExplicitConnectionByEnds;
                return true;
            }
            if (mainJoinsConnectedTo | connectedToJoinsMain)
            {
                wtc = WallConnectionType.ImplicitConnection;
                if (mainJoinsConnectedTo)
                {
                    connector = mainElement;
                    connectsTo = connectedTo;
                }
                else
                {
                    connector = connectedTo;
                    connectsTo = mainElement;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// mainDirection is normal × Z. The vector runs from connectedTo's joined end to its other
        /// end, since (end + 1) % 2 swaps 0 and 1. AngleOnPlaneTo measures counter-clockwise about
        /// Z in [0, 2π). Example: normal (0,-1,0) gives mainDirection (-1,0,0). A connected wall
        /// running (0,1,0) from the joint, away from the normal's side, measures π/2 and is
        /// internal.
        /// </summary>
        public static bool IsLInternal(Element mainElement, Element connectedTo, int connectedToEnd)
        {
            XYZ elementNormal = GetElementNormal(mainElement);
            XYZ basisZ = XYZ.BasisZ;
            XYZ mainDirection = elementNormal.CrossProduct(basisZ);
            Curve connectedToCurve = Geometry.LocationUtils.GetLocationCurveCurve(connectedTo);
            XYZ vector = Geometry.VectorUtils.GetVector(Geometry.CurveUtils.GetEndPoint(connectedToCurve, connectedToEnd), Geometry.CurveUtils.GetEndPoint(connectedToCurve, (connectedToEnd + 1) % 2));
            double angle = vector.AngleOnPlaneTo(mainDirection, basisZ);
            if (Utilities.DoubleUtilities.IsDoublesEqual(angle, Math.PI / 2.0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same construction as IsLInternal, but it accepts 3π/2. With normal (0,-1,0), a connected
        /// wall running (0,-1,0) from the joint, on the normal's side, measures 3π/2. Angles of 0
        /// or π match neither test.
        /// </summary>
        public static bool IsLExternal(Element mainElement, Element connectedTo, int connectedToEnd)
        {
            XYZ elementNormal = GetElementNormal(mainElement);
            XYZ basisZ = XYZ.BasisZ;
            XYZ mainDirection = elementNormal.CrossProduct(basisZ);
            Curve connectedToCurve = Geometry.LocationUtils.GetLocationCurveCurve(connectedTo);
            XYZ vector = Geometry.VectorUtils.GetVector(Geometry.CurveUtils.GetEndPoint(connectedToCurve, connectedToEnd), Geometry.CurveUtils.GetEndPoint(connectedToCurve, (connectedToEnd + 1) % 2));
            double angle = vector.AngleOnPlaneTo(mainDirection, basisZ);
            if (Utilities.DoubleUtilities.IsDoublesEqual(angle, 3.0 * Math.PI / 2.0))
            {
                return true;
            }
            return false;
        }
    }
}
