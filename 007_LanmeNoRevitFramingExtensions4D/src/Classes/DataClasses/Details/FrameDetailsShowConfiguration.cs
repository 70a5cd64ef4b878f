/*
 * Opens the framing configuration window in a details-only mode and returns the configuration the
 * user accepts. The public overload builds the beam type cache and a details type cache from the
 * document, and stops with Failed when no beam type is available. It falls back to the default
 * repository and the default last-used name lookup when none are given. Show then adapts the main
 * window, hiding the configuration type and material class controls, and reads the selection only
 * when the dialog is accepted.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using LanmeNo.Common.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    public static class FrameDetailsShowConfiguration
    {
        public static Result ShowConfigurationWindow(Document doc, string title)
        {
            return ShowConfigurationWindow(doc, title, out _);
        }

        public static Result ShowConfigurationWindow(Document doc, string title, out FrameDetailsConfiguration currentlySelectedConfiguration, FrameDetailsConfigurationRepository repository = null, Func<string> getLastUsedConfigurationName = null)
        {
            currentlySelectedConfiguration = null;

            // The beam cache is stored globally, built with true, while the details cache, built
            // with false, is kept local; Show writes the global beam cache again before it builds
            // the window.
            GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(doc, true);
            var globalDetails = DefaultSettingsUtilities.InitMaterialClassTypes(doc, false);

            // globalDetails is passed by ref, so this check can replace the details cache that
            // Show receives.
            if (!GLOBAL_SETTINGS.IsAnyBeamPresentIfNoPromptToLoadAlsoInitDetails(doc, ref globalDetails))
            {
                return Result.Failed;
            }

            if (repository == null)
            {
                repository = FrameDetailsConfigurationRepository.GetRepository();
            }

            if (getLastUsedConfigurationName == null){
                getLastUsedConfigurationName = FrameDetailsConfigurationRepository.GetLastUsedConfigurationName;
            }

            return Show(GLOBAL_SETTINGS.GlobalBeamsCache, globalDetails, doc, title, repository, getLastUsedConfigurationName, out currentlySelectedConfiguration);

        }

        private static Result Show(BeamTypesCahce beamCache, BeamTypesCahce globalDetails, Document doc, string title, FrameDetailsConfigurationRepository repository, Func<string> getLastUsedConfigurationName, out FrameDetailsConfiguration currentlySelectedConfiguration)
        {
            currentlySelectedConfiguration = null;

            try
            {
                GLOBAL_SETTINGS.GlobalBeamsCache = beamCache;
                var win = new MainWindow(GLOBAL_STATE.FRAME_HOST_TYPE);

                // hook validation of types
                var val = new FrameCongihurationMissingTypesValidator(win, doc);


                // The handler is detached before Init, so selection changes made while the window
                // initialises do not reach it; it is not attached again here.
                win.cbConfigs.SelectionChanged -= win.cbConfigs_SelectionChanged;

                win.Init(doc, beamCache, globalDetails, true, repository, getLastUsedConfigurationName);


                // When Init has already closed the window through the missing-types report,
                // Succeeded is returned with no selected configuration and no dialog shown.
                if (win.FromWasClosedByMissingTypesReport)
                {
                    return Result.Succeeded;
                }

                win.SetTitle(title);
                win.Width = 1110;
                win.Height = 750;

                win.labelConfigType.Visibility = Visibility.Collapsed;
                win.cbConfigType.Visibility = Visibility.Collapsed;

                win.cbUpdateDetailsWithFrameUpdate.Visibility = Visibility.Visible;

                win.HideMaterialClass();



                // For a single-frame edit the OK button gets its localized label and loses
                // buttonOK_Click, so accepting does not run that handler.
                if (repository is FrameDetailsConfigurationRepositoryModifyInstance)
                {
                    win.buttonOk.Content = Localization.GetString("buttonOK");
                    win.buttonOk.Click -= win.buttonOK_Click;
                }

                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(win, "FramingConfigurationWindowSettings.xml", true);

                // Succeeded is returned for both accept and cancel; callers tell them apart by
                // whether the out configuration is null.
                if (win.ShowDialog().Value)
                {
                    currentlySelectedConfiguration = win.GetCurrentlySelectedConfiguration();
                    return Result.Succeeded;
                }
                else
                {
                    win = null;
                    beamCache = null;
                    globalDetails = null;

                    // when cancel
                }
            }
            catch
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }
    }
}
