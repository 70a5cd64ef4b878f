using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;

namespace LanmeNo.Common.UI
{
    /// <summary>
    /// Revit's main window as the owner of the add-in's windows and message boxes, so they stay in
    /// front of Revit and close with it.
    /// </summary>
    public class RevitOwnerWindowHandler : System.Windows.Forms.IWin32Window
    {
        /// <summary>The handle of the main window of the process the add-in runs in (Revit).</summary>
        public IntPtr Handle => Process.GetCurrentProcess().MainWindowHandle;

        /// <summary>Makes Revit's main window the owner of the WPF window.</summary>
        public static void SetOwner(Window window)
        {
            if (window == null)
                return;
            new WindowInteropHelper(window).Owner = new RevitOwnerWindowHandler().Handle;
        }
    }
}
