/*
 * Builds the bottom-trimmer and bottom-cripple parameter tree for a joined opening and writes the
 * user's edits back to the bottom trimmer of the opening configuration. CreateRuleParameters
 * initialises the base and adds the preassembled and single-manager options. Next it adds one
 * block of type, width, depth, rotation, depth-by-core and stud-count rules for each layered type,
 * left side first and then right. Everything built so far then moves into a hidden trimmers group,
 * and a second group holds two bottom-cripple checkboxes. _allParameters keeps a flat copy of both
 * groups' children, so the write-back and the change handler can find parameters by name.
 * PropertyChangedMy keeps the two cripple checkboxes mutually exclusive.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class JoinedBottomTrimmerVM : JoinedOpenigComponentWithTypeVM
    {
        /// <summary>
        /// Created in CreateRuleParameters after Init and used there to add the stud-count rules;
        /// null before that call.
        /// </summary>
        private TrimmerBaseVm trimmerBaseDecorator;

        /// <summary>
        /// Flat list of the children of both groups, filled once at the end of
        /// CreateRuleParameters. Write-back and change handling search it by parameter name.
        /// </summary>
        private readonly ObservableCollectionEx<RuleParameterExtended> _allParameters =
            new ObservableCollectionEx<RuleParameterExtended>();

        /// <summary>
        /// Sets only the group, stud type, tag and caption; the parameters come later from
        /// CreateRuleParameters.
        /// </summary>
        public JoinedBottomTrimmerVM(TypesFilter typesFilter) : base(typesFilter)
        {
            GroupName = TrimmerVM.GroupNameConst;
            StudsType = StudType.TopTrimmerStud;
            TAG = "CustomDisplayName";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCriples");
        }

        public void CreateRuleParameters(JoinedOpeningConfig joinedOpeningConfig, Document doc,
            BeamTypesCahce beamCache, ConfigurationType ct)
        {

            // Becomes the value of the hidden trimmers group parameter.
            ObservableCollectionEx<RuleParameterExtended> bottomTrimmersRuleParameters =
                new ObservableCollectionEx<RuleParameterExtended>();

            // Becomes the value of the bottom-cripples group parameter.
            ObservableCollectionEx<RuleParameterExtended> bottomCripplesRuleParameters =
                new ObservableCollectionEx<RuleParameterExtended>();

            // On both paths, changes in either child collection reach PropertyChangedMy.
            // USE_WEAK_EVENTS only decides whether the handler is wrapped by the weak-event helper
            // or attached directly.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                bottomTrimmersRuleParameters.SetPropertyChangedEventHandler(EventHandlerUtils
                    .MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(PropertyChangedMy,
                    h => bottomTrimmersRuleParameters.PropertyChanged -= h));

                bottomCripplesRuleParameters.SetPropertyChangedEventHandler(EventHandlerUtils
                    .MakeWeakSpecial<System.ComponentModel.PropertyChangedEventHandler>(PropertyChangedMy,
                    h => bottomCripplesRuleParameters.PropertyChanged -= h));

            }
            else
            {
                bottomTrimmersRuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
                bottomCripplesRuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Created hidden (IsVisible false), unlike the cripple group below.
            RuleParameterExtended bottomTrimmersGroup = new RuleParameterExtended()
            {
                Name = "bottomTrimersGroup",
                Caption = Localization.GetString("globalCaptionTrimmers"),
                ValueObject = bottomTrimmersRuleParameters,
                IsVisible = false,

            };
            RuleParameterExtended bottomCripples = new RuleParameterExtended()
            {
                Name = "bottomCripples",
                Caption = Localization.GetString("globalCaptionBottomCripple"),
                ValueObject = bottomCripplesRuleParameters
            };

            bottomTrimmersGroup.ToolTipDescription = "Black";
            bottomCripples.ToolTipDescription = "Black";

            var leftTitle = Localization.GetString("globalCaptionBottomTrimmerLeft");
            var rightTitle = Localization.GetString("globalCaptionBottomTrimmerRight");

            // Door-to-window joins swap the generic left and right titles for window-side and
            // door-side titles. All other join types keep left and right.
            if (joinedOpeningConfig.JoinType == OpeningOpeningJoinType.DoorToWindow)
            {
                leftTitle = Localization.GetString("globalCaptionBottomTrimmerWindowSide");
                rightTitle = Localization.GetString("globalCaptionBottomTrimmerDoorSide");
            }


            // Init receives the document, cache, configuration type and config before any rule is
            // added. The decorator is then built over this fully initialised instance.
            Init(doc, beamCache, ct, joinedOpeningConfig);
            trimmerBaseDecorator = new TrimmerBaseVm(this);
            // Numbers the rules across both sides and is passed by reference. With two left types
            // and one right type, the keys become ruleBeamType1 and ruleBeamType2 for the left
            // side and ruleBeamType3 for the right.
            int index = 1;

          



            // The names of this option and the next one are the keys that UpdateFromRuleParameters
            // uses to read them back.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled", ComponentWithTypeVM.GroupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled"),
              joinedOpeningConfig.BottomTrimmer.IsPreassembled));

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", ComponentWithTypeVM.GroupIdent+FramingLocalizationUtils.GetString("globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow"),
               joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow, GLOBAL_SETTINGS.OPEN_ALL_TREE));


            // An empty rule goes before each side's block.
            AddEmptyRule();

            AddBottomTrimmerBlock(joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes, ref index,leftTitle,Localization.GetString("globalCaptionBottomTrimmerStudCount"));
         

            AddEmptyRule();

         

            AddBottomTrimmerBlock(joinedOpeningConfig.BottomTrimmer.RightLayeredTypes, ref index, rightTitle,
                Localization.GetString("globalCaptionBottomTrimmerStudCount"));

            // Copies everything in RuleParameters so far, the options and both side blocks, into
            // the trimmers group. RuleParameters then restarts empty, so it ends up holding just
            // the two group parameters.
            bottomTrimmersRuleParameters.AddRange(RuleParameters);
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();


          
            // These two checkbox names are looked up both during write-back and in the exclusivity
            // handler.
            bottomCripplesRuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("useFirstBottomTrimmerTypeForBottomCripple", ComponentWithTypeVM.GroupIdent + Localization.GetString("globalCaptionUseFirstBottomTrimmerTypeForBottomCripple"), joinedOpeningConfig.BottomTrimmer.UseFirstTrimerTypeForBottomCripple));

            bottomCripplesRuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("useSecondBottomTrimmerTypeForBottomCripple", ComponentWithTypeVM.GroupIdent + Localization.GetString("globalCaptionUseSecondBottomTrimmerTypeForBottomCripple"), joinedOpeningConfig.BottomTrimmer.UseSecondTrimerTypeForBottomCripple));

            RuleParameters.Add(bottomTrimmersGroup);
            RuleParameters.Add(bottomCripples);

            // Filled only after both groups are complete, so it holds every child parameter but
            // not the two group parameters themselves.
            _allParameters.AddRange(bottomTrimmersRuleParameters);
            _allParameters.AddRange(bottomCripplesRuleParameters);


            // Invalid join types get no preview image.
            if (joinedOpeningConfig.JoinType != OpeningOpeningJoinType.Invalid)
            {
                var image = new RuleParameterExtended()
                {
                    Name = "FramingIcon",
                    Caption = "FramingIcon",
                    IsVisible = true,

                };

                // The layout key is the join type's name followed by "BottomCripples", for example
                // DoorToWindow gives "DoorToWindowBottomCripples".
                var layout = joinedOpeningConfig.JoinType.ToString() + "BottomCripples";
                image.ValueObject = new PreviewImageVm(layout);


                // Inserted at position 0 so the preview comes before every other parameter in that
                // collection.
                _ruleParameters.Insert(0,image);
            }
        }



        /// <summary>
        /// For each layered type in order, adds beam-type, width, depth, rotate-180, depth-by-core
        /// and stud-count rules, all keyed with the current index, then increments the index. An
        /// empty Types list adds nothing and leaves the index unchanged for the next side.
        /// </summary>
        private void AddBottomTrimmerBlock(TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> layeredTypes, ref int index,string beamCaption, string studCountCaption)
        {


            for (int i = 0; i < layeredTypes.Types.Count; i++)
            {
                var item = layeredTypes.Types[i];
                var indexString = index.ToString();

                // Returns the selected type string. FillTypeDimensions uses it to resolve the beam
                // type whose unit types the width and depth rules need.
                string valueString = AddBeamTypeRule("ruleBeamType" + indexString, beamCaption, item, indexString,
                    GLOBAL_STATE.GetCurrentStructuralMaterialType(), out var rp, _typesFilter);

                var beamType = FillTypeDimensions(item, valueString);

                var paramHUnitType = beamType.GetHParameterUnitType();
                var paramBUnitType = beamType.GetBParameterUnitType();

                // Width uses the beam's B parameter unit type, and depth uses its H parameter unit
                // type.
                AddBeamWidthRule(item, "ruleWidth" + indexString, Localization.GetString("ruleWidth"), paramBUnitType);

                AddBeamDepthRule(item, "ruleDepth" + indexString, Localization.GetString("ruleDepth"), paramHUnitType);
                AddBeamRotateRule(index, Localization.GetString("globalCaptionRotate180"), item,
                    GLOBAL_STATE.GetCurrentStructuralMaterialType());

                AddDepthByCoreRule(item, index);
                trimmerBaseDecorator.AddTrimmerStudCountRule(item, index, studCountCaption, false);

                index++;
            }


        }

        /// <summary>
        /// Each stage has its own try block, so a failure in one stage still lets the later stages
        /// run. A side whose layered types are null is skipped.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                if (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes != null)
                {
                    // The left side reads its rules with side number 1 and the right side with 2,
                    // from the flat list under this group name.
                    joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes.UpdateFromRuleParameters(_allParameters,
                        GroupName, dpi, 1);
                }

                if (joinedOpeningConfig.BottomTrimmer.RightLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.RightLayeredTypes.UpdateFromRuleParameters(_allParameters,
                            GroupName, dpi, 2);
                }
            }
            catch
            {
            }

        
            try
            {
                // Copies StudCount into StudCountRight for every layered type on both sides, so
                // the two counts always match after write-back; a StudCount of 3 gives a
                // StudCountRight of 3.
                if (joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.LeftLayeredTypes.Types.ForEach(x => { x.StudCountRight = x.StudCount; });
                }

                if (joinedOpeningConfig.BottomTrimmer.RightLayeredTypes != null)
                {
                    joinedOpeningConfig.BottomTrimmer.RightLayeredTypes.Types.ForEach(x => { x.StudCountRight = x.StudCount; });
                }
            }
            catch
            {
            }

            try
            {
                // Both cripple flags are read straight from their parameters. If the second lookup
                // throws, the first flag has already been written.
                joinedOpeningConfig.BottomTrimmer.UseFirstTrimerTypeForBottomCripple = _allParameters.FindParameter("useFirstBottomTrimmerTypeForBottomCripple").GetValueBoolean();
                joinedOpeningConfig.BottomTrimmer.UseSecondTrimerTypeForBottomCripple = _allParameters.FindParameter("useSecondBottomTrimmerTypeForBottomCripple").GetValueBoolean();
            }
            catch (System.Exception e)
            {

            }




            try
            {
                // UpdateBoolean receives the key and the current model value. A failure here
                // leaves the flag unchanged and does not stop the next stage.
                joinedOpeningConfig.BottomTrimmer.IsPreassembled =
                                  _allParameters.UpdateBoolean("TopBottomTrimmerIsPreassembled", joinedOpeningConfig.BottomTrimmer.IsPreassembled);
            }
            catch (System.Exception)
            {
            }

            try
            {
                joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow =
                    _allParameters.UpdateBoolean("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", joinedOpeningConfig.BottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow);
            }
            catch (System.Exception)
            {

            }

        }

        /// <summary>
        /// Every change in either child collection runs both handlers: beam-type handling over the
        /// flat list first, then the cripple exclusivity check.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e, _allParameters);
            UseTrimmerTypeForBottomCrippleChanged(sender, e);
        }

        /// <summary>
        /// Keeps at most one of the two cripple checkboxes switched on. Switching one on sets the
        /// other's ValueString to "False" if it was on; switching one off changes nothing. If that
        /// assignment raises another change, the new call sees a false value, matches neither
        /// branch and stops.
        /// </summary>
        private void UseTrimmerTypeForBottomCrippleChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                var parameter = sender as RuleParameterExtended;

                // For example, with the second box already on, switching the first on turns the
                // second off.
                if (parameter?.Name == "useFirstBottomTrimmerTypeForBottomCripple" && parameter?.GetValueBoolean()==true)
                {
                   
                    var parameterSecond = _allParameters.FindParameter("useSecondBottomTrimmerTypeForBottomCripple");
                    if (parameterSecond?.GetValueBoolean() == true)
                    {
                        parameterSecond.ValueString = false.ToString();
                    }
                }
                else if (parameter?.Name == "useSecondBottomTrimmerTypeForBottomCripple" && parameter?.GetValueBoolean() == true)
                {
                  

                    var parameterFirst = _allParameters.FindParameter("useFirstBottomTrimmerTypeForBottomCripple");
                    if (parameterFirst?.GetValueBoolean() == true)
                    {
                        parameterFirst.ValueString = false.ToString();
                    }

                }
            }
            catch (System.Exception )
            {
              
            }
            
        }
    }
}
