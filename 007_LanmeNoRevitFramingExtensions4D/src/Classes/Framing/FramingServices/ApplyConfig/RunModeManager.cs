/*
 * Shows windows either as dialogs or modeless, depending on a run mode fixed to Modeless. Show
 * goes through ModlessCommandState with one fixed key and reports whether that window was already
 * open. ShowOpening shows the given window directly.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public class RunModeManager
{
    /// <summary>
    /// Set only at initialization, so the Modeless branch is the one both methods take.
    /// </summary>
    private readonly CommandRunMode _mode = CommandRunMode.Modeless;

    public bool? Show(Window window, out bool windowWasAlreadyOpened)
    {
        windowWasAlreadyOpened = false;
        switch (_mode)
        {
            case CommandRunMode.Modal:
                return ModlessCommandState.Show(window, "F5EEEFE7-16D4-4503-AC98-C48C9B349EC2",
                    out windowWasAlreadyOpened)?.ShowDialog();
            case CommandRunMode.Modeless:
                // With the same key as the Modal branch, an already open window is reported
                // through windowWasAlreadyOpened. Modeless showing returns true without waiting.
                ModlessCommandState.Show(window, "F5EEEFE7-16D4-4503-AC98-C48C9B349EC2",
                    out windowWasAlreadyOpened)?.Show();
                return true;
        }

        return null!;
    }

    public bool? ShowOpening(Window window)
    {
        switch (_mode)
        {
            case CommandRunMode.Modal:
                return window?.ShowDialog();
            case CommandRunMode.Modeless:
                // Unlike the Modal branch, this uses plain member access, so a null window throws
                // here.
                window.Show();
                return true;
        }

        return null!;
    }
}
