/*
 * The tree view model the details configuration window shows: one node for each kind of rule,
 * each node holding one tab per rule of that kind, the rule being the tab's Data. A split
 * configuration shows only the split rules node; a details configuration the side and height
 * point rules nodes and every other node that holds rules.
 */
using System.Linq;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// Builds the MEP details tree: each of nine rule kinds becomes one node whose tabs are that
    /// kind's rules, and a node is shown or hidden by the configuration type.
    /// </summary>
    public class MepDetailsConfigurationTreeWindowVm : DetailsConfigurationTreeWindowVM
    {
        /// <summary>
        /// Image names are appended to this pack path as they are, so each must be a bare file name
        /// inside the Tree images folder.
        /// </summary>
        private const string TreeImagesBasePath = "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\Forms\\SmartDetails\\Resources\\Images\\Tree\\";

        public MepDetailsConfigurationTreeWindowVm(SmartDetailsConfiguration sas,
                                                   FilterSmartDetailsTreeViewModel filterTreeViewSettings,
                                                   WeakAction<TreeViewTabProviderWithAddRemove> addTabAction,
                                                   WeakAction<TreeViewTabProviderWithAddRemove> removeTabAction,
                                                   WeakFunc<bool> canAddTab,
                                                   WeakFunc<bool> canRemoveTab,
                                                   bool isModifyCommand)
            : base(sas, filterTreeViewSettings, addTabAction, removeTabAction, canAddTab, canRemoveTab, isModifyCommand)
        {
        }

        /// <summary>
        /// Runs from the base constructor, so it reads only the fields the base has set.
        /// </summary>
        protected override void InitTabs()
        {
            // A rule whose RuleType is none of the nine kinds below gets no tab, because each node
            // only takes rules of its own kind.
            AddRulesNode(SmartDetailsTreeNodeType.HorizontalLineSideRules, "LineBasedSideFacesTree.png", "treenodeLineSideBased");
            AddRulesNode(SmartDetailsTreeNodeType.LineEndRules, "LineBasedEndFacesTree.png", "treenodeLineEndBased");
            AddRulesNode(SmartDetailsTreeNodeType.LineHeightRules, "LineBasedTopBottomFacesTree.png", "treenodeLineTopBottomBased");
            AddRulesNode(SmartDetailsTreeNodeType.LineHeightRulesCopy, "LineBasedTopBotPerpFaces.png", "treenodeLineTopBottomBasedCopy");
            AddRulesNode(SmartDetailsTreeNodeType.VerticalLineSideRules, "LineBasedVerticalSideFaces.png", "treenodeLineVerticalSideBased");
            AddRulesNode(SmartDetailsTreeNodeType.PointSideRules, "PointSideFacesTree.png", "treenodePointBasedSideFace");
            AddRulesNode(SmartDetailsTreeNodeType.PointEndRules, "PointEndFacesTree.png", "treenodePointBasedEndFaces");
            AddRulesNode(SmartDetailsTreeNodeType.PointHeightRules, "PointTopBottomFacesTree.png", "treenodePointBasedTopBottomFaces");
            // Split rules reuse the point top and bottom image of the PointHeightRules node, under
            // their own display name key.
            AddRulesNode(SmartDetailsTreeNodeType.SplitRules, "PointTopBottomFacesTree.png", "treenodePointBasedSplitTopBottomFaces");
        }

        private void AddRulesNode(SmartDetailsTreeNodeType nodeType, string imageName, string displayNameKey)
        {
            // GetAllConfigRules skips null entries and gives an empty list when Rules is null, so
            // such a configuration yields nodes with no tabs.
            var rules = SAS.GetAllConfigRules().Where(r => r.Identity.RuleType == nodeType).ToList();
            // A split configuration shows the split rules alone, a details configuration the rest:
            // the side and height point rules that MEP details are made of, and any other kind it
            // holds rules of.
            bool isVisible = (nodeType == SmartDetailsTreeNodeType.SplitRules) == (ConfigType == SmartDetailsConfigurationType.Splits)
                             && (rules.Any() || nodeType == SmartDetailsTreeNodeType.PointSideRules
                                 || nodeType == SmartDetailsTreeNodeType.PointHeightRules
                                 || nodeType == SmartDetailsTreeNodeType.SplitRules);
            // A kind with no rules still gets a node built from this empty collection; only its
            // visibility decides whether it appears. For example, PointEndRules in a details
            // configuration with no such rules gives true for the type test, but no rules and no
            // listed exception, so it is hidden. SplitRules in a details configuration fails the
            // type test and stays hidden even if it has rules.
            var tabs = new ObservableCollectionEx<ITreeViewTabProvider>();
            // The index counts rules of this kind only: the third line end rule gets 2, however
            // many rules of other kinds come before it.
            for (int i = 0; i < rules.Count; i++)
            {
                // This call runs before the tab reads DisplayName, so the tab takes whatever name
                // the rule holds after it.
                SetDisplayNameIfEmpty(rules[i], i);
                TreeViewTabProviderBase tab = CreateTab(nodeType);
                tab.Data = rules[i];
                tab.DisplayName = rules[i].DisplayName;
                tabs.Add(tab);
            }
            // Every node, visible or not, is passed to InitTreeNode with its tabs and its kind.
            InitTreeNode(tabs, TreeImagesBasePath + imageName, displayNameKey, isVisible, nodeType);
        }

        /// <summary>
        /// Picks the tab class for a node kind; each tab gets the same add, remove and can-add and
        /// can-remove delegates from the base fields.
        /// </summary>
        private TreeViewTabProviderBase CreateTab(SmartDetailsTreeNodeType nodeType)
        {
            switch (nodeType)
            {
                case SmartDetailsTreeNodeType.HorizontalLineSideRules:
                    return new LineSideFacesTabProvider(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                case SmartDetailsTreeNodeType.LineEndRules:
                    return new LineEndFacesTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                case SmartDetailsTreeNodeType.LineHeightRules:
                    return new LineTopBottomBasedTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                case SmartDetailsTreeNodeType.LineHeightRulesCopy:
                    return new LineTopBottomBasedCopyTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                case SmartDetailsTreeNodeType.VerticalLineSideRules:
                    return new LineVerticalSideFacesTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                case SmartDetailsTreeNodeType.PointSideRules:
                    return new PointSideFacesTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                case SmartDetailsTreeNodeType.PointEndRules:
                    return new PointEndFacesTab(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
                // PointHeightRules, SplitRules and any kind not listed above all land here and get
                // a PointBasedTabProvider.
                default:
                    return new PointBasedTabProvider(_addTabAction, _removeTabAction, _canAddTab, _canRemoveTab);
            }
        }
    }
}
