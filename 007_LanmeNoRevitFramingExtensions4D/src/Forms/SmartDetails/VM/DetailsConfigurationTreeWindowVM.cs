/*
 * Builds the node-and-tab view model for the smart-details configuration window. The constructor
 * stores the tab callbacks, the filter settings and the configuration, subscribes to the
 * configuration's PropertyChanged, and then calls InitTabs, which derived classes use to add nodes
 * through InitTreeNode. Every node carries the same configuration object as its Data and the node
 * type's name as its TAG. Whenever a configuration property changes, SettingsChanged walks every
 * tab of every node in TreeNodes and calls its RefreshTabImages method, if it has one, so tab
 * images follow the settings.
 */
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Common.Excecutors.Implementations;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    public class DetailsConfigurationTreeWindowVM : TreeWindowVM
    {
        /// <summary>
        /// Read once from the configuration in the constructor and fixed afterwards.
        /// </summary>
        protected readonly SmartDetailsConfigurationType ConfigType;
        private WPF_DOC_HACk _RDOC;
        private SmartDetailsConfiguration _sas;
        /// <summary>
        /// Never null after construction, because the constructor substitutes a default instance.
        /// </summary>
        protected FilterSmartDetailsTreeViewModel _filterSmartDetailsTreeViewSettings;
        /// <summary>
        /// These four callbacks are only stored here; derived classes reach them through these
        /// protected fields.
        /// </summary>
        protected WeakAction<TreeViewTabProviderWithAddRemove> _addTabAction;
        protected WeakAction<TreeViewTabProviderWithAddRemove> _removeTabAction;
        protected WeakFunc<bool> _canAddTab;
        protected WeakFunc<bool> _canRemoveTab;

        public WPF_DOC_HACk RDOC
        {
            get => _RDOC;
            set => _RDOC = value;
        }

        public SmartDetailsConfiguration SAS
        {
            get => _sas;
            set => _sas = value;
        }

        public bool IsModifyDetailsCommand { get; set; }

        public DetailsConfigurationTreeWindowVM(SmartDetailsConfiguration sas,
                                                FilterSmartDetailsTreeViewModel filterTreeViewSettings,
                                                WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
                                                WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
                                                WeakFunc<bool> canAddTab,
                                                WeakFunc<bool> canRemoveTab,
                                                bool isModifyCommand)
            : base(sas)
        {
            IsModifyDetailsCommand = isModifyCommand;
            _addTabAction = addTabAction;
            _removeTabAction = removeTabAction;
            _canAddTab = canAddTab;
            _canRemoveTab = canRemoveTab;
            ConfigType = sas.GetConfigType();
            _filterSmartDetailsTreeViewSettings = filterTreeViewSettings;
            // A caller may pass null; InitTreeNode reads this field, so it must hold an instance
            // before InitTabs runs below.
            if (_filterSmartDetailsTreeViewSettings == null)
                _filterSmartDetailsTreeViewSettings = new FilterSmartDetailsTreeViewModel();
            _sas = sas;
            _sas.PropertyChanged += SettingsChanged;
            // InitTabs is a virtual call made from this constructor. An override runs before the
            // derived constructor's body, so it can rely only on fields assigned above.
            InitTabs();
        }

        /// <summary>
        /// Does nothing here, so a view model of this exact type has no nodes.
        /// </summary>
        protected virtual void InitTabs()
        {
        }

        /// <summary>
        /// When the filter asks for nodes with inserting details only, a node that starts visible
        /// stays visible only if at least one rule's Data is an SDRule with
        /// DetailSettings.InsertDetails set. For example, three rules that all have InsertDetails
        /// off hide the node. An empty rules list also hides it, and tabs whose Data is not an
        /// SDRule are skipped. A node passed in as invisible stays invisible whatever the filter
        /// says.
        /// </summary>
        protected void InitTreeNode(ObservableCollectionEx<ITreeViewTabProvider> rules,
                                    string imagePath,
                                    string displaNameKey,
                                    bool isVisible,
                                    SmartDetailsTreeNodeType treeNodeType)
        {
            // check if we have any rules that can actually insert details, if not hide the logical node
            if (this._filterSmartDetailsTreeViewSettings.ShowOnlyNodesWithInsertDetails && isVisible)
                isVisible = rules.Select(x => x.Data as SDRule).
                                  Where(x => x != null).
                                  Any(x => x.DetailSettings.InsertDetails);

            string displayName = Ac.Mui.Localization.GetString(displaNameKey);
            // The localized name is passed both as the node's header and as its third constructor
            // argument.
            TreeViewNodeProvider tn = new TreeViewNodeProvider(displayName, rules, displayName)
                                          {
                                              ImageResourceName = imagePath,
                                              TextBlockWidth = 85,
                                              Data = _sas,
                                              IsVisible = isVisible,
                                              TAG = treeNodeType.ToString()
                                          };
            TreeNodes.Add(tn);
        }

        /// <summary>
        /// Runs on every PropertyChanged of the configuration, whatever the property name. Each
        /// tab's refresh is wrapped in its own try, so an exception from one tab is swallowed and
        /// the remaining tabs are still refreshed.
        /// </summary>
        public void SettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (TreeViewNodeProvider treeProvider in TreeNodes)
                    foreach (ITreeViewTabProvider tabItem in treeProvider.TabsProvider)
                        try
                        {
                            // The method is looked up by name among public methods at runtime, so
                            // tab types without it are simply passed over. If a tab type has
                            // several overloads of that name, the lookup throws, and the inner
                            // catch skips that tab.
                            MethodInfo methodInfo = tabItem.GetType().GetMethod("RefreshTabImages");
                            if (methodInfo != null)
                                methodInfo.Invoke(tabItem, new object[] { SAS });
                        }
                        catch
                        {
                        }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Names are built from the caption and a 1-based position. For example, a blank rule at
        /// index 0 becomes the caption followed by " 1". Names made only of whitespace count as
        /// blank, and any other existing name is left unchanged.
        /// </summary>
        public static void SetDisplayNameIfEmpty(SDRule rule, int ind)
        {
            if (string.IsNullOrWhiteSpace(rule.DisplayName))
                rule.DisplayName = Ac.Mui.Localization.GetString("globalCaptionRule") + " " + (ind + 1);
        }
    }
}
