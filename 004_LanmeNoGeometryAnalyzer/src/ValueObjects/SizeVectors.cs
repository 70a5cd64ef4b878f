/*
 * Carries three XYZ vectors named W, H and L: Clone copies their components, GetTransformed and
 * Create derive them from a Transform, and AreEqual compares two sets within a tolerance.
 */
using LanmeNo.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.ValueObjects
{
    public class SizeVectors
    {
        public XYZ W { get; set; }

        public XYZ H { get; set; }

        public XYZ L { get; set; }

        private SizeVectors()
        { }

        public SizeVectors(XYZ width, XYZ height, XYZ length)
        {
            this.W = width;
            this.H = height;
            this.L = length;
        }

        /// <summary>
        /// New XYZ values are built from the components, so the clone shares no vector objects with
        /// this instance.
        /// </summary>
        public SizeVectors Clone()
        {
            return new SizeVectors()
            {
                W = new XYZ(this.W.X, this.W.Y, this.W.Z),
                H = new XYZ(this.H.X, this.H.Y, this.H.Z),
                L = new XYZ(this.L.X, this.L.Y, this.L.Z),
            };
        }

        /// <summary>
        /// OfVector ignores the transform origin, so a pure translation returns vectors equal to
        /// the originals.
        /// </summary>
        public SizeVectors GetTransformed(Transform tr)
        {
            return new SizeVectors()
            {
                W = tr.OfVector(this.W),
                H = tr.OfVector(this.H),
                L = tr.OfVector(this.L),
            };
        }

        /// <summary>
        /// Each pair is compared with a 0.0001 tolerance, and all three pairs must match.
        /// </summary>
        public bool AreEqual(SizeVectors sv)
        {
            return this.W.ArePointsEqual(sv.W, 0.0001) && this.H.ArePointsEqual(sv.H, 0.0001) && this.L.ArePointsEqual(sv.L, 0.0001);
        }

        /// <summary>
        /// Uses the three basis vectors of the transform directly and drops its origin; a null
        /// transform returns null.
        /// </summary>
        public static SizeVectors Create(Transform tr)
        {
            if (tr == null)
                return null;

            return new SizeVectors()
            {
                W = tr.BasisX,
                H = tr.BasisY,
                L = tr.BasisZ,
            };
        }
    }
}
