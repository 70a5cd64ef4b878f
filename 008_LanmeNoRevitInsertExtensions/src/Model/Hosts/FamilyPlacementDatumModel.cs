/*
 * Computes orientation vectors for placing hanger-type family instances on hosts: a fixed downward
 * hand for vertical MEP runs, and a face normal derived from a facing and hand pair. The static
 * class uses the facing vector as given. The instance class first rotates the facing about the
 * hand by an angle read from the family symbol.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.MEP.Common;
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.InsertExtensions.Model.Hosts
{
    public class FamilyPlacementDatumModel
    {
        public static XYZ GetVerticalMepHand()
        {
            return XYZ.BasisZ.Negate();
        }

        /// <summary>
        /// Returns the negated, normalized cross product of facing and hand. For facing +Y and hand
        /// +X, Y×X is −Z, so the result is +Z.
        /// </summary>
        public static XYZ GetNeededFaceNormal(XYZ predefinedFacingOrientation, XYZ predefinedHandOrientation)
        {
            return predefinedFacingOrientation.CrossProduct(predefinedHandOrientation).Negate().Normalize();
        }
    }

    public class FamilyPlacementDatumModelInstance
    {
        private readonly double _connectionRotatedAngle;

        /// <summary>
        /// The angle stays 0 unless the symbol's connection-rotated parameter exists, stores a
        /// double and is typed as an angle.
        /// </summary>
        public FamilyPlacementDatumModelInstance(FamilySymbol hangerFs)
        {
            _connectionRotatedAngle = 0;
            var connectionRotatedParam =
                hangerFs.GetParameter(
                    HangersManager.ConnectionRotated_ParameterName);
            if (connectionRotatedParam != null && connectionRotatedParam.StorageType == StorageType.Double &&
                connectionRotatedParam.Definition.GetDataType() == SpecTypeId.Angle)
                _connectionRotatedAngle = connectionRotatedParam.AsDouble();
        }

        public XYZ GetVerticalMepHand()
        {
            return XYZ.BasisZ.Negate();
        }

        public XYZ GetNeededFaceNormal(XYZ predefinedFacingOrientation, XYZ predefinedHandOrientation)
        {
            return GetFamilyFacingOrientationFromStandartNorthPointingFacingOrientation(predefinedFacingOrientation,
                predefinedHandOrientation).CrossProduct(predefinedHandOrientation).Negate().Normalize();
        }

        /// <summary>
        /// Rotates the facing about the hand by (angle − π/2). C# % keeps the sign, so an angle of
        /// 0 gives −π/2. With facing +Y, hand +X and angle 0, the rotated facing is −Z and
        /// GetNeededFaceNormal returns +Y. An angle of π/2 leaves the facing unrotated and matches
        /// the static result.
        /// </summary>
        private XYZ GetFamilyFacingOrientationFromStandartNorthPointingFacingOrientation(
            XYZ predefinedFacingOrientation, XYZ predefinedHandOrientation)
        {
            return Transform.CreateRotation(predefinedHandOrientation,
                (_connectionRotatedAngle - Math.PI / 2) % (2 * Math.PI)).OfVector(predefinedFacingOrientation);
        }
    }
}
