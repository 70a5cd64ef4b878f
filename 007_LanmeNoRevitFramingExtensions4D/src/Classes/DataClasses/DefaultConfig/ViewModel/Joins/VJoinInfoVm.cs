/*
 * Builds and reads back the list of rule parameters that holds the settings for one V wall-join
 * type. CreateRuleParameters first calls the base Init. It then adds a hidden "ruleVJoinType"
 * choice, filled with the FrameEndType values allowed for this join type, configuration type and
 * structural material. After that it adds the frame-end offset, side-stud offset and link-to-wall
 * parameters. The UpdateFromRuleParameters overloads run the reverse path, copying edited values
 * into the connection config or into an EndFrameSegment. PropertyChangedMy reacts when the end
 * type changes by working out again which side-stud offset parameters are visible.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using System;
using System.ComponentModel;
using System.Linq;

using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.ObservableCollections;

using Prism.Events;

using static LanmeNo.Revit.FramingExtensions4D.Classes.Mark.StudType;
using static LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType;

using ConfigurationType = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;

public class VJoinInfoVm : RotatableConnectionBaseVM
{
    private readonly RotatableConnectionBase _connectionConfig;
    /// <summary>
    /// Starts as V, but the constructor always replaces it with the join type passed in.
    /// </summary>
    private readonly WallJoinType _vJoinType = V;

    public VJoinInfoVm(RotatableConnectionBase connectionConfig,
        WallJoinType vJoinType, TypesFilter typesFilter,
        bool extendEndsEnabled,
        IEventAggregator eventAggregator
    ) : base(typesFilter, extendEndsEnabled, eventAggregator, null)
    {
        _connectionConfig = connectionConfig;
        _vJoinType = vJoinType;

        GroupName = "V Connections";
        StudsType = VJoinStud;
        // The tag is the join type's enum name, so each view model built for a different
        // WallJoinType gets its own tag.
        TAG = vJoinType.ToString();
    }

    public void CreateRuleParameters(ConnectionConfigAndSelectedWallTypes vConnection,
        ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm,
        DefaultFrameInfo dfi,
        Document doc2,
        BeamTypesCahce beamCache2,
        ConfigurationType ct2)
    {
        // The shared list is built first, and the wall-type mapping is then inserted at index 0.
        // For non-default connections this puts the mapping ahead of the end-type choice.
        CreateRuleParameters(dfi, doc2, beamCache2, ct2);

        // Only add TConnectionWallTypeMapping if it's not the default connection
        if (!vConnection.IsDefault)
        {
            RuleParameters.Insert(0, new RuleParameterExtended
            {
                Name = "TConnectionWallTypeMapping",
                ValueObject = wallTypesVm
            });
        }
    }

    public void CreateRuleParameters(DefaultFrameInfo dfi, Document doc2, BeamTypesCahce beamCache2, ConfigurationType ct2,
        bool isInstanceConfiguration = false)
    {
        // The starting end type is read from the default wall frame's VEndType, not from the
        // connection config passed to the constructor.
        var endType = dfi.DefaultWallFrame.VEndType;
        var ms = GLOBAL_STATE.GetCurrentStructuralMaterialType();
        // The same material value ms is given to Init and used below to filter which end types are
        // offered.
        Init(doc2, beamCache2, ct2, _connectionConfig, ms, _vJoinType, isInstanceConfiguration);

        //ruleVJoinType
        var rp = new RuleParameterExtended();
        rp.Name = "ruleVJoinType";
        rp.Caption = "    " + _vJoinType.GetVJoinCaption();

        // An end type is offered only if IsConfigurationAllowed accepts it for this join type, ct
        // and the material. Each entry pairs the enum name as key with its description and a tag
        // built for this join type.
        foreach (FrameEndType v in Enum.GetValues(typeof(FrameEndType)))
            if (v.IsConfigurationAllowed(_vJoinType, ct, ms))
                rp.AddKeyValue(Enum.GetName(typeof(FrameEndType), v), v.GetDescription(), v.GenereateFrameEndTag(_vJoinType));
        // The value is stored as the enum name so that it can match one of the keys added above.
        rp.ValueString = Enum.GetName(typeof(FrameEndType), endType);
        rp.SetDataType(typeof(string));
        // The choice is hidden, but the update methods still read its value and PropertyChangedMy
        // still watches it.
        rp.IsVisible = false;
        _ruleParameters.Add(rp);

        CreateFrameEndOffsetRuleParameters(true);

        // Blocking and distance flags are derived from the end type and marked as a V join.
        // PropertyChangedMy repeats the same two steps, so the side-stud visibility matches at
        // creation and after an edit.
        var blockingAndDistance = TJoinConfigurationBase.IsBlockingAndDistance(endType);
        blockingAndDistance.IsVJoin = true;

        CreateSideStudOffsetRuleParameters(blockingAndDistance, endType);

        CreateLinkToWallRuleParameters(dfi, true, false);
        rp.ValueString = rp.ValueString;
    }

    public void CreateRuleParameters(EndFrameSegment endSegment, Document doc2, DefaultFrameInfo dfi, BeamTypesCahce beamCache2, ConfigurationType ct2)
    {
        // ProfileCurve may be null, in which case a null predicate is passed on. The shared
        // builder then runs in instance mode.
        SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());
        CreateRuleParameters(dfi, doc2, beamCache2, ct2,
            true
        );
    }

    /// <summary>
    /// Writes the edits back into the connection config. If "ruleVJoinType" is missing, Find
    /// returns null; that error, or a failed parse, is swallowed by the inner catch, so the
    /// frame-end offsets are still updated.
    /// </summary>
    public void UpdateFromRuleParameters()
    {
        try
        {
            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();

            try
            {
                var endType = (FrameEndType) Enum.Parse(typeof(FrameEndType),
                    _ruleParameters.ToList().Find(x => x.Name == "ruleVJoinType").GetValueString());
                _connectionConfig.ConnectionJoinType = endType;
            }
            catch
            {
            }

            UpdateFrameEndOffsetRuleParameters();
        }
        catch
        {
        }
    }

    /// <summary>
    /// Performs the same write-back into the connection config as the parameterless overload.
    /// </summary>
    public void UpdateFromRuleParameters(DefaultWallFrameInfo joinInfo)
    {
        try
        {
            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();

            try
            {
                var endType =
                    (FrameEndType) Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find(x => x.Name == "ruleVJoinType").GetValueString());
                _connectionConfig.ConnectionJoinType = endType;
            }
            catch
            {
            }

            UpdateFrameEndOffsetRuleParameters();
        }
        catch
        {
        }
    }

    /// <summary>
    /// This overload has no try/catch, so a missing or unparsable end type throws to the caller.
    /// The parsed end type goes to the segment, not to the connection config.
    /// </summary>
    public void UpdateFromRuleParameters(EndFrameSegment endSegment)
    {
        UpdateLinkToWallRuleParameters();
        UpdateSideStudOffsetRuleParameters();

        endSegment.EndType =
            (FrameEndType)Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find(x => x.Name == "ruleVJoinType").GetValueString());
        UpdateFrameEndOffsetRuleParameters();
    }

    #region RuleParameter events

    /// <summary>
    /// The base handler runs first. Only a change to "ruleVJoinType" recomputes side-stud offset
    /// visibility, and any exception is swallowed.
    /// </summary>
    public override void PropertyChangedMy(object? sender, PropertyChangedEventArgs e)
    {
        try
        {
            base.PropertyChangedMy(sender, e);

            if (sender is RuleParameterExtended rp)
                try
                {
                    if (rp.Name == "ruleVJoinType")
                    {
                        var linkToWallType = (FrameEndType)Enum.Parse(typeof(FrameEndType), rp.GetValueString());
                        var h = TJoinConfigurationBase.IsBlockingAndDistance(linkToWallType);
                        h.IsVJoin = true;

                        SetSideStudOffsetRuleParametersVisibility(h, linkToWallType);
                    }
                }
                catch
                {
                }
        }
        catch
        {
        }
    }

    #endregion
}
