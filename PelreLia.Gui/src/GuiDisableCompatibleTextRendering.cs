/*
 * Switches a WinForms form to GDI+ text rendering off (GDI, TextRenderer), control by control, so
 * that font sizes come out as set rather than as the compatible GDI+ rendering draws them.
 */
using System.Windows.Forms;

namespace PelreLia.Gui
{
    public static class GuiDisableCompatibleTextRendering
    {
        /// <summary>Sets UseCompatibleTextRendering false on every control of the tree that has it.</summary>
        public static void Run(Control control)
        {
            switch (control)
            {
                case ButtonBase button: button.UseCompatibleTextRendering = false; break;
                case Label label: label.UseCompatibleTextRendering = false; break;
                case GroupBox groupBox: groupBox.UseCompatibleTextRendering = false; break;
            }
            foreach (Control child in control.Controls)
                Run(child);
        }
    }
}
