/*
 * Gives a form's labels and buttons the GDI text rendering (TextRenderer), the same on every one of
 * its controls, nested ones included.
 */
using System.Windows.Forms;

namespace Ac.Gui.Forms.Utils
{
    public static class TextRendering
    {
        public static void Set(Control control)
        {
            if (control == null)
                return;
            switch (control)
            {
                case Label label:
                    label.UseCompatibleTextRendering = false;
                    break;
                case ButtonBase button:
                    button.UseCompatibleTextRendering = false;
                    break;
            }
            foreach (Control child in control.Controls)
                Set(child);
        }
    }
}
