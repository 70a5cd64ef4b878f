/*
 * Keeps a list of VJoinInfoVm objects and passes each call on to all of them in turn. The calls
 * rebuild their rule parameters, re-trigger beam types by group, write values back, or run a given
 * action on each parameter collection. Every method swallows exceptions. A failure in one view
 * model ends the loop, so the remaining view models are skipped with no error reported.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;

using Autodesk.Revit.DB;

using System;
using System.Collections.Generic;

using ConfigurationType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

public class VJoinsVmManagerSimple
{
    public List<VJoinInfoVm> ViewModels = new();

    public VJoinsVmManagerSimple()
    {
    }
    

    public void Add(VJoinInfoVm vJoinInfo)
    {
        ViewModels.Add(vJoinInfo);
    }

    /// <summary>
    /// Uses the four-argument overload, so no wall-type mapping is added and the instance flag
    /// stays false.
    /// </summary>
    public void ReCreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc,
        BeamTypesCahce beamCache, ConfigurationType ct)
    {
        try
        {
            ViewModels.ForEach(x =>
            {
                x.CreateRuleParameters(defaultsFrameInfo, doc, beamCache, ct);
            });
        }
        catch
        {
        }
    }

    internal void RetrigerBeamType()
    {
        try
        {
            foreach (var v in ViewModels)
            {
                // Each view model's GroupName, "V Connections" as set in its constructor, is
                // passed along with its parameters.
                DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(v.RuleParameters, v.GroupName);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Every view model writes its end type into the same segment in turn, so the segment keeps the
    /// value of the last one that succeeds.
    /// </summary>
    internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
    {
        try
        {
            ViewModels.ForEach(x => { x.UpdateFromRuleParameters(endSegment); });
        }
        catch
        {
        }
    }

    internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo)
    {
        try
        {
            ViewModels.ForEach(x => { x.UpdateFromRuleParameters(defaultWallFrameInfo); });
        }
        catch
        {
        }
    }

    /// <summary>
    /// The action gets each view model's live RuleParameters collection, so any changes it makes
    /// affect that view model directly.
    /// </summary>
    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try
        {
            ViewModels.ForEach(x =>
            {
                actionToExecute(x.RuleParameters);
            });
        }
        catch
        {
        }
    }
}
