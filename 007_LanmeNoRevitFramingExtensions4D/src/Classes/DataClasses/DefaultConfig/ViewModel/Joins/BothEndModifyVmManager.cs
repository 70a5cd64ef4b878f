/*
 * Builds and drives the editors for the two ends of a wall frame. BothEndModifyVmManager creates
 * one FrameEndModifyVmManager per end. When each end manager is constructed, it checks its
 * segment's join type, creates one L-join, free-join or V-join view model, and fills that model's
 * rule parameters from the segment. Callers then collect editor tabs, write edits back with
 * UpdateFromRuleParameters, refresh beam types, or run an action on every rule-parameter
 * collection, and each of these calls goes to the left end first, then the right. Most steps
 * swallow their exceptions, so a failing join leaves its editor missing or its data unchanged
 * rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using TaskDialog = Autodesk.Revit.UI.TaskDialog;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using Ac.Gui;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// Manager class for BothEndModifyVm that handles left and right frame end join configurations
    /// </summary>
    public class BothEndModifyVmManager
    {
        private readonly FrameEndModifyVmManager _leftEndManager;
        private readonly FrameEndModifyVmManager _rightEndManager;

        /// <summary>
        /// Both end managers share the same frame, document, beam cache and event aggregator; only
        /// the end segment differs.
        /// </summary>
        public BothEndModifyVmManager(EndFrameSegment leftEnd, EndFrameSegment rightEnd, TotalFrame totalWallFrame,
            Document doc, BeamTypesCahce beamCache, IEventAggregator eventAggregator)
        {
            // Create separate managers for left and right ends
            _leftEndManager = new FrameEndModifyVmManager(
                leftEnd,
                totalWallFrame,
                doc,
                beamCache,
                eventAggregator);

            _rightEndManager = new FrameEndModifyVmManager(
                rightEnd,
                totalWallFrame,
                doc,
                beamCache,
                eventAggregator);
        }

        /// <summary>
        /// Re-triggers beam types for both ends
        /// </summary>
        public void RetriggerBeamTypes()
        {
            _leftEndManager.RetrigerBeamType();
            _rightEndManager.RetrigerBeamType();
        }

        /// <summary>
        /// Updates rule parameters for both ends
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            _leftEndManager.UpdateFromRuleParameters();
            _rightEndManager.UpdateFromRuleParameters();
        }

        /// <summary>
        /// Executes an action on rule parameters for both ends
        /// </summary>
        /// <param name="actionToExecute">The action to execute</param>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            // The action runs once per rule-parameter collection on both ends, so it must tolerate
            // repeated calls. For L or V ends an exception from the action is not caught, so it
            // propagates and the right end is skipped.
            _leftEndManager.ExecuteOnRuleParameters(actionToExecute);
            _rightEndManager.ExecuteOnRuleParameters(actionToExecute);
        }

        /// <summary>
        /// Gets all tabs from both managers
        /// </summary>
        internal ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            // Each end manager returns a new collection, so adding the right tabs to the left
            // collection changes neither manager. Left tabs come first: a left L-join and a right
            // free end give the L-join editor, then the free-end editor.
            var leftTabs = _leftEndManager.GetTabs();
            var rightTabs = _rightEndManager.GetTabs();

            foreach (var item in rightTabs)
            {
                leftTabs.Add(item);
            }

            return leftTabs;
        }
    }

    /// <summary>
    /// Holds the editor for one wall end. Init fills at most one of the three join view models, and
    /// every other method acts only on the fields that are not null.
    /// </summary>
    public class FrameEndModifyVmManager
    {
        private readonly EndFrameSegment _endSegment;
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly BeamTypesCahce _beamCache;
        private LJoinInfoVm _lJoinInfoOuter;
        private FJoinsVmManager _freeJoinsManager;
        private VJoinInfoVm _vJoinInfo;
        private readonly IEventAggregator _eventAggregator;

        public FrameEndModifyVmManager(EndFrameSegment endSegment, TotalFrame frame, Document doc, BeamTypesCahce beamCache, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _endSegment = endSegment;
            _frame = frame;
            _doc = doc;
            _beamCache = beamCache;


            // Init runs inside the constructor, so the join editors exist before any other call.
            // If it throws, the exception is swallowed and the fields stay null, and this end then
            // shows no tabs and ignores updates.
            Init();
        }
        void Init()
        {
            try
            {
                TypesFilter types = _frame.CommonWallFrameInfo.Filter;
                bool enableFormulasForWoodElements = _frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;

                // The checks run in the order L, F, V, and the first match wins. A join type that
                // matches none of them creates no editor.
                if (_endSegment.JoinType.IsLJoin())
                {
                    _lJoinInfoOuter = new LJoinInfoVm(_endSegment.ConnectionConfig, _endSegment.JoinType, types, enableFormulasForWoodElements, _eventAggregator);
                    _lJoinInfoOuter.CreateRuleParameters(_endSegment, _doc, _frame, _beamCache, _frame.GetConfigurationType());
                }
                else if (_endSegment.JoinType.IsFJoin())
                {
                    // Free-end editors are kept in a list manager, although only one is added per
                    // end here.
                    _freeJoinsManager = new FJoinsVmManager();
                    var fJoin = new FJoinInfoWPF(_endSegment.JoinType, types, enableFormulasForWoodElements, _eventAggregator);
                    fJoin.CreateRuleParameters(_endSegment, _doc, _frame, _beamCache, _frame.GetConfigurationType());
                    _freeJoinsManager.Add(fJoin);
                }
                else if (_endSegment.JoinType.IsVJoin())
                {
                    _vJoinInfo = new VJoinInfoVm(_endSegment.ConnectionConfig, _endSegment.JoinType, types, enableFormulasForWoodElements, _eventAggregator);
                    // The V-join editor receives DefaultFrameInfo, while the L-join and free-join
                    // editors receive the whole frame.
                    _vJoinInfo.CreateRuleParameters(_endSegment, _doc, _frame.DefaultFrameInfo, _beamCache, _frame.GetConfigurationType());
                }
            }
            catch
            {

            }
           
        }
        /// <summary>
        /// Builds a new collection on each call, in the order free, L, V. Because Init creates only
        /// one kind of editor, at most one group contributes.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            ObservableCollectionEx<IRuleParameterExtendedProvider> tabs = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            try
            {

                if (_freeJoinsManager != null)
                {
                    foreach (var item in _freeJoinsManager.ViewModels)
                    {
                        tabs.Add(item);
                    }
                }

                if (_lJoinInfoOuter != null)
                {
                    tabs.Add(_lJoinInfoOuter);
                }

                if (_vJoinInfo != null)
                {
                    tabs.Add(_vJoinInfo);
                }
            }
            catch
            {
            }
            return tabs;
        }

        internal void RetrigerBeamType()
        {
            try
            {
                if (_freeJoinsManager != null)
                {
                    _freeJoinsManager.RetrigerBeamType();
                }
                if (_lJoinInfoOuter != null)
                {
                    // Beam types are refreshed through the shared DefaultFrameInfoWPF helper,
                    // which takes each editor's parameters and its group name.
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(_lJoinInfoOuter.RuleParameters, _lJoinInfoOuter.GroupName);
                }
                if (_vJoinInfo != null)
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(_vJoinInfo.RuleParameters, _vJoinInfo.GroupName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the edited values back into the end segment. The L-join update takes no segment
        /// argument, unlike the free-join and V-join updates.
        /// </summary>
        internal void UpdateFromRuleParameters()
        {
            try
            {
                if (_freeJoinsManager != null)
                {
                    _freeJoinsManager.UpdateFromRuleParameters(_endSegment, _doc);
                }
                _lJoinInfoOuter?.UpdateFromRuleParameters();
                _vJoinInfo?.UpdateFromRuleParameters(_endSegment);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the sibling methods, this method has no try block; only the free-join manager
        /// guards its own loop.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
          
            if (_freeJoinsManager != null)
            {
                _freeJoinsManager.ExecuteOnRuleParameters(actionToExecute);
            }
            if (_lJoinInfoOuter != null)
            {
                actionToExecute(_lJoinInfoOuter.RuleParameters);
            }
            if (_vJoinInfo != null)
            {
                actionToExecute(_vJoinInfo.RuleParameters);
            }
        }
    }

    /// <summary>
    /// Editor for a free wall end. It builds an end-type choice, a rotate flag (segment overload
    /// only), frame-end offsets, side-stud offsets and link-to-wall parameters. PropertyChangedMy
    /// keeps side-stud offset visibility matched to the chosen end type.
    /// </summary>
    public class FJoinInfoWPF : RotatableConnectionBaseVM
    {
        private RotatableConnectionBase _base;
        /// <summary>
        /// Defaults to WallJoinType.F. The second constructor replaces it with the join type it is
        /// given.
        /// </summary>
        private readonly WallJoinType _freeJoinType = WallJoinType.F;

        public FJoinInfoWPF(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            GroupName = "End Connection";
            StudsType = Mark.StudType.WallEndFEnd;
        }

        /// <summary>
        /// Chains to the first constructor, so GroupName and StudsType are set before the join type
        /// and TAG.
        /// </summary>
        public FJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) : this(typesFilter, extendEndsEnabled, eventAggregator)
        {
            _freeJoinType = joinType;
            this.TAG = joinType.ToString();
        }

        /// <summary>
        /// Overload for the default configuration. It reads the end type from DefaultWallFrameInfo,
        /// and the values are written back through UpdateFromRuleParameters(DefaultWallFrameInfo).
        /// </summary>
        public void CreateRuleParameters(DefaultFrameInfo defaultFrameInfo, Document doc, BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            DefaultWallFrameInfo defaultWallFrameInfo = defaultFrameInfo.DefaultWallFrame;
            RotatableConnectionBase baseInstance = defaultWallFrameInfo.GetFConnectionConfig(_freeJoinType);
            _base = baseInstance;

            StructuralMaterialType structuralMaterialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();

            Init(doc, beamCache2, ct2, baseInstance, structuralMaterialType, _freeJoinType);
            RuleParameterExtended ruleParameterF = new RuleParameterExtended();
            ruleParameterF.Name = "FreeEndType";
            // The caption is indented by four spaces.
            ruleParameterF.Caption = "    " + _freeJoinType.GetFreeJoinCaption();

            ruleParameterF.IsVisible = !MigrateFrameEndsAndTToCustomJoins.EnableMigrate;
            foreach (var item in Enum.GetValues(typeof(FrameEndType)).Cast<FrameEndType>())
            {

                if (item.IsConfigurationAllowed(_freeJoinType, ct, structuralMaterialType))
                {
                    // Only end types allowed for this join type, configuration type and structural
                    // material are offered. Each key is the enum name with every "_" replaced by
                    // "F", so a member named A_B gives the key AFB.
                    ruleParameterF.AddKeyValue(Enum.GetName(typeof(FrameEndType), item).Replace("_", "F"), OpeningHeaderTypeUtils.GetDescription(item), item.GenereateFrameEndTag(_freeJoinType));
                }
            }
            try
            {
                // If the stored value is not a named FrameEndType member, GetName returns null and
                // Replace throws. The exception is caught, and ValueString keeps its default.
                ruleParameterF.ValueString = Enum.GetName(typeof(FrameEndType), defaultWallFrameInfo.GetFrameEndType(_freeJoinType)).Replace("_", "F");
            }
            catch
            {

            }
            ruleParameterF.SetDataType(typeof(string));

            _ruleParameters.Add(ruleParameterF);
            CreateFrameEndOffsetRuleParameters(false);

            // Whether the current end type allows blocking and distance decides how the side-stud
            // offset parameters are created.
            var rule = TJoinConfigurationBase.IsBlockingAndDistance(defaultWallFrameInfo.GetFrameEndType(_freeJoinType));

            CreateSideStudOffsetRuleParameters(rule, defaultWallFrameInfo.GetFrameEndType(_freeJoinType));

            CreateLinkToWallRuleParameters(defaultFrameInfo, false);



            // Re-sets the value only after every dependent parameter has been added. This lets any
            // change handling tied to the setter, such as the visibility update in
            // PropertyChangedMy, find the side-stud parameters.
            ruleParameterF.ValueString = ruleParameterF.ValueString;


        }
        /// <summary>
        /// Overload for an existing end segment. It passes a null predicate when the segment has no
        /// profile curve, and passes true as the last Init argument.
        /// </summary>
        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc, TotalFrame frame, BeamTypesCahce beamCache2, ConfigurationType ct2)
        {
            SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());

            StructuralMaterialType structuralMaterialType = GLOBAL_STATE.GetCurrentStructuralMaterialType();

            Init(doc, beamCache2, ct2, endSegment.ConnectionConfig, structuralMaterialType, _freeJoinType, true);
            RuleParameterExtended ruleParameterF = new RuleParameterExtended();
            ruleParameterF.Name = "FreeEndType";
            ruleParameterF.Caption = "    " +  _freeJoinType.GetFreeJoinCaption();
            
            ruleParameterF.IsVisible = !MigrateFrameEndsAndTToCustomJoins.EnableMigrate;
            foreach (var item in Enum.GetValues(typeof(FrameEndType)).Cast<FrameEndType>())
            {
                if (item.IsConfigurationAllowed(_freeJoinType, ct, structuralMaterialType))
                {
                    ruleParameterF.AddKeyValue(Enum.GetName(typeof(FrameEndType), item).Replace("_", "F"), OpeningHeaderTypeUtils.GetDescription(item), item.GenereateFrameEndTag(_freeJoinType));
                    
                }
            }
            try
            {
                ruleParameterF.ValueString = Enum.GetName(typeof(FrameEndType), endSegment.EndType).Replace("_", "F");
            }
            catch
            {

            }
            ruleParameterF.SetDataType(typeof(string));
            
            _ruleParameters.Add(ruleParameterF);

            var ruleParameterRotate = new RuleParameterExtended();
            ruleParameterRotate.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
            ruleParameterRotate.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
            // This assignment overrides the one above it, so the rotate parameter is always
            // hidden. Its value is still read back in UpdateFromRuleParameters(EndFrameSegment).
            ruleParameterRotate.IsVisible = false;
            ruleParameterRotate.Group = GroupName;
            // The name is prefixed with GroupName, and the read-back must use the same prefix.
            // With the constructor's group name the name is "End ConnectionruleRotate180".
            ruleParameterRotate.Name = GroupName + "ruleRotate180";
            ruleParameterRotate.Caption = Ac.Mui.Localization.GetString("globalCaptionRotate180");
            // Convert.ToString on a bool gives "True" or "False", which matches the bool data type
            // set next.
            ruleParameterRotate.ValueString = Convert.ToString(endSegment.Rotate180);
            ruleParameterRotate.SetDataType(typeof(bool));
            _ruleParameters.Add(ruleParameterRotate);

            CreateFrameEndOffsetRuleParameters(false);

            var rule = TJoinConfigurationBase.IsBlockingAndDistance(endSegment.EndType);

            CreateSideStudOffsetRuleParameters(rule, endSegment.EndType);

            CreateLinkToWallRuleParameters(frame.DefaultFrameInfo, false);


      
            ruleParameterF.ValueString = ruleParameterF.ValueString;
        }

        /// <summary>
        /// Writes back into the default wall configuration. Any failure, including a missing
        /// FreeEndType parameter (Find then returns null), skips the remaining steps, including the
        /// frame-end offsets.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo joinInfo)
        {
            try
            {
                UpdateLinkToWallRuleParameters();
                UpdateSideStudOffsetRuleParameters();

                // Reverses the key mapping by replacing every "F" with "_", so the key AFB is
                // parsed as A_B.
                FrameEndType status = (FrameEndType)Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find((RuleParameterExtended x) => x.Name == "FreeEndType").GetValueString().Replace("F", "_"));
                joinInfo.SetFrameEndType(_freeJoinType, status);
                UpdateFrameEndOffsetRuleParameters();
            }

            catch
            {
                
            }            
        }
        /// <summary>
        /// Here the link-to-wall and side-stud updates run outside the try, so their exceptions
        /// propagate. Only parsing the end type is guarded; if it fails, EndType stays unchanged,
        /// while Rotate180 and the offsets are still updated.
        /// </summary>
        public void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();
            try
            {
                endSegment.EndType = (FrameEndType)Enum.Parse(typeof(FrameEndType), _ruleParameters.ToList().Find((RuleParameterExtended x) => x.Name == "FreeEndType").GetValueString().Replace("F", "_"));
            }
            catch
            {

            }
            endSegment.Rotate180 = _ruleParameters.UpdateBoolean(GroupName + "ruleRotate180", endSegment.Rotate180);

            UpdateFrameEndOffsetRuleParameters();

        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {

                 actionToExecute(RuleParameters);

            }
            catch
            {

            }
           
        }

        /// <summary>
        /// Runs the base handling first. Then, when FreeEndType changes, it recomputes side-stud
        /// offset visibility from the new end type; parse failures are swallowed.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.PropertyChangedMy(sender, e);
                RuleParameterExtended targetValue = (sender as RuleParameterExtended);
                if (targetValue != null)
                {
                    try
                    {
                        if (targetValue.Name == "FreeEndType")
                        {
                            FrameEndType status = (FrameEndType)Enum.Parse(typeof(FrameEndType), ((RuleParameterExtended)targetValue).GetValueString().Replace("F", "_"));
                            var blokingDistAllowed = TJoinConfigurationBase.IsBlockingAndDistance(status);
                            SetSideStudOffsetRuleParametersVisibility(blokingDistAllowed, status);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Holds the list of free-end editors and passes each call to all of them. Each loop runs
    /// inside a single try, so an exception from one editor stops the editors after it.
    /// </summary>
    public class FJoinsVmManager
    {
        public List<FJoinInfoWPF> ViewModels = new List<FJoinInfoWPF>();

        public FJoinsVmManager()
        {
        }

        public void Add(FJoinInfoWPF fJoinInfo)
        {
            this.ViewModels.Add(fJoinInfo);
        }

        internal void RetrigerBeamType()
        {
            try
            {
                foreach (var item in ViewModels)
                {
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(item.RuleParameters, item.GroupName);
                }

            }
            catch
            {
            }
        }

        internal void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(endSegment));
            }
            catch
            {

            }
        }
        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo));
            }
            catch
            {

            }
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                ViewModels.ForEach(x => actionToExecute(x.RuleParameters));

            }
            catch
            {

            }
        }
    }

}
