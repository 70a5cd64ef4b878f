/*
 * Keeps a WinForms form's place and size between sessions: BindFormSettingsToFile restores the
 * bounds stored in the named file (in the application data folder) when the form loads, and stores
 * them again when it closes. Stored bounds that lie on no screen are not applied.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Common.UI
{
    public static class ConfigurabelFormSettingsAutomatic
    {
        public static void BindFormSettingsToFile(Form form, string fileName)
        {
            if (form == null || string.IsNullOrEmpty(fileName))
                return;

            form.Load += (s, e) =>
            {
                try
                {
                    if (ApplicationData.DeserializeXml(typeof(Rectangle), fileName) is Rectangle bounds && !bounds.IsEmpty
                        && Screen.AllScreens.Any(screen => screen.WorkingArea.IntersectsWith(bounds)))
                    {
                        form.StartPosition = FormStartPosition.Manual;
                        form.Bounds = bounds;
                    }
                }
                catch (Exception)
                {
                }
            };
            form.FormClosing += (s, e) =>
            {
                try
                {
                    ApplicationData.SerializeXml(form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds, fileName);
                }
                catch (Exception)
                {
                }
            };
        }
    }
}
