/*
 * Flags choose whether horizontal and vertical dimensions are created for openings and for cuts.
 * Each flag class has a method that turns both of its flags back on and reports whether either was
 * off. The cuts wrapper applies that method to its Standard and NonStandard groups and combines
 * the two results.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    public class SmartAssembliesAdditionalOpeningSettings
    {
        public bool CreateHorizontalOpeningDimensions { get; set; } = true;
        public bool CreateVerticalOpeningDimensions { get; set; } = true;

        /// <summary>
        /// Example: horizontal false and vertical true sets horizontal to true and returns true.
        /// With both already true, nothing changes and the method returns false.
        /// </summary>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            var changed = false;
            if (!CreateHorizontalOpeningDimensions)
            {
                changed = true;
                CreateHorizontalOpeningDimensions = true;
            }

            if (!CreateVerticalOpeningDimensions)
            {
                changed = true;
                CreateVerticalOpeningDimensions = true;
            }

            return changed;
        }
    }


    public class StandardAndNonStandardCutsAdditionalSettings
    {
        public CutsAdditionalSettings Standard { get; set; } = new CutsAdditionalSettings();

        public CutsAdditionalSettings NonStandard { get; set; } = new CutsAdditionalSettings();


        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            // The non-short-circuit | makes both groups reset even when Standard already reports a
            // change. With || the NonStandard flags would stay off whenever Standard returned
            // true.
            return Standard.PositioningRuleChangedToTopLeftBottomRight() |
                   NonStandard.PositioningRuleChangedToTopLeftBottomRight();
        }
    }

    public class CutsAdditionalSettings
    {
        public bool CreateHorizontalDimensions { get; set; } = true;
        public bool CreateVerticalDimensions { get; set; } = true;

        /// <summary>
        /// Works the same way as the opening version. It returns true only if at least one of the
        /// two flags was false before the call.
        /// </summary>
        public bool PositioningRuleChangedToTopLeftBottomRight()
        {
            var changed = false;
            if (!CreateHorizontalDimensions)
            {
                changed = true;
                CreateHorizontalDimensions = true;
            }

            if (!CreateVerticalDimensions)
            {
                changed = true;
                CreateVerticalDimensions = true;
            }

            return changed;
        }
    }
}
