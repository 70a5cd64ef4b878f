/*
 * Turns an Orientation compass value into a short localized label by joining localized
 * single-direction captions in the order of the value's letters, with the enum name as fallback.
 */
using Ac.Mui;
using System;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public static class OrientationUtis
    {
        /// <summary>
        /// Each of the sixteen cases maps its letters to the North, South, East and West short
        /// captions: NNW joins the North caption twice and then the West caption, and SE gives
        /// South followed by East. Every lookup also receives the enum's own name as its second
        /// argument. That name is what the method returns for a value without a case or when any
        /// lookup throws.
        /// </summary>
        public static string GetTranslated(Orientation orientation)
        {
            // Computed before the try so that both the catch path and the default case can still
            // return it.
            string en = orientation.ToString();
            try
            {
                switch (orientation)
                {
                    case Orientation.N:
                        // Single-letter points return one caption on its own.
                        return Localization.GetString("globalCaptionNorthShort", en);
                    case Orientation.NW:
                        return Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.NNW:
                        return Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.WNW:
                        return Localization.GetString("globalCaptionWestShort", en) + Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.W:
                        return Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.WSW:
                        return Localization.GetString("globalCaptionWestShort", en) + Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.SW:
                        return Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.SSW:
                        return Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionWestShort", en);
                    case Orientation.S:
                        return Localization.GetString("globalCaptionSouthShort", en);
                    case Orientation.SSE:
                        return Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionEastShort", en);
                    case Orientation.SE:
                        return Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionEastShort", en);
                    case Orientation.ESE:
                        return Localization.GetString("globalCaptionEastShort", en) + Localization.GetString("globalCaptionSouthShort", en) + Localization.GetString("globalCaptionEastShort", en);
                    case Orientation.E:
                        return Localization.GetString("globalCaptionEastShort", en);
                    case Orientation.ENE:
                        return Localization.GetString("globalCaptionEastShort", en) + Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionEastShort", en);
                    case Orientation.NE:
                        return Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionEastShort", en);
                    case Orientation.NNE:
                        return Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionNorthShort", en) + Localization.GetString("globalCaptionEastShort", en);
                    // Values outside the sixteen listed points, such as a cast integer, fall
                    // through to return the enum name; for an undefined value, ToString gives its
                    // number as text.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
            }

            return en;
        }
    }
}
