/*
 * Orders points along a primary direction; points level along it (within 0.0001) are ordered
 * along the secondary direction.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.Comparers
{
    public class XYZ_ByMultipleDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ_ByDirectionComparer _primary;
        private readonly XYZ_ByDirectionComparer _secondary;

        public XYZ_ByMultipleDirectionComparer(XYZ primaryDirection, XYZ secondaryDirection)
        {
            _primary = new XYZ_ByDirectionComparer(primaryDirection);
            _secondary = new XYZ_ByDirectionComparer(secondaryDirection);
        }

        public int Compare(XYZ x, XYZ y)
        {
            int result = _primary.Compare(x, y);
            return result != 0 ? result : _secondary.Compare(x, y);
        }
    }
}
