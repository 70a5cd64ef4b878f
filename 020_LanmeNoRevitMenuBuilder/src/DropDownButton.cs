/*
 * Describes a pulldown button and the ordered commands and separators it holds; MenuCreator builds
 * it into a PulldownButton and stores that in CreatedButton.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LanmeNo.Revit.MenuBuilder
{
    using Autodesk.Revit.UI;

    public class DropDownButton
    {
        public string Name;
        public string Text;

        public Bitmap SmallImage;
        public Bitmap LargeImage;

        public string ToolTip;
        public string LongDescription;
        public Bitmap ToolTipImage;

        public PulldownButton CreatedButton;
        /// <summary>
        /// Processed in list order; entries that are neither Command nor Separator are skipped by
        /// MenuCreator.
        /// </summary>
        public List<Item> Items = new List<Item>();

        public bool Enabled = true;

        public DropDownButton(string name, string text)
        {
            this.Name = name;
            this.Text = text;
        }

        public DropDownButton(string name, string text, Bitmap largeImage)
        {
            this.Name = name;
            this.Text = text;
            this.LargeImage = largeImage;
        }
    }
}
