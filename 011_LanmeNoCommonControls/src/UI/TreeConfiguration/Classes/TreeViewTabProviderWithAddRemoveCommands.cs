/*
 * A tab with add and remove commands (see TreeViewTabProviderWithAddRemove) that are enabled only
 * while the owner's tests allow them, e.g. while the node has fewer tabs than it may hold.
 */
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderWithAddRemoveCommands : TreeViewTabProviderWithAddRemove
    {
        private readonly WeakFunc<bool> _canAddTab;
        private readonly WeakFunc<bool> _canRemoveTab;

        public TreeViewTabProviderWithAddRemoveCommands(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction)
        {
            _canAddTab = canAddTab;
            _canRemoveTab = canRemoveTab;
        }

        protected override bool CanAddTab() => _canAddTab == null || _canAddTab.Execute();

        protected override bool CanRemoveTab() => _canRemoveTab == null || _canRemoveTab.Execute();
    }
}
