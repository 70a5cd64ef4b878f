/*
 * The V-join settings of the framing window. For a configuration: the outer (V) and inner (VI)
 * joins by wall type, each a VJoinsVmManagerWithWallTypes, and the two free V joins. For one wall
 * end: the single join of that end, in InstanceModifyWallEnd. Written from DefaultFrameInfoWPF.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.V;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

/// <summary>
/// Gathers the V-join view models of the framing window: outer and inner managers by wall type, the
/// free joins, and the wall-end joins. Tab building, write-back and rule-parameter actions are
/// forwarded to each group. The parameterless constructor leaves the outer and inner managers null,
/// which is why every use of them is null-checked. Only Add fills the wall-end holder, and the
/// EndFrameSegment overload of UpdateFromRuleParameters writes back only those joins.
/// </summary>
public class VJoinsVmManager
{
    private readonly VJoinsVmManagerWithWallTypes _outer;
    private readonly VJoinsVmManagerWithWallTypes _inner;
    private readonly VJoinsVmManagerSimple _free = new();

    /// <summary>The join of the wall end being modified (empty for a configuration).</summary>
    public VJoinsVmManagerSimple InstanceModifyWallEnd { get; } = new();

    public VJoinsVmManager()
    {
    }

    /// <summary>
    /// The outer manager is built from LOuter as V and the inner from LInner as VI. The free inner
    /// configuration then goes into _free before the free outer one, which fixes their tab order.
    /// </summary>
    public VJoinsVmManager(DefaultFrameInfo defaultsFrameInfo, VConnectionConfigurations configurations, TypesFilter typesFilter,
        bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc)
    {
        _outer = new VJoinsVmManagerWithWallTypes(defaultsFrameInfo, configurations.LOuter, typesFilter, extendEndsIsEnabled,
            eventAggregator, beamCache, doc, WallJoinType.V);
        _inner = new VJoinsVmManagerWithWallTypes(defaultsFrameInfo, configurations.LInner, typesFilter, extendEndsIsEnabled,
            eventAggregator, beamCache, doc, WallJoinType.VI);
        AddFree(configurations.VConnectionConfigFreeInner, WallJoinType.VFI, defaultsFrameInfo, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc);
        AddFree(configurations.VConnectionConfigFreeOuter, WallJoinType.VFE, defaultsFrameInfo, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc);
    }

    private void AddFree(RotatableConnectionBase config, WallJoinType joinType, DefaultFrameInfo defaultsFrameInfo, TypesFilter typesFilter,
        bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc)
    {
        // A missing free configuration adds no page, so _free holds zero, one or two view models.
        if (config == null)
            return;
        var vm = new VJoinInfoVm(config, joinType, typesFilter, extendEndsIsEnabled, eventAggregator);
        vm.CreateRuleParameters(defaultsFrameInfo, doc, beamCache, defaultsFrameInfo.DefaultCommonFramingSettings.ConfigType);
        _free.Add(vm);
    }

    /// <summary>
    /// Only InstanceModifyWallEnd is filled here, and GetTabs never returns these joins, so they
    /// stay off the configuration pages.
    /// </summary>
    public void Add(VJoinInfoVm vJoinInfo) => InstanceModifyWallEnd.Add(vJoinInfo);

    /// <summary>The tabs of a configuration: outer, inner, then the free joins.</summary>
    public List<IRuleParameterExtendedProvider> GetTabs()
    {
        var tabs = new List<IRuleParameterExtendedProvider>();
        if (_outer != null)
            tabs.Add(_outer.GetTabs());
        if (_inner != null)
            tabs.Add(_inner.GetTabs());
        // Free joins become pages of their own, while each wall-type manager contributes a single
        // page holding all its tabs.
        tabs.AddRange(_free.ViewModels);
        return tabs;
    }

    public void UpdateFromRuleParameters(EndFrameSegment endSegment) => InstanceModifyWallEnd.UpdateFromRuleParameters(endSegment);

    public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo)
    {
        // The wall-type managers write back without the frame info; the free and wall-end joins
        // receive it.
        _outer?.UpdateFromRuleParameters();
        _inner?.UpdateFromRuleParameters();
        _free.UpdateFromRuleParameters(defaultWallFrameInfo);
        InstanceModifyWallEnd.UpdateFromRuleParameters(defaultWallFrameInfo);
    }

    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        // Runs the action on every group in the same order as write-back, with the wall-end joins
        // last.
        _outer?.ExecuteOnRuleParameters(actionToExecute);
        _inner?.ExecuteOnRuleParameters(actionToExecute);
        _free.ExecuteOnRuleParameters(actionToExecute);
        InstanceModifyWallEnd.ExecuteOnRuleParameters(actionToExecute);
    }
}
