/*
 * Builds a fixed sample menu directly with the Revit API, without the description classes: one
 * panel holding a pulldown that holds one push button, using placeholder strings and images from
 * the project resources.
 */
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LanmeNo.Revit.MenuBuilder.Properties;
using Autodesk.Revit.UI;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.MenuBuilder
{
    // HINT: rename panel names during development
    // http://stackoverflow.com/questions/31245112/revit-create-ribbon-panel-in-case-of-its-existence-returns-existent-panel

    public class TestMenu
    {
        /// <summary>
        /// Unlike MenuCreator, no existing panel is searched for before creating one.
        /// </summary>
        public static void Create(UIControlledApplication application)
        {
            // Panel
            RibbonPanel ribbonPanel = application.CreateRibbonPanel("RibbonPanel.Name");
            // Title is set after creation, separate from the name used to create and find the
            // panel.
            ribbonPanel.Title = "RibbonPanel.Title";

            // PulldownButtonData
            var pulldownButtonData = new PulldownButtonData("PulldownButtonData.Name", "PulldownButtonData.Text");
            // Only the small Image is assigned on the pulldown data; no LargeImage is set.
            pulldownButtonData.Image = (ImageUtils.BitmapToImageSource(Resources.PulldownButtonData_Image));
            pulldownButtonData.LongDescription = "PulldownButtonData.LongDescription";
            pulldownButtonData.ToolTip = "PulldownButtonData.ToolTip";
            pulldownButtonData.ToolTipImage = ImageUtils.BitmapToImageSource(Resources.PulldownButtonData_ToolTipImage);
            // AddItem returns a RibbonItem; the as-cast yields the PulldownButton that the push
            // button is added to below.
            var pulldownButton = ribbonPanel.AddItem(pulldownButtonData) as PulldownButton;

            // PushButtonData
            var pushButtonData1 = new PushButtonData("PushButtonData.Name", "PushButtonData.Text", "PushButtonData.AssemblyName", "PushButtonData.ClassName");
            pushButtonData1.Image = (ImageUtils.BitmapToImageSource(Resources.PushButtonData_Image));
            pushButtonData1.LongDescription = "PushButtonData.LongDescription";
            pushButtonData1.ToolTip = "pushButtonData.ToolTip";
            pushButtonData1.ToolTipImage = ImageUtils.BitmapToImageSource(Resources.PushButtonData_ToolTipImage);
            pulldownButton.AddPushButton(pushButtonData1);
        }
    }
}
