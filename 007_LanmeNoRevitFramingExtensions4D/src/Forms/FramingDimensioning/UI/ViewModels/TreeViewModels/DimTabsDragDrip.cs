/*
 * Handles drops on the rule tab control. The GongSolutions default handler first moves the tab
 * inside TabsProvider. The selected rule wrapper's InnerMeasureRules is then reordered to match,
 * and listeners are notified so that tab order, colours and callbacks follow.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using Prism.Events;
using GongSolutions.Wpf.DragDrop;
using System;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class DimTabsDragDrip : DefaultDropHandler
    {
        private TreeViewModel _treeViewModel;
        private IEventAggregator _eventAggregator;

        public DimTabsDragDrip(TreeViewModel treeViewModel, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _treeViewModel = treeViewModel;
        }

        public override void Drop(IDropInfo dropInfo)
        {
            // The base drop runs first, so TabsProvider already holds the new order when
            // TabOrderChanged reads it.
            base.Drop(dropInfo);
            TabOrderChanged();
        }

        private void TabOrderChanged()
        {
            try
            {
                if (_treeViewModel.SelectedMeasureRule.InnerMeasureRules != null)
                {
                    int initialTabSelectedIndex = _treeViewModel.View.tc.SelectedIndex;

                    // Positions before newIndex are already final, so each swap only moves rules
                    // at later indexes. For example, with inner rules [A,B,C] and tabs [C,A,B]: at
                    // 0, C is found at 2 and swapped to give [C,B,A]; at 1, A is found at 2 and
                    // swapped to give [C,A,B]; at 2, B is already in place.
                    for (int newIndex = 0; newIndex < _treeViewModel.SelectedRule.TabsProvider.Count; newIndex++)
                    {

                        var tab = _treeViewModel.SelectedRule.TabsProvider[newIndex] as TreeViewTabViewModel;

                        if (tab != null)
                        {
                            int oldIndex = _treeViewModel.SelectedMeasureRule.InnerMeasureRules.FindIndex(x => x.Model.Equals(tab.Rule));

                            if (oldIndex >= 0 && oldIndex != newIndex)
                            {
                                _treeViewModel.SelectedMeasureRule.InnerMeasureRules.SwapIndexes(newIndex, oldIndex);
                            }
                        }
                    }

                    // MeasureRuleChangeEvent restyles the tab control, and MeasureOrderChangeEvent
                    // makes MainTreeViewModel reattach the tab callbacks. The saved index then
                    // reselects the tab that was active before the drop.
                    _eventAggregator.GetEvent<MeasureRuleChangeEvent>().Publish(_treeViewModel.SelectedMeasureRule);
                    _treeViewModel.ReorderTabProviders();
                    _eventAggregator.GetEvent<MeasureOrderChangeEvent>().Publish();
                    _treeViewModel.RebindNestedTabColor();
                    _treeViewModel.View.tc.SelectedIndex = initialTabSelectedIndex;

                }
            }
            catch { }
        }
    }
}
