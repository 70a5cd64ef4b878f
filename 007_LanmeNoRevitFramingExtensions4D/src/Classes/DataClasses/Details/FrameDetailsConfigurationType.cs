/*
 * The configuration type of the frames that frame-detail configurations are made for.
 * Written from its caller (AddDetailsShow).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsConfigurationType
    {
        /// <summary>Details are laid out from the studs of a frame: the stud frame (Wood, shown as "Frame").</summary>
        public const ConfigurationType DerivedFromStudOut = ConfigurationType.Wood;
    }
}
