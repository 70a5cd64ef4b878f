/*
 * Manages the V-joint settings tabs for one wall join type. There is a default configuration
 * followed by variants, and each is paired with the wall types it applies to. The wrapped model's
 * ConfigsByWallType list, the ConfigsByWallType view models and ViewModels are kept index-aligned,
 * so tab index n names the same entry in all three. AddClicked and RemoveClicked change all three
 * at one index, then rename the tabs and recompute which wall types may still be picked. Selection
 * exclusivity runs through the event aggregator: a wall-type selection change in any tab is
 * handled here, and the same wall type is blocked or freed in the other tabs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Revit.FramingExtensions4D.Logic.Wall.Util;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.Model;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Microsoft.Win32;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

/// <summary>
/// Model, from the wrapper base, is the persisted configuration, and AddClicked and RemoveClicked
/// edit its list directly.
/// </summary>
public class VJoinsVmManagerWithWallTypes : SimpleModelWrapper<VConnectionConfiguration>, IJoinManagerAddRemove
{
    /// <summary>
    /// One VJoinInfoVm per configuration, in the same order as ConfigsByWallType; UpdateNames
    /// always gives index 0 the default-type caption.
    /// </summary>
    public ObservableCollection<VJoinInfoVm> ViewModels = new();
    private Forms.NameIRuleParameterProviderExtended? _treeNodeData = null;

    private readonly DefaultFrameInfo _defaultsFrameInfo;
    private TotalFrame _frame;
    private readonly TypesFilter _typesFilter;
    private readonly bool _extendEndsIsEnabled;
    private readonly IEventAggregator _eventAggregator;
    private readonly BeamTypesCahce _beamCache;
    private readonly Document _doc;
    /// <summary>
    /// Created once from the document and shared by every
    /// ConnectionConfigAndSelectedHostObjectTypeVm built here, including the copies made by
    /// AddClicked.
    /// </summary>
    private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;
    private readonly string _tabDisplayName;
    private readonly WallJoinType _wallJoinType;

    public VJoinsVmManagerWithWallTypes(
        DefaultFrameInfo defaultsFrameInfo, VConnectionConfiguration model,
        TypesFilter typesFilter, bool extendEndsIsEnabled,
        IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc, WallJoinType wallJoinType
        ) : base(model)
    {
        _doc = doc;
        _beamCache = beamCache;
        _eventAggregator = eventAggregator;
        _extendEndsIsEnabled = extendEndsIsEnabled;
        _typesFilter = typesFilter;
        _defaultsFrameInfo = defaultsFrameInfo;
        _availableItemsRepository = WallTypesRepository.Create(_doc);
        _wallJoinType = wallJoinType;

        // Wraps each persisted configuration in model order, so its indexes match those used by
        // AddClicked and RemoveClicked.
        ConfigsByWallType = new ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm>(
            model.ConfigsByWallType.Select(x =>
            {
                return new ConnectionConfigAndSelectedHostObjectTypeVm(x, _availableItemsRepository, eventAggregator);
            }));
        // Tabs added later by AddClicked get the same aggregator, so their selection changes also
        // reach ItemIsSelectedChanged.
        eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);

        foreach (var c in ConfigsByWallType)
        {
            Add(CreateVm(c));
        }

        // Runs only after all tabs exist, so wall types already selected in the saved
        // configuration start out blocked in every other tab.
        SetIsIsAllowedForSelection();
        UpdateNames();

        _tabDisplayName = WallJoinTypeUtils.GetVJoinCaption(wallJoinType);
    }

    public ObservableCollection<ConnectionConfigAndSelectedHostObjectTypeVm> ConfigsByWallType { get; set; }

    /// <summary>
    /// Selecting a wall type blocks it in the other tabs, and clearing the selection frees it
    /// again; null payloads are ignored.
    /// </summary>
    private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
    {
        if (changedWallType != null)
        {
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
        }
    }

    private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
    {
        // Tabs are told apart by reference: any configuration whose item list lacks this exact
        // item object counts as another tab. For example, wall type G selected in tab 1 sets
        // IsAllowedForSelection to false for G in tabs 0 and 2 and leaves tab 1 untouched.
        ConfigsByWallType.Where(x => !x.SelectedTypes.Items.Contains(item)).ForEachExt(x =>
        {
            x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid).ForEachExt(y => { y.IsAllowedForSelection = allowOther; });
        }); 
    }

    /// <summary>
    /// Rebuilds blocking from the current selections after the tab set changes. It only ever sets
    /// flags to false, so a type stays blocked until a cleared selection frees it through
    /// ItemIsSelectedChanged, or until RemoveClicked frees the types of the tab it removes.
    /// </summary>
    private void SetIsIsAllowedForSelection()
    {
        foreach (var configWithSelectedType in ConfigsByWallType)
        {
            var selectedTypes = configWithSelectedType.SelectedTypes.Items.Where(x => x.IsSelected);
            foreach (var t in selectedTypes)
            {
                SetIsSelectableForSameTypeInOtherTabs(t, false);
            }
        }
    }

    public void Add(VJoinInfoVm viewModel)
    {
        ViewModels.Add(viewModel);
    }

    /// <summary>
    /// The first exception stops the remaining tabs without notice.
    /// </summary>
    public void UpdateFromRuleParameters()
    {
        try
        {
            ViewModels.ForEachExt(x => { x.UpdateFromRuleParameters(); });
        }
        catch
        {
            // ignored
        }
    }

    public VJoinInfoVm CreateVm(ConnectionConfigAndSelectedHostObjectTypeVm vConnection)
    {
        var nc = new VJoinInfoVm(vConnection.Model.Configuration, _wallJoinType, _typesFilter, _extendEndsIsEnabled, _eventAggregator);
        nc.CreateRuleParameters(vConnection.Model, vConnection, _defaultsFrameInfo, _doc, _beamCache, _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
        return nc;
    }

    /// <summary>
    /// Names depend only on position, so they are recomputed after every add or remove. With three
    /// tabs, index 0 gets the default-type caption, and indexes 1 and 2 get the frame-host-type
    /// caption plus the roman numeral returned for their index. If no numeral comes back, the
    /// caption stands alone.
    /// </summary>
    public void UpdateNames()
    {
        var caption = Localization.GetString("globalCaptionFrameHostType");
        for (int i = 0; i < ViewModels.Count; i++)
        {
            var viewModel = ViewModels[i];
            if (i == 0)
            {
                viewModel.DisplayName = Localization.GetString("globalCaptionDefaultType");
            }
            else
            {
                var caption2 = caption;
                var roman = NoggingInfoVM.GetRomanNumberFromIndex(i);
                if (!string.IsNullOrWhiteSpace(roman))
                {
                    caption2 += " " + roman;
                }

                viewModel.DisplayName = caption2;
            }
        }
    }

    public void AddClicked(int selectedTabIndex)
    {
        try
        {
            // The source tab's model is brought up to date from its rule parameters before the
            // deep XML clone.
            ViewModels[selectedTabIndex].UpdateFromRuleParameters();
            var copy = ObjectCopier.CloneXML(Model.ConfigsByWallType[selectedTabIndex]);
            // The copy starts with no wall types, because a wall type may belong to only one tab;
            // IsDefault false makes it removable by RemoveClicked.
            copy.SelectedTypes.SelectedItems.Clear();
            copy.IsDefault = false;
            Model.ConfigsByWallType.Add(copy);

            // The new entry is appended to ViewModels and ConfigsByWallType right after the model,
            // which keeps all three lists index-aligned.
            var copyVm = new ConnectionConfigAndSelectedHostObjectTypeVm(copy, _availableItemsRepository, _eventAggregator);
            Add(CreateVm(copyVm));
            ConfigsByWallType.Add(copyVm);

            UpdateNames();
            // Names and blocking are refreshed only once the new tab exists in every list. Any
            // exception earlier skips the remaining steps silently.
            SetIsIsAllowedForSelection();
        }
        catch
        {
            // ignored
        }
    }

    public void RemoveClicked(int selectedTabIndex)
    {
        try
        {
            // The default configuration is never removed; for it the call does nothing.
            if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
            {
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
                // Removing at the same index in all three lists keeps them aligned; later tabs
                // shift down by one, and UpdateNames renumbers them.
                ConfigsByWallType[selectedTabIndex].SelectedTypes.Items.Where(x => x.IsSelected).ForEachExt(x => { SetIsSelectableForSameTypeInOtherTabs(x, true); });
                Model.ConfigsByWallType.RemoveAt(selectedTabIndex);
                ViewModels.RemoveAt(selectedTabIndex);
                ConfigsByWallType.RemoveAt(selectedTabIndex);

                UpdateNames();
                SetIsIsAllowedForSelection();
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Returns a single tab whose only rule parameter holds the whole ViewModels collection,
    /// captioned for the wall join type given to the constructor.
    /// </summary>
    public RuleParameterProviderBase GetTabs()
    {
        var tabs = new VmManagerDoubleTab(StudType.VJoinStud, this) { DisplayName = _tabDisplayName };
            
        tabs.RuleParameters.Add(new RuleParameterExtended
            {
                ValueObject = ViewModels,
                ToolTipDescription = "TabsInTab" 
            });
        return tabs;
    }

    /// <summary>
    /// Applies the action to each tab's rule parameters in order; an exception ends the loop and is
    /// swallowed.
    /// </summary>
    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try
        {
            ViewModels.ForEachExt(x =>
            {
                actionToExecute.Invoke(x.RuleParameters);
            });
        }
        catch
        {
        }
    }
}

/// <summary>
/// Tab that keeps a reference to the manager behind it, typed as IJoinManagerAddRemove, next to the
/// stud type passed to the base tab.
/// </summary>
public class VmManagerDoubleTab : PlatesDoubleTab
{
    public IJoinManagerAddRemove VmManager;

    public VmManagerDoubleTab(StudType studType, IJoinManagerAddRemove vmManager): base(studType)
    {
        VmManager = vmManager;
        TAG = "CustomDisplayName";
    }
}
