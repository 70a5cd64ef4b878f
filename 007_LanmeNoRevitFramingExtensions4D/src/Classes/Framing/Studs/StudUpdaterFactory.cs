/*
 * Builds the only IStudsUpdater shown, StudsUpdaterCustom, pairing the manager and boxes with the
 * stud block that ElementBlockUtils.GetStudBlock returns for the frame.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public static class StudUpdaterFactory
    {
        public static IStudsUpdater Create(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            return new StudsUpdaterCustom(frameManager, frameBoxes, ElementBlockUtils.GetStudBlock(frameManager.Frame));
        }
    }
}
