/*
 * Keeps the skylight data of a frame's openings in place after a frame is read: every single
 * opening (those of joined openings too) whose info was saved without it gets an empty
 * SkylightOpeningData, as a newly framed opening has.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class SkylightOpeningDataUtils
    {
        public static void RefreshSkylightData(TotalFrame frame, FramingHost frameHost)
        {
            try
            {
                foreach (FrameOpening frameOpening in frame.FrameOpenings)
                {
                    foreach (FrameOpening single in frameOpening.GetSingleFrameOpenings())
                    {
                        if (single?.OpeningInfo != null && single.OpeningInfo.SkylightOpeningInfo == null)
                        {
                            single.OpeningInfo.SkylightOpeningInfo = new SkylightOpeningData();
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
