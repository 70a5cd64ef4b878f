/*
 * Converts frame sides to and from their string codes, and checks opening sides. GetSide maps
 * short codes to sides, GetOppositeFrameSide swaps left and right, and IsOpeningSideAllowed uses
 * IsValidOpeningSide so that a LeftAndRight requirement accepts any valid opening side.
 */
using System;
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Frame
{
    /// <summary>
    /// Utilities to manage <see cref=" LanmeNo.Revit.FramingExtensions4D.Frame.FrameSide"/>
    /// </summary>
    public static class FrameSideUtilities
    {/// <summary>
     /// Returns a <see cref="FrameSide"/> rapresenting the opposite frame side considering the given frame side
     /// </summary>
        public static FrameSide GetOppositeFrameSide(this FrameSide frameSide)
        {
            // Only Left and Right have an opposite; every other side, including Center and
            // LeftAndRight, falls through to Undefined.
            switch (frameSide)
            {
                case FrameSide.Left: return FrameSide.Right;
                case FrameSide.Right: return FrameSide.Left;
            }

            return FrameSide.Undefined;
        }
        /// <summary>
        /// Returnes the <see cref="FrameSide"/> cosidering a string code
        /// </summary>
        public static FrameSide GetSide(string sideCode)
        {
            // Upper-casing makes the match case-insensitive, so "ea" also maps to
            // ExternalAutomatic; a null code throws here.
            sideCode = sideCode.ToUpper();
            switch (sideCode)
            {
                case "R": return FrameSide.Right;
                case "L": return FrameSide.Left;
                case "C": return FrameSide.Center;
                case "S": return FrameSide.Sided;
                case "A": return FrameSide.Automatic;
                case "EA": return FrameSide.ExternalAutomatic;
                case "D": return FrameSide.Distance;
                case "AHEC": return FrameSide.AutomaticSideAndExternalHorizontalCenter;
            }
            // A code that is not in the table, such as "X", yields Undefined rather than an error.
            return FrameSide.Undefined;
        }
        internal static bool IsValidOpeningSide(FrameSide enu)
        {
            return enu == FrameSide.Left || enu == FrameSide.Right || enu == FrameSide.LeftAndRight;
        }
        internal static string GetOpeningSideCaption(FrameSide enu)
        {
            // Any side other than the three valid opening sides gets a fixed placeholder caption
            // instead of a localized one.
            if (enu == FrameSide.Left)
                return FramingLocalizationUtils.GetString("globalCaptionHoleOffsetLeft", "");
            if (enu == FrameSide.Right)
                return FramingLocalizationUtils.GetString("globalCaptionHoleOffsetRight", "");
            if (enu == FrameSide.LeftAndRight)
                return FramingLocalizationUtils.GetString("globalCaptionHoleOffsetLeftAndRight", "");
            else return "--No Translation--";
        }

        /// <summary>
        ///  Verifie si un sens d'ouverture required est respecté pour une frame data donnée
        /// </summary>
        public static bool IsOpeningSideAllowed(this FrameSide requiredOpeningSide, FrameSide openingSide)
        {
            // The check works in one direction only: a required LeftAndRight with opening Left
            // returns true, but a required Left with opening LeftAndRight returns false.
            return (requiredOpeningSide == openingSide || (requiredOpeningSide == FrameSide.LeftAndRight && IsValidOpeningSide(openingSide)));
        }
    }
}
