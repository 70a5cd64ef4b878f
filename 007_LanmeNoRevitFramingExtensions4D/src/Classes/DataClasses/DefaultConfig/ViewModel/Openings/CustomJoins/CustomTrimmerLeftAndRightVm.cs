/*
 * Builds and saves the view models for the left and right trimmer studs of an opening, along with
 * a shared symmetry switch. CreateRuleParameters must run first. It builds both side view models
 * from the stored left and right custom types, puts the symmetry parameter at the top of the left
 * side's list, and applies visibility and names. When that parameter changes, Sync shows or hides
 * the right side. UpdateCustomJoinParameters writes both sides back and decides whether the right
 * side follows the left. ReTriggerBeamTypesOpening re-assigns the beam type values on both sides.
 */
using System.ComponentModel;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using ProdOpeningConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations.CustomTrimmerType;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomTrimmerLeftAndRightVm
    {
        private readonly DefaultOpeningFrameInfoBase _openingConfig;
        /// <summary>
        /// Taken from the opening config once, in the constructor; all later reads and writes of
        /// the left, right and symmetry values go through this object.
        /// </summary>
        private readonly ProdOpeningConfig _customTrimmerType;
        private Prism.Events.IEventAggregator _eventAggregator;
        public CustomTrimmerVmBase LeftTrimmersVm { get; set; }
        public CustomTrimmerVmBase RightTrimmersVm { get; set; }

        public CustomTrimmerLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig, Prism.Events.IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _openingConfig = openingConfig;
            _customTrimmerType = openingConfig.CustomTrimmerType;
        }

        /// <summary>
        /// Hides or shows the right side and relabels both sides; called before
        /// CreateRuleParameters it only skips the null view models and changes nothing.
        /// </summary>
        public void Sync(bool trimmersAreSymetrical)
        {
            SetVisibilityAndNames(trimmersAreSymetrical);
        }

        private void SetVisibilityAndNames(bool trimmersAreSymetrical)
        {
            // A symmetrical setting hides the right side, because the left side's settings then
            // stand for both.
            if (RightTrimmersVm != null)
                RightTrimmersVm.IsVisible = !trimmersAreSymetrical;

            if (trimmersAreSymetrical)
            {
                if (LeftTrimmersVm != null)
                    LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer", "") + " " +
                                                 FramingLocalizationUtils.GetString("globalCaptionLeftAndRight", "Left & Right");
            }
            else
            {
                if (LeftTrimmersVm != null)
                    LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer", "") + " " +
                                                 FramingLocalizationUtils.GetString("globalCaptionLeftSide", "Left");

                // The right caption is set only in the non-symmetrical case; while hidden it keeps
                // whatever caption it had.
                if (RightTrimmersVm != null)
                    RightTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer", "") + " " +
                                                  FramingLocalizationUtils.GetString("globalCaptionRightSide", "Right");
            }
        }

        private void TrimmersAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var rp = sender as RuleParameterExtended;
            // Null when the sender is not a RuleParameterExtended, and then the event is ignored.
            bool? symetrical = rp?.GetValueBoolean();

            if (symetrical != null)
                Sync((bool)symetrical);
        }

        /// <summary>
        /// Must be called before UpdateCustomJoinParameters or ReTriggerBeamTypesOpening, since
        /// both use the side view models without null checks.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isInstanceConfiguration, TypesFilter typesFilter, bool extendEndsEnabled)
        {
            // Each side gets a callback that asks the king-stud config whether it has studs on
            // that same side.
            LeftTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeLeft, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, true,
                                                                () => { return _openingConfig.CustomKingType.HasCount(FramingExtensions4D.Frame.FrameSide.Left); }, _eventAggregator);
            LeftTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);


            RightTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeRight, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, false,
                                                                 () => { return _openingConfig.CustomKingType.HasCount(FramingExtensions4D.Frame.FrameSide.Right); } , _eventAggregator);
            RightTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

            // Only openings of type FrameInfoOpeningConfig tag the views with their opening type;
            // other configs leave the tag unset.
            if (_openingConfig is FrameInfoOpeningConfig opening)
            {
                LeftTrimmersVm.SetViewTagName(opening.OpeningType.ToString());
                RightTrimmersVm.SetViewTagName(opening.OpeningType.ToString());
            }

            var rpTrimmersAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpAreSymetrical", FramingLocalizationUtils.GetString("globalCaptionTrimmersAreSymetrical", ""), _customTrimmerType.IsSymetrical, true);
            // MakeWeakSpecial wraps the handler and is given a callback that detaches it from this
            // parameter.
            rpTrimmersAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(TrimmersAreSymetricalChanged, h => rpTrimmersAreSymetrical.PropertyChanged -= h);

            // The symmetry switch is stored in the left side's list, at the top, and
            // UpdateCustomJoinParameters reads it back from there by name.
            LeftTrimmersVm.RuleParameters.Insert(0, rpTrimmersAreSymetrical);

            // Applies the saved symmetry value right away, because changing the parameter is what
            // normally triggers Sync.
            SetVisibilityAndNames(_customTrimmerType.IsSymetrical);
        }

        public void UpdateCustomJoinParameters(bool isPreview)
        {
            LeftTrimmersVm.UpdateCustomJoinParameters();
            RightTrimmersVm.UpdateCustomJoinParameters();

            // The saved symmetry flag always comes from the left list; a missing "rpAreSymetrical"
            // entry means CreateRuleParameters was not run.
            _customTrimmerType.IsSymetrical = LeftTrimmersVm.RuleParameters.FindParameter("rpAreSymetrical").GetValueBoolean();

            if (_customTrimmerType.IsSymetrical)
            {
                // For a save, the right side becomes a CloneXML copy of the left. For a preview,
                // both sides point to the same object, so a later edit to one also changes the
                // other.
                if (!isPreview)
                    _customTrimmerType.CustomTypeRight = ObjectCopier.CloneXML(_customTrimmerType.CustomTypeLeft);
                else
                    _customTrimmerType.CustomTypeRight = _customTrimmerType.CustomTypeLeft;
            }
            else
            {
                // With separate sides, the right type is the right view model's connection, in
                // preview and on save alike; the as-cast gives null if CustomConnection is not a
                // CustomTrimmerConnection.
                _customTrimmerType.CustomTypeRight = RightTrimmersVm.CustomConnection as CustomTrimmerConnection;
            }
        }

        public void ReTriggerBeamTypesOpening()
        {
            try
            {
                // Matches parameters whose names start with the side's GroupName followed by
                // "ruleBeamType".
                var leftRpRoughOpenings = LeftTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith($"{LeftTrimmersVm.GroupName}ruleBeamType"));

                foreach (var rp in leftRpRoughOpenings)
                {
                    // Assigns each value to itself, so whatever the ValueString setter does runs
                    // again without changing the value.
                    rp.ValueString = rp.ValueString;
                }
            }
            catch
            {
                // ignored
            }

            // Runs in its own try block, so an exception on the left side, such as an unset view
            // model, does not stop the right side from being re-assigned.
            try
            {
                var rightRpRoughOpenings = RightTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith($"{RightTrimmersVm.GroupName}ruleBeamType"));

                foreach (var rp in rightRpRoughOpenings)
                {
                    rp.ValueString = rp.ValueString;
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
