/*
 * Applies a chosen opening configuration to one opening that the user picks in the model, while a
 * parent framing-settings window waits hidden. Show hides the parent and shows this window. When
 * this window closes, the parent is shown again and the onClose callback receives the
 * configuration type. On Apply, all model work runs inside the shared global transaction on the
 * modeless framing task executor. That work picks the opening and its frame, reframes the host
 * with the parent's framing configuration, applies the opening settings and updates the frame. The
 * window is then shown again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.Excecutors.AppDomainBasedStatic;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.Extentions.InsertElements;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.ApplyConfig;

public class OpeningConfigurationApplyManager : OpeningApplyConfigurationManagerBase
{
    /// <summary>
    /// The parent settings window: it supplies the framing configuration and is hidden and restored
    /// around this window.
    /// </summary>
    private readonly ApplyConfigurationManager _framingApplyConfigurationManager;
    /// <summary>
    /// Receives _ct when the window closes.
    /// </summary>
    private readonly WeakAction<ConfigurationType> _onClose;
    private ConfigurationType _ct;

    public OpeningConfigurationApplyManager(MainWindow window, UIApplication uiApp,
        ApplyConfigurationManager framingApplyConfigurationManager, WallOpeningType openingType,
        OpeningOpeningJoinType openingToOpeningJoinType, WeakAction<ConfigurationType> onClose,
        ConfigurationType ct) : base(window, uiApp.ActiveUIDocument, openingToOpeningJoinType, openingType)
    {
        _ct = ct;
        _onClose = onClose;
        _framingApplyConfigurationManager = framingApplyConfigurationManager;
    }

    public bool? Show()
    {
        InjectApplyButton();
        _window.Closed += OpeningConfigurationWindow_Closed;
        // Hides the parent first, so only one of the two settings windows is visible at a time.
        _framingApplyConfigurationManager.Hide();
        return _runModeManager.ShowOpening(_window);
    }

    protected override void OnApply()
    {
        FrameInfoOpeningConfig? config;
        try
        {
            config = _window.GetCurrentOpeningConfiguration();
            // With no configuration in the window, Apply does nothing and the window stays
            // visible.
            if (config != null)
            {
                _window.Hide();
                try
                {
                    TaskExecutor.GetModellesFramingTaskExecutor()?.Invoke(() =>
                    {
                        // Everything below, up to the commit, runs in one transaction, and the
                        // commit is reached even when the pick finds no opening.
                        GlobalTransaction.StartTransaction();
                        try
                        {
                            var selectionFilter = OpeningSelectionFilterFactory.GetSelectionFilter(_openingType);
                            // The selection filter depends on _openingType, so the user can pick only
                            // openings of that kind. The call returns the opening's name and its wall
                            // with frames.
                            FramedHostObjectSelectionManager.GetSingleOpeningAndFrame(_uiDoc, selectionFilter,
                                out var openingName, out var wallAndFrames, out var hostObject, false);
                            if (wallAndFrames != null && !string.IsNullOrWhiteSpace(openingName))
                            {
                                var frameInfo = _framingApplyConfigurationManager.GetFramingConfig();
                                var frame = wallAndFrames.Frames.FirstOrDefault(x =>
                                    x.CommonWallFrameInfo.InitialConfigurationName == frameInfo.ConfigurationName);

                                // Reframes only the picked host using the parent's framing
                                // configuration. The frame used from here on is the first frame this
                                // produces.
                                new FilteredFramingService(_uiDoc, frameInfo,
                                        ConfigurationPickMode.ByFramingConfig, wallAndFrames,
                                        ApplyFramingConfigurationSource.Opening)
                                    .FrameLayers(out var frames, new List<FramingHost> { wallAndFrames.FrameHost });
                                frame = frames.FirstOrDefault();
                                if (frame != null)
                                {
                                    // The opening is found again by name inside the rebuilt frame,
                                    // because reframing produces new frame data.
                                    var opening = FrameOpeningUtils.FindOpening(frame, openingName);
                                    if (opening != null)
                                    {
                                        // The window's opening settings are saved to the document
                                        // before they are applied.
                                        _window.WPF.PersistOpeningFromModifyOpeningConfigs(_uiDoc.Document);
                                        // Default settings go first and the chosen configuration
                                        // second, so the chosen values take precedence.
                                        FrameOpeningSettingsApplier.ApplyDefault(opening, config, _uiDoc.Document,
                                            frame);
                                        var appliest = new OpeningSettingApplyer(_uiDoc.Document, frame);
                                        appliest.Apply(opening, config);
                    
                                        // Rebuilds the frame's members with the updater that belongs
                                        // to this host and frame, so the new opening settings show in
                                        // the model.
                                        FramingUpdater.GetUpdaterForFrame(wallAndFrames.FrameHost, frame).Update(frame);
                                    }
                                }
                            }

                        }
                        finally
                        {
                            GlobalTransaction.CommitTransactionWallPlus();
                            _window.Show();
                        }
                    });
                }
                catch
                {
                    // ignored
                }
            }
        }
        catch
        {
            // ignored
        }
    }

    private void OpeningConfigurationWindow_Closed(object sender, EventArgs e)
    {
        // Unsubscribes so that a window closed again does not re-run the callback.
        if (sender is Window window)
            window.Closed -= OpeningConfigurationWindow_Closed;

        _onClose?.Execute(_ct);
        _framingApplyConfigurationManager.Show();
    }
}
