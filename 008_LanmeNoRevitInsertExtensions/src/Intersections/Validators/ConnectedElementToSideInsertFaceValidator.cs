/*
 * Decides whether an insert may go on a given side of a host, using the side on which a connected
 * element was found. The constructor reads the rule's X-axis location and connection direction
 * once and turns validation on only for matching double-sided connection pairs.
 * IsAllowedToPlaceOnHostSide then refuses a side only when validation is on and that side matches
 * the connected element's side under IsVectorsEqualAnySide but not under IsVectorsEqual. The two
 * getters return the stored side and face normal unchanged.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.InsertExtensions.Intersections.Validators
{
    /// <summary>
    /// This class handle a insert face based on 
    /// conditions when connecting and you search a tee join similar
    /// </summary>
    public class ConnectedElementToSideInsertFaceValidator : IPlaceOnHostSideValidator
    {
        private readonly XYZ _connectedElementFoundOnHostSide;
        /// <summary>
        /// Set only in the constructor and never reset, so a validator's behaviour is fixed once it
        /// is built.
        /// </summary>
        private bool _applyValidation;
        private XYZ _closestElementFaceNormal;

        /// <summary>
        /// Validation turns on only for three location/direction pairs: LeftConnection with
        /// LeftConnection, RightConnection with RightConnection, and SingleLineEnds with
        /// SingleLineEndsConnection. Any other pair, such as a LeftConnection location with a
        /// RightConnection direction, leaves every side allowed.
        /// </summary>
        public ConnectedElementToSideInsertFaceValidator(XYZ connectedElementFoundOnHostSide, SDRule rule,
            XYZ closestElementFaceNormal = null)
        {
            _closestElementFaceNormal = closestElementFaceNormal;

            // apply validation will work only when doble side location
            if (LocationEnumUtils.IsDoubleSidedLocation(rule.XAxis.Location) &&
                //and when connecting
                ((rule.XAxis.Location == Location.LeftConnection &&
                  rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.LeftConnection) ||
                 (rule.XAxis.Location == Location.RightConnection &&
                  rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.RightConnection) ||
                 (rule.XAxis.Location == Location.SingleLineEnds &&
                  rule.ConnTypeSettings.ConnectionDirection == ConnectionDirection.SingleLineEndsConnection)))
            {
                _applyValidation = true;
            }
            _connectedElementFoundOnHostSide = connectedElementFoundOnHostSide;
        }

        public bool IsAllowedToPlaceOnHostSide(XYZ hostSide)
        {
            // always return true for other cases or in between

            if (!_applyValidation)
            {
                return true;
            }
            // if is opposite side do not touch it or move it
            if (VectorUtils.IsVectorsEqualAnySide(hostSide, _connectedElementFoundOnHostSide))
            {
                // if is same as the other element side then return true is the same side
                if (VectorUtils.IsVectorsEqual(hostSide, _connectedElementFoundOnHostSide))
                {
                    return true;
                }
                // This is the only case that refuses a side: IsVectorsEqualAnySide holds but
                // IsVectorsEqual does not.
                return false;
            }
            return true;
        }

        public XYZ GetConnectedElementFoundOnHostSide()
        {
            return _connectedElementFoundOnHostSide;
        }

        /// <summary>
        /// Returns the closestElementFaceNormal given to the constructor as it is; nothing is
        /// computed here.
        /// </summary>
        public XYZ GetVectorToConnectedElement()
        {
            return _closestElementFaceNormal;
        }
    }
}
