/*
 * Builds and maintains the list of rule parameters that describe one L corner join: a choice of
 * corner framing type, filtered by the current structural material, plus end offset, side stud
 * offset, blocking and wall link parameters. Two of the three CreateRuleParameters overloads end
 * in the DefaultFrameInfo one. The instance overload first sets a beam predicate and marks the
 * configuration as an instance. The connection overload adds a wall type mapping afterwards. Later
 * edits reach PropertyChangedMy, which recomputes side stud and blocking visibility when the
 * corner type changes. UpdateFromRuleParameters reads the edited parameters back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using static LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration.TJoinConfigurationBase;
using static LanmeNo.Revit.FramingExtensions4D.FramingJoins.FrameEndTypeUtils;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins.MigrateFrameEndsAndTToCustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L
{
    public class LJoinInfoVm : RotatableConnectionBaseVM
    {
        /// <summary>
        /// True only for the LI join type; it switches the corner type caption to the inner
        /// wording.
        /// </summary>
        private readonly bool _isInternalLJoin;
        private readonly RotatableConnectionBase _connectionConfig;
        /// <summary>
        /// Passed to Init, to the allowed-type check and to tag generation, so one instance serves
        /// only one join type.
        /// </summary>
        private readonly WallJoinType _lJoinType;

        public LJoinInfoVm(RotatableConnectionBase connectionConfig, WallJoinType lJoinType, TypesFilter typesFilter,
            bool extendEndsEnabled, IEventAggregator eventAggregator) : base(typesFilter, extendEndsEnabled,eventAggregator)
        {
            GroupName = "L Connections";
            StudsType = Classes.Mark.StudType.WallEndLEnd;
            _connectionConfig = connectionConfig;
            _lJoinType = lJoinType;
            _isInternalLJoin = lJoinType == WallJoinType.LI;
            // TAG is set only for internal joins; other join types keep whatever TAG the base
            // class holds.
            if (lJoinType == WallJoinType.LI)
                TAG = "LInternal";
        }

        public void CreateRuleParameters(DefaultFrameInfo defaultFrameInfo, Document doc,
            BeamTypesCahce beamCache, ConfigurationType ct, bool isInstanceConfiguration = false)
        {
            // Read from global state at call time, so the offered corner types follow whatever
            // material is current when this runs.
            StructuralMaterialType materialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            FrameEndType selectedFrameEndType = defaultFrameInfo.DefaultWallFrame.LJoinType;

            // Init runs first, with the same connection config and join type used by every rule
            // built below.
            Init(doc, beamCache, ct, _connectionConfig, materialType, _lJoinType, isInstanceConfiguration);

            var ruleLeftWallEndType = CreateObsoleteFrameEndTypeRule(materialType, selectedFrameEndType);
            CreateFrameEndOffsetRuleParameters();
            // This blocking/distance info comes from the stored corner type, and both the side
            // stud and blocking rules use it, just as PropertyChangedMy does after a change.
            var jti = IsBlockingAndDistance(selectedFrameEndType);
            CreateSideStudOffsetRuleParameters(jti,selectedFrameEndType);
            CreateBlockRuleParameters(jti);
            CreateLinkToWallRuleParameters(defaultFrameInfo);

            // Just to raise event about this parameter visibility
            ruleLeftWallEndType.ValueString = ruleLeftWallEndType.ValueString;
        }

        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc,
            TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // With no profile curve the predicate passed is null.
            SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());
            // Passes true so the shared builder treats this as an instance configuration rather
            // than a default one.
            CreateRuleParameters(frame.DefaultFrameInfo, doc, beamCache, ct,true);
        }

        public void CreateRuleParameters(ConnectionConfigAndSelectedWallTypes lConnection,
            ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm,
            DefaultFrameInfo dfi, Document doc,
            BeamTypesCahce beamCache, ConfigurationType ct)
        {
            CreateRuleParameters(dfi, doc, beamCache, ct);
            // Only non-default connections get the mapping, inserted at index 0 so it comes before
            // every rule built above.
            if (lConnection.IsDefault == false)
                RuleParameters.Insert(0, new RuleParameterExtended
                    { Name = "TConnectionWallTypeMapping", ValueObject = wallTypesVm });
        }

        private RuleParameterExtended CreateObsoleteFrameEndTypeRule(StructuralMaterialType mt, FrameEndType frameEndType)
        {
            var ruleLeftWallEndType = new RuleParameterExtended();
            ruleLeftWallEndType.Name = "ruleLeftWallEndType";
            ruleLeftWallEndType.Caption = "    " +Ac.Mui.Localization.GetString("globalCaptionLConnectionOuter");
            // The corner type choice is hidden whenever migration is enabled.
            ruleLeftWallEndType.IsVisible = !EnableMigrate;
            if (_isInternalLJoin)
                ruleLeftWallEndType.Caption = "    " + Ac.Mui.Localization.GetString("globalCaptionLConnectionInner");

            IEnumerable<FrameEndType> type = GetSortedLJoinEnumValues();
            foreach (var value in type)
            {
                // Types not allowed for this join type, configuration and material are left out;
                // if none pass, the list is empty but a value is still set below.
                if (value.IsConfigurationAllowed(_lJoinType, ct, mt))
                    ruleLeftWallEndType.AddKeyValue(Enum.GetName(
                            frameEndType.GetType(), value),
                        value.GetDescription(),FrameEndTypeUtils.GenereateFrameEndTag(value, _lJoinType));
            }

            // The stored type is selected even if the filter above left it out of the offered
            // keys.
            ruleLeftWallEndType.ValueString = Enum.GetName(frameEndType.GetType(), frameEndType);
            ruleLeftWallEndType.SetDataType(typeof(string));
            _ruleParameters.Add(ruleLeftWallEndType);
            return ruleLeftWallEndType;
        }

        /// <summary>
        /// The base handler runs first for every rule parameter. Only a change to the corner type
        /// rule then triggers the visibility refresh. Any exception, such as a value that does not
        /// parse, is swallowed, and current visibility is kept.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended s)
                try
                {
                    base.PropertyChangedMy(sender,e);
                    if (s.Name == "ruleLeftWallEndType")
                    {
                        var ruleLeftWallEndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), s.GetValueString());
                        var jti = IsBlockingAndDistance(ruleLeftWallEndType);
                        SetSideStudOffsetRuleParametersVisibility(jti,ruleLeftWallEndType);
                        SetBlockingRuleParametersVisibility(jti);
                    }
                }
                catch
                {
                }
        }

        /// <summary>
        /// Writes back link, side stud, end offset and blocking settings in that fixed order.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();
            UpdateFrameEndOffsetRuleParameters();
            UpdateBlockRuleParameters();
        }
    }
}
