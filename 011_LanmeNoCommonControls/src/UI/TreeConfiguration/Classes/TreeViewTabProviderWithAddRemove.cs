/*
 * A tab whose header offers to add a tab like it or to remove it: both commands hand the tab itself
 * to the callbacks its owner gave, which edit the configuration and the node's tabs.
 */
using System.Windows.Input;
using System.Xml.Serialization;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeViewTabProviderWithAddRemove : TreeViewTabProviderBase
    {
        private ICommand _addTabCommand;
        private ICommand _removeTabCommand;

        public TreeViewTabProviderWithAddRemove(WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
            WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction)
        {
            AddTabAction = addTabAction;
            RemoveTabAction = removeTabAction;
        }

        [XmlIgnore]
        public WeakAction<TreeViewTabProviderWithAddRemove> AddTabAction { get; set; }

        [XmlIgnore]
        public WeakAction<TreeViewTabProviderWithAddRemove> RemoveTabAction { get; set; }

        [XmlIgnore]
        public ICommand AddTabCommand
        {
            get => _addTabCommand ??= new RelayCommandWithRS(_ => AddTabAction?.Execute(this), _ => CanAddTab());
            set => _addTabCommand = value;
        }

        [XmlIgnore]
        public ICommand RemoveTabCommand
        {
            get => _removeTabCommand ??= new RelayCommandWithRS(_ => RemoveTabAction?.Execute(this), _ => CanRemoveTab());
            set => _removeTabCommand = value;
        }

        protected virtual bool CanAddTab() => true;

        protected virtual bool CanRemoveTab() => true;
    }
}
