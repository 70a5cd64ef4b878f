/*
 * Sets up the Custom Joins tab of the part configuration window. The constructor assigns its tag,
 * captions and image folder and base name, and only then calls SetDefaultImages.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmTabProvider : MouseMoveChangeImageTabBase
    {
        public CustomJoinVmTabProvider()
        {
            TAG = "CustomJoinTab";
            DisplayName = "Custom Joins";
            GroupBoxDisplayName = "Custom Joins";
            BaseImagePath = @"..\Resources\Images\Tabs\CNC\";
            BaseImageName = "CNC_Nailing_Tab1";
            SetDefaultImages();
        }
    }
}
