/*
 * Builds or updates Revit ribbon controls from Panel, DropDownButton, Command and Separator
 * descriptions. The Create overloads choose a tab, find or create the panel by name, then find or
 * add each pulldown and its push buttons by name, so a repeated run updates existing controls
 * rather than adding duplicates. Each Revit control is written back into the description's
 * CreatedPanel or CreatedButton field, and later steps rely on that: CreateDropDownButton reads
 * panel.CreatedPanel and CreateCommand reads button.CreatedButton.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.MenuBuilder
{
    public class MenuCreator
    {
        /// <summary>
        /// Without a tab name the panel goes to Revit's default tab; CreatePanel runs first because
        /// each pulldown is added to panel.CreatedPanel.
        /// </summary>
        public static void Create(UIControlledApplication application, Panel panel)
        {
            CreatePanel(application, panel);
            foreach (var item in panel.Items)
            {
                CreateDropDownButton(panel, item);
            }
        }

	    /// <summary>
	    /// Precedence: non-empty componentTabName, then non-empty packageTabName, else null for the
	    /// default tab. Example: ("", "Tools") builds on the Tools tab.
	    /// </summary>
	    public static void Create(UIControlledApplication application, Panel panel, string packageTabName, string componentTabName)
	    {
            if (componentTabName != null && componentTabName != string.Empty)
            {
                Create(application, panel, componentTabName);
                return;
            }
            if (packageTabName != null && packageTabName != string.Empty)
            {
                Create(application, panel, packageTabName);
                return;
            }
            Create(application, panel, null);
		}

        public static void Create(UIControlledApplication application, Panel panel, string tabName)
        {
            if (tabName != null)
            {
                // An Autodesk ArgumentException, such as for a tab name that already exists, is
                // ignored and building continues on that tab; any other exception falls back to
                // the default tab and returns.
                try
                {
                    application.CreateRibbonTab(tabName);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException exception)
                {
                    HandleExeption(exception);
                }
                catch (Exception ex)
                {
                    Create(application, panel);
                    HandleExeption(ex);
                    return;
                }
                CreatePanel(application, panel, tabName);
                foreach (var item in panel.Items)
                {
                    CreateDropDownButton(panel, item);
                }
            }
            else
                Create(application, panel);
        }

        /// <summary>
        /// Reuses a panel with the same Name on the tab or creates one; Title is reassigned either
        /// way and the result is stored in panel.CreatedPanel.
        /// </summary>
        private static void CreatePanel(UIControlledApplication application, Panel panel, string tabName)
        {
            RibbonPanel ribbonPanel = null;
            // try find or create a panel
            ribbonPanel = application.GetRibbonPanels(tabName).Where(p => p != null && p.Name == panel.Name)
                                                             .Select(p => p)
                                                             .FirstOrDefault();
            if (ribbonPanel == null)
            {
                ribbonPanel = application.CreateRibbonPanel(tabName, panel.Name);
            }
            ribbonPanel.Name = panel.Name;
            ribbonPanel.Title = panel.Title;
            panel.CreatedPanel = ribbonPanel;
        }

        /// <summary>
        /// Same find-or-create as above, but against the default tab.
        /// </summary>
        private static void CreatePanel(UIControlledApplication application, Panel panel)
        {
            RibbonPanel ribbonPanel = null;
            // try find or create a panel
            ribbonPanel = application.GetRibbonPanels().Where(p => p != null && p.Name == panel.Name)
                                                       .Select(p => p)
                                                       .FirstOrDefault();
            if (ribbonPanel == null)
            {
                ribbonPanel = application.CreateRibbonPanel(panel.Name);
            }
            ribbonPanel.Name = panel.Name;
            ribbonPanel.Title = panel.Title;
            panel.CreatedPanel = ribbonPanel;
        }

        /// <summary>
        /// Reuses a same-named PulldownButton on the panel or adds one, then overwrites its text,
        /// enabled state, images and tooltip on every call. The small image is SmallImage or
        /// LargeImage resized to 16x16; the large one is LargeImage or SmallImage resized to 32x32.
        /// </summary>
        private static void CreateDropDownButton(Panel panel, DropDownButton button)
        {
            // try find existing button with the same name
            PulldownButton buttonItem = null;
            var result = panel.CreatedPanel.GetItems().Where(b => b is PulldownButton && b.Name == button.Name)
                             .Select(b => b as PulldownButton);
            if (result.Count() > 0)
            {
                buttonItem = result.First();
            }

            if (buttonItem == null)
            {
                PulldownButtonData data = new PulldownButtonData(button.Name, button.Text);
                buttonItem = panel.CreatedPanel.AddItem(data) as PulldownButton;
            }

            buttonItem.ItemText = button.Text;

            buttonItem.Enabled = button.Enabled;
            buttonItem.Image = BitmapToImageSource(GetFirstImageOrResizeOther(button.SmallImage, button.LargeImage, 16, 16));
            buttonItem.LargeImage = BitmapToImageSource(GetFirstImageOrResizeOther(button.LargeImage, button.SmallImage, 32, 32));

            buttonItem.ToolTip = button.ToolTip;
            buttonItem.LongDescription = button.LongDescription;
            buttonItem.ToolTipImage = BitmapToImageSource(button.ToolTipImage);

            // store current pulldown as last created
            button.CreatedButton = buttonItem;

            // CreatedButton is set before this loop because CreateSeparator and CreateCommand add
            // to it.
            foreach (var item in button.Items)
            {
                if (item is Separator)
                {
                    CreateSeparator(button, item as Separator);
                }
                if (item is Command)
                {
                    CreateCommand(button, item as Command);
                }
            }
        }

        /// <summary>
        /// No lookup is made here, so each call appends a new separator.
        /// </summary>
        private static void CreateSeparator(DropDownButton button, Separator separator)
        {
            button.CreatedButton.AddSeparator();
        }

        /// <summary>
        /// Finds a same-named PushButton in the pulldown or adds one; AssemblyName, ClassName,
        /// images and tooltip are then reassigned so an existing button takes on changed values.
        /// </summary>
        private static void CreateCommand(DropDownButton button, Command command)
        {
            // try find existing button with the same name
            PushButton pushButton = null;
            pushButton = button.CreatedButton.GetItems().Where(b => b != null && b.Name == command.Name)
                            .Select(b => b).FirstOrDefault();

            if (pushButton == null)
            {
                PushButtonData data = new PushButtonData(command.Name, command.Text,
                    command.AssemblyPath, command.ClassName);
                pushButton = button.CreatedButton.AddPushButton(data);
            }

            pushButton.ItemText = command.Text;

            pushButton.AssemblyName = command.AssemblyPath;
            pushButton.ClassName = command.ClassName;

            pushButton.Enabled = command.Enabled;
            pushButton.Image = BitmapToImageSource(GetFirstImageOrResizeOther(command.SmallImage, command.LargeImage, 16, 16));
            pushButton.LargeImage = BitmapToImageSource(GetFirstImageOrResizeOther(command.LargeImage, command.SmallImage, 32, 32));

            pushButton.ToolTip = command.ToolTip;
            pushButton.LongDescription = command.LongDescription;
            pushButton.ToolTipImage = BitmapToImageSource(command.ToolTipImage);

            // store current pushbutton as last created
            command.CreatedButton = pushButton;
        }

        /// <summary>
        /// Casts to Bitmap and leaves the conversion to ImageUtils.
        /// </summary>
        private static ImageSource BitmapToImageSource(Image image)
        {
            return LanmeNo.Utilities.ImageUtils.BitmapToImageSource((System.Drawing.Bitmap)image);
        }

        /// <summary>
        /// Draws the source stretched into a new width x height bitmap with bicubic interpolation;
        /// aspect ratio is not kept, so a 64x32 source becomes a distorted 32x32.
        /// </summary>
        private static Bitmap ResizeImage(Bitmap image, int width, int height)
        {
            var newImage = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(newImage);
            graphics.InterpolationMode = InterpolationMode.Bicubic;
            // draw overlaid-nested image inside:
            graphics.DrawImage(image, 0, 0, width, height);
            graphics.Dispose();
            return newImage;
        }

        /// <summary>
        /// Prefers firstImage as is, else a resized copy of otherImage, else null. Example:
        /// SmallImage null and LargeImage 48x48 give a new 16x16 bitmap for the small slot.
        /// </summary>
        private static Bitmap GetFirstImageOrResizeOther(Bitmap firstImage, Bitmap otherImage, int width, int height)
        {
            if (firstImage != null)
            {
                return firstImage;
            }

            else if (otherImage != null)
            {
                return ResizeImage(otherImage, width, height);
            }

            return null;
        }

        /// <summary>
        /// Has an empty body, so exceptions passed in are discarded.
        /// </summary>
        private static void HandleExeption(Exception ex)
        {}
    }
}
