/*
 * Handles the main window's delete-tab button. It reads the category selected in the list box and,
 * according to that category's TAG, removes the tab selected in the tab control from every
 * collection that backs it. For noggings and vertical noggings the path depends on whether a frame
 * is loaded. With a frame, the matching beams are deleted from the Revit document and the
 * remaining tabs are renumbered. Without one, only the current configuration is edited and the UI
 * is reloaded. Detail and hole categories keep a fixed first tab, join categories pass the index
 * of a nested tab to a join manager, and errors are shown in a message box.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Wpf.Styles.CustomTemplates.TabControls;
using LanmeNo.ElementUtils;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Wpf.Styles.CustomTemplates;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using System.Windows;
using Autodesk.Revit.DB;
using ComboBox = System.Windows.Controls.ComboBox;
using ListView = System.Windows.Controls.ListView;
using TabControl = System.Windows.Controls.TabControl;

namespace LanmeNo.Revit.FramingExtensions4D.Forms {
    public partial class MainWindow : IBindCondigurationToFramingWindow {
        private void btDeleteTab_Click(object sender, RoutedEventArgs e) {
            try {
                // DataContext is cast to the category collection, and the list box index picks the
                // category whose TAG chooses the branch below; any failure here is reported by the
                // outer catch.
                var vm = ((ObservableCollectionEx<NameIRuleParameterProviderExtended>)DataContext)[listBox.SelectedIndex];
                // Kept because ReloadConfigurationInUI rebuilds the UI, and the same category is
                // selected again afterwards.
                var selectedConfigurationTabTag = listBox.SelectedIndex;
                var selectedTab = tc.SelectedIndex;
                // With one tab or none, nothing is deleted, for every category, so at least one
                // tab is left.
                if (tc.Items.Count <= 1) return;
                if (vm.TAG == "Nogging") {
                    if (WPF?.Frame != null) {
                        try {
                            int index = 0;
                            // selectedTab indexes three parallel lists: configuration noggings,
                            // nogging managers and rule parameter providers. Each must lose the
                            // same entry to stay aligned.
                            WPF.Frame.DefaultFrameInfo.NoggingsConfiguration.Noggings.RemoveAt(selectedTab);
                            // The beams are collected through the manager before that manager is
                            // removed on the next step, since afterwards they could not be found.
                            DocumentUtils.DeleteElements(
                                WPF.Frame.NoggingManagers.Managers[selectedTab].GetAllBeams(ProjectDocument),
                                ProjectDocument);
                            
                            WPF.Frame.NoggingManagers.Managers.RemoveAt(selectedTab);
                            var col =((ObservableCollectionEx<IRuleParameterExtendedProvider>)vm.RuleParamProvider);
                            col.RemoveAt(selectedTab);
                            // The tab control gets a fresh copy of the shortened list so it
                            // rebuilds its tabs from it.
                            tc.ItemsSource = new ObservableCollection<IRuleParameterExtendedProvider>(col);
                            
                            // Renumbers from 1: deleting the second of three tabs leaves "Nogging
                            // 1" and "Nogging 2".
                            col.ForEachExt(el => {
                                el.DisplayName = "Nogging " + (++ index);
                            });
                            
                            // The tree's tab names are refreshed for the current structural
                            // material type so they match the new tab list.
                            WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());
                            
                            // Reset to the first tab, since the old index may now lie past the
                            // end.
                            tc.SelectedIndex = 0;
                        } catch (Exception ex) {
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    } else {
                        // Without a frame there are no managers or beams, so only the stored
                        // configuration loses the nogging at the selected tab's index.
                        CurrentConfiguration.NoggingsConfiguration.Noggings
                            .Remove(
                                CurrentConfiguration.NoggingsConfiguration.Noggings[tc.SelectedIndex]);
                        cbConfigs.SelectedItem = CurrentConfiguration;

                        // Rebuilds the tabs from the edited configuration; the list box selection
                        // is then restored from the saved index.
                        ReloadConfigurationInUI();
                        listBox.SelectedIndex = selectedConfigurationTabTag;
                        tc.SelectedIndex = 0;
                    }
                }
                else if (vm.TAG == "VerticalNogging") {
                    if (WPF?.Frame != null) {
                        try {
                            int index = 0;
                            // Same order as the nogging branch, applied to the vertical nogging
                            // configuration, managers and providers.
                            WPF.Frame.DefaultFrameInfo.VerticalNoggingsConfiguration.Noggings.RemoveAt(selectedTab);
                            DocumentUtils.DeleteElements(
                                WPF.Frame.VerticalNoggingManagers.Managers[selectedTab].GetAllBeams(ProjectDocument),
                                ProjectDocument);

                            WPF.Frame.VerticalNoggingManagers.Managers.RemoveAt(selectedTab);
                            var col =((ObservableCollectionEx<IRuleParameterExtendedProvider>)vm.RuleParamProvider);
                            col.RemoveAt(selectedTab);
                            tc.ItemsSource = new ObservableCollection<IRuleParameterExtendedProvider>(col);
                            
                            col.ForEachExt(el => {
                                // Remaining tabs become "Vertical Nogging 1", "Vertical Nogging 2"
                                // and so on, in list order.
                                el.DisplayName = "Vertical Nogging " + (++index);
                            });
                            
                            WPF.TreeInfo.SetTabNames(WPF.TreeTabs, GLOBAL_STATE.GetCurrentStructuralMaterialType());

                            tc.SelectedIndex = 0;
                        } catch (Exception ex) {
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    }
                    else {

                        // No frame: only the configuration's vertical nogging at the selected
                        // index is removed before the UI is reloaded.
                        CurrentConfiguration.VerticalNoggingsConfiguration.Noggings
                            .Remove(CurrentConfiguration.VerticalNoggingsConfiguration.Noggings[tc.SelectedIndex]);
                        cbConfigs.SelectedItem = CurrentConfiguration;

                        ReloadConfigurationInUI();
                        listBox.SelectedIndex = selectedConfigurationTabTag;
                        tc.SelectedIndex = 0;
                    }
                }
                else if(vm.TAG == "AdditionalDetails") {
                    // Additional details have no fixed tab, so configuration tabs, view models and
                    // providers are all removed at the same index before the manager renames them.
                    try {
                        WPF.DetailsConfiguration.AdditionalDetails.AdditionalTabs.RemoveAt(selectedTab);
                        WPF.AdditionalDetailsManager.ViewModels.RemoveAt(selectedTab);
                        ((ObservableCollectionEx<IRuleParameterExtendedProvider>)vm.RuleParamProvider).RemoveAt(selectedTab);
                        WPF.AdditionalDetailsManager.UpdateNames();
                    }
                    catch (Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
                }
                else if (vm.TAG == "DetailsOnHorElements") {
                    // Tab 0 is fixed and is never deleted. AdditionalTabs holds only the extra
                    // tabs, so its index is selectedTab - 1, while view models and providers
                    // include the fixed tab. For example, selectedTab 2 removes AdditionalTabs[1]
                    // and ViewModels[2].
                    if (selectedTab != 0) {
                        WPF.DetailsConfiguration.DetailsOnPlates.AdditionalTabs.RemoveAt(selectedTab-1);
                        WPF.DetailsOnPlateManager.ViewModels.RemoveAt(selectedTab);
                        ((ObservableCollectionEx<IRuleParameterExtendedProvider>)vm.RuleParamProvider).RemoveAt(selectedTab);
                        // The manager renames the tabs using the localized string under the key
                        // tabVerticalHoles.
                        WPF.DetailsOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));
                    }
                }
                else if (vm.TAG == "VerHoleElements") {
                    // Same offset scheme as plate details: the configuration index is one less
                    // than the view model and provider index.
                    if (selectedTab != 0) {
                        WPF.DetailsConfiguration.HolesOnPlates.AdditionalTabs.RemoveAt(selectedTab - 1);
                        WPF.HolesOnPlateManager.ViewModels.RemoveAt(selectedTab);
                        ((ObservableCollectionEx<IRuleParameterExtendedProvider>)vm.RuleParamProvider).RemoveAt(selectedTab);
                        WPF.HolesOnPlateManager.UpdateNames(Ac.Mui.Localization.GetString("tabVerticalHoles"));
                    }
                }
                else if (vm.TAG == "DetailsOnStud") {
                    // Same offset scheme for stud details, with renaming left to the stud manager.
                    if (selectedTab != 0) {
                        WPF.DetailsConfiguration.DetailsOnStud.AdditionalTabs.RemoveAt(selectedTab-1);
                        WPF.DetailsOnStudManager.ViewModels.RemoveAt(selectedTab);
                        ((ObservableCollectionEx<IRuleParameterExtendedProvider>)vm.RuleParamProvider).RemoveAt(selectedTab);
                        WPF.DetailsOnStudManager.UpdateNames();
                    }
                }
                else if (vm.TAG == "TConnection") {
                    // T joins sit in a nested tab control. The first TabControl in the visual tree
                    // supplies the inner index passed to the T join manager, and if none is found
                    // nothing is removed.
                    var pent = tc.FindVisualChildren<TabControl>().FirstOrDefault();
                    if (pent != null) {
                        WPF.TJoinsManager.RemoveClicked(pent.SelectedIndex);
                    }
                }
                else if (vm.TAG == "VConnection" || vm.TAG == "LConnection") {
                    // V and L joins take their manager from the selected outer tab when it is a
                    // VmManagerDoubleTab; otherwise conn is null and nothing is removed.
                    IJoinManagerAddRemove conn = (tc.SelectedItem as VmManagerDoubleTab)?.VmManager;
                    if (conn != null) {
                        var pent = tc.FindVisualChildren<TabControl>().FirstOrDefault();
                        if (pent != null) {
                            conn.RemoveClicked(pent.SelectedIndex);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Reports errors from every branch not caught by an inner handler, including the
                // casts and index lookups done first.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
