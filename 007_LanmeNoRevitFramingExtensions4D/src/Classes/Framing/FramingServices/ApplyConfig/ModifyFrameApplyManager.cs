/*
 * Applies the edited settings of one existing frame to the model through a framing updater. The
 * updater runs on the modeless framing task executor from both the OK button and the OnApply
 * override. The constructor marks the updater as apply-manager driven and wires the OK button.
 * Apply writes the window's values into the document, hides the window while the frame updates and
 * then shows it again.
 */
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.UI;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public class ModifyFrameApplyManager : ApplyConfigurationManager
{
    private readonly FramingUpdater _framingUpdater;
    private readonly TotalFrame _frame;

    public ModifyFrameApplyManager(MainWindow window, UIApplication uiApp, FramingUpdater framingUpdater,
        TotalFrame frame) : base(window, uiApp)
    {
        _frame = frame;
        _framingUpdater = framingUpdater;
        _framingUpdater.IsApplyManagerUpdater = true;
        window.buttonOk.Click += ButtonOkOnClick;
    }

    private void ButtonOkOnClick(object sender, RoutedEventArgs e)
    {
        TaskExecutor.GetModellesFramingTaskExecutor()?.Invoke(() =>
        {
            try
            {
                // Errors from the update are swallowed, so clicking OK never surfaces a failure.
                _framingUpdater.Update(_frame);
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
            // Window values must reach the document before the executor updates the frame, because
            // the update reads them from there.
            _window?.WPF?.UpdateModel(_uiDoc.Document);
            _window?.Hide();
            try
            {
                TaskExecutor.GetModellesFramingTaskExecutor()?.Invoke(() =>
                {
                    try
                    {
                        _framingUpdater.Update(_frame);
                        // Reloads the window from the frame just updated, so the window shows the
                        // result once it reappears.
                        _window.WPF.SetDefaultFrameInfo(_frame);
                    }
                    finally
                    {
                        _window.Show();
                    }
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
