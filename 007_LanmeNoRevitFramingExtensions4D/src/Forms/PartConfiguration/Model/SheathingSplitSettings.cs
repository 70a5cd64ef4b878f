/*
 * The special layout (split) settings of a sheathing or paneling configuration: whether its split
 * tab is in use and whether its splits are made after the frame's own splits are done.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingSplitSettings : UiGroupCaption
    {
        public bool IsSplitTabEnabled { get; set; }

        public bool SplitBySmartWallsLogicAfterFrameFinishedSplitting { get; set; }
    }
}
