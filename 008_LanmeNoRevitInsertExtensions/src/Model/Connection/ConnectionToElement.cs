/*
 * Links a placed detail to the element it connects to. It checks whether a search line from an
 * insertion point meets that element, measures the distance to it, and writes that distance into
 * the detail's distance parameters. Before the element's faces are intersected with an unbound
 * line, point and direction are mapped into the element's own coordinates through the inverse of
 * Transform. Elements with no faces fall back to their location curve.
 * InitializeConnectionToElement writes the distances first, then registers the attachment with
 * HangersManager.
 */
using _System = System;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using LanmeNo.Revit.InsertExtensions.Insertion;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.Extentions.MEP.Common;
using LanmeNo.CollectionExtensions;
using System.Linq;
using System.Collections.Generic;
using LanmeNo.Revit.InsertExtensions.Model.Hosts;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.InsertExtensions.Model.Connection
{
    public class ConnectionToElement
    {
        /// <summary>
        /// Parameter names looked up on the inserted detail; any name the detail lacks is simply
        /// skipped when distances are written.
        /// </summary>
        private const string _distanceToName = "Distance To";
        private const string _distanceToWall = "Distance To Wall";
        private const string _distanceToDeck = "Distance To Deck";

        public ConnectionToElement(Element connectTo, ElementConnectionType connection)
        {
            ConnectTo = connectTo;
            Connection = connection;
            // Identity means search points are used as given. Any other value is inverted before
            // each face search, so it must map the element's geometry coordinates into the
            // coordinates of the search point.
            Transform = Transform.Identity;
        }

        public Element ConnectTo { get; private set; }
        public ElementConnectionType Connection { get; private set; }
        public Transform Transform { get; set; }


      
        /// <summary>
        /// Early exits are tested in order: the skip-check setting gives true, a null ConnectTo
        /// gives false, and a point-based element treated like a line-based one, a top/bottom-full
        /// connection on a sloped host, or a vertical MEP host all give true. Only after these is a
        /// face search run, along the host's standard direction for the connection type.
        /// </summary>
        public bool IsOnConnectionElement(XYZ location, ElementHostBase host, ConnTypeSettings connectionSettings, XYZ hostLengthVector)
        {
            if (connectionSettings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection)
            {
                return true;
            }

            if (ConnectTo == null)
            {
                return false;
            }

            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(ConnectTo))
            {
                return true;
            }
            // On a sloped host, a top/bottom-full connection is accepted without any face test.
            if ((connectionSettings.ConnectionDirection.IsTopBottomFull() && hostLengthVector.IsSlopedButNotVertical()))
            {
                return true;
            }
            if (host is MepHost mepHost && mepHost.IsVertical())
            {
                return true;
            }
            var connectionType = connectionSettings.ConnectionType;
            var standardDirection = GetStandardConnectionDirection(host, connectionType);
            // The search line is unbound, so a face lying behind the location along the direction
            // also counts as a hit.
            var interections = GetIntersectionsWithElementFacesByFaceSearchingLine(location, standardDirection, ConnectTo);
            return interections.Count > 0;
        }
        /// <summary>
        /// Works like the host-based overload, but the caller supplies the direction. It also
        /// returns true when face checking is disabled globally, has no vertical-MEP exit, and
        /// falls back to the location curve when the element has no faces.
        /// </summary>
        public bool IsOnConnectionElement(XYZ location, XYZ direction, ConnTypeSettings connectionSettings, XYZ hostLengthVector)
        {
            if (connectionSettings.DoNotCheckIntersectionToConnectionElementFromFoundPointInSearchDirection)
            {
                return true;
            }

            if (ConnectTo == null)
            {
                return false;
            }
            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(ConnectTo) ||
                !SmartDetailsGlobalSettings.EnableConnectToCheckingWithIntersectingFaces)
            {
                return true;
            }
            if ((connectionSettings.ConnectionDirection.IsTopBottomFull() && hostLengthVector.IsSlopedButNotVertical()))
            {
                return true;
            }
            bool hasFaces = true;
            var interections = GetIntersectionsWithElementFacesByFaceSearchingLine(location, direction, ConnectTo, out hasFaces);

            var isOnElementFaces = interections.Count > 0;

            // The curve fallback runs only when the element has no faces at all; an element with
            // faces but no hit returns false. The test segment runs from location to location +
            // direction * 10. With direction (1,0,0) it ends 10 units along X, and only a crossing
            // of the location curve inside that stretch counts.
            if (!isOnElementFaces && !hasFaces)
            {
                var curve1 = ConnectTo.GetLocationCurveLine();
                var curve2 = LineUtils.NewLineBound(location, location + direction * 10);
                var intersectionResult = curve1.GetCurvesIntersectionPoint(curve2);

                return intersectionResult != null;
            }
            else
                return isOnElementFaces;
        }
        /// <summary>
        /// Distances are written before the attachment is added, so the detail already holds its
        /// measured values when it is attached.
        /// </summary>
        public void InitializeConnectionToElement(ElementHostBase host, PointDetailInsertion insertion, ConnectionType connectionType)
        {
            SetDistancToParameters(host, insertion, connectionType);

            HangersManager.AddNewAttachment(insertion.Detail, ConnectTo, connectionType.ToString());
        }
        /// <summary>
        /// Nothing is written unless an insert location and a connection direction exist and the
        /// detail has at least one of the three parameters. A distance of -1 means nothing was
        /// found and leaves every parameter untouched. "Distance To" is set for any connection
        /// type, the wall value only for horizontal types and the deck value only for vertical
        /// ones.
        /// </summary>
        public void SetDistancToParameters(ElementHostBase host, PointDetailInsertion insertion, ConnectionType connectionType)
        {
            var connectionDirection = GetConnectionDirection(host, insertion, connectionType);
            if (insertion.InsertLocation != null && connectionDirection != null)
            {
                var distanceParameter = insertion.Detail.GetParameter(_distanceToName);
                var distanceToWallParameter = insertion.Detail.GetParameter(_distanceToWall);
                var distanceToDeckParameter = insertion.Detail.GetParameter(_distanceToDeck);

                if (distanceParameter != null || distanceToWallParameter != null || distanceToDeckParameter != null)
                {
                    var location = insertion.InsertLocation;
                    var distance = GetClosestToPointFace(location, connectionDirection, ConnectTo, insertion.Detail.Document);
                    if (distance != -1)
                    {
                        if (distanceParameter != null)
                        {
                            distanceParameter.SetParameterValue(distance);
                        }
                        if (distanceToWallParameter != null && connectionType.IsHorizontal())
                        {
                            distanceToWallParameter.SetParameterValue(distance);
                        }

                        if (distanceToDeckParameter != null && connectionType.IsVertical())
                        {
                            distanceToDeckParameter.SetParameterValue(distance);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs the same copy twice, once for the Structural parameter group and once for the
        /// Construction group, passing regenerate through to both calls.
        /// </summary>
        public static void CopyParametersFromConnectToElement(Element connectTo, Element detail, bool regenerate = false)
        {
            ParameterCopier.CopyParametersFromConnectsToInsertedElement(connectTo, detail, GroupTypeId.Structural, true, regenerate);
            ParameterCopier.CopyParametersFromConnectsToInsertedElement(connectTo, detail, GroupTypeId.Construction, true, regenerate);
        }
        /// <summary>
        /// Vertical is checked before horizontal. A vertical type takes the host's top direction, a
        /// horizontal type takes the left-right direction returned through the out parameter, and
        /// any other type yields null.
        /// </summary>
        public static XYZ GetStandardConnectionDirection(ElementHostBase host, ConnectionType connectionType)
        {
            var topLeftDirection = host.GetTopLeftDirectionConnectionLogic(out XYZ leftRightDirection);
            if (connectionType.IsVertical())
            {
                return topLeftDirection;
            }
            if (connectionType.IsHorizontal())
            {
                return leftRightDirection;
            }

            return null;
        }
        private double GetClosestToPointFace(XYZ point, XYZ searchDirection, Element element, Document currentDocument)
        {
            return GetClosestDistanceToFace(point, searchDirection, element, Transform, currentDocument);
        }
        /// <summary>
        /// For a point-based element treated like a line-based one, the distance comes from its
        /// location point. Otherwise the result is the smallest distance from the point to any face
        /// hit, or -1 when there is none. If the element has no faces, the distance from its
        /// location curve to the point replaces that result.
        /// </summary>
        public static double GetClosestDistanceToFace(XYZ point, XYZ searchDirection, Element element, Transform transform, Document currentDocument = null)
        {
            if (SmartDetailsGlobalSettings.IsAllowedPointBasedElemenInConnectionIntersectionSearchIsLikeLineBase(element))
            {
                var elementPoint = element.GetLocationPointPoint();
                return point.GetDistance(elementPoint, searchDirection, 0d);
            }
            var inversedTransform = transform.Inverse;
            var basePoint = inversedTransform.OfPoint(point);
            var distance = -1.0;
            var intersections = GetIntersectionsWithElementFaces(point, searchDirection, element, transform, out bool hasFaces);
            foreach (var intersectionResult in intersections)
            {
                // Intersection points come out in the element's coordinates, because the search
                // line was built there, so they are compared with the inverse-mapped basePoint.
                // Hits at 2 and 5 give 2, since the first hit sets the value and each later hit
                // only replaces a larger one.
                var intersectionDistance = (intersectionResult.XYZPoint - basePoint).GetLength();
                if (distance == -1 || intersectionDistance < distance)
                {
                    distance = intersectionDistance;
                }
            }
            if (!hasFaces)
            {
                var curve = element.GetLocationCurveCurve();
                if (curve != null)
                {
                    distance = curve.Distance(basePoint);
                }
            }

            return distance;
        }
        /// <summary>
        /// Projects the point onto each face of the element and keeps the projections that are not
        /// null.
        /// </summary>
        private IList<XYZ> GetIntersectionsWithElementFaces(XYZ point, Element element)
        {
            var elementFaces = element.GetFacesAll();
            var result = new List<XYZ>();
            foreach (var face in elementFaces)
            {
                var intersection = face.GetPointProjected(point);
                if (intersection != null)
                {
                    result.Add(intersection);
                }
            }
            return result;
        }

        private ICollection<IntersectionResult> GetIntersectionsWithElementFacesByFaceSearchingLine(XYZ point, XYZ direction, Element element, out bool hasFaces)
        {
            return GetIntersectionsWithElementFaces(point, direction, element, Transform, out hasFaces);
        }
        private ICollection<IntersectionResult> GetIntersectionsWithElementFacesByFaceSearchingLine(XYZ point, XYZ direction, Element element)
        {
            return GetIntersectionsWithElementFaces(point, direction, element, Transform);
        }
        public static ICollection<IntersectionResult> GetIntersectionsWithElementFaces(XYZ point, XYZ direction, Element element, Transform transform)
        {
            bool hasFaces;
            return GetIntersectionsWithElementFaces(point, direction, element, transform, out hasFaces);
        }
        /// <summary>
        /// hasFaces lets callers tell "no face was hit" apart from "the element has no faces to
        /// hit". Point and direction both go through the inverse transform; OfVector ignores
        /// translation, so only the direction's orientation changes.
        /// </summary>
        public static ICollection<IntersectionResult> GetIntersectionsWithElementFaces(XYZ point, XYZ direction, Element element, Transform transform, out bool hasFaces)
        {
            var elementFaces = element.GetFacesAll();
            hasFaces = elementFaces.Any();
            var inversedTransform = transform.Inverse;
            var pointConvertedInBasedCoords = inversedTransform.OfPoint(point);
            var directionConvertedInBasedCoords = inversedTransform.OfVector(direction);
            var searchLine = Line.CreateUnbound(pointConvertedInBasedCoords, directionConvertedInBasedCoords);

            return IntersectionsWithElementFacesByFaceSearchingLine(elementFaces, searchLine);
        }
        /// <summary>
        /// Each face is intersected with the line and all results are gathered into one list,
        /// leaving out null entries. A face that returns no intersection array adds nothing.
        /// </summary>
        public static ICollection<IntersectionResult> IntersectionsWithElementFacesByFaceSearchingLine(IEnumerable<Face> elementFaces, Line searchingLine)
        {
            var result = new List<IntersectionResult>();
            foreach (var face in elementFaces)
            {
                face.Intersect(searchingLine, out IntersectionResultArray intersections);
                if (intersections != null)
                {
                    foreach (var item in intersections.Cast<IntersectionResult>().WhereNotNullExt())
                    {
                        result.Add(item);
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// A vertical MEP host whose insertion carries a side validator uses the validator's vector
        /// to the connected element. Every other case, including a vertical MEP host without a
        /// validator or a null insertion, uses the standard direction for the connection type.
        /// </summary>
        public static XYZ GetConnectionDirection(ElementHostBase host, PointDetailInsertion insertion, ConnectionType connectionType)
        {
            if (host is MepHost mepHost && mepHost.IsVertical())
            {
                if (insertion?.PlaceOnHostSideValidator != null)
                {
                    return insertion.PlaceOnHostSideValidator.GetVectorToConnectedElement();
                }

            }
            return GetStandardConnectionDirection(host, connectionType);
        }

    }

}
