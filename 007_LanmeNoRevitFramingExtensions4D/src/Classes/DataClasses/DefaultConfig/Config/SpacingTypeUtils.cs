/*
 * Which end of the frame a stud spacing type measures from: the start (first stud, or the first
 * selected one) or the end (last stud). Written from FrameAllignUtils.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public static partial class SpacingTypeUtils
    {
        public static bool IsFromStart(this SpacingType spacingType) => spacingType == SpacingType.Start || spacingType == SpacingType.FromSelected;

        public static bool IsFromEnd(this SpacingType spacingType) => spacingType == SpacingType.End;
    }
}
