/*
 * Adapts a fabrication MEP part to the ElementHost model, handling vertical runs as a special
 * case. A run counts as vertical when its location direction is parallel to Z in either sense.
 * Vertical runs get a fixed facing (X), a fixed reference direction from
 * FamilyPlacementDatumModel, and both bottom and length planes. For non-vertical runs, the facing
 * is the horizontal normal of the location line, and the base reference direction is negated for
 * left, right and up locations. That sign can then be aligned with a connected element that the
 * host-side validator reports.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.GeometryUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Common.ExtensionMethods;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;

using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Linq;

using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts {
    public class FabricationMepHost : ElementHost {
        private readonly FabricationPart _fabricationPart;

        public override XYZ FacingToLeft { get => -gd; }

        public FabricationMepHost(FabricationPart mepCurve, Document currrentProjectDocument) : base(mepCurve, currrentProjectDocument, false, false, false) => _fabricationPart = mepCurve;

        /// <summary>
        /// A vertical run has no horizontal normal, since its cross product with Z would be zero,
        /// so X is used instead.
        /// </summary>
        public override XYZ GetFacingOrientation() {
            XYZ lcVec = GetLocationLineDirection();
            if (IsVerticalMep(lcVec)) {
                return XYZ.BasisX;
            }
            return lcVec.CrossProduct(XYZ.BasisZ).Normalize();
        }

        private static bool IsVerticalMep(XYZ lcVec) => VectorUtils.IsVectorsEqualAnySide(lcVec, XYZ.BasisZ);

        public override XYZ GetLocationLineDirection() => GetLocationLine().Direction;
      
        /// <summary>
        /// The transformed location line is passed through MakeLineToPositiveDirection, so its
        /// start point, and thus the test point used in CalculateDirectionToConnectedElement,
        /// depends on that orientation.
        /// </summary>
        public override Line GetLocationLine() {
            if (_element.Instance.Location is not LocationCurve) {
                return _lengthCurve;
            }
            return ToModelCoordinates(_element.Instance.GetLocationCurveLine()).MakeLineToPositiveDirection();
        }

        /// <summary>
        /// Mesh vertices are included, and points the point comparer treats as equal are merged
        /// into one entry.
        /// </summary>
        protected override HashSet<XYZ> GetAllPointsInGeometry() => ToModelCoordinates(_element.Instance.GetAllPointsInGeometryIncludeMesh()).ToHashSetExt(_pointEqualityComparer);
        
        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject) {
            if (IsVertical()) {
                return FamilyPlacementDatumModel.GetVerticalMepHand();
            }
            var result = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
            // For these three locations the base direction is flipped. When the validator reports
            // a connected-element direction, its cross product with faceSearchingDirection
            // replaces the result only if it is parallel to the flipped result. This keeps the
            // axis but takes the sign that points from the connection.
            if (location is Location.Left or Location.Right or Location.Up) {
                result = -result;
                if (placeOnHostSideValidator != null) {
                    var direction = placeOnHostSideValidator.GetConnectedElementFoundOnHostSide();
                    if (direction != null) {
                        var res = direction.CrossProduct(faceSearchingDirection).Normalize();
                        if (result.IsVectorsEqualAnySide(res)) {
                            return res;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Vertical runs ignore the requested direction and return the bottom planes followed by
        /// the length planes, both through the same center.
        /// </summary>
        public override List<Plane> GetElementPlane(ConnectionDirection connectionDirection) {
            var center = Center;
            if (IsVerticalMep(GetLocationLineDirection())) {
                var res = GetElementPlane(ConnectionDirection.Bottom, center);
                res.AddRange(GetElementPlane(ConnectionDirection.Length, center));
                return res;
            }
            return GetElementPlane(connectionDirection, center);
        }

        public bool IsVertical() => IsVerticalMep(GetLocationLineDirection());

        /// <summary>
        /// Finds the in-plane direction from the start of this run toward the nearest edge of a
        /// face on the connected element. The plane is normal to the vertical MEP hand direction
        /// and passes through the run's start. Each face edge is moved into this document with
        /// linkedFileTransform, and the test point is projected onto the edge and then onto that
        /// plane. The closest such projection is the target.
        /// </summary>
        public XYZ CalculateDirectionToConnectedElement(Element connectedElement, Face anyFaceOfConnectedElement, Transform linkedFileTransform) {
            var testP = GetLocationLine().GetEndPoint(0);
            var testPlane = Plane.CreateByNormalAndOrigin(FamilyPlacementDatumModel.GetVerticalMepHand(), testP);
            var result = anyFaceOfConnectedElement.GetFaceEdges().Select(edge => testPlane.PointProjectionOnPlane(edge.CreateTransformed(linkedFileTransform).GetPointProjected(testP)))
                                                                          .OrderBy(projected => projected.DistanceTo(testP)).FirstOrDefault();
            return VectorUtils.GetVectorOnPlane(testP, result, testPlane);
        }
    }
}
