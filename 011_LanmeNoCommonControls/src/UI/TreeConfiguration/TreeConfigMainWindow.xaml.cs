/*
 * The tree configuration window: a row for choosing, saving, renaming and deleting the stored
 * configurations (filled by a configuration manager), the nodes of the shown configuration in a
 * list and the visible tabs of the selected node beside it, drawn with the templates the callers
 * merge into its resources. Windows opened through TMainWindow2Shower are kept by their key in
 * SingletonInstance while they are open.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.ElementExtentions;

namespace LanmeNo.CommonControls.UI.TreeConfiguration
{
    public partial class TreeConfigMainWindow : Window
    {
        public static Dictionary<string, TreeConfigMainWindow> SingletonInstance { get; } = new Dictionary<string, TreeConfigMainWindow>();

        public TreeConfigMainWindow()
        {
            InitializeComponent();
        }

        public DocumentContainer DocHolder { get; set; }

        public string HelpUrl { get; set; }

        /// <summary>The configuration shown.</summary>
        public TreeWindowVM Nodes { get; private set; }

        /// <summary>The Data of the selected node, which its tabs' templates edit.</summary>
        public object NodeData { get; set; }

        /// <summary>The visibility settings of the selected node (or the window's own), which its tabs' templates read.</summary>
        public object VisibilitySettings { get; set; }

        /// <summary>Shows the configuration's nodes and selects the first visible one.</summary>
        public void BindCurrentConfig(TreeWindowVM nodes)
        {
            Nodes = nodes;
            DataContext = nodes;
            listBox.ItemsSource = nodes?.TreeNodes;
            SetActiveTabWithFirstVisibleNode();
        }

        /// <summary>Shows the nodes and tabs again after their visibility changed.</summary>
        public void Refresh()
        {
            listBox.Items.Refresh();
            ShowNode(listBox.SelectedItem as TreeViewNodeProvider);
        }

        public void SetActiveTabWithFirstVisibleNode()
        {
            TreeViewNodeProvider first = Nodes?.TreeNodes?.FirstOrDefault(x => x.IsVisible);
            listBox.SelectedItem = first;
            ShowNode(first);
        }

        private void listBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.Source is ListBox)
                ShowNode(listBox.SelectedItem as TreeViewNodeProvider);
        }

        private void ShowNode(TreeViewNodeProvider node)
        {
            if (node == null)
            {
                tc.ItemsSource = null;
                return;
            }
            NodeData = node.Data;
            if (node.VisibilitySettings != null)
                VisibilitySettings = node.VisibilitySettings;
            tc.ItemsSource = node.TabsProvider.Where(x => x.IsVisible).ToList();
            tc.SelectedIndex = 0;
        }
    }
}
