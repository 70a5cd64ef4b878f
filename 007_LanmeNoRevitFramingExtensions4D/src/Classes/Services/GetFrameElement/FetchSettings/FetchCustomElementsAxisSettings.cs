/*
 * Holds one option for vertical nogging fetches, false unless set: whether to take the block
 * center axis; FetchVerticalLinesAndBeamsSettings carries it as CustomBlockSettings.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    public class FetchCustomElementsAxisSettings
    {
        public bool VerticalNoggingGetBlockCenterAxis { get; set; } = false;
    }
}
