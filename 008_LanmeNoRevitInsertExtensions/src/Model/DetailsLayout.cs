/*
 * Turns a layout definition (a start point, a direction or end point, a count, spacing, offsets
 * and rotations) into evenly spaced insertion points and a bounded layout line. Positions are
 * measured along Direction from Start, shifted by StartOffset plus LayoutMove. When an End is
 * given, it sets the direction and the far end of the layout line, and points past the middle
 * index take EndRotation. The static overloads run the same logic over many layouts and flatten
 * the results into one list, leaving out layouts that give no line.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.InsertExtensions.Insertion;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.Revit.InsertExtensions.Model {
    public class DetailsLayout {
        /// <summary>
        /// Passed to each PointDetailInsertion this layout creates.
        /// </summary>
        private readonly bool _doNotPlaceDetailInPointIfAnotherDetailExists;

        /// <summary>
        /// Single-ended layout: End stays null, so LayoutPoints uses StartRotation for every point
        /// and the layout line is one Spacing long.
        /// </summary>
        public DetailsLayout(bool doNotPlaceDetailInPointIfAnotherDetailExists, XYZ start, XYZ direction, int total, double spacing, double layoutMove, double startOffset, double rotation) {
            _doNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
            if (start == null) {
                throw new("Start can't be null");
            }
            Start = start;
            Direction = direction;
            Total = total;
            Spacing = spacing;
            LayoutMove = layoutMove;
            StartOffset = startOffset;
            EndOffset = 0;
            End = null;
            StartRotation = rotation;
        }
          
        /// <summary>
        /// Two-ended layout: Direction is the unit vector from start to end, and the end point
        /// bounds the layout line.
        /// </summary>
        public DetailsLayout(bool doNotPlaceDetailInPointIfAnotherDetailExists, XYZ start, XYZ end, int total, double spacing, double layoutMove, double startOffset, double endOffset, double startRotation, double endRotation) {
            _doNotPlaceDetailInPointIfAnotherDetailExists = doNotPlaceDetailInPointIfAnotherDetailExists;
            if (start == null && end == null) {
                throw new("Start and End can't be nulls");
            }
            Start = start;
            End = end;
            Direction = (end - start).Normalize();
            Total = total;
            Spacing = spacing;
            LayoutMove = layoutMove;
            StartOffset = startOffset;
            EndOffset = endOffset;
            StartRotation = startRotation;
            EndRotation = endRotation;
        }

        public XYZ Start { get; private set; }
        public XYZ End { get; private set; }
        public XYZ Direction { get; private set; }
        public double LayoutMove { get; private set; }
        public double StartOffset { get; private set; }
        public double EndOffset { get; private set; }
        public int Total { get; private set; }
        public double Spacing { get; private set; }
        public double StartRotation { get; private set; }
        public double EndRotation { get; private set; }
        public double StartOffsetLimit { get; private set; }
        public double EndOffsetLimit { get; private set; }

        public IEnumerable<PointDetailInsertion> LayoutPoints() {
            // Points step from this shifted origin by Spacing, so the number of points that fit is
            // set by Total, not by End.
            XYZ offsetedLoc = Start + (StartOffset + LayoutMove) * Direction;
            bool haveLayoutEnd = End != null;
            // Index of the middle point. For Total = 5 it is 2, so indices 3 and 4 take
            // EndRotation. For Total = 4 it is 1.5, so indices 2 and 3 do.
            double center = (Total - 1) / 2.0;
            List<PointDetailInsertion> points = new();
            for (int i = 0; i < Total; i++) {
                XYZ p = offsetedLoc + i * Spacing * Direction;
                var facingAngle = haveLayoutEnd && i > center ? EndRotation : StartRotation;
                points.Add(new(p, _doNotPlaceDetailInPointIfAnotherDetailExists) { Rotation = facingAngle });
            }
            return points;
        }

        public Line LayoutLines() => LayoutLines(Direction);

        /// <summary>
        /// Returns the layout line from the offset start to the offset end, oriented to match the
        /// given direction. Example: Start (0,0,0), End (10,0,0), LayoutMove 1, StartOffset 2,
        /// EndOffset 3 gives p1 (3,0,0) and p2 (8,0,0).
        /// </summary>
        public Line LayoutLines(XYZ direction) {
            XYZ p1 = Start + (LayoutMove + StartOffset) * Direction;
            // With no End, the line runs one Spacing past p1. With an End, EndOffset pulls the end
            // back against Direction.
            XYZ p2 = End != null ? End + (LayoutMove - EndOffset) * Direction : p1 + Spacing * Direction;
            // Coincident ends give no line, because Line.CreateBound would throw on a zero-length
            // segment.
            Line resLine = p1.IsAlmostEqualTo(p2) ? null : Line.CreateBound(p1, p2);
            // Offsets larger than the span make p2 fall behind p1, which flips the line's
            // direction. Such layouts return null. With EndOffset 12 in the example above, p2 is
            // (-1,0,0).
            if (resLine != null && resLine.Direction.IsAlmostEqualTo(Direction)) {
                // Any argument not almost equal to the line's direction gets the reversed line, so
                // a perpendicular argument is treated the same as the opposite one.
                return resLine.Direction.IsAlmostEqualTo(direction) ? resLine : resLine.ReverseLine();
            }
            return null;
        }

        /// <summary>
        /// Concatenates the points of all layouts in input order.
        /// </summary>
        public static IEnumerable<PointDetailInsertion> LayoutPoints(IEnumerable<DetailsLayout> detailLayouts) {
            List<PointDetailInsertion> resPoints = new();
            foreach (var dLayout in detailLayouts) {
                var points = dLayout.LayoutPoints();
                if (points != null) {
                    resPoints.AddRange(points);
                }
            }
            return resPoints;
        }
        /// <summary>
        /// Collects each layout's line in its own Direction and skips layouts whose line is null.
        /// </summary>
        public static IEnumerable<Line> LayoutLines(IEnumerable<DetailsLayout> detailLayouts) {
            List<Line> resLines = new();
            foreach (var dLayout in detailLayouts) {
                var line = dLayout.LayoutLines();
                if (line != null) {
                    resLines.Add(line);
                }
            }
            return resLines;
        }
        /// <summary>
        /// Same as the overload above, but every line is oriented to match the given direction.
        /// </summary>
        public static IEnumerable<Line> LayoutLines(IEnumerable<DetailsLayout> detailLayouts, XYZ direction) {
            List<Line> resLines = new();
            foreach (var dLayout in detailLayouts) {
                var line = dLayout.LayoutLines(direction);
                if (line != null) {
                    resLines.Add(line);
                }
            }
            return resLines;
        }
    }
}
