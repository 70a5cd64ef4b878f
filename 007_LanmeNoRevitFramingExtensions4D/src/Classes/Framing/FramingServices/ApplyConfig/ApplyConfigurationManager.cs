/*
 * Base of the managers that apply the settings of a framing window to the model while the window
 * stays open: the window gets an Apply button whose click runs the manager's OnApply. The parent
 * window of an opening manager is hidden and shown again through Hide and Show, and supplies the
 * framing configuration selected in it. Written from the managers in this folder.
 */
using System.Windows;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public abstract class ApplyConfigurationManager
{
    protected readonly MainWindow _window;
    protected readonly UIDocument _uiDoc;
    protected readonly RunModeManager _runModeManager = new RunModeManager();
    private bool _applyButtonInjected;

    protected ApplyConfigurationManager(MainWindow window, UIApplication uiApp)
    {
        _window = window;
        _uiDoc = uiApp?.ActiveUIDocument;
    }

    /// <summary>
    /// Shows the window's Apply button and runs OnApply from it; a second call adds nothing.
    /// </summary>
    protected void InjectApplyButton()
    {
        if (_applyButtonInjected || _window?.buttonApply == null)
            return;
        _applyButtonInjected = true;
        _window.buttonApply.Visibility = Visibility.Visible;
        _window.buttonApply.Click += (_, _) => OnApply();
    }

    protected abstract void OnApply();

    public void Hide()
    {
        _window?.Hide();
    }

    public void Show()
    {
        _window?.Show();
    }

    /// <summary>
    /// The framing configuration selected in the window, or null.
    /// </summary>
    public FrameConfigurationInfo GetFramingConfig()
    {
        return _window?.cbConfigs?.SelectedItem as FrameConfigurationInfo;
    }
}
