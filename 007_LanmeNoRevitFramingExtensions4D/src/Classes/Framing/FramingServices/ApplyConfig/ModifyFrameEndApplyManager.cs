/*
 * Runs a caller-supplied action on the modeless framing task executor when the OK button is
 * clicked or OnApply runs. During Apply the window is hidden while the action runs on the executor
 * and is shown again afterwards.
 */
using System;
using System.Windows;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public class ModifyFrameEndApplyManager : ApplyConfigurationManager
{
    private readonly Action _onOkAction;

    public ModifyFrameEndApplyManager(MainWindow window, UIApplication uiApp, Action onOkAction) : base(window,
        uiApp)
    {
        // Can be null; both invocations use the null-conditional call, so a null action makes OK
        // and Apply do nothing.
        _onOkAction = onOkAction;
        window.buttonOk.Click += ButtonOkOnClick;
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
                        // This inner catch keeps a failing action from skipping _window.Show, so
                        // the window always comes back after Apply.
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
