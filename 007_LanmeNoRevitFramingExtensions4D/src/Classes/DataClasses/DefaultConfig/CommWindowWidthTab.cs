/*
 * A settings tab type with no data of its own beyond the base class; the second constructor sets
 * its tag and visibility, visible by default.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class CommWindowWidthTab : DefaultOpeningFrameInfoBase
    {
        public CommWindowWidthTab () : base ()
        { }

        public CommWindowWidthTab (string tag, bool isVisible = true) : base()
        {
            TAG = tag;
            IsVisible = isVisible;
        }
        
    }
}
