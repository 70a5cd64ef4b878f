/*
 * Keeps the order of a configuration list in step with the order of its tabs after a tab has been
 * dragged to a new position. Drop lets the GongSolutions base handler move the tab, then
 * TabOrderChanged reads the module selected in the main view's list box and picks the list that
 * matches its TAG: siding nailing settings or secondary framing configurations. Both reorder
 * methods walk the tab control's items by position, match each tab's data to a list entry by Guid,
 * and swap that entry into the same position. Exceptions thrown anywhere in this path are caught
 * and ignored.
 */
using LanmeNo.CollectionExtensions;
using GongSolutions.Wpf.DragDrop;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class AdvancedConfigTabsDragDrip : DefaultDropHandler
    {
        /// <summary>
        /// Gives access to the main view (list box and tab control) and to the SAS settings whose
        /// lists are reordered.
        /// </summary>
        private AdvancedConfigTreeWindowVM _advancedConfigTreeWindowVM;
        public AdvancedConfigTabsDragDrip(AdvancedConfigTreeWindowVM advancedConfigTreeWindowVM)
        {
            _advancedConfigTreeWindowVM = advancedConfigTreeWindowVM;
        }
        public override void Drop(IDropInfo dropInfo)
        {
            // The base drop runs first, so tc.Items already holds the new tab order when the lists
            // are read.
            base.Drop(dropInfo);
            TabOrderChanged();
        }
        private void TabOrderChanged()
        {
            try
            {
                // Nothing is reordered unless the list box selection is a TreeViewNodeProvider; a
                // TAG other than the two below leaves every list unchanged.
                if (_advancedConfigTreeWindowVM.MainView.listBox.SelectedItem is TreeViewNodeProvider selectedModule)
                {
                    switch (selectedModule.TAG)
                    {
                        case "SidingNailingConfig":
                            ReorderSidingNailingRules(selectedModule);
                            break;
                        case "AdditionalFramingConfigTab":
                            ReorderSecondaryFramingNailingRules(selectedModule);
                            break;
                    }
                }
            }
            catch
            {
            }
        }
        private void ReorderSidingNailingRules(TreeViewNodeProvider currentNode)
        {
            try
            {
                // The selected index is saved here and written back after the loop, so the tab
                // control keeps the same selected position.
                int previousSelectedIndex = _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex;
                for (int index = 0; index < _advancedConfigTreeWindowVM.MainView.tc.Items.Count; index++)
                {
                    TreeViewTabProviderWithAddRemove tab = _advancedConfigTreeWindowVM.MainView.tc.Items[index] as TreeViewTabProviderWithAddRemove;

                    if (tab == null)
                        continue;

                    // Each pass puts the entry for the tab at this position into place, so earlier
                    // positions stay settled; for example, list [A,B,C] with tabs [C,A,B] swaps 0
                    // and 2 to give [C,B,A], then 1 and 2 to give [C,A,B], then finds B already at
                    // 2.
                    var oldIndex = _advancedConfigTreeWindowVM.SAS.SidingNailingSettings.FindIndex(x => x.Guid == (tab.Data as SidingNailingConfig).Guid);
                    if (oldIndex != index)
                    {
                        _advancedConfigTreeWindowVM.SAS.SidingNailingSettings.SwapIndexes(index, oldIndex);
                    }
                }
                _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex = previousSelectedIndex;
            }
            catch (Exception)
            {

            }
        }
        private void ReorderSecondaryFramingNailingRules(TreeViewNodeProvider currentNode)
        {
            try
            {
                int previousSelectedIndex = _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex;
                for (int i = 0; i < _advancedConfigTreeWindowVM.MainView.tc.Items.Count; i++)
                {
                    TreeViewTabProviderWithAddRemove tab = _advancedConfigTreeWindowVM.MainView.tc.Items[i] as TreeViewTabProviderWithAddRemove;

                    // A tab of another type is skipped, and its list position is not filled on
                    // that pass.
                    if (tab == null)
                        continue;

                    // This works like the siding loop, but it matches against
                    // SecondaryFrameConfiguration data in the secondary framing configuration
                    // list.
                    var oldIndex = _advancedConfigTreeWindowVM.SAS.SecondaryFramingConfig.Configurations.FindIndex(x => x.Guid == (tab.Data as SecondaryFrameConfiguration).Guid);
                    if (oldIndex != i)
                    {
                        _advancedConfigTreeWindowVM.SAS.SecondaryFramingConfig.Configurations.SwapIndexes(i, oldIndex);
                    }
                }
                _advancedConfigTreeWindowVM.MainView.tc.SelectedIndex = previousSelectedIndex;
            }
            catch (Exception)
            {

            }
        }
    }
}
