/*
 * Works out the length shown for one segment of a bent bar by adding bend setbacks to the curve's
 * own length. The curve list is read as alternating line, arc, line, so for a line at index i the
 * arcs sit at i-1 and i+1 and the lines beyond them at i-2 and i+2. A setback is added on a side
 * only when that side has both an arc and a following line. The final number is turned into text
 * by the caller's lengthProvider.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Utilities;

namespace LanmeNo.WorkshopDrawings.Image.CurvesTo2DProvider
{
    internal class RebarSegmentLengthCalculator
    {
        /// <summary>
        /// Ordered bar curves; the currentIndex passed to GetLength counts positions in this list.
        /// </summary>
        private readonly List<Curve> _curves;
        private readonly XYZ _normal;
        private readonly double _barDiameter;

        public RebarSegmentLengthCalculator(List<Curve> curves, XYZ normal, double barDiameter)
        {
            _curves = curves;
            _normal = normal;
            _barDiameter = barDiameter; 
        }


        /// <summary>
        /// Any exception from the setback steps is swallowed, so the result falls back to the raw
        /// length, or to the length plus the start setback if only the end step throws.
        /// </summary>
        public string GetLength(Curve curve, int currentIndex, Func<double, string> lengthProvider)
        {
            double returnLength = curve.ApproximateLength;
            try
            {
                returnLength += GetStartSetBack(currentIndex);
                returnLength += GetEndSetBack(currentIndex);
            }
            catch
            {
              
            }
           

            return lengthProvider(returnLength);
        }

        private double GetStartSetBack(int currentIndex)
        {
            var currentLine = GetCurve(currentIndex) as Line;
            var previousArc = GetPreviousArc(currentIndex);
            var previousLine = GetPreviousLine(currentIndex);
            if (currentLine != null && previousArc != null&&previousLine != null)
            {
                // Angle between this line and the line on the far side of the arc, measured in the
                // plane given by _normal.
                double angle = currentLine.Direction.GetAngleOnPlane(previousLine.Direction, _normal);
                double arcRadius = previousArc.Radius - _barDiameter / 2;
                // arcRadius + _barDiameter equals the arc radius plus half the diameter, e.g.
                // radius 0.10 and diameter 0.02 give 0.09 + 0.02 = 0.11. When IsAngle90OrMore is
                // true, that value is the setback; otherwise it is SafeTan of half the angle
                // times that value (0.11 if SafeTan gives 1).
                return angle.IsAngle90OrMore() ? arcRadius + _barDiameter : (angle / 2).SafeTan() * (arcRadius + _barDiameter);
            }
            else
            {
                // No start setback for the first segment, for an arc, or when the neighbours are
                // not an arc followed by a line.
                return 0;
            }
        }

        private double GetEndSetBack(int currentIndex)
        {
            var currentLine = GetCurve(currentIndex) as Line;
            var nextArc = GetNextArc(currentIndex);
            var nextLine = GetNextLine(currentIndex);
            if (currentLine != null && nextArc != null && nextLine != null)
            {
                double angle = currentLine.Direction.GetAngleOnPlane(nextLine.Direction, _normal);
                double arcRadius = nextArc.Radius - _barDiameter / 2;
                return angle.IsAngle90OrMore() ? arcRadius + _barDiameter : (angle / 2).SafeTan() * (arcRadius + _barDiameter);
            }
            else
            {
                return 0;
            }

        }

        private Line GetPreviousLine(int currentIndex)
        {
            return GetCurve(currentIndex - 2) as Line;
        }

        private Arc GetPreviousArc(int currentIndex)
        {
            return GetCurve(currentIndex - 1) as Arc;
        }

        private Line GetNextLine(int currentIndex)
        {
            return GetCurve(currentIndex + 2) as Line;
        }

        private Arc GetNextArc(int currentIndex)
        {
            return GetCurve(currentIndex + 1) as Arc;
        }

        /// <summary>
        /// Out-of-range indices give null instead of throwing, so at either end of the list the
        /// neighbour checks fail and the setback is 0.
        /// </summary>
        private Curve GetCurve(int index)
        {
            return index >= 0 && index < _curves.Count ? _curves[index] : null;
        }
    }
}
