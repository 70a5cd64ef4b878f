/*
 * Custom-join view model for a joined bottom trimmer. It adds one boolean option ahead of the
 * parameters the base class builds and writes that option back before the base writes its own.
 * CreateCustomJoinRuleParameters sets a T connection type, appends the option and then delegates.
 * UpdateCustomJoinParameters reads the option first, then always calls the base update.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Autodesk.Revit.DB;
using HelixToolkit.Wpf;
using DataTemplate = System.Windows.DataTemplate;
using Ac.Gui;
using System;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.MenuBuilder;





namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class JoinedBottomTrimmerCustomVm : CustomJoinVmBase
    {
        private readonly JoinedBottomTrimmer _joinedBottomTrimmer;

        /// <summary>
        /// When true, the fourth argument of the boolean parameter below is false whatever
        /// OPEN_ALL_TREE holds.
        /// </summary>
        private bool _isJoinedBottomTrimmerWindowWindow;

        /// <summary>The custom join of the bottom trimmers between two joined openings (their double position join).</summary>
        public JoinedBottomTrimmerCustomVm(JoinedBottomTrimmer joinedBottomTrimmer, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, Prism.Events.IEventAggregator eventAggregator,
            bool isJoinedBottomTrimmerWindowWindow)
            : base(joinedBottomTrimmer.DoublePositionJoin.Block, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc,
                false, eventAggregator, KingSimpleAndCustomVm.GetOpeningElementBelongs(),
                isJoinedBottomTrimmerWindowWindow: isJoinedBottomTrimmerWindowWindow)
        {
            _joinedBottomTrimmer = joinedBottomTrimmer;
            _isJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
        }

        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool isReadOnly = true)
        {
            // Set before the base method is called.
            _connectionType = WallJoinType.T;
            // The name string is the key that UpdateCustomJoinParameters looks up, so the two must
            // stay identical. The caption gets the GroupIdent prefix, as the other grouped options
            // do.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", ComponentWithTypeVM.GroupIdent+FramingLocalizationUtils.GetString("globalCaptionDoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow"),
                            _joinedBottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow, GLOBAL_SETTINGS.OPEN_ALL_TREE && !_isJoinedBottomTrimmerWindowWindow));

            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);

           
        }

        public override void UpdateCustomJoinParameters()
        {
            try
            {

                // UpdateBoolean receives the key and the model's current value. If the update
                // throws, the model field keeps its old value and the base update still runs.
                _joinedBottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow =
                    _ruleParameters.UpdateBoolean("DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow", _joinedBottomTrimmer.DoNotPlaceTwoDifferentTrimmerManagersOnlySingleDoorOrWindow);

            }
            catch (System.Exception)
            {
               
            }
           
            // Runs after the option has been written, even when that write threw.
            base.UpdateCustomJoinParameters();
        }



    }
}
