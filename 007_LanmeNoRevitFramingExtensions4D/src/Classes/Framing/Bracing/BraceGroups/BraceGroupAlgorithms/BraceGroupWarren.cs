/*
 * Builds the center lines of a zigzag bracing group between two lines of a frame, plus optional
 * noggings perpendicular to them. The lines are built from settings, and no model element is
 * created here. GetLinesFromSettings walks from the start of the first line toward its end. On
 * each step it advances by a spacing, drops the next diagonal end onto the second line on even
 * steps and onto the first line on odd steps, and hands each segment to AddLine. AddLine appends
 * the diagonal and, where allowed, a nogging, and counts the noggings. That count feeds back into
 * the offsets and into the every-second filter. After the loop an optional closing diagonal or a
 * reshaped last diagonal finishes the group near the end of the line.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Geometry.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.BraceGroupAlgorithms
{
    /// <summary>
    /// Holds one pair of bounding lines and the settings, so each call of GetLinesFromSettings
    /// recomputes the whole list from the same inputs.
    /// </summary>
    public class BraceGroupWarren
    {
        private readonly BraceGroupSettings _braceGroupSettings;
        private readonly Line _line1;
        private readonly Line _line2;
        /// <summary>
        /// Direction used to cast unbounded lines from a point across to the other bounding line.
        /// Every projection between the two lines uses it.
        /// </summary>
        private readonly XYZ _vectorPerpendicularToPlacingDirection;
        private readonly double _frameHostSlope;
        private readonly bool _isHeaderBraces;


        public BraceGroupWarren(
            BraceGroupSettings braceGroupSettings, Line line1, Line line2, XYZ vectorPerpendicularToPlacingDirection, double frameHostSlope, bool isHeaderBraces)
        {
            _braceGroupSettings = braceGroupSettings;
            _line1 = line1;
            _line2 = line2;
            _vectorPerpendicularToPlacingDirection = vectorPerpendicularToPlacingDirection;
            _frameHostSlope = frameHostSlope;
            _isHeaderBraces = isHeaderBraces;
        }

        /// <summary>
        /// Moves a point across to the opposite line: even indices go to the second line and odd
        /// indices to the first. The result is null when the point cannot be projected onto the
        /// target line, or when the projected point cannot be projected back onto the source line.
        /// A null ends the zigzag in GetLinesFromSettings.
        /// </summary>
        private XYZ FixSegmentEndPoint(int i, XYZ segmentEndPoint)
        {
            if (i % 2 == 0)
            {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, _line2);
                if (segmentEndPoint != null && GetPerpendicularIntersectionOnLine(segmentEndPoint, _line1) == null)
                    segmentEndPoint = null;
            }
            else
            {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, _line1);
                if (segmentEndPoint != null && GetPerpendicularIntersectionOnLine(segmentEndPoint, _line2) == null)
                    segmentEndPoint = null;
            }

            return segmentEndPoint;
        }

        /// <summary>
        /// Same projection as FixSegmentEndPoint but on unbounded copies of both lines, so a point
        /// beyond the line ends still gets a result. It is used only for the closing header-brace
        /// diagonal.
        /// </summary>
        private XYZ FixSegmentEndPointUnbound(int i, XYZ segmentEndPoint)
        {
            var line1 = _line1.MakeLineUnbound();
            var line2 = _line2.MakeLineUnbound();
            if (i % 2 == 0)
            {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, line2);
                if (segmentEndPoint != null && GetPerpendicularIntersectionOnLine(segmentEndPoint, line1) == null)
                    segmentEndPoint = null;
            }
            else
            {
                segmentEndPoint = GetPerpendicularIntersectionOnLine(segmentEndPoint, line1);
                if (segmentEndPoint != null && GetPerpendicularIntersectionOnLine(segmentEndPoint, line2) == null)
                    segmentEndPoint = null;
            }

            return segmentEndPoint;
        }

        /// <summary>
        /// Returns the diagonals and noggings in placing order. A diagonal is followed by its
        /// nogging when one was added, so the last entry is the most recent segment.
        /// </summary>
        public List<Line> GetLinesFromSettings()
        {
            List<Line> lines = new List<Line>();

            double offset = _braceGroupSettings.GetOffset(_frameHostSlope);

            double offsetBetweenTwoDiagonal = _braceGroupSettings.GetOffsetOffsetForTwoDiagonalBracesJoin(_frameHostSlope);

            var addBridgingNoggin = _braceGroupSettings.AddBridgingNogging;
            var addDiagonals = _braceGroupSettings.AddDiagonalBracing;
            var vectorOfLine = _line1.GetVectorOfCurve();
            var startPoint = CurveUtils.GetEndPoint(_line1, 0);
            var endLinePoint = CurveUtils.GetEndPoint(_line1, 1);

            // Perpendicular gap between the lines at the start point. It is the height that turns
            // a spacing into a diagonal angle for GetSpacing and for the fixed-angle tangent.
            var distanceBetweenLines = IntersectionUtils.GetCurvesIntersectionPoint(_line2,
                startPoint.NewLineUnbound(_vectorPerpendicularToPlacingDirection)).DistanceTo(startPoint);


            // With noggings, diagonals keep the plate offset away from the plate. Without them,
            // each diagonal keeps half of the value from GetOffsetOffsetForTwoDiagonalBracesJoin.
            double offsetFromPlateToDiagonal = addBridgingNoggin ? offset : offsetBetweenTwoDiagonal / 2;

            // The value from before the override below is kept for the first diagonal and for the
            // fixed-angle spacing.
            double originalOffsetFromPlateToDiagonal = offsetFromPlateToDiagonal;

            double localEndOffset = offsetFromPlateToDiagonal;

            //for header braces userd in frame dynamic update
            if (!_isHeaderBraces && !addBridgingNoggin)
            {
                offsetFromPlateToDiagonal = offset;
                localEndOffset = offset;
            }

            var linesLength = _line1.ApproximateLength;

            // KeepSameAngle is honored only when the spacing type is not FixedAngle.
            bool keepsSameAngle = _braceGroupSettings.SpacingType != BraceGroupSpacingType.FixedAngle && _braceGroupSettings.KeepSameAngle;

            if (keepsSameAngle)
            {
                // Both spacings and offsets are taken off the length, so GetSpacing divides only
                // the part that the repeating diagonals cover. For example, a length of 10 with
                // StartSpacing 1, an end offset of 0.1 and a plate offset of 0.1 loses 1 − 0.1 +
                // 0.1 = 1 at the start, leaving 9.
                linesLength -= _braceGroupSettings.StartSpacing -
                               GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offset, offsetBetweenTwoDiagonal, 1) + offsetFromPlateToDiagonal;
                linesLength -= _braceGroupSettings.EndSpacing -
                               GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offset, offsetBetweenTwoDiagonal, 1) + localEndOffset;
            }



            var spacing =
                _braceGroupSettings.GetSpacing(
                    linesLength,
                    distanceBetweenLines, _frameHostSlope);

            // Caps the loop at 70 segments. With FixedNumber, the configured count becomes the cap
            // instead.
            var maxCountOfSpacings = 70;

            if (_braceGroupSettings.SpacingType == BraceGroupSpacingType.FixedNumber)
            {
                maxCountOfSpacings = _braceGroupSettings.FixedCount;
            }

            var segmentStartPoint = startPoint + vectorOfLine * offsetFromPlateToDiagonal;

            // A start spacing, or any header brace, moves the first diagonal away from the plain
            // start offset.
            var firstSpacinOffsetApplies = !_braceGroupSettings.StartSpacing.IsZero() || _isHeaderBraces;
            // When this flag is set, a non-header end point may run past the end limit, and the
            // unfinished last diagonal case below may reshape the final line.
            var badHack = _isHeaderBraces || _braceGroupSettings.SpacingType.IsFillToEnd();


            if (badHack && keepsSameAngle)
            {
                badHack = _braceGroupSettings.SpacingType != BraceGroupSpacingType.FixedAngle;
            }

            if (firstSpacinOffsetApplies)
            {
                if (_isHeaderBraces)
                {
                    // Header braces measure the start spacing from the line start itself and
                    // replace the plate offset. Other braces add it on top of the offset.
                    segmentStartPoint = startPoint + vectorOfLine * _braceGroupSettings.StartSpacing;
                }
                else
                {
                    segmentStartPoint += vectorOfLine * _braceGroupSettings.StartSpacing;
                }
            }

            // The nominal end sits EndSpacing back from the line end. Non-header braces also keep
            // the local end offset.
            var segmentEndPoint = endLinePoint - vectorOfLine * _braceGroupSettings.EndSpacing;

            //its always innitediated this way inside wall dialog
            if (!_isHeaderBraces)
            {
                segmentEndPoint -= vectorOfLine * localEndOffset;
            }


            var endPointToFoolBadHack = segmentEndPoint;

            // For header braces the stop limit moves forward by EndSpacing − EndOffset, so the
            // limit ends up EndOffset from the line end. For example, EndSpacing 0.5 and EndOffset
            // 0.2 move it from 0.5 to 0.2 before the end.
            if (_isHeaderBraces)
            {
                var diff = _braceGroupSettings.EndSpacing - _braceGroupSettings.EndOffset;
                endPointToFoolBadHack += vectorOfLine * diff;
            }

            // perpendicularCounter counts the nogging positions that were accepted, including
            // hidden ones. newSegmentStartPointForSecondCheck is the running peak point, advanced
            // by one spacing per step. localCounter ends as the index of the last segment added,
            // which decides the side of the closing diagonal.
            var perpendicularCounter = 0;
            bool lastAddedIsPerpendicular = false;
            XYZ newSegmentStartPoint = null;
            XYZ newSegmentEndPoint = null;
            XYZ newSegmentStartPointForSecondCheck = startPoint;
            if (_isHeaderBraces)
            {
                newSegmentStartPointForSecondCheck = segmentStartPoint;
            }

            var localCounter = 0;

            int i = 0;

            for (; i < maxCountOfSpacings; i++)
            {
                if (keepsSameAngle)
                {
                    // The inputs are unchanged between iterations, so only the first spacing
                    // differs: it is widened by the same start amount that was taken off the
                    // length.
                    spacing = _braceGroupSettings.GetSpacing(
                        linesLength,
                        distanceBetweenLines, _frameHostSlope);
                    if (i == 0)
                    {
                        spacing += _braceGroupSettings.StartSpacing -
                                     GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offset, offsetBetweenTwoDiagonal, 1)
                                     + offsetFromPlateToDiagonal;
                    }
                }

                spacing = GetSpacingForFixedAngle(
                    spacing, linesLength, distanceBetweenLines, _frameHostSlope, offset,
                    offsetBetweenTwoDiagonal, originalOffsetFromPlateToDiagonal, i, perpendicularCounter);



                newSegmentStartPoint = segmentStartPoint;
                // The diagonal ends short of the peak by the end offset for the current nogging
                // count, which leaves room for a nogging or for the joint with the next diagonal.
                newSegmentStartPointForSecondCheck += vectorOfLine * spacing;

                newSegmentEndPoint = newSegmentStartPointForSecondCheck +
                                     vectorOfLine.Negate()
                                     * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offset, offsetBetweenTwoDiagonal, perpendicularCounter);

                if (firstSpacinOffsetApplies && i == 0)
                {
                    if (_isHeaderBraces)
                    {
                        // The first header diagonal is measured from its shifted start. It is then
                        // pulled back by StartSpacing − StartOffset, and the peak is reset to sit
                        // one end offset beyond that end.
                        newSegmentEndPoint = newSegmentStartPoint + vectorOfLine * spacing - vectorOfLine * originalOffsetFromPlateToDiagonal;
                        var thisisBadHackToFix = _braceGroupSettings.StartSpacing - _braceGroupSettings.StartOffset;
                        newSegmentEndPoint -= vectorOfLine * thisisBadHackToFix;
                        newSegmentStartPointForSecondCheck = newSegmentEndPoint
                                                             + vectorOfLine * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offset, offsetBetweenTwoDiagonal, perpendicularCounter);
                    }
                    else
                    {
                        if (!_braceGroupSettings.MeasureFromBottomPlateAxis)
                        {
                            newSegmentEndPoint = startPoint + vectorOfLine * spacing - vectorOfLine * GetEndOffsetFromPlateOrOffsetBetweenDiagonals(
                                                     offset, offsetBetweenTwoDiagonal, perpendicularCounter);
                        }
                        else
                        {
                            // Simplifies to start + spacing − original offset, so the first
                            // diagonal is measured from the plate axis rather than from its offset
                            // start.
                            newSegmentEndPoint = startPoint + vectorOfLine * originalOffsetFromPlateToDiagonal + vectorOfLine * spacing - 2 * vectorOfLine * originalOffsetFromPlateToDiagonal;
                        }

                    }
                }


                var tempNewSegmentEndPoint = newSegmentEndPoint;


                // Even steps end on the second line and odd steps on the first, which produces the
                // zigzag.
                newSegmentEndPoint = FixSegmentEndPoint(i, newSegmentEndPoint);

                // Header braces with a non-zero EndOffset whose end falls off the bounded lines,
                // while the start is still short of the limit, get one last diagonal to the
                // unbounded projection. Then the walk stops.
                if (newSegmentEndPoint == null && badHack && _isHeaderBraces && !_braceGroupSettings.EndOffset.IsZero() &&

                    !VectorUtils.GetVector(endPointToFoolBadHack, newSegmentStartPoint).IsVectorPointingToSide(vectorOfLine))
                {
                    localCounter = i;
                    if (tempNewSegmentEndPoint != null)
                    {
                        tempNewSegmentEndPoint = FixSegmentEndPointUnbound(i, tempNewSegmentEndPoint);

                        if (newSegmentStartPoint != null)
                            lastAddedIsPerpendicular =
                                AddLine(addDiagonals, lastAddedIsPerpendicular, lines,
                                    newSegmentStartPoint, tempNewSegmentEndPoint,
                                    addBridgingNoggin, vectorOfLine, offset, endLinePoint, ref perpendicularCounter);
                    }

                    localCounter--;

                    break;
                }

                // The peak is moved onto the same line as this step's end, so the next diagonal
                // starts from that line.
                newSegmentStartPointForSecondCheck = FixSegmentEndPoint(i, newSegmentStartPointForSecondCheck);


                // An end beyond the stop limit is dropped, except for non-header braces when the
                // flag is set. Those keep it and leave the trimming to the special case below.
                if (VectorUtils.GetVector(endPointToFoolBadHack, newSegmentEndPoint).IsVectorPointingToSide(vectorOfLine))
                {
                    if (!badHack || _isHeaderBraces)
                        newSegmentEndPoint = null;
                }


                localCounter = i;
                if (newSegmentEndPoint != null)
                {
                    if (newSegmentStartPoint != null)
                        lastAddedIsPerpendicular = AddLine(addDiagonals, lastAddedIsPerpendicular, lines,
                            newSegmentStartPoint, newSegmentEndPoint,
                            addBridgingNoggin, vectorOfLine, offset, endLinePoint, ref perpendicularCounter);

                    if (newSegmentStartPointForSecondCheck != null)
                    {
                        // The next start sits one end offset past the peak. It uses the previous
                        // nogging count because AddLine may already have incremented the counter.
                        segmentStartPoint = newSegmentStartPointForSecondCheck
                                             + vectorOfLine *  GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offset, offsetBetweenTwoDiagonal, perpendicularCounter - 1);

                        segmentStartPoint = FixSegmentEndPoint(i, segmentStartPoint);
                    }
                    else
                    {
                        // Decrementing before every break keeps localCounter at the index of the
                        // last segment that was actually added.
                        localCounter--;
                        break;
                    }
                }
                else
                {
                    localCounter--;
                    break;
                }
            }

            newSegmentStartPoint = segmentStartPoint;
            // The optional closing diagonal runs from the last start to the nominal end, projected
            // onto the line that the next index alternates to. It is added only if it points
            // forward along the line, and adding it disables the special case below.
            if (BraceGroupWarren.IsAddLastUnsymetricalDiagonalEnabled(_braceGroupSettings))
            {
                newSegmentEndPoint = segmentEndPoint;

                newSegmentEndPoint = FixSegmentEndPoint(++localCounter, newSegmentEndPoint);

                if (!VectorUtils.GetVector(newSegmentStartPoint, newSegmentEndPoint).IsVectorPointingToSide(vectorOfLine))
                {
                    newSegmentEndPoint = null;
                }

                if (newSegmentEndPoint != null && newSegmentStartPoint != null)
                {
                    lastAddedIsPerpendicular =
                        AddLine(addDiagonals, lastAddedIsPerpendicular, lines,
                            newSegmentStartPoint, newSegmentEndPoint, addBridgingNoggin, vectorOfLine,
                            offset, endLinePoint, ref perpendicularCounter);
                    badHack = false;
                }
            }


            //ADD UNFINISHED LAST DIAGONAL SPECIAL CASE
            if (badHack && !lastAddedIsPerpendicular)
            {
                var lastLine = lines.LastOrDefault();
                if (lastLine != null)
                {
                    newSegmentEndPoint = segmentEndPoint;

                    var distToLine2 = ProjectionUtils.GetPointProjected(_line2, endLinePoint).DistanceTo(lastLine.GetEndPoint(1));
                    var distToLine1 = ProjectionUtils.GetPointProjected(_line1, endLinePoint).DistanceTo(lastLine.GetEndPoint(1));
                    //needs to be closer to line2 point tahn to line1 point
                    if (distToLine2 < distToLine1)
                    {
                        newSegmentEndPoint = GetPerpendicularIntersectionOnLine(newSegmentEndPoint, _line2);
                        if (newSegmentEndPoint != null && GetPerpendicularIntersectionOnLine(newSegmentEndPoint, _line1) == null)
                            newSegmentEndPoint = null;
                    }
                    else
                    {
                        newSegmentEndPoint = GetPerpendicularIntersectionOnLine(newSegmentEndPoint, _line1);
                        if (newSegmentEndPoint != null && GetPerpendicularIntersectionOnLine(newSegmentEndPoint, _line2) == null)
                            newSegmentEndPoint = null;
                    }

                    var tempLine = lastLine.GetEndPoint(0).NewLineBound(newSegmentEndPoint);
                    if (tempLine != null)
                    {
                        // A replacement running parallel to the placing direction would lie along
                        // a bounding line, so it is rebuilt from the old diagonal's end instead of
                        // its start.
                        if (tempLine.Direction.IsVectorsEqualAnySide(vectorOfLine))
                        {
                            tempLine = lastLine.GetEndPoint(1).NewLineBound(newSegmentEndPoint);
                        }

                        lines.RemoveAt(lines.Count - 1);
                        lines.Add(tempLine);
                    }
                }
            }

            return lines;
        }

        /// <summary>
        /// The gap a diagonal keeps from its joint. When noggings are on and the counter passes the
        /// every-second filter, the gap is the full plate offset, because a nogging sits there.
        /// Otherwise it is half the two-diagonal join value. For example, with every-second
        /// starting from even, counter 1 gets the half value.
        /// </summary>
        private double GetEndOffsetFromPlateOrOffsetBetweenDiagonals(
            double offsetFromPlateToDiagonal, double offsetBetweenTwoDiagonal, int perpendicularCounter)
        {
            if (_braceGroupSettings.AddBridgingNogging && PassesEverySecondFilter(perpendicularCounter))
            {
                return offsetFromPlateToDiagonal;
            }

            return offsetBetweenTwoDiagonal / 2;
        }

        /// <summary>
        /// Only FixedAngle replaces the given spacing. With an angle of 0.785398 radians and a
        /// distance of 1 it gives 1. For the first step with a plate offset of 0.1, an end offset
        /// of 0.05 and StartSpacing 0.2, it gives 1.35. The default counter of −1 skips the joint
        /// offsets that later steps receive on both sides.
        /// </summary>
        public double GetSpacingForFixedAngle(double spacing, double length, double distanceBetweenLines, double frameHostSlope, double offsetFromPlateToDiagonal,
            double offsetBetweenTwoDiagonal, double effectiveDiagonalOffset, int i, int perpendicularCounter = -1)
        {
            if (_braceGroupSettings.SpacingType == BraceGroupSpacingType.FixedAngle)
            {
                spacing = Math.Tan(_braceGroupSettings.Angle) * distanceBetweenLines;
                if (i == 0)
                {
                    if (!_braceGroupSettings.MeasureFromBottomPlateAxis)
                    {
                        spacing += offsetFromPlateToDiagonal;
                        spacing +=
                            GetEndOffsetFromPlateOrOffsetBetweenDiagonals(
                                offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);
                        spacing += _braceGroupSettings.StartSpacing;
                    }
                    else
                    {
                        spacing += offsetFromPlateToDiagonal;
                        spacing +=
                            GetEndOffsetFromPlateOrOffsetBetweenDiagonals(
                                offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);
                    }
                }
                else if (perpendicularCounter != -1)
                {
                    spacing += GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter - 1);
                    spacing += GetEndOffsetFromPlateOrOffsetBetweenDiagonals(offsetFromPlateToDiagonal, offsetBetweenTwoDiagonal, perpendicularCounter);
                }
            }

            return spacing;
        }

        /// <summary>
        /// Appends the diagonal when diagonals are on, then tries a nogging one offset past the
        /// diagonal's end. The nogging position is accepted only if it lies at least one offset,
        /// and a non-zero distance, from the line end. An accepted position always advances the
        /// counter, even when the filter or the invisible setting keeps its line out of the list.
        /// </summary>
        private bool AddLine(bool addDiagonals, bool lastAddedIsPerpendicular,
            List<Line> lines, XYZ segmentStartPoint, XYZ segmentEndPoint, bool addPerpendiculars,
            XYZ placingVector, double offsetFromPlateToDiagonal, XYZ endPoint, ref int perpendicularCounter)
        {
            if (addDiagonals)
            {
                lastAddedIsPerpendicular = false;
                lines.Add(segmentStartPoint.NewLineBound(segmentEndPoint));
            }

            if (addPerpendiculars)
            {
                var perpendicularLine =
                    _line1.GetPerpendicularLine(_line2,
                        segmentEndPoint + placingVector * offsetFromPlateToDiagonal,
                        _vectorPerpendicularToPlacingDirection);
                if (perpendicularLine != null)
                {
                    var distToLastDiagonal = endPoint.GetDistance(ProjectionUtils.GetPointProjected(perpendicularLine, endPoint),
                        0.0);
                    if (distToLastDiagonal.IsMoreOrEqual(offsetFromPlateToDiagonal) && !distToLastDiagonal.IsZero())
                    {
                        if (PassesEverySecondFilter(perpendicularCounter) && !_braceGroupSettings.AddHorizontalAsInvisible)
                        {
                            lines.Add(perpendicularLine);
                        }
                        lastAddedIsPerpendicular = true;
                        perpendicularCounter++;
                    }
                }
            }

            return lastAddedIsPerpendicular;
        }

        /// <summary>
        /// When every second nogging is requested, only even or only odd counter values pass,
        /// depending on the setting. Otherwise every value passes.
        /// </summary>
        private bool PassesEverySecondFilter(int perpendicularCounter)
        {
            if (_braceGroupSettings.AddEverySecondHorizontal)
            {
                if (_braceGroupSettings.EverySecondHorizontalStartsFromEvenNumber)
                {
                    return perpendicularCounter % 2 == 0;
                }
                else
                {
                    return perpendicularCounter % 2 == 1;
                }
            }
            return true;
        }



        /// <summary>
        /// Intersects the given line with an unbounded line through the point along the cross
        /// direction. The callers treat a null result as no crossing.
        /// </summary>
        private XYZ GetPerpendicularIntersectionOnLine(XYZ segmentEndPoint, Line line)
        {
            return IntersectionUtils.GetCurvesIntersectionPoint(line,
                segmentEndPoint.NewLineUnbound(
                    _vectorPerpendicularToPlacingDirection));
        }

        /// <summary>
        /// The closing diagonal needs diagonals, the add-last option and a spacing type that allows
        /// it, all three together.
        /// </summary>
        public static bool IsAddLastUnsymetricalDiagonalEnabled(BraceGroupSettings braceGroupSettings)
        {
            return braceGroupSettings.AddDiagonalBracing
                   && braceGroupSettings.AddLastDiagonal
                   && braceGroupSettings.SpacingType.IsValidForAddLastDiagonal();
        }
    }
}
