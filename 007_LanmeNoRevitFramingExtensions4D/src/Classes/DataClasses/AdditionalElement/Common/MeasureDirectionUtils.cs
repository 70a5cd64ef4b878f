/*
 * Helpers for MeasureDirection that give a localized caption, test for the wall start or end, and
 * turn a value into a direction vector along the wall.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public static class MeasureDirectionUtils
    {
        public static string GetCaption(MeasureDirection enu)
        {
            // Any value not listed below gives an empty caption instead of a localized one.
            return enu switch
            {
                MeasureDirection.FromSelected => FramingLocalizationUtils.GetString("globalCaptionFromSelectedStud"),
                MeasureDirection.FromStart => FramingLocalizationUtils.GetString("globalCaptionFromWallStart"),
                MeasureDirection.FromEnd => FramingLocalizationUtils.GetString("globalCaptionFromWallEnd"),
                MeasureDirection.FromSelectedExternal => FramingLocalizationUtils.GetString(
                    "globalCaptionFromSelectedExternalStud"),
                _ => ""
            };
        }

        /// <summary>
        /// True only for FromStart and FromEnd; the two selected-stud modes give false.
        /// </summary>
        public static bool IsFromStartOrEnd(this MeasureDirection enu)
        {
            return enu == MeasureDirection.FromEnd || enu == MeasureDirection.FromStart;
        }

        /// <summary>
        /// Only FromEnd reverses the vector, so a start-to-end direction of (1,0,0) becomes
        /// (-1,0,0); FromStart, FromSelected and FromSelectedExternal keep (1,0,0).
        /// </summary>
        public static XYZ PickDirection(this MeasureDirection enu, XYZ directionFromStartToEnd)
        {
            if (enu == MeasureDirection.FromEnd)
                return directionFromStartToEnd.Negate();
            return directionFromStartToEnd;
        }
    }
}
