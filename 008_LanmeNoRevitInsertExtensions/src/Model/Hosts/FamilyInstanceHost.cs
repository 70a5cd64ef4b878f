/*
 * Adapts a generic family instance to the ElementHost model. Its orientation is read from the
 * instance's FacingOrientation and HandOrientation, or from its location curve when it has one,
 * all converted to model coordinates. A static switch decides whether details on the bottom face
 * reuse the top face's reference direction or take it reversed.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.InsertExtensions.Intersections.Validators;
using LanmeNo.Revit.InsertExtensions.Model.Base;

using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts {
    public class FamilyInstanceHost : ElementHost {
        /// <summary>
        /// Static and mutable, so a change applies to every FamilyInstanceHost in the process. When
        /// false, GetReferenceDirection negates the direction for faces searched opposite the
        /// height curve.
        /// </summary>
        public static bool PlaceOnBottomSameRotatedAsOnTop = true;

        public FamilyInstanceHost(FamilyInstance element, Document currentProjectDocument, bool topByProject = false, bool calcByLocationLine = false) : base(element, currentProjectDocument, topByProject, false, calcByLocationLine) { }

        public override XYZ FacingToLeft { get => -gd; }

        public override bool IsFacingFlipped() => FacingUtils.IsFacingFliped(_element.Instance);

        public override bool IsHandFlipped() => FacingUtils.IsHandFliped(_element.Instance);

        /// <summary>
        /// Returns FacingOrientation itself when the instance is facing-flipped and its negation
        /// otherwise, so an unflipped instance faces opposite to its FacingOrientation.
        /// </summary>
        public override XYZ GetFacingOrientation() {
            FamilyInstance familyInstance = (FamilyInstance)_element.Instance;
            return IsFacingFlipped() ? ToModelCoordinatesVector(familyInstance.FacingOrientation) : -ToModelCoordinatesVector(familyInstance.FacingOrientation);
        }

        /// <summary>
        /// Line-based instances take the direction of their location line. Point-based instances
        /// take their hand direction.
        /// </summary>
        public override XYZ GetLocationLineDirection() {
            FamilyInstance familyInstance = (FamilyInstance)_element.Instance;
            if (familyInstance.Location is LocationCurve) {
                return GetLocationLine().Direction;
            }
            return ToModelCoordinatesVector(familyInstance.HandOrientation);
        }

        public override Line GetLocationLine() {
            // A location curve that is not a Line yields null through the as cast. Instances
            // without a curve use the base length curve.
            if (_element.Instance.Location is LocationCurve) {
                return ToModelCoordinates((_element.Instance.Location as LocationCurve).Curve) as Line;
            }
            return _lengthCurve;
        }
        protected override XYZ GetReferenceDirection(XYZ faceSearchingDirection, Line lengthCurve, Line heightCurve, LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location location, IPlaceOnHostSideValidator placeOnHostSideValidator, bool topByProject) {
            var result = base.GetReferenceDirection(faceSearchingDirection, lengthCurve, heightCurve, location, placeOnHostSideValidator, topByProject);
            // A search direction opposite the height curve's direction means the bottom face is
            // being searched.
            if (!PlaceOnBottomSameRotatedAsOnTop && faceSearchingDirection.IsAlmostEqualTo(-heightCurve.Direction)) {
                return -result;
            }
            return result;
        }
    }
}
