/*
 * Judges two lines equal by passing only their direction vectors to a vector comparer, ignoring
 * position and length, so lines can be grouped by direction in hashed collections.
 */
using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ParallelLinesDirectionEqualityComparer :
        IEqualityComparer<Line>
    {
        /// <summary>
        /// Used by both Equals and GetHashCode so that lines judged equal also get matching hash
        /// codes.
        /// </summary>
        private IEqualityComparer<XYZ> _parallelVectorEqualityComparer;

        public ParallelLinesDirectionEqualityComparer() { Initialize(); }

        public void Initialize()
        {
            _parallelVectorEqualityComparer =
                new ParallelVectorEqualityComparer();
        }

        public bool Equals(
            Line line1,
            Line line2)
        {
            // A null line throws here because its Direction is read before any comparison.
            return _parallelVectorEqualityComparer
                .Equals(line1.Direction, line2.Direction);
        }

        public int GetHashCode(Line line)
        {
            return _parallelVectorEqualityComparer.GetHashCode(line.Direction);
        }
    }
}
