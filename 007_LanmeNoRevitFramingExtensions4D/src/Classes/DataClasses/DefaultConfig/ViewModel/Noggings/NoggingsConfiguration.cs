/*
 * Holds the ordered list of nogging settings built from a DefaultFrameInfo's defaults. The flag
 * constructor chooses which defaults to copy and wraps each one in a NoggingSettings, whose
 * constructor also migrates it into a new-format block.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public class NoggingsConfiguration
    {


        /// <summary>
        /// Leaves Noggings null, so callers must assign the list before reading it.
        /// </summary>
        public NoggingsConfiguration()
        {
        }

        /// <summary>
        /// The flags are checked in order: vertical, then vertical free, then cut opening. If
        /// isVertical and isCutOpening are both true, only the vertical entry is built. With no
        /// flag set, eight horizontal entries come from DefaultNoggingInfo through
        /// DefaultNoggingInfo8.
        /// </summary>
        public NoggingsConfiguration(DefaultFrameInfo defaultFrameInfo, bool isVertical = false, bool isCutOpening = false, bool isVerticalFree = false)
        {
            if (isVertical)
            {
                // The (TotalFrame)null cast selects the NoggingInfo/TotalFrame constructor, which
                // migrates the settings into a block, instead of the NoggingBlock overload.
                Noggings = new List<NoggingSettings>
                {
                    new NoggingSettings(defaultFrameInfo.DefaultVerticalNoggingInfo, (TotalFrame)null),
                };
            }
            else if (isVerticalFree)
            {
                Noggings = new List<NoggingSettings>
                {
                    new NoggingSettings(defaultFrameInfo.DefaultVerticalFreeNoggingInfo, (TotalFrame)null),
                };
            }
            else if (isCutOpening)
            {
                Noggings = new List<NoggingSettings>
                {
                    new NoggingSettings(defaultFrameInfo.DefaultCutOpeningsInfo, (TotalFrame)null),
                };
            }
            else
            {
                Noggings = new List<NoggingSettings>
                {
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo2, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo3, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo4, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo5, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo6, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo7, (TotalFrame)null),
                    new NoggingSettings(defaultFrameInfo.DefaultNoggingInfo8, (TotalFrame)null)
                };
            }
        }

        public List<NoggingSettings> Noggings { get; set; }
    }
}
