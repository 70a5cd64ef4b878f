/*
 * Backs one framing-settings window: each Init overload builds a DefaultFrameInfoWPF for one kind
 * of input (whole frame, T-join, additional element, stud split, vertical block, brace group,
 * bracing, end segment) and binds its TreeTabs as the DataContext. Selecting an entry in listBox
 * runs ListBox_SelectionChanged, which rebuilds the items of tc from that entry's rule-parameter
 * providers and picks a tab style from the entry's tag. Editors for a single item collapse the
 * left list through HideTreeView, while the T-join and end-segment editors keep it 175 units wide.
 * The opening-configuration Init does not create WPF and dereferences it, so a WPF-creating Init
 * must run first. That Init also subscribes to join-database changes, and OnWindowClosing removes
 * that subscription along with the add/remove tab handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Ac.Gui.Controls;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Forms;

public partial class MainWindow :
    Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
{
    /// <summary>
    /// Wraps _markConf.StudsMarkParameters in a fresh ListCollectionView, so any filter or sort set
    /// on the previous view is dropped; _markConf must already have been set by an Init overload
    /// that calls MarkConfig.GetConfig.
    /// </summary>
    private void SetMarkingParams()
    {
        this.MARKS = new ListCollectionView(this._markConf.StudsMarkParameters);
        // The filter is attached only in the concrete tool; everywhere else every stud mark
        // parameter stays visible.
        if (LanmeNo.Revit.FramingExtensions4D.GLOBAL_STATE.IsConcreteTool())
            this.MARKS.Filter = x =>
            {
                // An exception while checking one item is swallowed and that item stays visible,
                // so a failing type lookup never hides rows.
                try
                {
                    // Items that are not StudMarkParameters skip the test and fall through to
                    // true, so they are always kept.
                    if (x is StudMarkParameters studsMarkParameters &&
                        StudTypeUtilities.IsDisabledInConcrete(studsMarkParameters.StudsType))
                        return false;
                }
                catch
                {
                }

                return true;
            };
    }


    /// <summary>
    /// Unlike the properties below, the setter raises no PropertyChanged.
    /// </summary>
    public CollectionView MARKS
    {
        get => this._MARKS;
        set { this._MARKS = value; }
    }

    /// <summary>
    /// Raises PropertyChanged so bound captions follow; PreviewAssemblyConfig writes it from the
    /// current workshop configuration.
    /// </summary>
    public string CurrentConfigName
    {
        get => this._CurrentConfigName;
        set
        {
            this._CurrentConfigName = value;
            this.OnPropertyChanged("CurrentConfigName");
        }
    }

    public string CurrentRangesName
    {
        get => this.currentRangesName;
        set
        {
            this.currentRangesName = value;
            this.OnPropertyChanged("CurrentRangesName");
        }
    }

    /// <summary>
    /// Swapping the ranges object also notifies BearingWallsCaption, NonBearingWallsCaption and
    /// CurrentRangesName, so bindings to those three refresh together with CurrentRanges.
    /// </summary>
    public OpeningConfigurationRanges CurrentRanges
    {
        get => this.currentRanges;
        set
        {
            this.currentRanges = value;
            this.OnPropertyChanged("CurrentRanges");
            this.OnPropertyChanged("BearingWallsCaption");
            this.OnPropertyChanged("NonBearingWallsCaption");
            this.OnPropertyChanged("CurrentRangesName");
        }
    }

    /// <summary>
    /// Read-only view of the controller; in this class only the whole-frame Init assigns it.
    /// </summary>
    public IMultiConfigController ConfigController => this._ConfigController;

    /// <summary>
    /// Whole-frame entry point. The mark config is loaded first so SetMarkingParams has data. WPF
    /// is then built with this window as its binding target, and the controller is created. Finally
    /// DataContext is set to TreeTabs and index 0 is selected, which raises SelectionChanged and
    /// fills tc with the first entry's tabs.
    /// </summary>
    public void Init(
        TotalFrame frame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache,
        BeamTypesCahce globalDetails)
    {
        this._markConf = MarkConfig.GetConfig(frame.GetConfigurationType(), null, null);
        this.InitDocumentAndBeams(doc, beamCache, globalDetails);
        this.WPF = new DefaultFrameInfoWPF(frame, doc, mode, beamCache, globalDetails, this,
            this._ft);
        this._ConfigController = new ModificationConfigController(
            this, frame);
        this.DataContext = this.WPF.TreeTabs;
        this.listBox.SelectedIndex = 0;
    }

    /// <summary>
    /// Returns false without side effects when there is no config manager. Otherwise it copies the
    /// current configuration's name into CurrentConfigName and refreshes the assembly views. It
    /// then replaces the sheet item VM with a new one over an empty AssemblyViewSheetConfigItem,
    /// and notifies under the name AssembySheetConfigItemVM.
    /// </summary>
    public bool PreviewAssemblyConfig()
    {
        if (this._configManager == null)
            return false;
        // A current configuration that is not a DefaultWorkShopmanager throws
        // InvalidCastException to the caller.
        DefaultWorkShopmanager currentConfig = (DefaultWorkShopmanager) this._configManager.GetCurentConfig();
        this.CurrentConfigName = currentConfig.ConfigurationName;
        this._configManager.RefreshAssemblyViews();
        this._assembySheetConfigItemVM = null;
        this._assembySheetConfigItemVM = new AssemblyViewSheetConfigItemVM(this.ProjectDocument, new AssemblyViewSheetConfigItem());
        this.OnPropertyChanged("AssembySheetConfigItemVM");
        return true;
    }

    /// <summary>
    /// Builds the first tab of the assembly branch. The caption is "Assembly", or "Assembly Views"
    /// when ToolName is "SmartAssemblies". Content is a plain string key, "ASSEMBLY_VIEWS",
    /// switched to "ASSEMBLY_VIEW_TRUSS" when ToolName is "truss". Tag stays "ASSEMBLY_VIEWS" in
    /// both cases.
    /// </summary>
    public TabItem CreateAssemblyViewsTab()
    {
        string caption = Localization.GetString("globalCaptionAssembly", "Assembly");
        if (AssemblyViewVisibilityConf?.ToolName == "SmartAssemblies")
            caption = Localization.GetString("globalCaptionAssemblyViews", "Assembly Views");
        TabItem assemblyViewsTab = new TabItem();
        assemblyViewsTab.Content = "ASSEMBLY_VIEWS";
        if (AssemblyViewVisibilityConf?.ToolName == "truss")
            assemblyViewsTab.Content = "ASSEMBLY_VIEW_TRUSS";
        assemblyViewsTab.Header = caption;
        assemblyViewsTab.Tag = "ASSEMBLY_VIEWS";
        return assemblyViewsTab;
    }

    /// <summary>
    /// Builds the Common Options tab that always closes the assembly tab list; Content and Tag are
    /// both "COMMON_OPTIONS_VIEW".
    /// </summary>
    public TabItem CreateCommmonOptionsTab()
    {
        string caption = Localization.GetString("globalCaptionCommonOptions", "Common Options");
        if (AssemblyViewVisibilityConf?.ToolName == "SmartAssemblies")
            caption = Localization.GetString("globalCaptionCommonOptions", "Common Options");
        return new TabItem()
        {
            Content = "COMMON_OPTIONS_VIEW",
            Header = caption,
            Tag = "COMMON_OPTIONS_VIEW"
        };
    }

    /// <summary>
    /// Sheets tab, added only for the SmartAssemblies and TrussSmartAssemblies tools.
    /// </summary>
    public TabItem CreateAssemblySheetViewsTab() =>
        new TabItem()
        {
            Content = "ASSEMBLY_SHEET_VIEWS",
            Header = Localization.GetString("globalCaptionSheets", "Sheets"),
            Tag = "ASSEMBLY_SHEET_VIEWS"
        };

    /// <summary>
    /// Schedules tab, added under the same tool condition as the Sheets tab.
    /// </summary>
    public TabItem CreateAssemblyScheduleViewsTab()
    {
        string caption = Localization.GetString("globalCaptionSchedules", "Schedules");
        return new TabItem()
        {
            Content = "ASSEMBLY_SCHEDULE_VIEWS",
            Header = caption,
            Tag = "ASSEMBLY_SCHEDULE_VIEWS"
        };
    }

    /// <summary>
    /// The caption lookup passes only the key, with no fallback text, unlike the other tab
    /// builders.
    /// </summary>
    public TabItem CreateAssemblyDetailViewsTab()
    {
        string caption = Localization.GetString("globalCaptionDetailView");
        return new TabItem()
        {
            Content = "ASSEMBLY_DETAIL_VIEWS",
            Header = caption,
            Tag = "ASSEMBLY_DETAIL_VIEWS"
        };
    }


    /// <summary>
    /// Every width tab shares Content "WINDOW_WIDTH". The provider's TAG, stored in Tag and used to
    /// look up the caption, is the only thing that tells them apart.
    /// </summary>
    public TabItem CreateWindowOpeningWidthTab(string tag)
    {
        TabItem openingWidthTab = new TabItem();
        openingWidthTab.Content = "WINDOW_WIDTH";
        openingWidthTab.Header = OpeningVmConstants.GetOpeningTabCaption(tag);
        openingWidthTab.Tag = tag;
        return openingWidthTab;
    }

    /// <summary>
    /// Rebuilds tc for the selected tree entry. The branch is chosen by the first provider type
    /// present: CommonFramingSettingsVM, then AssemblyViewConfig, then CommWindowWidthTab, else the
    /// default. Any exception is swallowed by the outer catch, leaving tc as far as it got.
    /// </summary>
    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // SelectionChanged bubbles, so events from combo boxes or tab controls inside tc are
            // ignored here and do not rebuild the tabs.
            if (!(e.OriginalSource is ListBox))
                return;
            // Entries of any other type leave tc untouched.
            NameIRuleParameterProviderExtended parameterProviderExtended =
                this.listBox.SelectedItem as NameIRuleParameterProviderExtended;
            if (parameterProviderExtended == null)
                return;
            ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParamProvider =
                parameterProviderExtended.RuleParamProvider;
            // The style is chosen from the tag before any items are assigned.
            this.SetStyle(parameterProviderExtended.TAG);
            if (ruleParamProvider.Any<IRuleParameterExtendedProvider>(
                    x => x is CommonFramingSettingsVM))
            {
                CompositeCollection compositeCollection = new CompositeCollection();
                foreach (IRuleParameterExtendedProvider parameterExtendedProvider in
                         parameterProviderExtended.RuleParamProvider)
                {
                    // GLOBAL_SETTINGS.OPEN_ALL_TREE overrides IsVisible and shows hidden providers
                    // too.
                    if (parameterExtendedProvider.IsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE)
                        compositeCollection.Add(parameterExtendedProvider);
                }

                // The marks view is rebuilt each time the common-settings entry is shown.
                this.SetMarkingParams();
                this.tc.ItemsSource = compositeCollection;
            }
            else if (ruleParamProvider.Any<IRuleParameterExtendedProvider>(
                         x => x is AssemblyViewConfig))
            {
                // Only generated TabItems go in here, never the providers. For example,
                // SmartAssemblies with DetailsViewTabVisible false gives Assembly Views,
                // Schedules, Sheets, Common Options. The "truss" tool gives just the Assembly tab
                // with truss content, then Common Options.
                CompositeCollection compositeCollection = new CompositeCollection();
                compositeCollection.Add(this.CreateAssemblyViewsTab());
                if (this.AssemblyViewVisibilityConf != null)
                {
                    if (this.AssemblyViewVisibilityConf.ToolName == "SmartAssemblies" ||
                        this.AssemblyViewVisibilityConf.ToolName == "TrussSmartAssemblies")
                    {
                        if (this.AssemblyViewVisibilityConf.DetailsViewTabVisible)
                            compositeCollection.Add(this.CreateAssemblyDetailViewsTab());
                        compositeCollection.Add(this.CreateAssemblyScheduleViewsTab());
                        compositeCollection.Add(this.CreateAssemblySheetViewsTab());
                    }
                }

                compositeCollection.Add(this.CreateCommmonOptionsTab());
                this.tc.ItemsSource = compositeCollection;
                // The inner catch keeps a failure here from reaching the outer catch, which would
                // skip the drag-drop reset and the first-tab selection below.
                try
                {
                    this.HideTreeView();
                }
                catch
                {
                }
            }
            else if (ruleParamProvider.Any<IRuleParameterExtendedProvider>(
                         x => x is CommWindowWidthTab))
            {
                // InitRanges runs with the entry's TAG before the tabs are built. Visible
                // CommWindowWidthTab providers become width TabItems; other visible providers are
                // added as they are. OPEN_ALL_TREE is not consulted in this branch.
                CompositeCollection compositeCollection = new CompositeCollection();
                this.InitRanges(parameterProviderExtended.TAG);
                foreach (IRuleParameterExtendedProvider parameterExtendedProvider in
                         parameterProviderExtended.RuleParamProvider)
                {
                    if (parameterExtendedProvider is CommWindowWidthTab)
                    {
                        if (parameterExtendedProvider.IsVisible)
                        {
                            compositeCollection.Add(this.CreateWindowOpeningWidthTab(parameterExtendedProvider.TAG));
                        }
                    }
                    else if (parameterExtendedProvider.IsVisible)
                        compositeCollection.Add(parameterExtendedProvider);
                }

                this.tc.ItemsSource = compositeCollection;
            }
            else
            {
                // The list is copied and filtered only when some provider is hidden; with
                // OPEN_ALL_TREE set, hidden ones are kept.
                List<IRuleParameterExtendedProvider> providers = parameterProviderExtended.RuleParamProvider.ToList<IRuleParameterExtendedProvider>();
                if (providers.Any<IRuleParameterExtendedProvider>(x => !x.IsVisible))
                {
                    List<IRuleParameterExtendedProvider> visibleProviders = new List<IRuleParameterExtendedProvider>();
                    foreach (IRuleParameterExtendedProvider parameterExtendedProvider in providers)
                    {
                        if (parameterExtendedProvider.IsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE)
                            visibleProviders.Add(parameterExtendedProvider);
                    }
                    providers = visibleProviders;
                }
                this.tc.ItemsSource = providers;
                // Only the two nogging tags get drag-drop ordering, each through its own manager.
                // The null-conditional calls skip this when WPF or the manager is absent. The same
                // list is assigned to ItemsSource again afterwards.
                if (parameterProviderExtended.TAG == "VerticalNogging" || parameterProviderExtended.TAG == "Nogging")
                {
                    if (parameterProviderExtended.TAG == "Nogging")
                    {
                        this.WPF?.StandartNoggingsManager?.EnableDisableDragDropOrdering222(this.tc, true);
                    }
                    if (parameterProviderExtended.TAG == "VerticalNogging")
                    {
                        this.WPF?.VerticalNoggingsManager?.EnableDisableDragDropOrdering222(this.tc, true);
                    }
                    this.tc.ItemsSource = providers;
                }
                else
                {
                    NoggingInfoVmsManager.EnableDisableDragDropOrdering(this.tc, false);
                }
            }

            // This runs after every branch, so moving from a nogging entry to, say, the assembly
            // entry turns reordering off.
            if (parameterProviderExtended.TAG != "VerticalNogging" && parameterProviderExtended.TAG != "Nogging")
                NoggingInfoVmsManager.EnableDisableDragDropOrdering(this.tc, false);
            // The first tab is always selected after a rebuild.
            this.tc.SelectedIndex = 0;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Tags for element kinds with add/delete tabs get TabControlWithAddDeleteButtonsStyle; every
    /// other tag gets TabControlStyle. FindResource throws when the key is missing, and the "as"
    /// cast yields null if the resource is not a Style.
    /// </summary>
    private void SetStyle(string tag)
    {
        if (tag == "Nogging" || tag == "VerticalNogging" || tag == "AdditionalDetails" || tag == "VerHoleElements" || tag == "DetailsOnHorElements" ||
            tag == "DetailsOnStud" || tag == "TConnection" || tag == "VConnection" || tag == "LConnection")
        {
            this.tc.Style = this.FindResource("TabControlWithAddDeleteButtonsStyle") as Style;
        }
        else
        {
            this.tc.Style = this.FindResource("TabControlStyle") as Style;
        }
    }


    /// <summary>
    /// Opening-configuration entry point. It sets this.WPF.CC, so an Init that creates WPF must
    /// already have run. It passes the stored _globalDetails and _globalBeams into the managers and
    /// subscribes UpdateCustomFramingJoins, which OnWindowClosing unsubscribes.
    /// </summary>
    public void Init(
        FrameConfigurationData confData,
        FrameConfigurationInfo config,
        Document doc,
        BeamTypesCahce beamCache,
        string activateConfguration,
        StructuralMaterialType mt)
    {
        this.OpeningConfData = confData;
        // A null config leaves StudBlock null instead of calling ElementBlockUtils.
        this.StudBlock = config != null
            ? ElementBlockUtils.GetStudBlock((DefaultFrameInfo) config)
            : null;
        this.InitDocumentAndBeams(doc, beamCache, this._globalDetails);
        this.OpeningConfigOrJoinedOpeningConfigController =
            new FrameInfoOpeningConfigManager(confData, config, this, doc,
                activateConfguration, mt, this._globalBeams);
        // The same manager object is handed to WPF.CC, so both hold one instance.
        this.WPF.CC =
            this.OpeningConfigOrJoinedOpeningConfigController;
        EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>().Subscribe(new Action<CustomConnectionBaseBase>(this.UpdateCustomFramingJoins));
    }

    /// <summary>
    /// T-join entry point. It sets ProjectDocument directly instead of calling
    /// InitDocumentAndBeams, and it keeps the left list visible.
    /// </summary>
    public void Init(
        TJoinInfo tJoinInfo,
        TotalFrame totalWallFrame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache)
    {
        this.ProjectDocument = doc;
        this._markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType(), null, null);
        this.WPF = new DefaultFrameInfoWPF(tJoinInfo, totalWallFrame, doc, mode, this, beamCache,
            this._ft);
        this.DataContext = this.WPF.TreeTabs;
        this.listBox.SelectedIndex = 0;
        // The first column is fixed at 175 after the first entry has been selected.
        this.grid.ColumnDefinitions[0].Width = new GridLength(175.0);
    }

    /// <summary>
    /// Additional vertical element entry point. showSelectStartOffsetElementButton is passed
    /// through to DefaultFrameInfoWPF and defaults to false.
    /// </summary>
    public void Init(
        AdditionalVerticalInfo additionalVerticalElementInfo,
        TotalFrame totalWallFrame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache,
        bool isModify,
        AdditionalElementType additionalElementType,
        bool showSelectStartOffsetElementButton = false)
    {
        this._markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType(), null, null);
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(additionalVerticalElementInfo, totalWallFrame, doc, mode,
            this,
            beamCache, this._ft, isModify, additionalElementType,
            showSelectStartOffsetElementButton);
        this.DataContext = this.WPF.TreeTabs;
        this.HideTreeViewAndSetFirstSelected();
    }

    /// <summary>
    /// Selecting first fills tc through SelectionChanged; collapsing afterwards leaves only that
    /// entry's tabs on screen.
    /// </summary>
    public void HideTreeViewAndSetFirstSelected()
    {
        this.listBox.SelectedIndex = 0;
        this.HideTreeView();
    }

    /// <summary>
    /// Both left columns drop to zero width and the splitter is disabled, so the user cannot drag
    /// the list back open.
    /// </summary>
    public void HideTreeView()
    {
        this.listBox.Visibility = Visibility.Collapsed;
        this.gridSplitter.Visibility = Visibility.Collapsed;
        this.grid.ColumnDefinitions[0].Width = new GridLength(0.0);
        this.grid.ColumnDefinitions[1].Width = new GridLength(0.0);
        this.gridSplitter.IsEnabled = false;
    }

    /// <summary>
    /// The elements are hidden in order inside one try. If one throws, the ones after it stay
    /// visible and the error is swallowed.
    /// </summary>
    public void HideConfigurationButtons()
    {
        try
        {
            this.DeleteMenuItem.Visibility = Visibility.Collapsed;
            this.btDelete.Visibility = Visibility.Collapsed;
            this.btRename.Visibility = Visibility.Collapsed;
            this.RenameMenuItem.Visibility = Visibility.Collapsed;
            this.btSave.Visibility = Visibility.Collapsed;
            this.btSaveA.Visibility = Visibility.Collapsed;
            this.btSaveAs.Visibility = Visibility.Collapsed;
            this.SaveAsMenuItem.Visibility = Visibility.Collapsed;
            this.MoreOptionsMenuMain.Visibility = Visibility.Collapsed;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Hides the material-type combo box and its label together.
    /// </summary>
    public void HideMaterialClass()
    {
        this.cbMaterialType.Visibility = Visibility.Collapsed;
        this.labelMaterialType.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Additional-element entry point; formShowReason is passed through to DefaultFrameInfoWPF.
    /// </summary>
    public void Init(
        AdditionalElementCreateData additionalElementInfo,
        TotalFrame totalWallFrame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache,
        FormShowReason formShowReason)
    {
        this._markConf = MarkConfig.GetConfig(totalWallFrame.GetConfigurationType(), null, null);
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(additionalElementInfo, totalWallFrame, doc, mode,
            this, beamCache, this._ft,
            formShowReason);
        this.DataContext = this.WPF.TreeTabs;
        this.HideTreeViewAndSetFirstSelected();
    }

    /// <summary>
    /// Vertical-block entry point. The out value comes from the DefaultFrameInfoWPF constructor, as
    /// in the stud-split overload.
    /// </summary>
    public void Init(
        AdditionalVerticalBlockSettings settings,
        TotalFrame frame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache,
        StructuralMaterialType mt,
        string tabCaption,
        out AdditionalVerticalBlockVm splitStudSettingsVm)
    {
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(settings, frame, doc, mode, this, beamCache,
            this._ft, mt, tabCaption, out splitStudSettingsVm);
        this.DataContext = this.WPF.TreeTabs;
        this.HideTreeViewAndSetFirstSelected();
    }

    /// <summary>
    /// Brace-group entry point; single-item layout with the left list collapsed.
    /// </summary>
    public void Init(
        BraceGroup braceGroup,
        TotalFrame totalWallFrame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache,
        FormShowReason formShowReason)
    {
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(braceGroup, totalWallFrame, doc, mode, this,
            beamCache, this._ft, formShowReason);
        this.DataContext = this.WPF.TreeTabs;
        this.HideTreeViewAndSetFirstSelected();
    }

    /// <summary>
    /// Bracing entry point; same single-item layout as the brace-group overload.
    /// </summary>
    public void Init(
        BracingInfo bracingInfo,
        TotalFrame totalWallFrame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache)
    {
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(bracingInfo, totalWallFrame, doc, mode, this,
            beamCache, this._ft);
        this.DataContext = this.WPF.TreeTabs;
        this.HideTreeViewAndSetFirstSelected();
    }

    /// <summary>
    /// End-segment entry point. Like the T-join overload, it keeps the left list visible at 175
    /// units.
    /// </summary>
    public void Init(
        EndFrameSegment endSegment,
        TotalFrame totalWallFrame,
        Document doc,
        int mode,
        BeamTypesCahce beamCache)
    {
        this.ProjectDocument = doc;
        this.WPF = new DefaultFrameInfoWPF(endSegment, totalWallFrame, doc, mode, this,
            beamCache, this._ft);
        this.DataContext = this.WPF.TreeTabs;
        this.listBox.SelectedIndex = 0;
        this.grid.ColumnDefinitions[0].Width = new GridLength(175.0);
    }

    /// <summary>
    /// The flag is set to true on every close, whatever the reason. The tab handlers are detached
    /// and the join-database subscription is removed. A freshly built delegate equals the one
    /// subscribed in Init, because delegates compare by target and method.
    /// </summary>
    private void OnWindowClosing(object sender, CancelEventArgs e)
    {
        this.FromWasClosedByMissingTypesReport = true;
        this.tc.AddTabClick -= new RoutedEventHandler(this.btAddTab_Click);
        this.tc.RemoveTabClick -= new RoutedEventHandler(this.btDeleteTab_Click);
        EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>().Unsubscribe(new Action<CustomConnectionBaseBase>(UpdateCustomFramingJoins));
    }

    /// <summary>
    /// Help is always available.
    /// </summary>
    private void CanHelpExecute(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = true;

    /// <summary>
    /// Resolves HelpURl through the config app domain's GetHelpUrl and opens the result with
    /// HttpLinkLauncher.
    /// </summary>
    private void HelpExecuted(object sender, ExecutedRoutedEventArgs e) =>
        HttpLinkLauncher.OpenLink(LanmeNo.Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl(this.HelpURl));
}
