/*
 * A frame's bottom profile as the profile calculator works it out, with the frame info (left,
 * right, centre, the profile's math) it was worked out in.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    public class BottomProfileModel : BottomProfileModelBase
    {
        public FrameInfo MathModel { get; set; }
    }
}
