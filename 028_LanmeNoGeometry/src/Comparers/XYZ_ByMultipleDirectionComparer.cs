/*
 * Orders points along a primary direction; points level along it (within 0.0001) are ordered
 * along the secondary direction, and, where one is given, then along a third direction.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.Comparers
{
    public class XYZ_ByMultipleDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ_ByDirectionComparer _primary;
        private readonly XYZ_ByDirectionComparer _secondary;
        private readonly XYZ_ByDirectionComparer _third;

        public XYZ_ByMultipleDirectionComparer(XYZ primaryDirection, XYZ secondaryDirection, XYZ thirdDirection = null)
        {
            _primary = new XYZ_ByDirectionComparer(primaryDirection);
            _secondary = new XYZ_ByDirectionComparer(secondaryDirection);
            _third = thirdDirection == null ? null : new XYZ_ByDirectionComparer(thirdDirection);
        }

        public int Compare(XYZ x, XYZ y)
        {
            int result = _primary.Compare(x, y);
            if (result == 0)
            {
                result = _secondary.Compare(x, y);
            }

            return result != 0 || _third == null ? result : _third.Compare(x, y);
        }
    }
}
