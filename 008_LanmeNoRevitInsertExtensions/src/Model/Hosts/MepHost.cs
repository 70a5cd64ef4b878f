/*
 * Host for MEP curves that derives orientation from the location-line direction and treats
 * near-vertical runs as a special case. Vertical runs face +X, use a fixed downward hand as
 * reference direction and expose both left and right element planes. For horizontal runs, the base
 * reference direction is flipped on top, bottom and height-center locations. It may then be
 * replaced by a direction computed from a connected element. A helper finds the horizontal
 * direction from the run's start point to the nearest edge of a connected element's face.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using System;
using System.Collections.Generic;
using System.Linq;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    public class MepHost : ElementHost
    {
        private FabricationPart _fabricationPart;

        /// <inheritdoc />
        public override XYZ FacingToLeft => -gd;

        public MepHost(Element mepCurve, Document currentProjectDocument) : base(mepCurve, currentProjectDocument)
        {
        }

        public MepHost(MEPCurve mepCurve, Document currentProjectDocument) : base(mepCurve, currentProjectDocument)
        {
        }

        public override XYZ GetFacingOrientation()
        {
            var lcVec = GetLocationLineDirection();
            if (IsVerticalMep(lcVec)) return XYZ.BasisX;
            // For a non-vertical run, the facing is horizontal and perpendicular to it: a
            // direction of +X gives X×Z = −Y.
            return lcVec.CrossProduct(XYZ.BasisZ).Normalize();
        }

        /// <summary>
        /// Treats a direction as vertical when it matches +Z or −Z within 0.0001. The looser 0.001
        /// applies when the current tool type reports IsMepHanges.
        /// </summary>
        private static bool IsVerticalMep(XYZ lcVec)
        {
            return lcVec.IsVectorsEqualAnySideByPointCompare(XYZ.BasisZ, 0.0001) ||
                   (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges() &&
                    lcVec.IsVectorsEqualAnySideByPointCompare(XYZ.BasisZ, 0.001));
        }

        public override XYZ GetLocationLineDirection()
        {
            return GetLocationLine().Direction;
        }

        public override Line GetLocationLine()
        {
            // Elements without a curve location fall back to the length curve. Curve locations are
            // converted to model coordinates and turned toward the positive direction.
            if (_element.Instance.Location is not LocationCurve) return _lengthCurve;
            return ToModelCoordinates(_element.Instance.GetLocationCurveLine()).MakeLineToPositiveDirection();
        }

        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve,
            Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject)
        {
            // Vertical runs skip the base calculation and use the −Z hand.
            if (IsVertical())
                return FamilyPlacementDatumModel.GetVerticalMepHand();
            var refDirection = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve,
                location, placeOnHostSideValidator, topByProject);
            if (location is Location.Top or Location.Bottom or Location.HeightCenter)
            {
                refDirection = -refDirection;
                // A connected element can only change the sign: the computed direction is returned
                // only if it is parallel to the flipped one, in either sense.
                if (placeOnHostSideValidator != null)
                {
                    var connectedElementFound = placeOnHostSideValidator.GetConnectedElementFoundOnHostSide();
                    if (connectedElementFound != null)
                    {
                        var calculatedReferenceDirection = connectedElementFound
                            .CrossProduct(faceSearchingDirection)
                            .Normalize();
                        if (refDirection.IsVectorsEqualAnySide(calculatedReferenceDirection))
                            return calculatedReferenceDirection;
                    }
                }
            }

            return refDirection;
        }

        public override List<Plane> GetElementPlane(ConnectionDirection connectionDirection)
        {
            var center = Center;
            // Vertical runs ignore the requested direction and return both right and left planes.
            if (IsVerticalMep(GetLocationLineDirection()))
            {
                var retPlanes = GetElementPlane(ConnectionDirection.Right, center);
                retPlanes.AddRange(GetElementPlane(ConnectionDirection.Left, center));
                return retPlanes;
            }

            return GetElementPlane(connectionDirection, center);
        }

        public bool IsVertical()
        {
            return IsVerticalMep(GetLocationLineDirection());
        }

        public XYZ CalculateDirectionToConnectedElement(Element connectedElement, Face anyFaceOfConnectedElement,
            Transform linkedFileTransform)
        {
            // Works in the horizontal plane through the location line's start point.
            var testP = GetLocationLine().GetEndPoint(0);
            var testPlane = Plane.CreateByNormalAndOrigin(FamilyPlacementDatumModel.GetVerticalMepHand(), testP);
            // Each face edge is moved by the link transform and gets the foot of testP on it,
            // flattened onto the plane. The point nearest testP is chosen.
            var directionToConnectedEl = anyFaceOfConnectedElement.GetFaceEdges()
                .Select(edge => ProjectionUtils.PointProjectionOnPlane(testPlane,
                    ProjectionUtils.GetPointProjected(edge.CreateTransformed(linkedFileTransform), testP)))
                .OrderBy(projected => projected.DistanceTo(testP)).FirstOrDefault();
            return VectorUtils.GetVectorOnPlane(testP, directionToConnectedEl, testPlane);
        }
    }
}
