/*
 * Orders curves by a representative point, compared with an XYZ_ByDirectionComparer built from the
 * given direction. Bound curves use their midpoint. Unbound curves use GetAnyPointOfUnboundCurve,
 * but only when possibleUnboundCurves is set.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.Comparers
{
    public class CurveByDirectionComparer : IComparer<Curve>
    {
        XYZ_ByDirectionComparer _xyzComparer;
        bool _possibleUnboundCurves;
        public CurveByDirectionComparer(XYZ direction, bool possibleUnboundCurves = false)
        {
            _xyzComparer = new XYZ_ByDirectionComparer(direction);
            _possibleUnboundCurves = possibleUnboundCurves;
        }
        /// <summary>
        /// Any exception while getting the points or comparing them makes the pair compare as
        /// equal.
        /// </summary>
        public int Compare(Curve x, Curve y)
        {
            try
            {

                XYZ mid1 = null;
                XYZ mid2 = null;
                if (_possibleUnboundCurves && x.IsBound == false)
                    mid1 = x.GetAnyPointOfUnboundCurve();
                else mid1 = x.GetMiddlePointOfCurve();
                if (_possibleUnboundCurves && y.IsBound == false)
                    mid2 = y.GetAnyPointOfUnboundCurve();
                else mid2 = y.GetMiddlePointOfCurve();

                return _xyzComparer.Compare(mid1, mid2);
            }
            catch { }
            return 0;
        }
    }
}
