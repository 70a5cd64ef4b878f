/*
 * Shows an exception that a command caught to the user: its message as the text, its full trace as details.
 */
using System;
using System.Windows.Forms;

namespace Ac.Gui.Forms
{
    public static class ExceptionHandler
    {
        public static void Show(Exception exception)
        {
            if (exception == null)
                return;

            MessageBox.Show(exception.Message + Environment.NewLine + Environment.NewLine + exception,
                exception.GetType().Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
