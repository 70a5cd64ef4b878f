using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.Common.FormSettings
{
    /// <summary>
    /// Keeps a form's place on screen between sessions: SaveFormData writes its bounds and window
    /// state to a file named after the form in the application data folder, LoadFormData puts them
    /// back when the saved bounds still lie on a screen. A missing or unreadable file changes nothing.
    /// </summary>
    public static class FormSettingsManager
    {
        public static void SaveFormData(Form form)
        {
            try
            {
                Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                File.WriteAllText(GetFileName(form), string.Join(";", bounds.X, bounds.Y, bounds.Width, bounds.Height, (int)form.WindowState));
            }
            catch (Exception) { }
        }

        public static void LoadFormData(Form form)
        {
            try
            {
                string fileName = GetFileName(form);
                if (!File.Exists(fileName))
                {
                    return;
                }
                int[] values = File.ReadAllText(fileName).Split(';').Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                var bounds = new Rectangle(values[0], values[1], values[2], values[3]);
                if (!Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
                {
                    return;
                }
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
                form.WindowState = values[4] == (int)FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
            }
            catch (Exception) { }
        }

        private static string GetFileName(Form form) => ApplicationData.GetFileName(form.GetType().Name + ".FormSettings.txt");
    }
}
