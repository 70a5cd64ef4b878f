/*
 * Pairs a curve with an integer index. Instances come only from Create, because the constructor is
 * private, and nothing in the class changes the pair afterward.
 */
using Autodesk.Revit.DB;
namespace LanmeNo.Geometry.DataClasses.Profile
{
    public class CurveAndIndex
    {
        int _index;
        Curve _curve;
        private CurveAndIndex(int index, Curve curve)
        {
            _index = index;
            _curve = curve;
        }

        public static CurveAndIndex Create(int index, Curve curve)
        {
            return new CurveAndIndex(index, curve);
        }

        public int GetIndex()
        {
            return _index;
        }

        public Curve GetCurve()
        {
            return _curve;
        }
    }
}
