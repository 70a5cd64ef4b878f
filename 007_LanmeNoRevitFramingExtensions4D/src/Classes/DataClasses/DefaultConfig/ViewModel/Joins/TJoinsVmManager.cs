/*
 * Manages the T-joint settings tabs: the default configuration followed by variants, each paired
 * with the wall types it applies to, as VJoinsVmManagerWithWallTypes does for a V join. The
 * model's ConfigsByWallType list, the ConfigsByWallType view models and ViewModels are kept
 * index-aligned; AddClicked and RemoveClicked change all three at one index, then rename the tabs
 * and recompute which wall types may still be picked. A wall type selected in one tab is blocked
 * in the others through the event aggregator. Written from DefaultFrameInfoWPF and MainWindow.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Logic.Wall.Util;
using LanmeNo.Wpf.Extensions.Model;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

public class TJoinsVmManager : SimpleModelWrapper<TConnectionConfiguration>, IJoinManagerAddRemove
{
    /// <summary>One TJoinInfoVm per configuration, in the order of ConfigsByWallType.</summary>
    public ObservableCollection<TJoinInfoVm> ViewModels = new();

    private readonly DefaultFrameInfo _defaultsFrameInfo;
    private readonly TypesFilter _typesFilter;
    private readonly bool _extendEndsIsEnabled;
    private readonly IEventAggregator _eventAggregator;
    private readonly BeamTypesCahce _beamCache;
    private readonly Document _doc;
    private readonly IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> _availableItemsRepository;

    public TJoinsVmManager(DefaultFrameInfo defaultsFrameInfo, TConnectionConfiguration model, TypesFilter typesFilter,
        bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc) : base(model)
    {
        _doc = doc;
        _beamCache = beamCache;
        _eventAggregator = eventAggregator;
        _extendEndsIsEnabled = extendEndsIsEnabled;
        _typesFilter = typesFilter;
        _defaultsFrameInfo = defaultsFrameInfo;
        _availableItemsRepository = WallTypesRepository.Create(_doc);

        ConfigsByWallType = new ObservableCollection<TConnectionConfigAndSelectedWallTypesVm>(
            model.ConfigsByWallType.Select(x => new TConnectionConfigAndSelectedWallTypesVm(x, _availableItemsRepository, eventAggregator)));
        eventAggregator.GetEvent<SelectedWallTypeItemIsSelectedChangedEvent>().Subscribe(ItemIsSelectedChanged);

        foreach (var c in ConfigsByWallType)
            ViewModels.Add(CreateVm(c));

        SetIsIsAllowedForSelection();
        UpdateNames();
    }

    public ObservableCollection<TConnectionConfigAndSelectedWallTypesVm> ConfigsByWallType { get; set; }

    private void ItemIsSelectedChanged(SelectedWallTypeItemVm changedWallType)
    {
        if (changedWallType != null)
            SetIsSelectableForSameTypeInOtherTabs(changedWallType, !changedWallType.IsSelected);
    }

    private void SetIsSelectableForSameTypeInOtherTabs(SelectedWallTypeItemVm item, bool allowOther)
    {
        ConfigsByWallType.Where(x => !x.SelectedTypes.Items.Contains(item)).ForEachExt(x =>
        {
            x.SelectedTypes.Items.Where(y => y.Item.Guid == item.Item.Guid).ForEachExt(y => { y.IsAllowedForSelection = allowOther; });
        });
    }

    private void SetIsIsAllowedForSelection()
    {
        foreach (var configWithSelectedType in ConfigsByWallType)
        {
            foreach (var t in configWithSelectedType.SelectedTypes.Items.Where(x => x.IsSelected))
                SetIsSelectableForSameTypeInOtherTabs(t, false);
        }
    }

    private TJoinInfoVm CreateVm(TConnectionConfigAndSelectedWallTypesVm tConnection)
    {
        var vm = new TJoinInfoVm(_typesFilter, _extendEndsIsEnabled, _eventAggregator);
        vm.CreateRuleParameters(tConnection.Model, tConnection, _defaultsFrameInfo, _doc, _beamCache,
            _defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType, _availableItemsRepository);
        return vm;
    }

    /// <summary>Index 0 is the default type; the others the frame host type and their roman numeral.</summary>
    public void UpdateNames()
    {
        var caption = Localization.GetString("globalCaptionFrameHostType");
        for (int i = 0; i < ViewModels.Count; i++)
        {
            if (i == 0)
            {
                ViewModels[i].DisplayName = Localization.GetString("globalCaptionDefaultType");
                continue;
            }

            var roman = NoggingInfoVM.GetRomanNumberFromIndex(i);
            ViewModels[i].DisplayName = string.IsNullOrWhiteSpace(roman) ? caption : caption + " " + roman;
        }
    }

    /// <summary>Writes every tab back to its configuration; the first exception stops the rest.</summary>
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

    /// <summary>Adds a copy of the selected tab's configuration with no wall types, as a removable variant.</summary>
    public void AddClicked(int selectedTabIndex)
    {
        try
        {
            ViewModels[selectedTabIndex].UpdateFromRuleParameters();
            var copy = ObjectCopier.CloneXML(Model.ConfigsByWallType[selectedTabIndex]);
            copy.SelectedTypes.SelectedItems.Clear();
            copy.IsDefault = false;
            Model.ConfigsByWallType.Add(copy);

            var copyVm = new TConnectionConfigAndSelectedWallTypesVm(copy, _availableItemsRepository, _eventAggregator);
            ViewModels.Add(CreateVm(copyVm));
            ConfigsByWallType.Add(copyVm);

            UpdateNames();
            SetIsIsAllowedForSelection();
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>Removes the selected variant; the default configuration stays.</summary>
    public void RemoveClicked(int selectedTabIndex)
    {
        try
        {
            if (!Model.ConfigsByWallType[selectedTabIndex].IsDefault)
            {
                ViewModels[selectedTabIndex].UpdateFromRuleParameters();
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

    /// <summary>One tab whose only rule parameter holds the whole ViewModels collection.</summary>
    public RuleParameterProviderBase GetTabs()
    {
        var tabs = new VmManagerDoubleTab(StudType.TJoinStud, this) { DisplayName = Localization.GetString("globalCaptionTConnection") };
        tabs.RuleParameters.Add(new RuleParameterExtended
        {
            ValueObject = ViewModels,
            ToolTipDescription = "TabsInTab"
        });
        return tabs;
    }

    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try
        {
            ViewModels.ForEachExt(x => { actionToExecute.Invoke(x.RuleParameters); });
        }
        catch
        {
        }
    }
}
