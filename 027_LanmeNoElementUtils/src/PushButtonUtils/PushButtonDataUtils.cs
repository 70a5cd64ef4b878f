/*
 * Builds ribbon push button settings from a Command, copying its name, text, assembly, class,
 * tooltip and images, and can attach a web help link. A second helper replaces only the button's
 * two images, converting them from bitmaps.
 */
using LanmeNo.Revit.MenuBuilder;
using Autodesk.Revit.UI;
using LanmeNo.Utilities;

namespace LanmeNo.ElementUtils.PushButtonUtils
{
	public class PushButtonDataUtils
	{
		public static PushButtonData GetDataFromCreatedMenuItem(Command command, string helpUrl)
		{
			var result = new PushButtonData(command.Name, command.Text, command.AssemblyPath, command.ClassName);
			// A null tooltip becomes an empty string.
			result.ToolTip = command.ToolTip ?? "";
			// When the command already has a created button, its images and long description are
			// reused as they are. Otherwise they are converted from the command's bitmaps, and
			// both Image and LargeImage are taken from the large bitmap.
			if (command.CreatedButton != null)
			{
				result.Image = command.CreatedButton.Image;
				result.LargeImage = command.CreatedButton.LargeImage;
				result.ToolTipImage = command.CreatedButton.ToolTipImage;
				result.LongDescription = command.CreatedButton.LongDescription;
			}
			else
			{
				result.Image = command.LargeImage.BitmapToImageSource();
				result.LargeImage = command.LargeImage.BitmapToImageSource();
				result.ToolTipImage = command.ToolTipImage.BitmapToImageSource();
				result.LongDescription = command.LongDescription;
			}
			// A null or empty help address adds no contextual help.
			if (!string.IsNullOrEmpty(helpUrl))
			{
				result.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, helpUrl));
			}
			return result;
		}

		public static void SetBitmapForPusButtonData(PushButtonData mainButton, System.Drawing.Bitmap image, System.Drawing.Bitmap imageLarge)
		{
			mainButton.Image = image.BitmapToImageSource();
			mainButton.LargeImage = imageLarge.BitmapToImageSource();
		}
	}
}
