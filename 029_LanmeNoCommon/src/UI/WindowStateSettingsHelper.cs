/*
 * Places windows on the screen: SetFormLocationByMouse opens a window with its top-left corner at
 * the mouse pointer, moved back inside the working area of the screen the pointer is on.
 */
using System;
using System.Windows;

namespace LanmeNo.Common.UI
{
    public static class WindowStateSettingsHelper
    {
        public static void SetFormLocationByMouse(Window window)
        {
            var mouse = System.Windows.Forms.Control.MousePosition;
            var area = System.Windows.Forms.Screen.FromPoint(mouse).WorkingArea;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = Math.Max(area.Left, Math.Min(mouse.X, area.Right - window.ActualWidth));
            window.Top = Math.Max(area.Top, Math.Min(mouse.Y, area.Bottom - window.ActualHeight));
        }
    }
}
