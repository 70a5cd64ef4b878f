/*
 * Describes one push button: its ribbon name and caption, the assembly path and class name Revit
 * runs, optional images and tooltip content, and an enabled flag that MenuCreator applies.
 */
using System.Drawing;

namespace LanmeNo.Revit.MenuBuilder
{
    using Autodesk.Revit.UI;

    public class Command : Item
    {
        public string Name;
        public string Text;

        public string AssemblyPath;
        public string ClassName;

        public Bitmap SmallImage;
        public Bitmap LargeImage;
        public string ToolTip;
        public string LongDescription;
        public Bitmap ToolTipImage;

        /// <summary>
        /// Null until MenuCreator.CreateCommand finds or adds the matching PushButton and stores it
        /// here.
        /// </summary>
        public PushButton CreatedButton;

        public bool Enabled = true;

        public Command(string name, string text, string assemblyPath, string className)
        {
            this.Name = name;
            this.Text = text;
            this.AssemblyPath = assemblyPath;
            this.ClassName = className;
        }

        public Command(string name, string text, string assemblyPath, string className, Bitmap largeImage)
        {
            this.Name = name;
            this.Text = text;
            this.AssemblyPath = assemblyPath;
            this.ClassName = className;
            this.LargeImage = largeImage;
        }
    }
}
