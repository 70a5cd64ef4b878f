/*
 * Shows the images from a resource manager in a single-select large-icon list and lets the user
 * pick one, confirmed with OK or a double-click. The main constructor sets the image size, fills
 * the image list and the list items through ResourcesUtilities.GetImages, and preselects the item
 * whose image key equals the given value. After an OK result, the caller reads the chosen picture
 * through GetImage.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Utilities;

namespace LanmeNo.Revit.Extentions.Common.Forms
{
    public partial class FormShowImages : Form, IF1Help
    {
        #region properties

        private readonly List<ListViewItem> items;
        private ResourceManager resourceManager;
        private Size size;
        private string p;

        #endregion properties

        #region constructors

        public FormShowImages()
        {
            InitializeComponent();
            if (!DesignMode)
            {
                Localization.SetControlsText(this);
                HelpRequested += OpenHelp;
            }
            items = new List<ListViewItem>();
        }

        public FormShowImages(ResourceManager resourceManager, Size size, string value, bool showText, List<string> pictureSort)
            : this()
        {
            // Set before the images are loaded, so they are stored at the requested size rather
            // than the designer's 128 by 128.
            ImageListImagesLarge.ImageSize = size;



            // GetImages receives the image list by reference and returns the items that point into
            // it by key.
            List<ListViewItem> lvis = ResourcesUtilities.GetImages(resourceManager, ref ImageListImagesLarge, showText, pictureSort);
            ListViewImages.LargeImageList = ImageListImagesLarge;
            ListViewImages.Items.AddRange(lvis.ToArray());
            foreach (ListViewItem lvi in ListViewImages.Items)
            {
                // Only the first item whose key matches is preselected; if no key matches, nothing
                // is selected.
                if (lvi.ImageKey == value)
                {
                    lvi.Selected = true;
                    break;
                }
            }
        }
        #endregion constructors

        #region methods

        /// <summary>
        /// Returns the picture by the selected item's key. With no item selected, SelectedItems[0]
        /// throws, so call it only after OK with a selection.
        /// </summary>
        public Image GetImage()
        {
            return ImageListImagesLarge.Images[ListViewImages.SelectedItems[0].ImageKey];
        }

        #endregion methods

        #region eventHendlers

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }



        public void OpenHelp(object sender, HelpEventArgs hlpevent)
        {
            LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.ShowHelp();
        }
        #endregion eventHendlers

        private void ListViewImages_DoubleClick(object sender, EventArgs e)
        {
            // Double-click reuses the OK path, so it closes the dialog with an OK result.
            buttonOK_Click(null, null);
        }

        private void FormShowImages_Load(object sender, EventArgs e)
        {
           // The form is always placed at the mouse pointer; this form has no option to turn that
           // off.
           MyGUI.SetFormLocationByMouse(this);
        }
    }
}
