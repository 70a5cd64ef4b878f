/*
 * State shared by the modeless framing commands: whether such a command's window is open, and the
 * window open under each command key, so that a command started again brings its open window
 * forward instead of opening a second one. Written from RunModeManager and ModifyOpeningApplyManager.
 */
using System.Collections.Generic;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public static class ModlessCommandState
{
    private static readonly Dictionary<string, Window> OpenWindows = new Dictionary<string, Window>();

    /// <summary>
    /// Raised while a modeless command window is open.
    /// </summary>
    public static bool Active { get; set; }

    /// <summary>
    /// Registers the window under the key and returns it for showing. When a window is still open
    /// under the key, that one is activated, windowWasAlreadyOpened is set and null is returned.
    /// </summary>
    public static Window Show(Window window, string key, out bool windowWasAlreadyOpened)
    {
        windowWasAlreadyOpened = false;
        if (OpenWindows.TryGetValue(key, out var open) && open != null && open.IsLoaded)
        {
            windowWasAlreadyOpened = true;
            open.Activate();
            return null;
        }

        OpenWindows[key] = window;
        if (window != null)
        {
            window.Closed += (_, _) =>
            {
                if (OpenWindows.TryGetValue(key, out var registered) && registered == window)
                    OpenWindows.Remove(key);
            };
        }

        return window;
    }
}
