/*
 * Orders points along a primary direction, then along a secondary one and last along a third one,
 * each step deciding only between points level (within 0.0001) on the steps before.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.Comparers
{
    public class XYZ_ByTripleDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ_ByMultipleDirectionComparer _firstTwo;
        private readonly XYZ_ByDirectionComparer _third;

        public XYZ_ByTripleDirectionComparer(XYZ primaryDirection, XYZ secondaryDirection, XYZ thirdDirection)
        {
            _firstTwo = new XYZ_ByMultipleDirectionComparer(primaryDirection, secondaryDirection);
            _third = new XYZ_ByDirectionComparer(thirdDirection);
        }

        public int Compare(XYZ x, XYZ y)
        {
            int result = _firstTwo.Compare(x, y);
            return result != 0 ? result : _third.Compare(x, y);
        }
    }
}
