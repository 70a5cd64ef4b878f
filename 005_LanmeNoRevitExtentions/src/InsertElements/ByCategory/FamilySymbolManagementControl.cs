using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.InsertElements.ByCategory
{
    /// <summary>
    /// The panel beside the family types of the insert browser: the preview of the type picked in
    /// its grid (pictureBoxPicture, which the browser fills).
    /// </summary>
    public class FamilySymbolManagementControl : UserControl
    {
        public PictureBox pictureBoxPicture;

        public FamilySymbolManagementControl()
        {
            pictureBoxPicture = new PictureBox { Name = "pictureBoxPicture", Dock = DockStyle.Top, Height = 88, SizeMode = PictureBoxSizeMode.Zoom };
            Controls.Add(pictureBoxPicture);
        }

        /// <summary>Starts without a preview; the browser shows one once a type is picked.</summary>
        public void Init(UIApplication uiApp, ElementBrowser4Symbols browser)
        {
            pictureBoxPicture.Image = null;
        }
    }
}
