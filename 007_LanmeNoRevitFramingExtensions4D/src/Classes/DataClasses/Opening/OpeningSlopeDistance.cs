/*
 * Converts a horizontal distance into the distance along a sloped header or sill segment.
 */
using System;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    internal static class OpeningSlopeDistance
    {
        internal static double AlongSegment(FrameOpeningSegment segment, double distanceInXAxis, bool recalculate)
        {
            Line line = segment?.ProfileCurve?.GetLine();
            // Without recalculate, or with no segment line, the horizontal distance is returned
            // unchanged.
            if (!recalculate || line == null)
            {
                return distanceInXAxis;
            }

            XYZ direction = line.Direction;
            // Direction is a unit vector, so its XY length is the slope's cosine. For example,
            // (0.6, 0, 0.8) gives 0.6, turning 3 into 5. A vertical line returns the input instead
            // of dividing by zero.
            double horizontal = Math.Sqrt(direction.X * direction.X + direction.Y * direction.Y);
            return horizontal < 1e-9 ? distanceInXAxis : distanceInXAxis / horizontal;
        }
    }
}
