/*
 * Whether an opening's framing has been extended to the frame's end on its left or right side.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class OpeningExtensionInfo
    {
        public bool IsExtendedLeft { get; set; }
        public bool IsExtendedRight { get; set; }
    }
}
