/*
 * Lengthens or shortens a stud line that has been moved sideways by yTranslation, so its ends
 * still meet a sloped frame host or an attached roof. ReCalculate applies the frame host slope to
 * the bottom and top ends when those segments are not rotated by slope. It then always passes the
 * line to RecalculateIfAttachesTopBottomToRoof, which applies each joined segment's own roof
 * slope, so both adjustments can add up on one end. The change at each end is the translation
 * length times the tangent of the slope. Its sign depends on which side of the frame normal the
 * translation points to.
 */
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class RotateBySlopeAndPushToSideReCalculator
    {
        private readonly WallFramingManager _frameManager;

        /// <summary>
        /// RotateBySlopeOrPushToSide
        /// </summary>
        public RotateBySlopeAndPushToSideReCalculator(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }
        /// <summary>
        /// Модификации линии шпильки для профилей с внутренним вырезом
        /// </summary>
        /// <param name="line">Линия</param>
        /// <param name="yTranslation">Трансляция по Y</param>
        /// <param name="joinsToTopSegment"></param>
        /// <param name="joinsToBottomSegment"></param>
        /// <returns></returns>
        public Line ReCalculate(Line line, XYZ yTranslation, ProfileSegment joinsToTopSegment,
            ProfileSegment joinsToBottomSegment)
        {
            // A zero translation returns the line unchanged, and the roof step is skipped as
            // well.
            if (!yTranslation.IsZeroLength())
            {
                var isBottomRotateBySlope = _frameManager.Frame.IsBottomRotateBySlope(joinsToBottomSegment);
                var isTopRotateBySlope = _frameManager.Frame.IsTopRotateBySlope(joinsToTopSegment);
                var fv = _frameManager.FrameHost.Fv;
                if (!isBottomRotateBySlope && joinsToBottomSegment != null
                    && !DoubleUtilities.IsZero(_frameManager.Frame.CommonWallFrameInfo.FrameHostSlope))
                {
                    var vectorForSNormDirrection = yTranslation.IsVectorPointingToSide(fv.Normal, 0);
                    // Worked example: a translation of length 0.2 with a slope whose tangent
                    // is 0.5 gives 0.1, applied at the start end. LengthenLine receives -0.1
                    // when the translation points to the normal's side, and +0.1 otherwise.
                    var bottomLength = yTranslation.GetLength() * DoubleUtilities.SafeTan(_frameManager.Frame.CommonWallFrameInfo.FrameHostSlope);
                    if (vectorForSNormDirrection)
                    {
                        line = line.LengthenLine(-bottomLength, 0);
                    }
                    else
                    {
                        line = line.LengthenLine(bottomLength, 0);
                    }
                }
                if (!isTopRotateBySlope && joinsToTopSegment != null && !DoubleUtilities.IsZero(_frameManager.Frame.CommonWallFrameInfo.FrameHostSlope))
                {
                    var vectorForSNormDirrection = yTranslation.IsVectorPointingToSide(fv.Normal, 0);
                    var topLength = yTranslation.GetLength() * DoubleUtilities.SafeTan(_frameManager.Frame.CommonWallFrameInfo.FrameHostSlope);
                    // The sign rule is the reverse of the bottom one: pointing to the normal's
                    // side sends +topLength to the end, and the other side sends -topLength.
                    if (!vectorForSNormDirrection)
                    {
                        line = line.LengthenLine(0, -topLength);
                    }
                    else
                    {
                        line = line.LengthenLine(0, topLength);
                    }
                }
                line = RecalculateIfAttachesTopBottomToRoof(line,
                    fv, yTranslation, joinsToTopSegment, joinsToBottomSegment);
            }
            return line;
        }

        public static Line RecalculateIfAttachesTopBottomToRoof(Line line,
            FrameVectors fv, XYZ yTranslation, ProfileSegment joinsToTopSegment,
            ProfileSegment joinsToBottomSegment)
        {
            // This runs whatever the rotate-by-slope settings are, needing only a joined segment
            // with a non-zero RoofSlope. The signs here are the opposite of the frame host rule
            // for the same end.
            if (joinsToTopSegment != null && !DoubleUtilities.IsZero(joinsToTopSegment.RoofSlope))
            {
                var vectorForSNormDirrection = yTranslation.IsVectorPointingToSide(fv.Normal, 0);
                var topLength = yTranslation.GetLength() * DoubleUtilities.SafeTan(joinsToTopSegment.RoofSlope);
                if (vectorForSNormDirrection)
                {
                    line = line.LengthenLine(0, -topLength);
                }
                else
                {
                    line = line.LengthenLine(0, topLength);
                }
            }
            if (joinsToBottomSegment != null && !DoubleUtilities.IsZero(joinsToBottomSegment.RoofSlope))
            {
                var VectorForSNormDirrection = yTranslation.IsVectorPointingToSide(fv.Normal, 0);
                var bottomLength = yTranslation.GetLength() * DoubleUtilities.SafeTan(joinsToBottomSegment.RoofSlope);
                if (!VectorForSNormDirrection)
                {
                    line = line.LengthenLine(-bottomLength, 0);
                }
                else
                {
                    line = line.LengthenLine(bottomLength, 0);
                }
            }
            return line;
        }
    }
}
