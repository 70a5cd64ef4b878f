/*
 * Drives the framing-configuration settings window: it builds box visuals for the sill/header
 * preview, rebinds the editor whenever a configuration is picked, and handles saving, saving as,
 * renaming and deleting named configurations. Selecting a configuration replaces the `WPF` view
 * model with a new `DefaultFrameInfoWPF` and points the window's, `cbConfigType`'s and
 * `cbMaterialType`'s data contexts at it. The save and file buttons act on that view model and on
 * `_ConfigController`, then call `RefreshControls` so the combo box lists the changed set.
 * Configurations live in per-name folders under the repository path, so every rename, copy or
 * delete changes the folder and the repository entry together. `_frameHostTypesConfig`, when
 * present, is kept in step by GUID.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using HelixToolkit.Wpf;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using System.Windows.Threading;
using LanmeNo.Wpf.Styles.CustomTemplates.Menus;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.UI;
using LanmeNo.CommonControls.UI.GetValueViews;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.BimTreeCore.Resources;
using LanmeNo.Utilities;
using System.IO;
using MessageBox = System.Windows.MessageBox;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CommonOpeningConfiguration;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Resources;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
    public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
    {
        /// <summary>
        /// Returns the preview geometry as a flat list of boxes for the given sill type. Wall hosts
        /// first get a baseplate, two studs at X = ±75 (half of `mainBeamLength`), a top plate and
        /// a header. Joists are then stacked downward, and the jamb header is drawn from where the
        /// stack ends. If the sill section throws, the list is returned with whatever was added
        /// before the exception.
        /// </summary>
        public List<Visual3D> GetBeamsByConfig(OpeningSillType sillType)
        {
            List<Visual3D> coll = new List<Visual3D>();

            double mainBeamLength = 150;
            double joistHeight = 5;
            double joistWidth = 12;

            // Vertical spacing between stacked joists; each joist centre sits `joistHeight +
            // joistRealGap` (5.2) below the previous one.
            double joistRealGap = 0.2;

            // Every wall-frame coordinate is derived from this Z of 115.
            Point3D point = new Point3D(0, 0, 115);



            Point3D mainPoint = point;

            ////Baseplate

            if (GLOBAL_STATE.FRAME_HOST_TYPE == Classes.DataClasses.FrameHostType.WallFrame)
            {
                // With Z = 115 and `joistHeight` 5, the baseplate is 112.5 high and centred at Z =
                // 115 + 57.5 + 2.5 = 175.
                BoxVisual3D baseplate = new BoxVisual3D() { Width = 0.5, Height = point.Z - joistHeight / 2, Length = mainBeamLength, Center = new Point3D(mainPoint.X, mainPoint.Y, mainPoint.Z + mainPoint.Z / 2 + joistHeight / 2), Fill = Brushes.LightSkyBlue };
                coll.Add(baseplate);

                //Vertical Studs

                BoxVisual3D studVer1 = new BoxVisual3D() { Width = 2, Height = point.Z, Length = 2, Center = new Point3D(mainPoint.X + mainBeamLength / 2, mainPoint.Y, mainPoint.Z + mainPoint.Z / 2 + joistHeight / 2), Fill = Brushes.SaddleBrown };
                // The studs sit at the two ends of the beam length, X = +75 and X = -75, with the
                // same centre height as the baseplate.
                coll.Add(studVer1);

                BoxVisual3D studVer2 = new BoxVisual3D() { Width = 2, Height = point.Z, Length = 2, Center = new Point3D(mainPoint.X - mainBeamLength / 2, mainPoint.Y, mainPoint.Z + mainPoint.Z / 2 + joistHeight / 2), Fill = Brushes.SaddleBrown };
                coll.Add(studVer2);

                //TopPlate

                BoxVisual3D topPlt = new BoxVisual3D() { Width = 2, Height = 2, Length = mainBeamLength, Center = new Point3D(mainPoint.X, mainPoint.Y, mainPoint.Z + joistHeight / 2 + 1), Fill = Brushes.SaddleBrown };
                // Centred at Z = 115 + 2.5 + 1 = 118.5, just above the joist starting level.
                coll.Add(topPlt);

                //Header

                BoxVisual3D header = new BoxVisual3D() { Width = 2, Height = 2, Length = mainBeamLength, Center = new Point3D(mainPoint.X, mainPoint.Y, mainPoint.Z + mainPoint.Z + 1.5), Fill = Brushes.SaddleBrown };
                // Centred at Z = 115 + 115 + 1.5 = 231.5, at the top of the studs.
                coll.Add(header);
            }

            // Raises the start point to Z = 120 so that the first joist, lowered by 5.2 in the
            // loop, is centred at 114.8. The second joist is then at 109.6, and so on.
            mainPoint = new Point3D(mainPoint.X, mainPoint.Y, mainPoint.Z + joistHeight);

            try
            {

                // A count of zero or less draws no joists, and `mainPoint` stays at Z = 120 for
                // the header step.
                int countInYDirection = sillType.GetCountInYDirectionFirst();
                for (int j = 0; j < countInYDirection; j++)
                {

                    BoxVisual3D joist = new BoxVisual3D() { Width = joistWidth, Height = joistHeight, Length = mainBeamLength, Center = new Point3D(mainPoint.X, mainPoint.Y, mainPoint.Z - (joistHeight + joistRealGap)) };
                    // Carries each joist's centre forward, so the next joist is placed relative to
                    // this one rather than to the start point.
                    mainPoint = joist.Center;
                    joist.Fill = GetBeamColorBrush();
                    coll.Add(joist);
                }

                // Returns the jamb count and reports the side through `sideInX`; both are passed
                // to `DrawHeaderX`, whose returned point replaces `mainPoint`.
                int countForJamb = sillType.GetCountAndSindeInXDirectionFirst(out FrameSide sideInX);

            //Header For Jamb

                mainPoint = DrawHeaderX(coll, mainBeamLength, joistHeight, joistWidth, joistRealGap, mainPoint, sideInX, countForJamb, true);



            }
            catch
            { }

            return coll;
        }

        /// <summary>
        /// Passes a null event argument on purpose, which forces the handler's rebind branch even
        /// when the same configuration is still selected.
        /// </summary>
        public void ReloadConfigurationInUI()
        {
            cbConfigs_SelectionChanged(cbConfigs, null);
        }

        /// <summary>
        /// Runs when the combo box selection changes and also from `ReloadConfigurationInUI`.
        /// Nothing happens unless the sender is a non-empty ComboBox. Any exception, including
        /// `First` finding no matching rule parameter, is swallowed and skips the remaining steps.
        /// </summary>
        public void cbConfigs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cb = sender as ComboBox;
                if (cb != null)
                {
                    if (cb.Items.Count > 0)
                    {
                        FrameConfigurationInfo fcii = cbConfigs.SelectedItem as FrameConfigurationInfo;
                        if (fcii is not null)
                        {
                            // The lock flag follows the selected item's predefined status before
                            // any rebinding.
                            GLOBAL_STATE.IS_LOCKED_CONFIG = fcii.IsPedefinedConfig;

                            // C# `&&` binds tighter than `||`, so this reads as (current exists
                            // and has a different name) or (`e` is null). A null `e` therefore
                            // always rebinds, while a non-null `e` with no current configuration
                            // falls through to the next branch.
                            if (_currentConfiguration is not null && _currentConfiguration.ConfigurationName != fcii.ConfigurationName || e is null)
                            {
                                BindConfigurationToView(fcii);
                            }
                            else if (_currentConfiguration is null)
                            {
                                // First-selection path. It performs the same binding steps as
                                // `BindConfigurationToView`, but does not restore the previous
                                // material index.
                                CurrentConfiguration = fcii;
                                WPF = null;
                                WPF = new DefaultFrameInfoWPF(fcii, ProjectDocument, _globalBeams, _globalDetails, this,_ft, fcii.DefaultCommonFramingSettings.ConfigType, _RefreshControls);
                                WPF.FormMultiConfigController = _ConfigController;

                                // Clearing first makes every binding let go of the old view model
                                // before the new `TreeTabs` becomes the context.
                                DataContext = null;
                                DataContext = WPF.TreeTabs;

                            cbConfigType.DataContext = null;
                            // `First` throws if no rule parameter has this name; the outer catch
                            // then abandons the rest of the handler.
                            cbConfigType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(x => x.Name == "ruleConfigurationType");
                            
                            // The material combo is only rebound when the view model's `CC` is
                            // null; otherwise it keeps its current context.
                            if(WPF.CC is null)
                            {
                                cbMaterialType.DataContext  = null;
                                cbMaterialType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(x => x.Name == "CommonTypeInfoBaseruleMaterial");
                        }

                                listBox.SelectedIndex = 0;
                            }

                            // Keeps the controller's default configuration name in step with the
                            // configuration now shown.
                            if (_currentConfiguration != null && _ConfigController != null)
                                 _ConfigController.DefaultConfig = _currentConfiguration.ConfigurationName;

                            // Enables or disables OK/Apply according to whether the selected
                            // configuration is valid.
                            ShowWariningLabelIfConfigHasInvalidTypes(fcii);
                        }

                        // These steps also run when the selected item is not a
                        // `FrameConfigurationInfo`. In that case the event carries whatever
                        // `_currentConfiguration` held before.
                        if (_ConfigController != null)
                            _ConfigController.SetConfigurationControls();

                        if (ConfigurationChanged != null)
                            ConfigurationChanged(_currentConfiguration);

        
                        if (CommonOpeningConfigurationManager.EnableCommonOpeningConfigurations)
                        {
                            // Only created when the static flag is on. It syncs common opening
                            // configurations against the current configuration, using the
                            // controller cast to `MultiConfigController`, which may be null.
                            var x = new CommonOpeningConfigurationManager(_currentConfiguration, _ConfigController as MultiConfigController);
                            x.SynchConfigOnFraminConfigurationChange();
                        }
                      
                        
                        // Called last, after the binding and the sync for every handled selection.
                        PersistMark();
                    }
                    
                }
            }
            catch
            { }
        }

        public void ShowWariningLabelIfConfigHasInvalidTypes(FrameConfigurationInfo config)
        {
            // The same validity flag drives both buttons and the warning label, so they always
            // agree.
            buttonOk.IsEnabled = buttonApply.IsEnabled = config.IsValid;

            if (config.IsValid)
            {
                labelWarning.Visibility = Visibility.Collapsed;
            }
            else
            {
                labelWarning.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Replaces the view model with a fresh `DefaultFrameInfoWPF` for `config`, then rebinds
        /// the window, the config-type combo and, when `WPF.CC` is null, the material combo.
        /// </summary>
        public void BindConfigurationToView(FrameConfigurationInfo config)
        {
            CurrentConfiguration = config;
            WPF = null;
            WPF = new DefaultFrameInfoWPF(config, ProjectDocument, _globalBeams, _globalDetails, this,_ft, config.DefaultCommonFramingSettings.ConfigType, _RefreshControls);
            WPF.FormMultiConfigController = _ConfigController;


            DataContext = null;
            DataContext = WPF.TreeTabs;

            cbConfigType.DataContext = null;
            cbConfigType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(x => x.Name == "ruleConfigurationType");

            // Read before rebinding because swapping the data context can change the combo's
            // selection. It is written back below, and any exception from that is ignored.
            int materialIndex = cbMaterialType.SelectedIndex;

            if (WPF.CC is null)
            {
                cbMaterialType.DataContext = null;
                cbMaterialType.DataContext = WPF.CommonSettingsVm.RuleParameters.First(x => x.Name == "CommonTypeInfoBaseruleMaterial");
                try
                {
                    cbMaterialType.SelectedIndex = materialIndex;
                }
                catch {}
            }

            // Always opens the editor on its first list entry after a rebind.
            listBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Saves the current configuration and the host-types config. If the type-lookup-by-id
        /// option changed in this save, it also rewrites every saved configuration together with
        /// its dimensioning and opening-join settings. Does nothing except `PersistMark` when no
        /// configuration is current.
        /// </summary>
        private void btSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_currentConfiguration is not null)
                {
                    WPF.PersistConfig(ProjectDocument, "", true, "X");
                    _frameHostTypesConfig?.Persist();

                    // Captured before the tool settings refresh from rule parameters, so it holds
                    // the lookup mode from before this save.
                    var temFindTypesLocalVar = GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID;

                    WPF.instanceToolSettingsVM.UpdateFromRuleParameters(ProjectDocument);
                    WPF.typeToolSettingsVM.UpdateFromRuleParameters(ProjectDocument);

                      // Exactly one of these flags is true when the option changed. In both cases
                      // the global is then set back to the captured earlier value before
                      // `FindTypesAndResaveConfigurations` runs.
                      bool findTypeChangedFromTrue = temFindTypesLocalVar != WPF.typeToolSettingsVM.Base.FindTypesById && !WPF.typeToolSettingsVM.Base.FindTypesById;
                     bool findTypeChangedFromFalse = temFindTypesLocalVar != WPF.typeToolSettingsVM.Base.FindTypesById && WPF.typeToolSettingsVM.Base.FindTypesById;

                    if (findTypeChangedFromFalse || findTypeChangedFromTrue)
                    {
                        if(findTypeChangedFromFalse)
                            GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = false;

                        if(findTypeChangedFromTrue)
                            GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = true;

                        new TemporalyFindTypesByIdCustomConnectionHelper().FindTypesAndResaveConfigurations();
                        // Reloads all saved configurations after the helper has run, and persists
                        // each one into the cached repository.
                        var configs = MultiConfigController.GetSavedConfigurations("configs", ProjectDocument, _globalBeams, _globalDetails);
                        var repoTemp = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);

                        configs.ForEach(x =>
                        {          
                            repoTemp.Persist(x, null, null);
                        });

                        foreach (var config in configs)
                        {
                            // One bearing and one non-bearing data object per configuration. Both
                            // start as Door / WindowToWindow and carry the configuration's GUID
                            // and name.
                            var confData = new FrameConfigurationData(config.GUID, config.ConfigurationName, ConfigurationType.NONE, BearingType.Bearing, WallOpeningType.Door, OpeningOpeningJoinType.WindowToWindow);
                            // Wood by default; switched to Steel only when `GLOBAL_STATE` reports
                            // the steel tool.
                            var material = StructuralMaterialType.Wood;

                            if (GLOBAL_STATE.IsSteelTool())
                            {
                                material = StructuralMaterialType.Steel;
                            }

                            // Dimensioning configs are persisted for bearing first, then for
                            // non-bearing.
                            CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confData, material, _globalBeams, config?.GetStudBlock()).ForEach(x =>
                            {
                                x.Persist(confData, "", false);
                            });

                            var confDataNonBearing = new FrameConfigurationData(config.GUID, config.ConfigurationName, ConfigurationType.NONE, BearingType.NonBearing, WallOpeningType.Door, OpeningOpeningJoinType.WindowToWindow);
                            CobnfigurationFromToItem.GetAllDimensioningConfigsFull(confDataNonBearing, material, _globalBeams, config?.GetStudBlock()).ForEach(x =>
                            {
                                x.Persist(confDataNonBearing, "", false);
                            });

                            // Join configs are persisted first with the WindowToWindow join type
                            // for both bearing types. The same data objects are then changed to
                            // DoorToWindow and persisted again, so this order must stay before the
                            // reassignment below.
                            JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, material, _globalBeams).ForEach(x =>
                            {
                                x.Persist(confData, "", false);
                            });
                            JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataNonBearing, material, _globalBeams).ForEach(x =>
                            {
                                x.Persist(confDataNonBearing, "", false);
                            });

                            //DoorToWindow

                            confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
                            JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confData, material, _globalBeams).ForEach(x =>
                            {
                                x.Persist(confData, "", false);
                            });
                            confDataNonBearing.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
                            JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetAllJoinConfigsFull(confDataNonBearing, material, _globalBeams).ForEach(x =>
                            {
                                x.Persist(confDataNonBearing, "", false);
                            });
                        }
                    }

                }
                // Runs even when no configuration is current.
                PersistMark();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies the selected configuration's XML files into a new folder under a user-entered
        /// name and persists it with a new GUID. If nothing is selected and the controller is a
        /// `MultiConfigController`, the controller supplies the source configuration and the
        /// suggested name gets a trailing underscore.
        /// </summary>
        private void btSaveAs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FrameConfigurationInfo fcii = cbConfigs.SelectedItem as FrameConfigurationInfo;
                bool isFromMultiLevelConfigratuion = false;
                if (fcii is null)
                {
                    if (_ConfigController is MultiConfigController config)
                    {
                        fcii = config.SaveAsClickedOnNoConfiguration();
                        isFromMultiLevelConfigratuion = true;
                    }
                }

                if (fcii is not null)
                {
                    GetValue gv = new GetValue(false);
                    gv.Title = btSaveAs.Content.ToString();
                    gv.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                    gv.tbValue.Text = fcii.ConfigurationName;
                    gv.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    if (isFromMultiLevelConfigratuion)
                    {
                        gv.tbValue.Text = fcii.ConfigurationName + "_";
                    }
                    if (gv.ShowDialog() == true)
                    {
                        string name = gv.tbValue.Text;
                        // Rejects names that fail the file-name check, that equal the source name,
                        // or that are the literal "Select Configuration". The name is trimmed only
                        // after these checks.
                        if (FileNameUtils.IsFileNameValid(name, true) && fcii.ConfigurationName != name && name != "Select Configuration")
                        {
                            name = name.Trim();
                            string savPath = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                            // This GUID is written by `PersistConfig` and later used to look the
                            // new entry up for the host-types config.
                            var guid = Guid.NewGuid().ToString();
                            // The XML files are copied first, so the new folder already holds the
                            // source's settings when `PersistConfig` writes into it.
                            InputOutputUtilities.CopyDirectoryAndSubDirectories(Path.Combine(savPath,fcii.ConfigurationName), Path.Combine(savPath, name), true, "*.xml");

                            // The controller-supplied case uses the overload that takes the source
                            // configuration explicitly.
                            if (!isFromMultiLevelConfigratuion)
                            {
                                WPF.PersistConfig(ProjectDocument, name, isPredefinedConfig: false, guid);
                            }
                            else
                            {
                                WPF.PersistConfig(ProjectDocument, fcii, name, isPredefinedConfig: false, guid);
                            }
                      
                            // The new name is set as default before the refresh, so the rebuilt
                            // controls select it.
                            _ConfigController.DefaultConfig = name;
                            _ConfigController.RefreshControls(fcii.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());


                            // `List.Find` yields null when no entry has the new GUID.
                            var conifgInfo = WallPlusConfigRepository.GetConfigurationsRepository().GetConfigBaseInfo().Find(x => x.Guid == guid);
                            _frameHostTypesConfig?.AddNewFramingConfig(conifgInfo);

                        }
                    }
                }




            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Renames the selected configuration. The steps run in this order: move its folder, delete
        /// the old repository entry, persist under the new name keeping the predefined flag, make
        /// it the default, refresh the controls, and rename it in the host-types config by its
        /// unchanged GUID.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            FrameConfigurationInfo fcii = cbConfigs.SelectedItem as FrameConfigurationInfo;
            if (fcii is not null)
            {
                GetValue gv = new GetValue(false);
                gv.Title = btRename.Content.ToString();
                gv.labelValue.Content = Localization.GetString("messageEnterConfigurationName");
                gv.tbValue.Text = fcii.ConfigurationName;
                gv.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                if (gv.ShowDialog() == true)
                {
                    string name = gv.tbValue.Text;
                    // Only a valid file name that differs from the current name is applied.
                    if (FileNameUtils.IsFileNameValid(name, true) && fcii.ConfigurationName != name)
                    {
                        string savPath = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                         InputOutputUtilities.RenameDirectory( Path.Combine( savPath, fcii.ConfigurationName) ,Path.Combine(savPath, name));
                        WallPlusConfigRepository.GetConfigurationsRepository().Delete(fcii);
                        WPF.PersistConfig(ProjectDocument, name, isPredefinedConfig: fcii.IsPedefinedConfig, GUID: "X");
                        _ConfigController.DefaultConfig = name;

                        _ConfigController.RefreshControls(fcii.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());

                        _frameHostTypesConfig?.RenameFramingConfig(fcii.GUID, name);
                    }
                }
            }
        }

        /// <summary>
        /// After a Yes confirmation, removes the selected configuration's repository entry and
        /// folder, refreshes the controls, and drops it from the host-types config by GUID. `fcii`
        /// is captured before the refresh, so its GUID and config type are still available
        /// afterward.
        /// </summary>
        private void btDelete_Click(object sender, RoutedEventArgs e)
        {
            FrameConfigurationInfo fcii = cbConfigs.SelectedItem as FrameConfigurationInfo;
            if (fcii is not null)
            {
                if (MessageBox.Show(string.Format(TranslationUtils.GetString("messageAreYouSureYouWantToDeleteFile"), fcii.ConfigurationName), Localization.GetString("buttonDelete"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    WallPlusConfigRepository.GetConfigurationsRepository().Delete(fcii);
                    var savPath = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);

                    InputOutputUtilities.DeleteDirectory(Path.Combine(savPath, fcii.ConfigurationName));



                    _ConfigController.RefreshControls(fcii.DefaultCommonFramingSettings.ConfigType, GLOBAL_STATE.GetCurrentStructuralMaterialType());

                    _frameHostTypesConfig?.DeleteFramingConfig(fcii.GUID);
                }
            }
        }
    }
}
