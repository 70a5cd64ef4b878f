/*
 * Builds the Sheathing Trimming tree node with one tab per trimming configuration item, and
 * handles the add and remove buttons on those tabs. A builder is made for a main window and given
 * visibility settings, an image path, the configuration and a tab builder; Provide then creates
 * the node. AddTab and RemoveTab keep the item list, the node's tabs and the window's tab control
 * in step, keeping between one and ten items.
 */
#region Namespaces

using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System;
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;

#endregion

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc
{
    public class SheathingTrimmingTreeNodeBuilder
    {
        #region Constructors

        /// <summary>
        /// The constructor is private, so instances come only from ForTreeConfigMainWindow.
        /// </summary>
        private SheathingTrimmingTreeNodeBuilder(TreeConfigMainWindow mainView)
        {
            _mainView = mainView;
        }

        public static SheathingTrimmingTreeNodeBuilder ForTreeConfigMainWindow(TreeConfigMainWindow mainView)
        {
            return new SheathingTrimmingTreeNodeBuilder(mainView);
        }

        #endregion

        #region Public Methods

        public SheathingTrimmingTreeNodeBuilder UsingVisibilitySettings(AdvancedExportSettingsVisibility settings)

        {
            // The value is kept per builder, and the last call applies to every later Provide of
            // this builder.
            _visibilitySettings = settings;

            return this;
        }

        public SheathingTrimmingTreeNodeBuilder SetTabImageBasePath(string treeImagesBasePath)
        {
            _treeImagesBasePath = treeImagesBasePath;

            return this;
        }

        public SheathingTrimmingTreeNodeBuilder ForConfiguration(SheathingTrimmingConfiguration configuration)
        {
            _config = configuration;

            return this;
        }

        public SheathingTrimmingTreeNodeBuilder UsingTabBuilder(AddRemoveConfigurationTabBuilder tabBuilder)
        {
            _tabBuilder = tabBuilder;

            return this;
        }

        /// <summary>
        /// Provides the tree view node.
        /// This is a delayed operation (this means it is executed only when requested)
        /// </summary>
        /// <returns></returns>
        public TreeViewNodeProvider Provide()
        {
            // Provide reads _config and _tabBuilder directly, so ForConfiguration and
            // UsingTabBuilder must be called before it.
            TreeViewNodeProvider nodeProvider = new TreeViewNodeProvider(Localization.GetString("globalCaptionSheetingTrimmingConfig", "Sheathing Trimming"),
                                        new ObservableCollectionEx<ITreeViewTabProvider>(), "SheetingTrimmingConfig");

            nodeProvider.VisibilitySettings = _visibilitySettings;


            // The image name is appended directly, so the base path needs its own trailing
            // separator.
            nodeProvider.ImageResourceName = _treeImagesBasePath + "OpeningTrimmingTree.png";

            nodeProvider.Data = nodeProvider;

            foreach (SheetingTrimmingConfig configItem in _config.ConfigItems)
            {
                nodeProvider.TabsProvider.Add(CreateTab(configItem));
            }

            return nodeProvider;
        }

        private ITreeViewTabProvider CreateTab(SheetingTrimmingConfig configItem)
        {
            // Reuses the one shared tab builder and overwrites all its values each time. Build
            // still returns a new tab whose data context is this item.
            return _tabBuilder
                    .SetAddTabAction(new WeakAction<TreeViewTabProviderWithAddRemove>(AddTab, true))
                    .SetRemoveTabAction(new WeakAction<TreeViewTabProviderWithAddRemove>(RemoveTab, true))
                    .SetTagName("SheetingTrimmingConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionSheetingTrimming", "Sheathing Trimming"))
                    .SetTabInnerImage(@"pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\Forms\PartConfiguration\Resources\Images\Tabs\CNC\SheathingTrimming_Tab_2D.png")
                    .SetDataContext(configItem)
                    .Build();
        }

        public void AddTab(TreeViewTabProviderWithAddRemove tabsProvider)
        {
            // Any exception is caught and ignored, which ends the call with no message.
            try
            {
                // The upper limit is ten items: when ten exist, the add button does nothing.
                if (_config.ConfigItems.Count == 10)
                    return;

                TreeViewNodeProvider nodeProvider = _mainView.NodeData as TreeViewNodeProvider;
                if (nodeProvider == null)
                    return;

                // The new item copies the item behind the pressed tab, so it starts with that
                // tab's settings.
                SheetingTrimmingConfig clone =
                    ObjectCopier.CloneXML<SheetingTrimmingConfig>(tabsProvider.Data as SheetingTrimmingConfig);

                if (clone == null)
                    return;

                // A fresh Uid keeps the copy distinct from its source item.
                clone.Uid = Guid.NewGuid().ToString();
                clone.ValidForLayers.InverseUtilization();

                // The item joins the configuration before its tab is made, so both lists gain
                // their entry at the end.
                _config.ConfigItems.Add(clone);

                ITreeViewTabProvider newTab = CreateTab(clone);
                nodeProvider.TabsProvider.Add(newTab);

                // The tab control is pointed at the node's tab list again and the new tab is
                // selected, so the user lands on the copy.
                _mainView.tc.ItemsSource = nodeProvider.TabsProvider;

                _mainView.tc.SelectedItem = newTab;
            }
            catch { }
        }

        public void RemoveTab(TreeViewTabProviderWithAddRemove tabsProvider)
        {
            try
            {
                // At least one item always stays: when only one is left, remove does nothing.
                if (_config.ConfigItems.Count == 1)
                    return;

                TreeViewNodeProvider nodeProvider = _mainView.NodeData as TreeViewNodeProvider;
                if (nodeProvider == null)
                    return;

                // The item is removed by the tab's data object, so the configuration item and its
                // tab go together.
                _config.ConfigItems.Remove(tabsProvider.Data as SheetingTrimmingConfig);

                // The index is read before removal so that a neighbouring tab can be selected
                // afterwards.
                int indexOf = nodeProvider.TabsProvider.IndexOf(tabsProvider);

                nodeProvider.TabsProvider.Remove(tabsProvider);

                _mainView.tc.ItemsSource = nodeProvider.TabsProvider;
                // Removing index 2 selects index 1. Removing index 0 selects the tab that moved
                // into position 0.
                _mainView.tc.SelectedIndex = indexOf > 0 ? (indexOf - 1) : indexOf;
            }
            catch { }
        }

        #endregion

        #region Fields

        private TreeConfigMainWindow _mainView;
        private SheathingTrimmingConfiguration _config;
        private AddRemoveConfigurationTabBuilder _tabBuilder;
        private string _treeImagesBasePath;
        private AdvancedExportSettingsVisibility _visibilitySettings;

        #endregion
    }
}
