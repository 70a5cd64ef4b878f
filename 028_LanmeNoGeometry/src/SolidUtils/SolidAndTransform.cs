/*
 * Pairs a solid with a transform, treating a null transform as identity, and builds the
 * transformed solid on request.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Geometry.SolidUtils
{
    public class SolidAndTransform
    {
        public Solid Solid;
        public Transform T;

        public SolidAndTransform(Solid solid) : this(solid, Transform.Identity) { }

        public SolidAndTransform(Solid solid, Transform t)
        {
            Solid = solid;
            T = t ?? Transform.Identity;
        }

        /// <summary>
        /// Returns a new transformed solid, or the stored solid unchanged when the transform is
        /// identity or the solid is null. Exceptions from creation propagate to the caller.
        /// </summary>
        public Solid GetTransformed()
        {
            if (T != null && !T.IsIdentity && Solid != null)
            {
                return Autodesk.Revit.DB.SolidUtils.CreateTransformed(Solid, T);
            }

            return Solid;
        }
    }
}
