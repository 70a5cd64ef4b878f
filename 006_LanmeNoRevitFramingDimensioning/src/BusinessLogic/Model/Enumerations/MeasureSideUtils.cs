/*
 * Groups MeasureSide values into families (reference-plane sides, solid-face sides, wall
 * compound-structure layers). It also turns the open and solid face sides into a concrete Left or
 * Right for generic-model family instances. That choice depends on whether the instance's facing
 * orientation points toward the measurement direction. Any other side is passed through unchanged.
 */
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations
{
    public static class MeasureSideUtils
    {
        /// <summary>
        /// Returns true for the seven reference-plane values listed; every other side returns
        /// false.
        /// </summary>
        public static bool IsReferencePlanes(this MeasureSide side)
        {
            switch (side)
            {
                case MeasureSide.MostOutsideReferencePlanes:
                case MeasureSide.CenterReferencePlanes:
                case MeasureSide.LeftReferencePlane:
                case MeasureSide.RightReferencePlane:
                case MeasureSide.BottomReferencePlane:
                case MeasureSide.TopReferencePlane:
                case MeasureSide.SdimReferencePlane:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Only OpenFaceSide or SolidFaceSide on a generic-model element is rewritten. Example: if
        /// the facing points toward measurementDirection, OpenFaceSide becomes Left and
        /// SolidFaceSide becomes Right. If it points away, the results swap. A null measurement,
        /// any other side, or other categories return side as given.
        /// </summary>
        public static MeasureSide GetCalculatedMeasureSide(ElementMeasure measurement, MeasureSide side, XYZ measurementDirection)
        {
            try
            {
                if (side.IsSolidFacesSide() && measurement != null && measurement.Element.Instance.IsElementOfCategory(BuiltInCategory
                        .OST_GenericModel))
                {
                    // The facing vector goes through TransformVectorFromLinkedIfNeeded before the
                    // comparison. If Instance is not a FamilyInstance, the `as` cast yields null,
                    // the call throws, and the empty catch drops through to return the original
                    // side.
                    if ((measurement.Element?.TransformVectorFromLinkedIfNeeded(
                            (measurement.Element.Instance as FamilyInstance).GetFacingOrientation())).
                        IsVectorPointingToSide(measurementDirection))
                    {
                        if (side == MeasureSide.OpenFaceSide)
                            return MeasureSide.Left;
                        return MeasureSide.Right;
                    }
                    if (side == MeasureSide.OpenFaceSide)
                        return MeasureSide.Right;
                    return MeasureSide.Left;
                }
            }
            catch
            {

            }
            // Reached when no rewrite rule applied or when any step inside the try threw.
            return side;
            
        }
        public static bool IsSolidFacesSide(this MeasureSide side)
        {
            return side == MeasureSide.OpenFaceSide || side == MeasureSide.SolidFaceSide;
        }
        /// <summary>
        /// Covers the two finish layers, the two core faces and the core centerline; the open and
        /// solid face sides are not included.
        /// </summary>
        public static bool IsWallCompoundStructure (this MeasureSide side)
        {
            return side == MeasureSide.WallFinishInterior ||
                   side == MeasureSide.WallFinishExterior ||
                   side == MeasureSide.WallCoreExterior ||
                   side == MeasureSide.WallCoreInterior ||
                   side == MeasureSide.WallCoreCenterline;
        }
    }
}
