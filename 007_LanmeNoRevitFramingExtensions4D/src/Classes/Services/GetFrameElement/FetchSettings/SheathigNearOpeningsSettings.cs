/*
 * Which of an opening's vertical elements sheathing near the opening is joined to: the one most
 * inside the opening, those after it, and a T-rotated one; BottomToTopDirection is the frame's.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings
{
    public class SheathigNearOpeningsSettings
    {
        public XYZ BottomToTopDirection { get; set; }

        public bool IncludeElementMostInsideToOpening { get; set; }

        public bool IncludeElementsAfterMostInsideToOpening { get; set; }

        public bool IncludeTRotatedElement { get; set; }
    }
}
