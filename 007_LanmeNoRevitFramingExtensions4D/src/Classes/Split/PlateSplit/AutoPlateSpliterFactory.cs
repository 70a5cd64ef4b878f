/*
 * Gives the splitter that works out the automatic splits of a frame's top and bottom plates.
 * Written from its callers (AutoPlateSplitter.AutoSplitAndUpdate, AutoSplitAllFramesTopBottomPlates).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
    public class AutoPlateSpliterFactory
    {
        private readonly WallFramingManager _frameManager;

        public AutoPlateSpliterFactory(WallFramingManager frameManager)
        {
            _frameManager = frameManager;
        }

        public IAutoPlateSplitter Create()
        {
            return new AutoPlateSplitter(_frameManager);
        }
    }
}
