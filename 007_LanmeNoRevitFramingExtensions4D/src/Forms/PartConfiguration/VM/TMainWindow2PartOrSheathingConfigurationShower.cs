/*
 * Opens the sheathing or part configuration tree window in one of three modes: full editing of all
 * stored configurations, modification of one configuration for given part-layer metadata, or
 * modification for openings. Every entry point first calls InitializeConfigurationWindow. It picks
 * the window identity, title key and settings file from T, creates the shower, attaches a config
 * manager and binds the current configuration. A null result there means the shower reported the
 * window as already opened. Editing mode then adds host-link controls kept in step with the config
 * manager's duplicate, rename and delete events. The modification modes push metadata into each
 * configuration view model whenever the current one changes.
 */
using AppDomainUtils = LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Configuration;
using LanmeNo.DataAnalytics.GoogleAnalytics;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;
using LanmeNo.Revit.FramingExtensions4D.Forms.HostLink;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.Converters;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Binding = System.Windows.Data.Binding;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Holds only static members and constants; each group of three constants below is selected as
    /// a set by InitializeConfigurationWindow according to whether T is SheathingConfigurationVM or
    /// PartConfigurationVM.
    /// </summary>
    public class TMainWindow2PartOrSheathingConfigurationShower
    {
        /// <summary>
        /// Passed as the first shower argument; InitializeConfigurationWindow gives up when the
        /// shower reports WasAlreadyOpened.
        /// </summary>
        private const string SheathingConfigWindowGuid = "885E2319-03C4-4244-A7D1-415637538664";
        /// <summary>
        /// Localization key for the window title, appended after the component display name and a
        /// ". " separator.
        /// </summary>
        private const string SheathingConfigWindowTitleMessageKey = "cSheathingConfigurationForm";
        /// <summary>
        /// File name given to BindWindowSettingsToFile so each window kind keeps its own saved
        /// window settings.
        /// </summary>
        private const string SheathingConfigWindowSettingsFilename = "SheathingConfigutationWindowSettings.xml";

        private const string PartConfigWindowGuid = "E15FBE58-E4A4-471E-B4D3-7E87CDA0374A";
        private const string PartConfigWindowTitleMessageKey = "globalCaptionPartSettingsForm";
        private const string PartConfigWindowSettingsFilename = "PartConfigutationWindowSettings.xml";

        /// <summary>
        /// Localization key for the checkbox content added only in ShowFormForModification.
        /// </summary>
        private const string HideUnusedTabsLabelKey = "labelHideUnusedTabs";


        /// <summary>
        /// Editing mode over the shared repository; returns null without showing anything when
        /// initialization gives up, otherwise the dialog result.
        /// </summary>
        public static bool? ShowForm<T>(UIApplication uiApp) where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            var mainWindowShower = InitializeConfigurationWindow<T>(uiApp, null, false);
            if (mainWindowShower == null)
            {
                return null;
            }

            // Must run after initialization because AddHostLinkControls casts the config manager
            // created there for non-modification mode.
            AddHostLinkControls<T>(uiApp.ActiveUIDocument.Document, mainWindowShower);

            return mainWindowShower.Form.ShowDialog();
        }

        /// <summary>
        /// Adds a toggle button and a host-link settings panel to the window and wires the config
        /// manager's events to one shared link-info object. The configuration list and the link
        /// data stay consistent while the window is open.
        /// </summary>
        private static void AddHostLinkControls<T>(Document document, TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> shower) where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            // When T is neither type, both flags are false and the duplicate, rename and delete
            // handlers change nothing.
            bool isSheathingConfig = typeof(T) == typeof(SheathingConfigurationVM);
            bool isPanelingConfig = typeof(T) == typeof(PartConfigurationVM);

            HostLinkButton hostLinkButton = new HostLinkButton();
            // Loaded once and captured by every handler below, so all link edits accumulate in
            // this one object until it is persisted.
            var frameHostTypesConfig = FrameHostTypesMegaConfig.GetAllLinkInfo(document);

            var linkExpander = new HostLinkSettings(frameHostTypesConfig);

            // The panel's visibility follows the button's IsExpanded through the converter, so
            // expanding the button reveals the panel.
            Binding binding = new Binding("IsExpanded")
            {
                Source = hostLinkButton,
                Converter = new BoolToVisibleOrHidden()
            };
            linkExpander.SetBinding(FrameworkElement.VisibilityProperty, binding);

            shower.Form.gridForCustomControlsAfterMenu.Children.Add(hostLinkButton);
            // Replaces whatever columns the placeholder had with a single column so the link panel
            // fills the second row.
            shower.Form.SecondRowGridPlaceholder.ColumnDefinitions.Clear();
            shower.Form.SecondRowGridPlaceholder.ColumnDefinitions.Add(new ColumnDefinition());

            shower.Form.SecondRowGridPlaceholder.Children.Add(linkExpander);

            // Persist is called only from this OK handler, so closing the window any other way
            // leaves link changes unsaved.
            shower.Form.buttonOk.Click += (sender, args) =>
            {
                frameHostTypesConfig.Persist();
            };

            // This cast holds only for the editing-mode manager; ShowForm is the sole caller and
            // always initializes in that mode.
            var configManager = shower.ConfigManager as PartOrSheathingConfigurationVmConfigManager<T>;

            configManager.ConfigurationDuplicated += (sender, args) =>
            {
                // Looks the copy up by GUID among the repository's base info entries; if no entry
                // matches, the link data is left unchanged.
                var newConfigData = PartOrSheathingConfigurationVmRepository<T>
                    .GetRepository()
                    .GetConfigBaseInfo(false)
                    .Find(x => x.GUID == args.ConfigurationId);

                if (newConfigData == null)
                {
                    return;
                }

                // Registers the duplicated configuration under its own name and GUID, then adds it
                // to the sheathing or paneling list depending on T.
                var newBag = new Tallenex.Revit.Framing4D.UI.ViewModels.FrameConfigurationBase(
                    newConfigData.ConfigurationName,
                    newConfigData.GUID,
                    Config.ConfigurationType.NONE,
                    0,
                    newConfigData.ConfigurationName);

                if (isSheathingConfig)
                {
                    frameHostTypesConfig.AddNewSheathingConfig(newBag);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfig.AddNewPanelingConfig(newBag);
                }
            };

            // Renames by configuration id, so the link data keeps the same entry and only its
            // displayed name changes.
            configManager.ConfigurationRenamed += (sender, args) =>
            {
                if (isSheathingConfig)
                {
                    frameHostTypesConfig.RenameSheathingConfig(args.ConfigurationId, args.ConfigurationName);
                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfig.RenamePanelingConfig(args.ConfigurationId, args.ConfigurationName);
                }
            };

            // Removes the entry by id from the sheathing or paneling list that matches T.
            configManager.ConfigurationDeleted += (sender, args) =>
            {
                if (isSheathingConfig)
                {
                    frameHostTypesConfig.DeleteSheathingConfig(args.ConfigurationId);

                }
                else if (isPanelingConfig)
                {
                    frameHostTypesConfig.DeletePanelingConfig(args.ConfigurationId);

                }
            };

            // Selecting a layer in the link panel switches the window's configuration combo box to
            // the configuration linked to that layer.
            linkExpander.FamilyTypeLayersSettings.LayerSelected +=
                (FamilyTypeLayersSettings.LayerSelectedEventHandler)((sender, args) =>
                {
                    // Only selections coming from the sheathing/paneling cell or the row are
                    // handled; any other source leaves the combo box as it is.
                    if (args.SelectionSource != LayerSelectionSource.SheathingPaneling && args.SelectionSource != LayerSelectionSource.Row)
                        return;

                    // The sheathing window reacts only to sheathing layers, and the paneling
                    // window only to the layer types listed next; other layers are ignored.
                    if (isSheathingConfig && !FrameLayerTypeUtils.IsSheathing(args.LayerType))
                        return;
                    if (isPanelingConfig && args.LayerType != FrameLayerType.Frame &&
                        args.LayerType != FrameLayerType.Nailer && args.LayerType != FrameLayerType.Siding &&
                        args.LayerType != FrameLayerType.WoodLog && args.LayerType != FrameLayerType.Batting &&
                        args.LayerType != FrameLayerType.SecondaryFrame &&
                        args.LayerType != FrameLayerType.VerticalSiding &&
                        args.LayerType != FrameLayerType.Paneling)
                        return;

                    // Matched by name, not GUID; if several configurations share the name the
                    // first in combo order wins, and no match leaves the selection unchanged.
                    var mainConfigVm = ((ItemsControl)configManager.cbConfigs).Items.OfType<T>()
                        .FirstOrDefault(x => x.ConfigurationName == args.SheathingPanelingConfigName);

                    if (mainConfigVm == null)
                    {
                        return;
                    }

                    ((Selector)configManager.cbConfigs).SelectedItem = mainConfigVm;
                });
        }

        /// <summary>
        /// Single-configuration mode over the caller's repository, used for modifying parts
        /// described by partLayerMetadata. It adds a hide-unused-tabs checkbox and returns null if
        /// the window was already open.
        /// </summary>
        public static bool? ShowFormForModification<T>(UIApplication uiApp, GenericRepository<T> repository,
            PartLayerMetadata partLayerMetadata)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            var shower = InitializeConfigurationWindow<T>(uiApp, repository, true);

            if (shower == null)
            {
                return null;
            }

            // Stays null if the effective view model is neither type; the checkbox binding path is
            // fixed here from the first view model's type.
            string pathBinding = null;
            // Visibility is built from the metadata before the checkbox binds, so HideUnusedTabs
            // has the settings it filters by.
            var sheathingConfigurationVm = shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm as SheathingConfigurationVM;
            if (sheathingConfigurationVm != null)
            {
                pathBinding = nameof(SheathingConfigurationVM.HideUnusedTabs);
                sheathingConfigurationVm.Visibility = new SheathingConfigurationVM.VisibilitySettings(partLayerMetadata);
            }
            else
            {
                var partConfigurationVm = shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm as PartConfigurationVM;
                if (partConfigurationVm != null)
                {
                    pathBinding = nameof(PartConfigurationVM.HideUnusedTabs);
                    partConfigurationVm.Visibility = new PartConfigurationVM.VisibilitySettings(partLayerMetadata);
                }
            }

            // Read after Visibility is set so the binding below targets the already prepared view
            // model.
            var currentConfig = shower.ConfigManager.GetCurentConfigVM();

            var hideUnusedTabsCheckbox = new CheckBox
            {
                Content = Ac.Mui.Localization.GetString(HideUnusedTabsLabelKey),
            };
            // Checked and Unchecked do the same work; Refresh runs first so the active tab is
            // chosen from the rebuilt tree.
            hideUnusedTabsCheckbox.Checked += (sender, args) =>
            {
                shower.Form.Refresh();
                // this TabUI has probably changed, whole tree has been refreshed
                shower.Form.SetActiveTabWithFirstVisibleNode();
            };
            hideUnusedTabsCheckbox.Unchecked += (sender, args) =>
            {
                shower.Form.Refresh();
                // this TabUI has probably changed, whole tree has been refreshed
                shower.Form.SetActiveTabWithFirstVisibleNode();
            };
            // Binds to the view model current at opening; the ConfigurationChanged handler rebinds
            // when another configuration is selected.
            Binding b = new Binding(pathBinding)
            {
                Source = currentConfig.EffectiveConfigurationVm
            };
            hideUnusedTabsCheckbox.SetBinding(ToggleButton.IsCheckedProperty, b);
            
            shower.Form.gridForCustomControlsAfterMenu.Children.Add(hideUnusedTabsCheckbox);

            var configManager = shower.ConfigManager as SinglePartOrSheathingConfigurationVmConfigManager<T>;
            // Each newly selected configuration gets fresh visibility settings from the same
            // metadata, and the checkbox is rebound to its HideUnusedTabs. Without this the
            // checkbox would keep driving the previous view model.
            configManager.ConfigurationChanged += (sender, args) =>
            {
                {
                    var sheathingConfigurationVm = args.ConfigVm as SheathingConfigurationVM;
                    if (sheathingConfigurationVm != null)
                    {
                        sheathingConfigurationVm.Visibility = new SheathingConfigurationVM.VisibilitySettings(partLayerMetadata);
                        Binding binding = new Binding(pathBinding)
                        {
                            Source = sheathingConfigurationVm
                        };
                        hideUnusedTabsCheckbox.SetBinding(ToggleButton.IsCheckedProperty, binding);
                        // Returning here skips the part-configuration block once a sheathing view
                        // model has been handled.
                        return;
                    }
                    
                }
                {
                    var partConfigurationVm = args.ConfigVm as PartConfigurationVM;
                    if (partConfigurationVm != null)
                    {
                        partConfigurationVm.Visibility = new PartConfigurationVM.VisibilitySettings(partLayerMetadata);
                        Binding binding = new Binding(pathBinding)
                        {
                            Source = partConfigurationVm
                        };
                        hideUnusedTabsCheckbox.SetBinding(ToggleButton.IsCheckedProperty, binding);
                    }
                }
            };

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Single-configuration mode for openings. Returns false, not null, and opens nothing when
        /// the metadata is not ModifyOpeningPartLayerMetadata.
        /// </summary>
        public static bool? ShowFormForOpeningsModification<T>(UIApplication uiApp, GenericRepository<T> repository,
            PartLayerMetadata partLayerMetadata)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            var modifyPartLayerMetadata = partLayerMetadata as ModifyOpeningPartLayerMetadata;
            if (modifyPartLayerMetadata == null)
            {
                return false;
            }

            var shower = InitializeConfigurationWindow<T>(uiApp, repository, true);
            if (shower == null)
            {
                return null;
            }

            // Applies the opening metadata to whichever of the two view model types is current
            // before the window appears.
            var sheathingConfigurationVm = shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm as SheathingConfigurationVM;
            if (sheathingConfigurationVm != null)
            {
                sheathingConfigurationVm.UpdateForOpeningModification(modifyPartLayerMetadata);
            }
            else
            {
                var partConfigurationVm = shower.ConfigManager.GetCurentConfigVM().EffectiveConfigurationVm as PartConfigurationVM;
                if (partConfigurationVm != null)
                {
                    partConfigurationVm.UpdateForOpeningModification(modifyPartLayerMetadata);
                }
            }

            var configManager = shower.ConfigManager as SinglePartOrSheathingConfigurationVmConfigManager<T>;
            // Reapplies the opening metadata to every newly selected configuration, then reselects
            // the first visible tab.
            configManager.ConfigurationChanged += (sender, args) =>
            {
                var sheathingConfigurationVm = args.ConfigVm as SheathingConfigurationVM;
                if (sheathingConfigurationVm != null)
                {
                    sheathingConfigurationVm.UpdateForOpeningModification(modifyPartLayerMetadata);
                }
                else
                {
                    var partConfigurationVm = args.ConfigVm as PartConfigurationVM;
                    if (partConfigurationVm != null)
                    {
                        partConfigurationVm.UpdateForOpeningModification(modifyPartLayerMetadata);
                    }
                }

                // this can be different Tab VM for section / facade tools -> the tree has been refreshed
                shower.Form.SetActiveTabWithFirstVisibleNode();
            };

            // Hides the save button and the more-options menu in this mode.
            shower.Form.btSaveA.Visibility = Visibility.Hidden;
            shower.Form.MoreOptionsMenu.Visibility = Visibility.Hidden;

            // Picks the starting tab after the metadata has been applied, because it decides which
            // nodes are visible.
            shower.Form.SetActiveTabWithFirstVisibleNode();

            return shower.Form.ShowDialog();
        }

        /// <summary>
        /// Shared setup for all three modes. Chooses identity, title and settings file by T,
        /// creates the shower and picks the config manager type by mode. It then binds the current
        /// configuration, sets size, help, title and document container, and attaches window
        /// settings and analytics. Returns null when the shower reports WasAlreadyOpened.
        /// </summary>
        private static TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>> InitializeConfigurationWindow<T>
            (UIApplication uiApp, GenericRepository<T> repository, bool isModification)
            where T : class, IXmlConfiguration, IXmlConfigurationWithPersistance<T>, new()
        {
            // These stay null when T is neither configuration type.
            string configWindowGuid = null;
            string configWindowTitleMessageKey = null;
            string settingsFilename = null;
            if (typeof(T) == typeof(SheathingConfigurationVM))
            {
                configWindowGuid = SheathingConfigWindowGuid;
                configWindowTitleMessageKey = SheathingConfigWindowTitleMessageKey;
                settingsFilename = SheathingConfigWindowSettingsFilename;
            }
            else if (typeof(T) == typeof(PartConfigurationVM))
            {
                configWindowGuid = PartConfigWindowGuid;
                configWindowTitleMessageKey = PartConfigWindowTitleMessageKey;
                settingsFilename = PartConfigWindowSettingsFilename;
            }

            // The second argument is true only for editing mode.
            var shower = new TMainWindow2Shower<PartOrSheathingConfigurationTreeWindowVM<T>>(configWindowGuid, !isModification);
            if (shower.WasAlreadyOpened)
            {
                return null;
            }

            if (isModification)
            {
                // Modification uses the caller's repository with a single-configuration manager.
                shower.ConfigManager = new SinglePartOrSheathingConfigurationVmConfigManager<T>(shower.Form, uiApp.ActiveUIDocument.Document, repository, string.Empty);
            }
            else
            {
                // Editing mode ignores the repository argument and always uses the shared
                // repository for T.
                repository = PartOrSheathingConfigurationVmRepository<T>.GetRepository();
                shower.ConfigManager = new PartOrSheathingConfigurationVmConfigManager<T>(shower.Form, uiApp.ActiveUIDocument.Document, repository, string.Empty);
            }

            // Template dictionaries are set before BindCurrentConfig so the bound view model can
            // be rendered with them.
            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
            // The view model current after the manager is created is what the window binds to.
            var selectedTopVm = shower.ConfigManager.GetCurentConfigVM();
            shower.Form.BindCurrentConfig(selectedTopVm);

            // Fixed starting size, set before the window settings file is bound.
            shower.Form.Width = 1310;
            shower.Form.Height = 700;
            shower.Form.HelpUrl = AppDomainUtils.ConfigAppDomain.GetHelpUrl(string.Empty);
            // Title is the component display name, ". ", then the localized caption for this
            // window kind.
            shower.Form.Title = AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + ". " + Ac.Mui.Localization.GetString(configWindowTitleMessageKey);
            shower.Form.DocHolder = new DocumentContainer(uiApp, false, true);

            LanmeNo.Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(shower.Form, settingsFilename, true, true);

            // Attaches analytics tracking to the window before it is shown.
            Ga4TrackerHelper.AttachGATrakcingToWindow(shower.Form, false);

            return shower;
        }
    }
}
