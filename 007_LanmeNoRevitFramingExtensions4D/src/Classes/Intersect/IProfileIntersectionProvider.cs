/*
 * Where a line through a point meets a frame's profile: the nearest profile crossing behind the
 * point (or at it) and the nearest one ahead of it, along a direction. The trimmer, king and
 * cripple calculators ask it for the plates a vertical member runs to.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Intersect
{
    public interface IProfileIntersectionProvider
    {
        /// <summary>
        /// <paramref name="before"/>: the nearest crossing against <paramref name="direction"/> (or at the
        /// point); <paramref name="after"/>: the nearest one along it. Null where there is none.
        /// </summary>
        void ProvideIntersection(Document doc, XYZ point, XYZ direction, out XYZ before, out XYZ after);
    }
}
