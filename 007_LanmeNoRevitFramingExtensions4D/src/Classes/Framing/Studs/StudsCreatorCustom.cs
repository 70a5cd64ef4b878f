/*
 * The stud creator of a frame: the custom stud updater over the stud block that
 * ElementBlockUtils.GetStudBlock returns for the frame, as StudUpdaterFactory builds it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public class StudsCreatorCustom : StudsUpdaterCustom, IStudsCreator
    {
        public StudsCreatorCustom(WallFramingManager frameManager, FrameBoxes frameBoxes)
            : base(frameManager, frameBoxes, ElementBlockUtils.GetStudBlock(frameManager.Frame))
        {
        }
    }
}
