/*
 * What the tree configuration window shows for one configuration: the nodes of its list, each with
 * its tabs. A configuration's own view model derives from it and fills TreeNodes from the
 * configuration it is built on.
 */
using System.ComponentModel;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes
{
    public class TreeWindowVM : INotifyPropertyChanged
    {
        private ObservableCollectionEx<TreeViewNodeProvider> _treeNodes = new ObservableCollectionEx<TreeViewNodeProvider>();

        public event PropertyChangedEventHandler PropertyChanged;

        public TreeWindowVM()
        {
        }

        public TreeWindowVM(object configuration)
        {
            Configuration = configuration;
        }

        /// <summary>The configuration the nodes show.</summary>
        public object Configuration { get; }

        public ObservableCollectionEx<TreeViewNodeProvider> TreeNodes
        {
            get => _treeNodes;
            set
            {
                _treeNodes = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TreeNodes)));
            }
        }
    }
}
