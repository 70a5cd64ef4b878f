/*
 * Lets the user reorder rule tabs by dragging. The window's tab control tc is registered as drag
 * source, drop target and drop handler. After the library's default drop, the matching SDRule is
 * moved within the configuration's Rules so the list follows the tabs.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using GongSolutions.Wpf.DragDrop;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class SmartDetailsTabDragDrop : DefaultDropHandler
    {
        private readonly TreeConfigMainWindow _window;

        public SmartDetailsTabDragDrop(TreeConfigMainWindow window)
        {
            _window = window;
            EnableTabsDragDrop();
        }

        private void EnableTabsDragDrop()
        {
            DragDrop.SetIsDragSource(_window.tc, true);
            DragDrop.SetIsDropTarget(_window.tc, true);
            DragDrop.SetDropHandler(_window.tc, this);
        }

        public override void Drop(IDropInfo dropInfo)
        {
            base.Drop(dropInfo);
            try
            {
                var data = dropInfo.Data as ITreeViewTabProvider;
                var rule = data?.Data as SDRule;
                var config = (_window.Nodes as DetailsConfigurationTreeWindowVM)?.SAS;
                if (config != null && rule != null )
                {
                    // A rule not found in Rules gives -1 and is ignored. The target is clamped to
                    // the last index: with 3 rules and InsertIndex 5, the rule's index and index 2
                    // go to SwapIndexes.
                    var index = config.Rules.FindIndex(r => r == rule);
                    if (index>=0)
                        config.Rules.SwapIndexes(index, Math.Min(dropInfo.InsertIndex, config.Rules.Count - 1));
                }
            }
            catch
            {

            }

        }
    }
}
