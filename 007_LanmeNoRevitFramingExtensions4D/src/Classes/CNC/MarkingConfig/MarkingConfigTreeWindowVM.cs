/*
 * Builds the navigation tree for a CNC marking configuration window: one node per enabled member
 * category (frame, plates, studs, CLT panels, wooden details, nailers, sheathing) plus an element
 * filtering node, each holding tabs bound to parts of the shared MarkingConfigVM. The constructor
 * stores the settings, the per-category filtering view models and the naming parameters, then
 * calls InitTabs once, which adds nodes to TreeNodes in a fixed order. While building tabs it
 * creates missing naming rules, wraps them in selection view models and preselects default
 * parameters when nothing is selected yet. SettingsChangeed refreshes tab images by reflection
 * whenever the configuration raises PropertyChanged, and once after the tree is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Autodesk.Revit.DB;

using LanmeNo.Revit.FramingExtensions4D;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.Tabs.Cnc;

using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using LanmeNo.CommonControls.UI.TreeConfiguration.Classes;
using LanmeNo.CommonControls.UI.ItemsSelection;

using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.BimCore.Models.NamingPartInfo;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Common.Model;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Filtering.Model;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;


namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    public class MarkingConfigTreeWindowVM : TreeWindowVM
    {
        /// <summary>
        /// Backing field for SAS and the configuration that every tab and node reads and writes;
        /// the constructor replaces the default instance with the one it is given.
        /// </summary>
        private MarkingConfigVM _sas = new MarkingConfigVM();
        public MarkingConfigVM SAS
		{
			get => _sas;
			set => _sas = value;
		}
        /// <summary>
        /// Switches deciding which nodes and tabs exist, their captions and their visibility
        /// settings; InitTabs relies on it being non-null.
        /// </summary>
        private MarkingConfigUISettings _markingUiSettings;
        /// <summary>
        /// Filtering view models keyed by category; AddFilteringNodeTabs loads persisted rules into
        /// them and hands them to the configuration.
        /// </summary>
        private Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> _filteringVmsByCategories;
        /// <summary>
        /// Parameters that can serve as naming parts, per category; a category with no key gets no
        /// parameter-based naming tabs in member nodes.
        /// </summary>
        private Dictionary<MarkingUiCategory, List<IParamInfo>> _availableNamingPartsByCategoriesVms;
        /// <summary>
        /// Filter view models for sidings and nailers; InitTabs copies them into
        /// SidingMarkingOnNailerConfig before the nailers node is built.
        /// </summary>
        FilteringBy3ViewModel<Element, Parameter, object> _sidingMarkingOnNailerSidingsFilterVm;
        FilteringBy3ViewModel<Element, Parameter, object> _sidingMarkingOnNailerNailersFilterVm;

        /// <summary>
        /// The event subscription and the base class use the sas object passed in. If
        /// ManageConfigBySaw is set, its return value becomes _sas, and every tab built afterwards
        /// binds to that returned object.
        /// </summary>
        public MarkingConfigTreeWindowVM(MarkingConfigVM sas, MarkingConfigUISettings markingUiSettings, 
            Dictionary<MarkingUiCategory, FilteringBy3ViewModel<Element, Parameter, object>> filteringVmsByCategories,
            Dictionary<MarkingUiCategory, List<IParamInfo>> availableNamingPartsByCategories,
            FilteringBy3ViewModel<Element, Parameter, object> sidingMarkingOnNailerSidingsFilterVm,
            FilteringBy3ViewModel<Element, Parameter, object> sidingMarkingOnNailerNailersFilterVm) : 
            base(sas)
        {
            _sas = sas;
            _sas.PropertyChanged += SettingsChangeed;
            if (_sas != null && markingUiSettings?.ManageConfigBySaw != null)
            {
                _sas = markingUiSettings?.ManageConfigBySaw.Invoke(_sas);
            }
            _markingUiSettings = markingUiSettings;
            _filteringVmsByCategories = filteringVmsByCategories;
            _availableNamingPartsByCategoriesVms = availableNamingPartsByCategories;
            _sidingMarkingOnNailerSidingsFilterVm = sidingMarkingOnNailerSidingsFilterVm;
            _sidingMarkingOnNailerNailersFilterVm = sidingMarkingOnNailerNailersFilterVm;
            // Must run last, because tab building reads every field assigned above.
            InitTabs();
        }

        /// <summary>
        /// Pack URI prefix for tree icons compiled into the assembly; an image name such as "Plate"
        /// resolves to this prefix plus "Plate.png".
        /// </summary>
        private string TreeImagesBasePath => "pack://application:,,,/LanmeNo.Revit.FramingExtensions4D;component\\" +
                                          "Forms\\PartConfiguration\\Resources\\Images\\Tree\\";

        /// <summary>
        /// Adds nodes to TreeNodes in the order of the checks below, so the tree shows Frame,
        /// Plates, Studs, CLT Panels, Wooden Details, Nailers, Sheathing, then Element Filtering
        /// for whichever flags are set. One builder is shared by the frame and filtering nodes,
        /// while each member node creates its own.
        /// </summary>
        private void InitTabs()
        {
            TreeConfigTabBuilder<MouseMoveChangeImageTabBase> tabBaseBuilder = new TreeConfigTabBuilder<MouseMoveChangeImageTabBase>();
            if(_markingUiSettings!.AddFrameNamingNode && _markingUiSettings.FrameMarkingTabs != null)
            {
                AddFrameTabs(tabBaseBuilder);
            }
            if (_markingUiSettings!.AddPlatesMarkingNode )
            {
                // Each time the tree is built, the plate label sides are overwritten with these
                // five values, whatever was stored before.
                if (_sas?.PlatesMarkingRules?.CommonNamingRule != null)
                {
                    _sas.PlatesMarkingRules.CommonNamingRule.MarkLabelSides = new List<LayoutMarkingSideEnum>()
                    {
                        LayoutMarkingSideEnum.Left,
                        LayoutMarkingSideEnum.Right,
                        LayoutMarkingSideEnum.Inner,
                        LayoutMarkingSideEnum.Outer,
                        LayoutMarkingSideEnum.FromStudsSide
                    };
                }
                InitFrameMemberMarkingTab("PlatesMarkingSettings",
                    Ac.Mui.Localization.GetString("globalCaptionPlatesAndRimJoists", "Plates/Rim Joists"),
                    "Plate",
                    "CommonPlatesMarkingConfigTab",
                    _sas.PlatesMarkingRules,
                    MarkingUiCategory.StructuralFraming);
            }
                
            if (_markingUiSettings!.AddStudsMarkingNode)
                InitFrameMemberMarkingTab("StudsMarkingSettings",
                    Ac.Mui.Localization.GetString("globalCaptionStudsAndJoists", "Studs/Joists"),
                    "Stud",
                    "CommonStudsMarkingConfigTab",
                    _sas.StudsMarkingRules,
                    MarkingUiCategory.StructuralFraming);
            if (_markingUiSettings!.AddCltPanelsMarkingNode)
                InitFrameMemberMarkingTab("CltPanelsMarkingSettings",
                    Ac.Mui.Localization.GetString("globalCaptionCltPanels", "CLT Panels"),
                    "CltPanels",
                    "CommonMarkingConfigTab",
                    _sas.CltPanelsMarkingRules,
                    MarkingUiCategory.CltPanels);
            if (_markingUiSettings!.AddDetailsNode)
            {
                // Details get a node when marks are not named by parameter, or when naming
                // parameters exist for the details category, so the parameter-based tabs have
                // something to list.
                if (!_markingUiSettings.UseNamingRuleByParameterForMark() || _availableNamingPartsByCategoriesVms.IsNotEmptySequence(MarkingUiCategory.StructuralFramingDetails))
                    InitFrameMemberMarkingTab("DetailsMarkingSettings",
                        Ac.Mui.Localization.GetString("globalCaptionWoodenDetails", "Wooden Details"),
                        "WoodDetails",
                        "CommonMarkingConfigTab",
                        _sas.WoodenDetailsMarkingRules,
                        MarkingUiCategory.StructuralFramingDetails);
                
            }

            if (_markingUiSettings!.AddNailersNode)
            {
                // The nailer filters are placed into the siding configuration before the node is
                // built, so the nailers tab's data context already holds them.
                _sas.SidingMarkingRules.SidingMarkingOnNailerConfig.SidingFilteringVM = this._sidingMarkingOnNailerSidingsFilterVm;
                _sas.SidingMarkingRules.SidingMarkingOnNailerConfig.NailerFilteringVM = this._sidingMarkingOnNailerNailersFilterVm;

                InitFrameMemberMarkingTab("SidingMasrkingOnNailersSettings",
                    Ac.Mui.Localization.GetString("globalCaptionNailers", "Nailers"),
                    "Plate",
                    "SidingMarkingOnNailersConfigTab",
                    _sas.SidingMarkingRules,
                    MarkingUiCategory.Nailers);
            }

            
                

            if (_markingUiSettings!.AddSheathingNode)
                InitFrameMemberMarkingTab("SheathingMarkingSettings",
                    Ac.Mui.Localization.GetString("globalCaptionSheathing", "Sheathing"),
                    "Stud",
                    "CommonMarkingConfigTab",
                    _sas.SheathingMarkingRules,
                    MarkingUiCategory.Sheathing);
            if (_markingUiSettings!.AddFiltersNode)
                AddFilteringNodeTabs(tabBaseBuilder);

            // Called with null arguments so that tab images match the current settings once all
            // nodes exist.
            SettingsChangeed(null, null);
        }

        /// <summary>
        /// Builds the Frame node. Missing frame rules and naming rules are created with defaults.
        /// Naming tabs are added only when the naming parameter dictionary is non-null; otherwise
        /// the node is added with no tabs. The job name tab always comes first, followed by the
        /// optional bundle and component panel tabs.
        /// </summary>
        private void AddFrameTabs(TreeConfigTabBuilder<MouseMoveChangeImageTabBase> tabBaseBuilder)
        {
            ObservableCollectionEx<ITreeViewTabProvider> providers = new ObservableCollectionEx<ITreeViewTabProvider>();
            if (_availableNamingPartsByCategoriesVms != null)
            {
                
                if (_sas.FrameMarkingRules == null)
                {
                    _sas.FrameMarkingRules = CNCMarkingRuleByParameters.CreateDefaultFrameNamigConfiguration();
                }

                if (_sas.FrameMarkingRules.FrameNamingRule == null)
                {
                    _sas.FrameMarkingRules.FrameNamingRule = new NamingRuleByParameter();
                }
                // Every frame naming tab draws its choices from the HostFrame category list, and
                // each tab gets its own selection view model.
                _sas.FrameMarkingRules.FrameNamingRuleVM = InitFrameNamigRulesViewModel(_sas.FrameMarkingRules.FrameNamingRule,_availableNamingPartsByCategoriesVms, MarkingUiCategory.HostFrame);
                var frameJobNaming = tabBaseBuilder
                    .SetTagName("GeneralLabelByParametersConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("labelJobName", "Job Name"))
                    .SetDataContext(_sas.FrameMarkingRules.FrameNamingRuleVM)
                    .Build();
                providers.Add(frameJobNaming);

                if (_markingUiSettings.FrameMarkingTabs!.AddBundleNamingTab )
                {
                    if (_sas.FrameMarkingRules.MarkNamingRule == null)
                    {
                        _sas.FrameMarkingRules.MarkNamingRule = new NamingRuleByParameter();
                    }
                    _sas.FrameMarkingRules.MarkNamingRuleVM = InitFrameNamigRulesViewModel(_sas.FrameMarkingRules.MarkNamingRule, _availableNamingPartsByCategoriesVms, MarkingUiCategory.HostFrame);
                    var bundleNamingTab = tabBaseBuilder
                        .SetTagName("GeneralLabelByParametersConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("labelBundleName", "Bundle Name"))
                        .SetDataContext(_sas.FrameMarkingRules.MarkNamingRuleVM)
                        .Build();
                    providers.Add(bundleNamingTab);
                }
                if (_markingUiSettings.FrameMarkingTabs.AddComponentPanelNamingTab)
                {
                    if (_sas.FrameMarkingRules.ComponentNamingRule == null)
                    {
                        _sas.FrameMarkingRules.ComponentNamingRule = new NamingRuleByParameter();
                    }
                    _sas.FrameMarkingRules.ComponentNamingRuleVM = InitFrameNamigRulesViewModel(_sas.FrameMarkingRules.ComponentNamingRule, _availableNamingPartsByCategoriesVms, MarkingUiCategory.HostFrame);
                    var componentNamingTab = tabBaseBuilder
                        .SetTagName("GeneralLabelByParametersConfigTab")
                        .SetDisplayName(_markingUiSettings.FrameMarkingTabs.ComponentPanelNamingTabCaption)
                        .SetDataContext(_sas.FrameMarkingRules.ComponentNamingRuleVM)
                        .Build();
                    providers.Add(componentNamingTab);
                }
            }
            // The node's Data is the frame rules object, which may still be null when the naming
            // parameter dictionary was null and the creation step above was skipped.
            var node = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionFrameMark", "Frame"), providers, "FrameMarkingSettings");
            node.ImageResourceName = TreeImagesBasePath + "MainSettings.png";
            node.Data = _sas.FrameMarkingRules;
            node.VisibilitySettings = _markingUiSettings.TabsUiSettings[MarkingUiCategory.HostFrame];
            TreeNodes.Add(node);
        }
        
        /// <summary>
        /// Builds one member node from the per-category entry in MemberMarkingTabs. Tabs are
        /// appended in a fixed order: common, mark, material, type name, type id name, species,
        /// module, position, annotation, element number, group, assembly number. Naming-rule tabs
        /// need the category to be present in the naming parameter dictionary; a missing rule is
        /// created before its view model is built. The node is added even if it ends up with no
        /// tabs.
        /// </summary>
        private void InitFrameMemberMarkingTab(string treeNodeTag, string treeNodeDisplayName, string imageName, string commonSettingsTag, CNCMarkingRule membersMarkingRules, MarkingUiCategory memberCategory)
        {
            // When IsValueEmpty reports no tab settings for this category, nothing is added to the
            // tree.
            if (_markingUiSettings!.MemberMarkingTabs.IsValueEmpty(memberCategory))
                return;
            ObservableCollectionEx<ITreeViewTabProvider> providers = new ObservableCollectionEx<ITreeViewTabProvider>();
            TreeConfigTabBuilder<MouseMoveChangeImageTabBase> tabBaseBuilder 
                = new TreeConfigTabBuilder<MouseMoveChangeImageTabBase>();
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddCommonSettingsTab)
            {
                var commonTab = tabBaseBuilder
                    .SetTagName(commonSettingsTag)
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionCommonMarkingConfiguration", "Common"))
                    .SetDataContext(membersMarkingRules)
                    .Build();
                providers.Add(commonTab);
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddMemberMarkingTab)
            {
                // The two mark branches are exclusive. With parameter naming on and parameters
                // available, the parameter tab is added. With it off, the obsolete tab is added.
                // With it on but no parameters for the category, no mark tab is added.
                if (_markingUiSettings.MemberMarkingTabs[memberCategory].UseNamingRuleByParameterForMark &&
                    (_availableNamingPartsByCategoriesVms?.ContainsKey(memberCategory) ?? false))
                {
                    if (membersMarkingRules.MarkLabelNamingRule == null)
                    {
                        membersMarkingRules.MarkLabelNamingRule = new NamingRuleByParameter();
                    }
                    // With no saved selection, the fixed parameter id is tried first and then the
                    // "FM SortMark" name, matched exactly and then as a substring.
                    membersMarkingRules.MarkLabelNamingRuleVM = InitMarkNamigRulesViewModel(membersMarkingRules.MarkLabelNamingRule, 
                        _availableNamingPartsByCategoriesVms, 
                        memberCategory, 
                        new List<string>{ "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" },
                        new List<string>{ "FM SortMark" });
                    var memberTab = tabBaseBuilder
                        .SetTagName("MarkingByParametersConfigTab")
                        .SetDisplayName(_markingUiSettings.MemberMarkingTabs[memberCategory].MemberMarkTabCaption)
                        .SetDataContext(membersMarkingRules)
                        .Build();
                    providers.Add(memberTab);
                }
                
                // Fallback for configurations that still mark without parameter naming; it binds
                // the same rules object to the older tab layout.
                if (!_markingUiSettings.MemberMarkingTabs[memberCategory].UseNamingRuleByParameterForMark)
                {
                    var memberTab = tabBaseBuilder
                        .SetTagName("MarkingConfigTabObsolete")
                        .SetDisplayName(_markingUiSettings.MemberMarkingTabs[memberCategory].MemberMarkTabCaption)
                        .SetDataContext(membersMarkingRules)
                        .Build();
                    providers.Add(memberTab);
                }
            }
                
            // The material tab is skipped silently when the category has no naming parameters,
            // even if AddMaterialTab is set.
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddMaterialTab)
            {
                if (_availableNamingPartsByCategoriesVms?.ContainsKey(memberCategory) ?? false)
                {
                    if (membersMarkingRules.MaterialNamingRule == null)
                    {
                        membersMarkingRules.MaterialNamingRule = new NamingRuleByParameter();
                    }
                    membersMarkingRules.MaterialNamingRuleVM = InitMaterialNamigRulesViewModel(membersMarkingRules.MaterialNamingRule, _availableNamingPartsByCategoriesVms, memberCategory);
                    var materialTab = tabBaseBuilder
                        .SetTagName("GeneralLabelByParametersConfigTab")
                        .SetDisplayName(_markingUiSettings.MemberMarkingTabs[memberCategory].MaterialTabCaption)
                        .SetDataContext(membersMarkingRules.MaterialNamingRuleVM)
                        .Build();
                    providers.Add(materialTab);
                }
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddMemberTypeNameTab)
            {
                if (_availableNamingPartsByCategoriesVms?.ContainsKey(memberCategory) ?? false)
                {
                    if (membersMarkingRules.MemberTypeNamingRule == null)
                    {
                        membersMarkingRules.MemberTypeNamingRule = new NamingRuleByParameter();
                    }
                    membersMarkingRules.MemberTypeNamingRuleVM = InitMemberTypesNamigRulesViewModel(membersMarkingRules.MemberTypeNamingRule, _availableNamingPartsByCategoriesVms, memberCategory);
                    var memberTab = tabBaseBuilder
                        .SetTagName("GeneralLabelByParametersConfigTab")
                        .SetDisplayName(_markingUiSettings.MemberMarkingTabs[memberCategory].MemberTypeNameTabCaption)
                        .SetDataContext(membersMarkingRules.MemberTypeNamingRuleVM)
                        .Build();
                    providers.Add(memberTab);
                }
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddMemberTypeIdNameTab)
            {
                if (_availableNamingPartsByCategoriesVms?.ContainsKey(memberCategory) ?? false)
                {
                    if (membersMarkingRules.MemberTypeIdNamingRule == null)
                    {
                        membersMarkingRules.MemberTypeIdNamingRule = new NamingRuleByParameter();
                    }
                    membersMarkingRules.MemberTypeIdNamingRuleVM = InitMemberTypesNamigRulesViewModel(membersMarkingRules.MemberTypeIdNamingRule, _availableNamingPartsByCategoriesVms, memberCategory);
                    var memberTab = tabBaseBuilder
                        .SetTagName("GeneralLabelByParametersConfigTab")
                        .SetDisplayName(_markingUiSettings.MemberMarkingTabs[memberCategory].MemberTypeIdNameTabCaption)
                        .SetDataContext(membersMarkingRules.MemberTypeIdNamingRuleVM)
                        .Build();
                    providers.Add(memberTab);
                }
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddMaterialSpeciesNameTab)
            {
                if (_availableNamingPartsByCategoriesVms?.ContainsKey(memberCategory) ?? false)
                {
                    if (membersMarkingRules.MemberMaterialSpeciesNamingRule == null)
                    {
                        membersMarkingRules.MemberMaterialSpeciesNamingRule = new NamingRuleByParameter();
                    }
                    // The species tab passes a preferred parameter id. When that id is absent,
                    // InitMemberTypesNamigRulesViewModel falls back to the first available
                    // parameter rather than to its own list of fixed ids.
                    membersMarkingRules.MemberMaterialSpeciesNamingRuleVM = InitMemberTypesNamigRulesViewModel(membersMarkingRules.MemberMaterialSpeciesNamingRule, _availableNamingPartsByCategoriesVms, memberCategory, "ALL_MODEL_TYPE_COMMENTS-Type--1--1010105");
                    var memberTab = tabBaseBuilder
                        .SetTagName("GeneralLabelByParametersConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("labelSpecies", "Species"))
                        .SetDataContext(membersMarkingRules.MemberMaterialSpeciesNamingRuleVM)
                        .Build();
                    providers.Add(memberTab);
                }
            }

            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddModuleMarkingTab)
            {
                var memberTab = tabBaseBuilder
                    .SetTagName("ModuleMarkingConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionModuleMarkingConfiguration", "Module Mark"))
                    .SetDataContext(membersMarkingRules)
                    .Build();
                providers.Add(memberTab);
            }

            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddPrintElementPositionMakingTab)
            {
                // Position marking follows the same three-way choice as the mark tab: a
                // parameter-based tab, the obsolete tab, or nothing when parameter naming is on
                // but the category has no parameters.
                if (_markingUiSettings.MemberMarkingTabs[memberCategory].UseNamingRuleByParameterForPositionMark &&
                    (_availableNamingPartsByCategoriesVms?.ContainsKey(memberCategory) ?? false))
                {
                    if (membersMarkingRules.PositionMarkNamingRule == null)
                    {
                        membersMarkingRules.PositionMarkNamingRule = new NamingRuleByParameter();
                    }
                    membersMarkingRules.PositionMarkNamingRuleVM = InitMarkNamigRulesViewModel(membersMarkingRules.PositionMarkNamingRule,
                        _availableNamingPartsByCategoriesVms,
                        memberCategory,
                        new List<string>{ "FM SortMark-InstanceShared-af185362-8c74-4ef6-9e22-1f1ad8542c7a--1" },
                        new List<string>{ "FM SortMark" }); 
                    var memberTab = tabBaseBuilder
                        .SetTagName("PositionMarkingConfigTab")
                        .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionPositionMarkingConfiguration", "Position Marking"))
                        .SetDataContext(membersMarkingRules)
                        .Build();
                    providers.Add(memberTab);
                }
                else if (!_markingUiSettings.MemberMarkingTabs[memberCategory].UseNamingRuleByParameterForPositionMark)
                {
                    var memberTab = tabBaseBuilder
                        .SetTagName("PositionMarkingConfigTabObsolete")
                        .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionPositionMarkingConfiguration", "Position Marking"))
                        .SetDataContext(membersMarkingRules)
                        .Build();
                    providers.Add(memberTab);
                }
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddAnnotationTab)
            {
                var memberTab = tabBaseBuilder
                    .SetTagName("ElementAnnotationConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("labelAnnotation", "Annotation"))
                    .SetDataContext(membersMarkingRules)
                    .Build();
                providers.Add(memberTab);
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddElementNumberTab)
            {
                var memberTab = tabBaseBuilder
                    .SetTagName("ElementNumberConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("labelElementNumber", "Element Number"))
                    .SetDataContext(membersMarkingRules)
                    .Build();
                providers.Add(memberTab);
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddGroupTab)
            {
                var memberTab = tabBaseBuilder
                    .SetTagName("GroupConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionGroup", "Group"))
                    .SetDataContext(membersMarkingRules)
                    .Build();
                providers.Add(memberTab);
            }
            if (_markingUiSettings.MemberMarkingTabs[memberCategory].AddAssemblyNumberTab)
            {
                var memberTab = tabBaseBuilder
                    .SetTagName("AssemblyNumberConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("labelAssemblyNumber", "Assembly Number"))
                    .SetDataContext(membersMarkingRules)
                    .Build();
                providers.Add(memberTab);
            }
            // The image file is chosen by imageName, so different categories can share an icon;
            // plates and nailers both use "Plate".
            var node = new TreeViewNodeProvider(treeNodeDisplayName, providers, treeNodeTag);
            node.ImageResourceName = TreeImagesBasePath + imageName + ".png";
            node.Data = membersMarkingRules;
            // Visibility comes from TabsUiSettings for this category, so the indexer must hold an
            // entry for every category built here.
            node.VisibilitySettings = _markingUiSettings.TabsUiSettings[memberCategory];
            TreeNodes.Add(node);
        }
        
        /// <summary>
        /// Builds the Element Filtering node. For each enabled category that has a filtering view
        /// model, the persisted rules are loaded into that view model first, and then it is placed
        /// into the configuration, so the tab opens already holding the saved filter.
        /// </summary>
        private void AddFilteringNodeTabs(TreeConfigTabBuilder<MouseMoveChangeImageTabBase> tabBaseBuilder)
        {
            ObservableCollectionEx<ITreeViewTabProvider> providers = new ObservableCollectionEx<ITreeViewTabProvider>();

            // IsNotEmpty guards the dictionary indexing below, so a category with no filtering
            // view model is skipped instead of being looked up.
            if (_markingUiSettings.FilteringTabs!.AddStructuralFramingTab
                && _filteringVmsByCategories.IsNotEmpty(MarkingUiCategory.StructuralFraming))
            {
                PersitedFilterWithBooleanOperationManager<Element, Parameter>
                    .SetValuesByConfig(_filteringVmsByCategories[MarkingUiCategory.StructuralFraming], _sas.FilterRules);
                _sas.FilteringVM = _filteringVmsByCategories[MarkingUiCategory.StructuralFraming];
                var framingJobNaming = tabBaseBuilder
                    .SetTagName("FilteringConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionStructuralFraming", "Structural Framing"))
                    .SetDataContext(_sas.FilteringVM)
                    .Build();
                providers.Add(framingJobNaming);
            }
            if (_markingUiSettings.FilteringTabs.AddCltPanelsTab && _filteringVmsByCategories.IsNotEmpty(MarkingUiCategory.CltPanels))
            {
                PersitedFilterWithBooleanOperationManager<Element, Parameter>
                    .SetValuesByConfig(_filteringVmsByCategories[MarkingUiCategory.CltPanels], _sas.FilterCltPanelsRules);
                _sas.FilteringCltPanelsVm = _filteringVmsByCategories[MarkingUiCategory.CltPanels];
                var cltPanelsNaming = tabBaseBuilder
                    .SetTagName("FilteringConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionCltPanels", "Clt Panels"))
                    .SetDataContext(_sas.FilteringCltPanelsVm)
                    .Build();
                providers.Add(cltPanelsNaming);
            }

            if (_markingUiSettings.FilteringTabs.AddPartsTab && _filteringVmsByCategories.IsNotEmpty(MarkingUiCategory.Parts))
            {
                PersitedFilterWithBooleanOperationManager<Element, Parameter>
                    .SetValuesByConfig(_filteringVmsByCategories[MarkingUiCategory.Parts], _sas.FilterPartsRules);
                _sas.FilteringPartsVM = _filteringVmsByCategories[MarkingUiCategory.Parts];
                var partsNaming = tabBaseBuilder
                    .SetTagName("FilteringConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionParts", "Parts Filtering"))
                    .SetDataContext(_sas.FilteringPartsVM)
                    .Build();
                providers.Add(partsNaming);
            }

            // The details filter is gated by AddDetailsNode rather than by a FilteringTabs flag,
            // so it follows the visibility of the details node.
            if (_markingUiSettings!.AddDetailsNode && _filteringVmsByCategories.IsNotEmpty(MarkingUiCategory.StructuralFramingDetails))
            {
                PersitedFilterWithBooleanOperationManager<Element, Parameter>
                    .SetValuesByConfig(_filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails], _sas.FilterDetailsRules);
                _sas.FilteringDetailsVM = _filteringVmsByCategories[MarkingUiCategory.StructuralFramingDetails];
                var detailsJobNaming = tabBaseBuilder
                    .SetTagName("FilteringConfigTab")
                    .SetDisplayName(FramingLocalizationUtils.GetString("globalCaptionWoodenDetailsFiltering", "Wooden Details Filtering"))
                    .SetDataContext(_sas.FilteringDetailsVM)
                    .Build();
                providers.Add(detailsJobNaming);
            }

            var node = new TreeViewNodeProvider(Ac.Mui.Localization.GetString("globalCaptionElementFiltering", "Element Filtering"), providers, "FilteringSettings");
            node.ImageResourceName = TreeImagesBasePath + "Stud.png";
            // Data is the structural framing filter view model, which stays unset when that tab
            // was not added. Visibility settings come from the whole UI settings object instead of
            // a per-category entry.
            node.Data = _sas.FilteringVM;
            node.VisibilitySettings = _markingUiSettings;
            TreeNodes.Add(node);
        }
         
        /// <summary>
        /// Builds the selection model and, if nothing is selected, moves default parameters from
        /// available to selected in three passes, each used only when the one before finds nothing:
        /// exact id, case-insensitive name equality, case-insensitive substring. For example, with
        /// no id match, an item named "fm sortmark" is picked by equality; without one, "FM
        /// SortMark Copy" is picked by substring.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> InitMarkNamigRulesViewModel(NamingRuleByParameter namingRules,
            Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory,
           List<string>? defaultPartsIds,
           List<string>? defaultNameOrContains)
        {
            var uiModel = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);
            try
            {
                if (uiModel.SelectedItems.IsNullOrEmptyIList())
                {
                    var defaultByIds = uiModel.AvailableItems.FindAllExt(x => defaultPartsIds.Any(defaultPart => defaultPart == x.Id));
                    // ToList copies the matches, so removing them from AvailableItems in the loop
                    // below does not change the collection being iterated.
                    List<DisplayModel<NamingPartParamInfo>>? defaultParts = defaultByIds?.ToList();
                    if (defaultParts.IsNullOrEmptyIList() &&
                        !defaultNameOrContains.IsNullOrEmptyIList())
                    {
                        var defaultByNames = uiModel.AvailableItems.FindAllExt(x => defaultNameOrContains.Any(defaultName =>
                            defaultName.ToLower() == x.Name?.ToLower()));
                        defaultParts = defaultByNames?.ToList();
                        if (defaultParts.IsNullOrEmptyIList() &&
                            !defaultNameOrContains.IsNullOrEmptyIList())
                        {
                            var defaultByContains = uiModel.AvailableItems.FindAllExt(x => defaultNameOrContains.Any(defaultName =>
                                x.Name.ToLower().Contains(defaultName.ToLower())));
                            defaultParts = defaultByContains?.ToList();
                        }
                    }
                    // Every match is moved, not just the first, so several parameters can become
                    // the default selection.
                    if (defaultParts != null)
                    {
                        foreach (var defaultPart in defaultParts)
                        {
                            uiModel.AvailableItems.Remove(defaultPart);
                            uiModel.SelectedItems.Add(defaultPart);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            // Any exception thrown during preselection is swallowed. The model is returned as it
            // stood, possibly with only part of the defaults moved.
            return uiModel;
        }
        /// <summary>
        /// Used for frame job, bundle and component naming. With an empty selection it moves one of
        /// two fixed parameter ids, or otherwise the first available item, into the selection. An
        /// empty available list leaves the selection empty.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> InitFrameNamigRulesViewModel(NamingRuleByParameter namingRules,
            Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory)
        {
            var uiModel = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);
            if (uiModel.SelectedItems.IsNullOrEmptyIList())
            {
                var defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Id == "DOOR_NUMBER-Instance--1--1001203" || x.Id == "ALL_MODEL_MARK-Instance--1--1001203") ??
                                  uiModel.AvailableItems.FirstOrDefault();
                if (defaultPart != null)
                {
                    uiModel.AvailableItems.Remove(defaultPart);
                    uiModel.SelectedItems.Add(defaultPart);
                }
            }
            return uiModel;
        }
        /// <summary>
        /// Preselects one material parameter when nothing is selected. The order of preference is
        /// two fixed Uids, then a name equal to "material", then a name starting with it, then one
        /// containing it (all case-insensitive), then any ElementId-typed parameter, then the first
        /// item. For example, with "Material Grade" and "Structural Material" available, no exact
        /// match exists, so "Material Grade" wins on StartsWith.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> InitMaterialNamigRulesViewModel(NamingRuleByParameter namingRules,
            Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory)
        {
            var uiModel = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);
            if (uiModel.SelectedItems.IsNullOrEmptyIList())
            {
                var defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Value.P.Uid == "STRUCTURAL_MATERIAL_PARAM-Type--1--1005500") ??
                                  uiModel.AvailableItems.FirstOrDefault(x => x.Value.P.Uid == "DPART_MATERIAL_ID_PARAM-Instance--1--1001127") ??
                                  uiModel.AvailableItems.FirstOrDefault(x => x.Name.ToLower() == "material") ??
                                  uiModel.AvailableItems.FirstOrDefault(x => x.Name.ToLower().StartsWith("material")) ??
                                  uiModel.AvailableItems.FirstOrDefault(x => x.Name.ToLower().Contains("material")) ??
                                  uiModel.AvailableItems.FirstOrDefault(x => x.Value.P.ParamStorageType == StorageType.ElementId) ??
                                  uiModel.AvailableItems.FirstOrDefault();
                if (defaultPart != null)
                {
                    uiModel.AvailableItems.Remove(defaultPart);
                    uiModel.SelectedItems.Add(defaultPart);
                }
            }
            return uiModel;
        }
        /// <summary>
        /// Preselects one parameter for type-style names when nothing is selected. Given a
        /// non-blank defaultSelectedParamId, it takes that id or else the first available item.
        /// Without one, it tries a fixed chain of ids in order and then falls back to the first
        /// item.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> InitMemberTypesNamigRulesViewModel(NamingRuleByParameter namingRules,
            Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategoriesVms, MarkingUiCategory paramsCategory, string? defaultSelectedParamId = null)
        {
            var uiModel = InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms, paramsCategory);
            if (uiModel.SelectedItems.IsNullOrEmptyIList())
            {
                var  defaultPart = !string.IsNullOrWhiteSpace(defaultSelectedParamId) ? uiModel.AvailableItems.FirstOrDefault(x => x.Id == defaultSelectedParamId) ?? uiModel.AvailableItems.FirstOrDefault() : null;

                // This branch is reached only when no preferred id was given or the available list
                // is empty, because a preferred id always falls back to the first available item.
                if (defaultPart == null)
                {
                    defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Id == "Framing Member Description-InstanceShared-712e8e18-0163-48d2-95ec-842226a82b4a--1");
                    if (defaultPart == null)
                        defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Id == "Framing Member Type-InstanceShared-a7982d47-bfdc-4508-872a-c48c8a3909cd--1");
                    if (defaultPart == null)
                        defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Id == "Framing Member-InstanceShared-3897ac6d-c7e7-4a0b-96c7-751965dba46d--1");
                    if (defaultPart == null)
                        defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Id == "DOOR_NUMBER-Instance--1--1001203");
                    if (defaultPart == null)
                        defaultPart = uiModel.AvailableItems.FirstOrDefault(x => x.Id == "ALL_MODEL_MARK-Instance--1--1001203") ??
                                      uiModel.AvailableItems.FirstOrDefault();
                }
                if (defaultPart != null)
                {
                    uiModel.AvailableItems.Remove(defaultPart);
                    uiModel.SelectedItems.Add(defaultPart);
                }
            }
            return uiModel;
        }

        /// <summary>
        /// Wraps the shared rule initialisation for one category. Indexing the dictionary requires
        /// the category key to exist, which is why the member-tab callers check ContainsKey first.
        /// </summary>
        private ListViewItemSelectionViewModel<NamingPartParamInfo> InitNamigRulesViewModel(NamingRuleByParameter namingRules, 
            Dictionary<MarkingUiCategory, List<IParamInfo>> namingPartsByCategoriesVms,
            MarkingUiCategory paramsCategory)
        {
            return NamingRuleByParameter.InitNamigRulesViewModel(namingRules, namingPartsByCategoriesVms[paramsCategory]);
        }
        
        /// <summary>
        /// Raised by the configuration's PropertyChanged and called directly at the end of
        /// InitTabs. It walks every tab in every node and calls a public RefreshTabImages method,
        /// if the tab type has one, passing the current SAS. Tabs without that method are skipped.
        /// </summary>
        public void SettingsChangeed(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                foreach (TreeViewNodeProvider treeViewNodeProvider in TreeNodes)
                foreach (ITreeViewTabProvider tabProvider in treeViewNodeProvider.TabsProvider)
                    try
                    {
                        // Each tab's refresh is isolated, so an exception in one tab, including
                        // one from reflection, does not stop the others from refreshing.
                        tabProvider.GetType().GetMethod("RefreshTabImages")?.Invoke(tabProvider, new object[1] {SAS});
                    }
                    catch
                    {
                    }
            }
            catch
            {
            }
        }
            
    }
}
