/*
 * The tab that edits the groups of a smart details configuration; its Data is the groups' view
 * model, drawn by the template tagged ConfigurationGroupTab.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class ConfigurationGroupTab : TreeViewTabProviderWithAddRemoveCommands
    {
        public ConfigurationGroupTab(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
            WeakFunc<bool> canAddTab,
            WeakFunc<bool> canRemoveTab) : base(addTabAction, removeTabAction, canAddTab, canRemoveTab)
        {
            TAG = nameof(ConfigurationGroupTab);
        }
    }
}
