/*
 * Builds the editable rules for the trimmer studs between two joined openings and writes the
 * user's edits back to the join configuration. CreateRuleParameters has to run first. It picks the
 * caption prefix from the join type and calls Init. It then fills RuleParameters in one of two
 * ways, chosen by the static UseCutsomJoinTrimmers flag: a single main type with index 0, or
 * numbered layer blocks for Left, Center, Right and CenterRotated. UpdateFromRuleParameters later
 * reads rules by the same names and indices, so the two methods must stay in step.
 * PropertyChangedMy reacts to edits and can publish the main type to every joined trimmer through
 * the event aggregator.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using static LanmeNo.Revit.FramingExtensions4D.GLOBAL_SETTINGS;
using static LanmeNo.Revit.FramingExtensions4D.GLOBAL_STATE;
using static Ac.Mui.Localization;
using RuleParameterExtendedExtensions = LanmeNo.Revit.FramingExtensions4D.Forms.RP.ObservableCollectionExOfRuleParameterExtendedExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class JoinedTrimmerVM : JoinedOpenigComponentWithTypeVM
    {
        /// <summary>
        /// Created only in layered mode and left null in main-type mode, which is why
        /// PropertyChangedMy reaches it with a null-conditional call.
        /// </summary>
        private TrimmerBaseVm trimmerBaseDecorator;

        /// <summary>
        /// Kept so that UpdateFromRuleParameters can pass the document on when it reads type rules
        /// back into the layers or the main type.
        /// </summary>
        private Document _doc;

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Assigned only in the main-type branch of CreateRuleParameters. UpdateFromRuleParameters
        /// and PropertyChangedMy read it later, inside try blocks whose failures are ignored.
        /// </summary>
        private SerizlizedMainTrimmerType _mainTrimmerType;

        /// <summary>
        /// Resource key prefix for layer captions. AddTrimmerBlock appends the layer index, so the
        /// second layer reads its caption from "globalCaptionTypeWWJoin2".
        /// </summary>
        private string _beamTypeCaptionTemplate = "globalCaptionTypeWWJoin";

        public JoinedTrimmerVM(TypesFilter typesFilter, IEventAggregator eventAggregator, Document doc)
            : base(typesFilter)
        {
            _typesFilter = typesFilter;
            GroupName = TrimmerVM.GroupNameConst;
            StudsType = StudType.TrimmerStud;
            DisplayName = GetString("globalCaptionJoinedTrimmerCommon", "Trimmer - Common");
            TAG = "JoinedTrimmerCustomType";
            _eventAggregator = eventAggregator;
            _doc = doc;
        }

        /// <summary>
        /// Static, so every instance shares it. It must keep the same value between
        /// CreateRuleParameters and UpdateFromRuleParameters, or the update will look up rule names
        /// that were never created.
        /// </summary>
        public static bool UseCutsomJoinTrimmers = true;

        public void CreateRuleParameters(JoinedOpeningConfig joinedOpeningConfig, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            // Only DoorToWindow switches the prefix; every other join type keeps the window–window
            // captions.
            if (joinedOpeningConfig.JoinType == OpeningOpeningJoinType.DoorToWindow)
            {
                _beamTypeCaptionTemplate = "globalCaptionTypeWDJoin";
            }

            Init(doc, beamCache, ct, joinedOpeningConfig);

            // The name carries the GroupName prefix because UpdateFromRuleParameters looks it up
            // with First. If the rule is missing, that lookup throws, and the outer catch then
            // skips the rest of that update.
            var includeOpeningSideOffsetsParameter = new RuleParameterExtended()
            {
                IsVisible = DEPTH_BY_CORE_IS_VISBLE_FOR_OPENINGS,
                Group = GroupName,
                Name = GroupName + "ruleIncludeOpeningSideOffsets",
                Caption = GroupIdent + GetString("globalCaptionIncludeOpeningSideOffsets"),
                ValueString = Convert.ToString(joinedOpeningConfig.Trimmer.IncludeOpeningSideOffsets)
            };
            includeOpeningSideOffsetsParameter.SetDataType(typeof(bool));
            RuleParameters.Add(includeOpeningSideOffsetsParameter);
            
            // Named without the GroupName prefix; the UpdateBoolean call in
            // UpdateFromRuleParameters reads it by the same bare key.
            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("IsPreassembled", GroupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"), joinedOpeningConfig.Trimmer.IsPreassembled));
            
            if (UseCutsomJoinTrimmers)
            {
                // When the configuration has no main type yet, a default instance is stored on it,
                // and all later rule reads write into that instance.
                _mainTrimmerType = joinedOpeningConfig.Trimmer.MainTrimmerType ?? (joinedOpeningConfig.Trimmer.MainTrimmerType = new SerizlizedMainTrimmerType());
                RuleParameterExtended useForAllRP = RuleParameterExtended.CreateBooleanParameter("rpCopyThisTypeToAllTrimmers", GroupIdent + GetString("globalCaptionUseForAllTrimmers"), _mainTrimmerType.CopyThisTypeToAllTrimmers);
                RuleParameters.Add(useForAllRP);

                // The main type uses suffix 0, so its rule names ("ruleBeamType0", "ruleWidth0")
                // never collide with layer rules, which are numbered from 1.
                const int i = 0;
                string iStr = i.ToString();
                string beamTypeUniqueName = AddBeamTypeRule("ruleBeamType" + iStr, GetString("globalCaptionMainTypeOfTrimmers"), _mainTrimmerType, iStr,GetCurrentStructuralMaterialType(), _typesFilter);

                // The symbol returned for the chosen type supplies the unit types of its B and H
                // parameters, which then become the units of the width and depth rules.
                FamilySymbol familySymbol = FillTypeDimensions(_mainTrimmerType, beamTypeUniqueName);
                ForgeTypeId widthUnitId = FramingBeamUtils.GetBParameterUnitType(familySymbol);
                ForgeTypeId depthUnitId = FramingBeamUtils.GetHParameterUnitType(familySymbol);

                AddBeamWidthRule(_mainTrimmerType, "ruleWidth" + iStr, GetString("ruleWidth"), widthUnitId);
                AddBeamDepthRule(_mainTrimmerType, "ruleDepth" + iStr, GetString("ruleDepth"), depthUnitId);

                AddDepthByCoreRule(_mainTrimmerType, i);

                // The preview key is the enum name plus "Common", so a DoorToWindow join shows
                // "DoorToWindowCommon". Inserting at position 0 puts the icon ahead of every rule
                // already added.
                if (joinedOpeningConfig.JoinType != OpeningOpeningJoinType.Invalid)
                {
                    RuleParameterExtended jtypeRP = new RuleParameterExtended()
                    {
                        Name = "FramingIcon",
                        Caption = "FramingIcon",
                        IsVisible = true,
                        ValueObject = new PreviewImageVm(joinedOpeningConfig.JoinType + "Common")
                    };

                    RuleParameters.Insert(0, jtypeRP);
                }

                // Runs the change handler once for the type rule with null event args, so
                // dependent rules follow the loaded value before any edit. If no rule has that
                // name, the sender is null and the handler's try block absorbs the failure.
                PropertyChangedMy(RuleParameters.FirstOrDefault(x => x.Name == GroupName + "TrimmerType" + iStr), null);
            }
            else
            {
                trimmerBaseDecorator = new TrimmerBaseVm(this);


                // The counter is passed by ref, so numbering runs on across blocks. For example,
                // if Left has two layers they get 1 and 2, and Center's first layer gets 3.
                int index = 1;
                AddTrimmerBlock(joinedOpeningConfig.Trimmer.Left, ref index);
                AddTrimmerBlock(joinedOpeningConfig.Trimmer.Center, ref index);
                AddTrimmerBlock(joinedOpeningConfig.Trimmer.Right, ref index);
                // Only the CenterRotated block gets the extra Rotate90 rule.
                AddTrimmerBlock(joinedOpeningConfig.Trimmer.CenterRotated, ref index, true);
            }
        }

        /// <summary>
        /// Adds one set of rules per layer in the block, named with the running index, and advances
        /// that index for each layer that finishes.
        /// </summary>
        private void AddTrimmerBlock(JoinedTrimmerLayeredTypes<SerializedTrimmerItem> joinedTrimmerLayeredTypes, ref int index, bool addRotate90Rule = false)
        {
            // Any exception ends the block silently. Rules already added stay in the list, and
            // indices already advanced through the ref parameter remain advanced.
            try
            {
                // Layer type rules default to timber and switch to steel only when IsSteelTool
                // reports the steel tool.
                StructuralMaterialType structuralMaterialType = StructuralMaterialType.Wood;
                if (IsSteelTool())
                    structuralMaterialType = StructuralMaterialType.Steel;

                for (int l = 0; l < joinedTrimmerLayeredTypes.Types.Count; l++)
                {
                    AddEmptyRule();
                    SerializedTrimmerItem layer = joinedTrimmerLayeredTypes.Types[l];

                    string iStr = index.ToString();
                    string beamTypeUniqueName = AddBeamTypeRule("ruleBeamType" + iStr, GetString(_beamTypeCaptionTemplate + iStr),layer, iStr, structuralMaterialType, _typesFilter);

                    FamilySymbol familySymbol = FillTypeDimensions(layer, beamTypeUniqueName);
                    ForgeTypeId widthUnitId = FramingBeamUtils.GetBParameterUnitType(familySymbol);
                    ForgeTypeId depthUnitId = FramingBeamUtils.GetHParameterUnitType(familySymbol);

                    AddBeamWidthRule(layer, "ruleWidth" + iStr, GetString("ruleWidth"), widthUnitId);
                    AddBeamDepthRule(layer, "ruleDepth" + iStr, GetString("ruleDepth"), depthUnitId);
                    AddBeamRotateRule(index, GetString("globalCaptionRotate180"), layer, structuralMaterialType);

                    if (addRotate90Rule)
                    {
                        // Unlike most rules here, this name has no GroupName prefix, only
                        // "ruleRotate90" plus the layer index.
                        var ruleRotate90Parameter = new RuleParameterExtended()
                        {
                            Group = GroupName,
                            Name = "ruleRotate90" + index,
                            Caption = GroupIdent + GetString("globalCaptionRotate90"),
                            ValueString = Convert.ToString(layer.Rotate90)
                        };
                        ruleRotate90Parameter.SetDataType(typeof(bool));
                        RuleParameters.Add(ruleRotate90Parameter);
                    }

                    AddDepthByCoreRule(layer, index);

                    // The stud count, row count and position rules come from the decorator and use
                    // the same index, so they pair with this layer's type rules.
                    trimmerBaseDecorator.AddTrimmerStudCountRule(layer, index);
                    trimmerBaseDecorator.AddTrimmerRowCountRule(layer, index);
                    trimmerBaseDecorator.AddTrimmerPositionRule(layer, index);

                    trimmerBaseDecorator.AddSecondRowTrimmerPositionRule(layer, index);

                    PropertyChangedMy(RuleParameters.FirstOrDefault(x => x.Name == GroupName + "TrimmerType" + iStr), null);

                    // The index advances only after every rule for the layer exists, so all of
                    // them share one suffix.
                    index++;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Copies the current rule values into the join configuration's trimmer settings. It reads
        /// either the four layered blocks or the single main type, depending on the shared flag.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                // When Trimmer is null, nothing here runs. The later StudCountRight copy then
                // fails and is caught.
                if(joinedOpeningConfig.Trimmer != null)
                {
                    joinedOpeningConfig.Trimmer.IncludeOpeningSideOffsets = RuleParameters.First(x=>x.Name == GroupName + "ruleIncludeOpeningSideOffsets").GetValueBoolean();
                    joinedOpeningConfig.Trimmer.IsPreassembled = _ruleParameters.UpdateBoolean("IsPreassembled", joinedOpeningConfig.Trimmer.IsPreassembled);

                    if (!UseCutsomJoinTrimmers)
                    {
                        // Each block is read from its first layer index, counted on as in
                        // CreateRuleParameters, passed along with the rule list, the group name
                        // and the document.
                        int index = 1;
                        joinedOpeningConfig.Trimmer.Left.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, index);
                        index += joinedOpeningConfig.Trimmer.Left.Types.Count;
                        joinedOpeningConfig.Trimmer.Center.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, index);
                        index += joinedOpeningConfig.Trimmer.Center.Types.Count;
                        joinedOpeningConfig.Trimmer.Right.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, index);
                        index += joinedOpeningConfig.Trimmer.Right.Types.Count;
                        joinedOpeningConfig.Trimmer.CenterRotated.UpdateFromRuleParameters(_ruleParameters, GroupName, _doc, index);

                        // The custom trimmer objects are rebuilt from the freshly updated blocks
                        // each time; only CenterRotated passes true.
                        joinedOpeningConfig.Trimmer.LeftCustom = new CustomTrimmerType(joinedOpeningConfig.Trimmer.Left, false);
                        joinedOpeningConfig.Trimmer.CenterCustom = new CustomTrimmerType(joinedOpeningConfig.Trimmer.Center, false);
                        joinedOpeningConfig.Trimmer.RightCustom = new CustomTrimmerType(joinedOpeningConfig.Trimmer.Right, false);
                        joinedOpeningConfig.Trimmer.CenterCustomRotated = new CustomTrimmerType(joinedOpeningConfig.Trimmer.CenterRotated, true);
                    }
                    else
                    {
                        try
                        {
                            // Index 0 matches the suffix used when the main-type rules were
                            // created.
                            _mainTrimmerType.UpdateFromRuleParameters(_ruleParameters, GroupName, 0, _doc);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            // Sits outside the earlier try, so it still runs after a failed update. Each layer's
            // right-side stud count is set equal to its StudCount, so a layer with 2 studs gets
            // StudCountRight 2.
            if (!UseCutsomJoinTrimmers)
            {
                try
                {
                    joinedOpeningConfig.Trimmer.Left.Types.ForEach(x => x.StudCountRight = x.StudCount);
                    joinedOpeningConfig.Trimmer.Center.Types.ForEach(x => x.StudCountRight = x.StudCount);
                    joinedOpeningConfig.Trimmer.Right.Types.ForEach(x => x.StudCountRight = x.StudCount);
                    joinedOpeningConfig.Trimmer.CenterRotated.Types.ForEach(x => x.StudCountRight = x.StudCount);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Calls the base type handler for every change. In main-type mode it also checks whether
        /// the edit should be pushed to all joined trimmers.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e);

            // Skipped in main-type mode, where the decorator was never created.
            trimmerBaseDecorator?.SecondRowTrimmerTypeVisible(sender, e);

            if (UseCutsomJoinTrimmers)
            {
                try
                {
                    var rp = sender as RuleParameterExtended;

                    // Fires for any beam-type rule in this group or for the copy flag itself. A
                    // null sender throws here and is caught.
                    if (rp.Name.StartsWith(GroupName + "ruleBeamType") || rp.Name == "rpCopyThisTypeToAllTrimmers")
                    {
                        // Reads the copy flag with false as its default. Only when the flag is set
                        // is the main type refreshed from the rules, so subscribers receive the
                        // latest edits.
                        if (_ruleParameters.UpdateBoolean("rpCopyThisTypeToAllTrimmers", false))
                        {
                            _mainTrimmerType.UpdateFromRuleParameters(_ruleParameters, GroupName, 0, _doc);
                            _eventAggregator.GetEvent<SetTypeForAllJoinedTrimmersEvent>().Publish(_mainTrimmerType);
                        }
                    }
                }
                catch
                {
                }
            }         
        }

        /// <summary>
        /// Returns the given filter unchanged for every configuration type.
        /// </summary>
        public static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter,ConfigurationType ct)
        {
            return typesFilter;
        }
    }

    /// <summary>
    /// Tree node ids for the opening settings pages and the matching tab captions.
    /// </summary>
    public static class OpeningVmConstants
    {
        public const string OpeningTreeNodeId = "OpeningFraming";

        public const string WindowTreeNodeId = "WindowFraming";

        public const string DoorTreeNodeId = "DoorFraming";

        public const string WindowWindowJoinTreeNodeId = "WindowWindowJoin";

        public const string DoorWindowJoinTreeNodeId = "DoorWindowJoin";

        /// <summary>
        /// Matches the id against each known constant in turn. An id that matches none is returned
        /// unchanged as its own caption.
        /// </summary>
        public static string GetOpeningTabCaption(string treeNodeId)
        {
            if (treeNodeId == OpeningTreeNodeId)
            {
                return GetString("globalCaptionOpeningFraming");
            }
            if (treeNodeId == WindowTreeNodeId)
            {
                return GetString("globalCaptionWindowFraming");
            }
            if (treeNodeId == DoorTreeNodeId)
            {
                return GetString("globalCaptionDoorFraming");
            }
            if (treeNodeId == WindowWindowJoinTreeNodeId)
            {
                return GetString("globalCaptionWindowWindowJoinFraming");
            }
            if (treeNodeId == DoorWindowJoinTreeNodeId)
            {
                return GetString("globalCaptionDoorWindowJoinFraming");
            }
            return treeNodeId;
        }
    }
}
