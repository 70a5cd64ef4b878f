/*
 * Extension methods on Revit elements for placement data. They move a point-based element, get its
 * bounding outline, and read the facing and hand orientation when it is a FamilyInstance. They
 * also return its transforms when it is an Instance and the identity transform otherwise.
 */
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.Extensions
{
    using System;

    public static partial class ElementExtensions
    {
        /// <summary>
        /// Returns true only when the element is located by a LocationPoint and the assignment did
        /// not throw. Curve-located elements and elements with no location return false without
        /// changing anything.
        /// </summary>
        public static bool SetLocationPoint(this Element element, XYZ lp)
        {
            LocationPoint? locationPoint = element.Location as LocationPoint;
            try
            {
                if (locationPoint != null)
                {
                    locationPoint.Point = lp;
                    return true;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            return false;
        }

        public static Outline GetBoundingBoxOutline(this Element e)
        {
            return BoundingBoxUtils.GetOutline(e);
        }
        
        /// <summary>
        /// Returns null both for a null element and for any element that is not a FamilyInstance.
        /// </summary>
        public static XYZ? GetFacingOrientation(this Element? e)
        {
            return e is FamilyInstance fi ? fi.FacingOrientation : null;
        }

        public static XYZ? GetHandOrientation(this Element? e)
        {
            return e is FamilyInstance fi ? fi.HandOrientation : null;
        }
        
        /// <summary>
        /// Non-instances get Transform.Identity instead of null, so callers can always apply the
        /// result.
        /// </summary>
        public static Transform GetTransform(this Element e)
        {
            return e is Instance instance ? instance.GetTransform() : Transform.Identity;
        }
        public static Transform GetTotalTransform (this Element e)
        {
            return e is Instance instance ? instance.GetTotalTransform() : Transform.Identity;
        }

    }
}
