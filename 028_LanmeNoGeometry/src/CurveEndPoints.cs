/*
 * Pairs a curve with its two end points, read once through EndPoint(0) and EndPoint(1). Create is
 * the only way to build one and returns null instead of a value when either point is null.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Geometry
{
    public struct CurveEndPoints
    {
        public Curve C { get; }
        public XYZ Sp { get; }
        public XYZ Ep { get; }

        private CurveEndPoints(Curve curve, XYZ sp, XYZ ep)
        {
            C = curve;
            Sp = sp;
            Ep = ep;
        }

        public static CurveEndPoints? Create(Curve curve)
        {
            var sp = curve.EndPoint(0);
            var ep = curve.EndPoint(1);
            if (sp == null || ep == null)
                return null;
            return new CurveEndPoints(curve, sp, ep);
        }
    }
}
