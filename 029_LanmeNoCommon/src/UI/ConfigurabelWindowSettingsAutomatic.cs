/*
 * Keeps a WPF window's place and size between sessions: BindWindowSettingsToFile applies the
 * bounds stored in the named file (in the application data folder), its size where restoreSize is
 * set and its place where restoreLocation is set, and stores the bounds again when the window
 * closes. A stored place that lies on no screen is not applied.
 */
using System;
using System.Windows;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Common.UI
{
    public static class ConfigurabelWindowSettingsAutomatic
    {
        public static void BindWindowSettingsToFile(this Window window, string fileName, bool restoreSize = true, bool restoreLocation = true)
        {
            if (window == null || string.IsNullOrEmpty(fileName))
                return;

            try
            {
                if (ApplicationData.DeserializeXml(typeof(Rect), fileName) is Rect bounds && !bounds.IsEmpty && bounds.Width > 0 && bounds.Height > 0)
                {
                    if (restoreSize)
                    {
                        window.Width = bounds.Width;
                        window.Height = bounds.Height;
                    }

                    var area = new Rect(SystemParameters.VirtualScreenLeft, SystemParameters.VirtualScreenTop,
                        SystemParameters.VirtualScreenWidth, SystemParameters.VirtualScreenHeight);
                    if (restoreLocation && area.IntersectsWith(bounds))
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = bounds.Left;
                        window.Top = bounds.Top;
                    }
                }
            }
            catch (Exception)
            {
            }

            window.Closing += (s, e) =>
            {
                try
                {
                    var bounds = window.WindowState == WindowState.Normal
                        ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight)
                        : window.RestoreBounds;
                    ApplicationData.SerializeXml(bounds, fileName);
                }
                catch (Exception)
                {
                }
            };
        }
    }
}
