/*
 * Adapts a curtain panel to the ElementHost model by giving its orientation and location line in
 * model coordinates. The line direction comes from the panel's HandOrientation. Facing is derived
 * from that direction, not read from the panel's FacingOrientation. Flip state is taken from
 * FacingUtils.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.InsertExtensions.Model.Base;

using Autodesk.Revit.DB;


namespace LanmeNo.Revit.InsertExtensions.Model.Hosts {
    public class CurtainPanelHost : ElementHost {
        public CurtainPanelHost(Panel element, Document currentProjectDocument) : base(element, currentProjectDocument, false, false, false) { }

        public override bool IsFacingFlipped() => FacingUtils.IsFacingFliped(_element.Instance);

        public override bool IsHandFlipped() => FacingUtils.IsHandFliped(_element.Instance);

        public override XYZ GetFacingOrientation() {
            // The cross product with Z gives the horizontal normal to the panel's hand direction.
            // For a hand direction of +X, it gives -Y.
            return GetLocationLineDirection().CrossProduct(XYZ.BasisZ);
        }

        public override XYZ GetLocationLineDirection() {
            Panel familyInstance = (Panel)_element.Instance;
            return ToModelCoordinatesVector(familyInstance.HandOrientation);
        }

        public override Line GetLocationLine() {
            // When the location curve is not a Line, the as cast yields null and that null is
            // returned. Panels without a location curve fall back to the base class's length
            // curve.
            if (_element.Instance.Location is LocationCurve) {
                return ToModelCoordinates((_element.Instance.Location as LocationCurve).Curve) as Line;
            }
            return _lengthCurve;
        }
    }
}
