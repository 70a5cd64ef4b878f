/*
 * Finds a planar face's normal and optionally maps it through a transform. Failed steps are
 * swallowed: the normal keeps its last good value, and null is returned only if the outer block
 * fails. PlannarFaceData pairs a normal with an origin, and TwoBoundingPlanesOfElement holds two
 * of those pairs as Side1 and Side2.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public static class DetailsUpdaterUtils
    {
        public static XYZ GetNormal(PlanarFace f, Transform t, bool useTransform = true)
        {
            try
            {
                // FaceNormal is the fallback, used if ComputeNormal below throws.
                XYZ normal = f.FaceNormal;
                try
                {
                    // The UV is built from the origin's model X and Y, not from face parameters;
                    // if the evaluation throws, the FaceNormal value is kept.
                    normal = f.ComputeNormal(new UV(f.Origin.X, f.Origin.Y));
                }
                catch
                {
                }

                try
                {
                    // The transform is applied only when one is given and useTransform is true.
                    // OfVector rotates the direction without adding the translation, so the result
                    // stays a direction.
                    if (t is not null && useTransform)
                    {
                        normal = t.OfVector(normal);
                    }
                } 
                catch 
                { 
                }

                return normal;
            }
            catch
            {
            }
            // Reached only if the outer try fails, so callers must allow for a null normal.
            return null;
        }
    }

    public class PlannarFaceData
    {
        Transform _t = null;
        XYZ _normal = null;
        XYZ _origin = null;

        public XYZ Normal
        {
            get { return _normal; }
            set { _normal = value; }
        }
        public XYZ Origin
        {
            get { return _origin; }
            set { _origin = value; }
        }

        public PlannarFaceData(XYZ normal, XYZ origin)
        {
            _normal = normal;
            _origin = origin;
        }

    }

    public class TwoBoundingPlanesOfElement
    {
        PlannarFaceData _side1;
        PlannarFaceData _side2;

        public PlannarFaceData Side1
        {
            get { return _side1; }
            set { _side1 = value; }
        }
        public PlannarFaceData Side2
        {
            get { return _side2; }
            set { _side2 = value; }
        }

        public TwoBoundingPlanesOfElement(PlannarFaceData pfd1, PlannarFaceData pfd2)
        {
            Side1 = pfd1;
            Side2 = pfd2;
        }
    }
}
