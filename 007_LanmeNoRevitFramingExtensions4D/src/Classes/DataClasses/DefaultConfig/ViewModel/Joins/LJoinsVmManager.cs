/*
 * The L-join settings of the framing window. For a configuration: the outer (L) and inner (LI)
 * joins, one tab per wall-type entry (the entries other than the default show their wall types),
 * and the two butt joins (FLI, FLE). For one wall end: the single join of that end, in
 * InstanceModifyWallEnd. Written from DefaultFrameInfoWPF.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Revit.FramingExtensions4D.Logic.Wall.Util;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using Tallenex.Revit.Framing4D.UI.ViewModels;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

public class LJoinsVmManager
{
    private readonly List<LJoinInfoVm> _viewModels = new();

    /// <summary>The join of the wall end being modified (null for a configuration).</summary>
    public LJoinInfoVm InstanceModifyWallEnd { get; private set; }

    public LJoinsVmManager()
    {
    }

    public LJoinsVmManager(DefaultFrameInfo defaultsFrameInfo, LConnectionConfigurations configurations, TypesFilter typesFilter,
        bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc)
    {
        var ct = defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType;
        IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> wallTypes = WallTypesRepository.Create(doc);
        foreach (var (byTypes, joinType) in new[] { (configurations.LOuter, WallJoinType.L), (configurations.LInner, WallJoinType.LI) })
        {
            if (byTypes == null)
                continue;
            foreach (ConnectionConfigAndSelectedWallTypes entry in byTypes.ConfigsByWallType)
            {
                var vm = new LJoinInfoVm(entry.Configuration, joinType, typesFilter, extendEndsIsEnabled, eventAggregator);
                vm.CreateRuleParameters(entry, new ConnectionConfigAndSelectedHostObjectTypeVm(entry, wallTypes, eventAggregator),
                    defaultsFrameInfo, doc, beamCache, ct);
                _viewModels.Add(vm);
            }
        }

        foreach (var (config, joinType) in new[] { (configurations.FLInner, WallJoinType.FLI), (configurations.FLOuter, WallJoinType.FLE) })
        {
            if (config == null)
                continue;
            var vm = new LJoinInfoVm(config, joinType, typesFilter, extendEndsIsEnabled, eventAggregator);
            vm.CreateRuleParameters(defaultsFrameInfo, doc, beamCache, ct);
            _viewModels.Add(vm);
        }
    }

    public void Add(LJoinInfoVm lJoinInfo)
    {
        InstanceModifyWallEnd = lJoinInfo;
        _viewModels.Add(lJoinInfo);
    }

    public List<IRuleParameterExtendedProvider> GetTabs() => new List<IRuleParameterExtendedProvider>(_viewModels);

    /// <summary>Writes every tab back to the configuration it edits (the end's or the configuration's).</summary>
    public void UpdateFromRuleParameters(EndFrameSegment endSegment) => UpdateFromRuleParameters();

    public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo) => UpdateFromRuleParameters();

    private void UpdateFromRuleParameters()
    {
        try
        {
            _viewModels.ForEach(x => x.UpdateFromRuleParameters());
        }
        catch
        {
        }
    }

    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try
        {
            _viewModels.ForEach(x => actionToExecute(x.RuleParameters));
        }
        catch
        {
        }
    }
}
