/*
 * Opens an opening settings window and runs a caller-supplied action on the modeless framing task
 * executor from OK and from OnApply. Show raises the shared modeless-command flag, adds the Apply
 * button and wires OK. It then shows the window through the run-mode manager, and the window's
 * Closing event lowers the flag again. During Apply the window is hidden while the action runs and
 * is shown again afterwards.
 */
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;
using System;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public class ModifyOpeningApplyManager : OpeningApplyConfigurationManagerBase
{
    private readonly Action _onOkAction;

    public ModifyOpeningApplyManager(MainWindow window, UIDocument uiDoc,
        OpeningOpeningJoinType openingToOpeningJoinType, WallOpeningType openingType, Action onOkAction) : base(
        window, uiDoc, openingToOpeningJoinType, openingType)
    {
        _onOkAction = onOkAction;
    }

    public bool? Show()
    {
        // The flag goes up before the window is shown and drops only when the window starts
        // closing, so it covers the window's whole lifetime.
        ModlessCommandState.Active = true;
        InjectApplyButton();

        // Subscribing here, not in the constructor, means each call to Show adds another OK
        // handler and another Closing handler.
        _window.buttonOk.Click += ButtonOkOnClick;
        _window.Closing += (_, _) => { ModlessCommandState.Active = false; };
        return this._runModeManager.ShowOpening(_window);
    }

    private void ButtonOkOnClick(object sender, RoutedEventArgs e)
    {
        TaskExecutor.GetModellesFramingTaskExecutor()?.Invoke(() =>
        {
            try
            {
                _onOkAction?.Invoke();
            }
            catch
            {
                // ignored
            }
        });
    }

    protected override void OnApply()
    {
        try
        {
            _window?.Hide();
            try
            {
                TaskExecutor.GetModellesFramingTaskExecutor()?.Invoke(() =>
                {
                    try
                    {
                        // Exceptions from the action are swallowed here so that the window is
                        // still shown again below.
                        _onOkAction?.Invoke();
                    }
                    catch
                    {
                        // ignored
                    }

                    _window.Show();
                });
            }
            catch
            {
                // ignored
            }
        }
        catch
        {
            // ignored
        }
    }
}
