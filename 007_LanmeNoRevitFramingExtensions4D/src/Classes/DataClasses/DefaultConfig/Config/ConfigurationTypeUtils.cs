/*
 * Questions about the kind of a framing configuration (ConfigurationType): sidings, the main
 * (structural) frame and what follows from them.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static class ConfigurationTypeUtils
    {
        /// <summary>A horizontal or vertical siding.</summary>
        public static bool IsSidingConfiguration(this ConfigurationType ct) => IsHorizontalSidingConfiguration(ct) || IsVerticalSiding(ct);

        public static bool IsHorizontalSidingConfiguration(ConfigurationType ct) => ct == ConfigurationType.Siding;

        public static bool IsVerticalSiding(ConfigurationType ct) => ct == ConfigurationType.VerticalSiding;

        /// <summary>The frame that carries the host (wood or steel frame, or a log wall), not a nailer, siding, batten or secondary frame.</summary>
        public static bool IsMainFrame(ConfigurationType ct) =>
            ct == ConfigurationType.Wood || ct == ConfigurationType.Steel || ct == ConfigurationType.WoodLog;

        /// <summary>Whether the noggings of that role are the boards of a siding (horizontal or vertical noggings of a siding configuration).</summary>
        public static bool IsSidingNoggings(ConfigurationType ct, StudType studType) =>
            IsSidingConfiguration(ct) &&
            (StudTypeUtilities.IsHorizontalNogging(studType) || studType == StudType.VerticalNoggingStud || studType == StudType.VerticalFreeNoggingStud);

        /// <summary>Headers and sills of openings are extended (past the opening) in the main frames only.</summary>
        public static bool IsOpeningSillHeaderExtensionsAllowed(ConfigurationType ct) => IsMainFrame(ct);
    }
}
