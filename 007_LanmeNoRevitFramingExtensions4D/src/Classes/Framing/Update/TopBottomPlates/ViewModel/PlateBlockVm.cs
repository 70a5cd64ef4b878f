/*
 * Presents a top or bottom plate block's settings as editable rule parameters and writes edits
 * back to the plate settings. CreateRuleParameters builds the list: rotate-by-slope, cut type, an
 * optional plate-to-plate cut type, the uncut-plates count, then the base class's custom join
 * parameters. It also hooks the change handlers and clamps the count to the block's total beam
 * count. UpdateFromRuleParameters later copies the values back. When the block's items change, the
 * count is clamped again and an items-changed event for the stud type is published. Edits to the
 * count swap the custom join preview image for bottom studs and bottom pads.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using JetBrains.Annotations;
using System;
using System.Collections.Specialized;
using Ac.Mui;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using LanmeNo.Common;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel 
{
    [PublicAPI]
    public class PlateBlockVm : CustomJoinVmBase {
        private readonly PlateSettings _plateSettings;
        private readonly StudType _studType;
        /// <summary>
        /// Together with the global separate-cuts setting, decides whether the cut type parameter
        /// is shown.
        /// </summary>
        private readonly bool _newFormulasEnabled;

        /// <summary>
        /// Gives the base the block definition with a standard opening and join type F;
        /// CreateCustomJoinRuleParameters later switches the connection type to T.
        /// </summary>
        public PlateBlockVm(PlateSettings plateSettings, bool extendEndsEnabed, StudType studType, bool isInstanceConfiguration, 
            TypesFilter typesFilter, Document doc, bool newFormulasEnabled, IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate)
            : base(plateSettings.Block, extendEndsEnabed, studType, isInstanceConfiguration,
                typesFilter, doc, false, eventAggregator, elementBelongsPredicate, FrameOpeningType.StandardOpening, WallJoinType.F, false) {
            _newFormulasEnabled = newFormulasEnabled;
            _studType = studType;
            _plateSettings = plateSettings;
            GroupName = "NoggingBlock";
            TAG = "Nogging";
        }

        /// <summary>
        /// Replaces RuleParameters with a new collection, so a second call discards the earlier
        /// parameters; platePlateCutTypeParameter is appended right after the cut type when given.
        /// </summary>
        public void CreateRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            RuleParameterExtended platePlateCutTypeParameter = null) {
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // The setting is shown negated as "rotate by slope", so a stored DoNotRotateBySlope of
            // false appears as true; the trailing flag is false for top covers, bottom pads and
            // curtain-wall hosts.
            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("DoNotRotateBySlope", Localization.GetString("globalCaptionRotateBySlope"), !_plateSettings.Settings.DoNotRotateBySlope, !StudTypeUtilities.IsTopCoverOrBottomPad(_studType) && GLOBAL_STATE.FRAME_HOST_TYPE != DataClasses.FrameHostType.Curtain_Wall));

            RuleParameters.Add(CreateCutTypeRule());
            if (platePlateCutTypeParameter != null) {
                RuleParameters.Add(platePlateCutTypeParameter);
            }

            string toolTip = null;
            // The fourth argument is true only when StudTypeUtilities reports a bottom plate or
            // bottom pad.
            var countOfUncutPlatesThroughOpening = RuleParameterExtended.CreateIntParameter("CountOfUncutPlatesThroughOpening",
                Localization.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule"), _plateSettings.Settings.CountOfUncutPlatesThroughOpening,
                                StudTypeUtilities.IsBottomPlateOrBottomPad(_studType), toolTip);
            RuleParameters.Add(countOfUncutPlatesThroughOpening);

            // The override below ignores this isReadOnly and always passes false to the base.
            CreateCustomJoinRuleParameters(beamCache, ct, mt, isReadOnly:true);

            var customJoinRp = _ruleParameters.FindParameter("customJoinRuleParameter");
            // Only this branch attaches the Items handlers, so the clamping and items-changed
            // events they run happen only when weak events are enabled.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS) {
                // The weak wrapper's cleanup delegate unsubscribes the handler from
                // _ruleParameters.PropertyChanged.
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(
                    new System.ComponentModel.PropertyChangedEventHandler(PropertyChangedMy), h => { _ruleParameters.PropertyChanged -= h; }));
                _plateSettings.Block.Definition.Items.PropertyChanged += CustomConnectionItemsPropertyChanged;
                _plateSettings.Block.Definition.Items.CollectionChanged += CustomConnectionItemsCollectionChanged;
            } else {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Clamps the value loaded from settings against the current beam count, e.g. a saved 5
            // with 3 beams becomes 3.
            SyncRowCountOfUncutPlatesThroughOpening();
        }

        /// <summary>
        /// Runs the same clamp as the Items handlers, for callers that change the block definition
        /// themselves.
        /// </summary>
        public void SyncRowCountOfUncutPlatesThroughOpening() {
            SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(), _plateSettings.Block.Definition.GetTotalBeamCount());
        }

        /// <summary>
        /// Lists every BridgingCutType as a key with its plate-with-studs caption, selects the
        /// stored type by enum name, and shows the parameter only for top or bottom plates when new
        /// formulas or separate end cuts are enabled.
        /// </summary>
        public RuleParameterExtended CreateCutTypeRule() {
            var rp = new RuleParameterExtended { Name = "CutType", Caption = FramingLocalizationUtils.GetString("globalCaptionCutType", "") };
            foreach (var val in Enum.GetValues(typeof(BridgingCutType))) {
                rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), (BridgingCutType)val), BridgingCutTypeUtils.GetCutTypeCaption((BridgingCutType)val, BridgingCutTypeSubTypes.PlateWithStuds), "");
            }

            // Keys are enum names, so the stored value is selected by the same name that
            // UpdateFromRuleParameters parses back.
            rp.ValueString = Enum.GetName(typeof(BridgingCutType), _plateSettings.Settings.CutType);
            rp.SetDataType(typeof(string));
            rp.ToolTipDescription = "Green";
            rp.IsVisible = (_newFormulasEnabled || GLOBAL_SETTINGS.AllowSeparateCutsOnEnd) && StudTypeUtilities.IsTopOrBottomPlate(_studType);
            return rp;
        }

        void CustomConnectionItemsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            // Only Count changes matter, because the clamp depends on the number of beams; the
            // null-conditional tolerates null event args.
            if (e?.PropertyName == "Count") {
                SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(), _plateSettings.Block.Definition.GetTotalBeamCount());
            }
        }

        /// <summary>
        /// Any add, remove or reset clamps the count again, then publishes the block through the
        /// event for its own stud type; other stud types publish nothing, and a null aggregator
        /// publishes nothing.
        /// </summary>
        void CustomConnectionItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(), _plateSettings.Block.Definition.GetTotalBeamCount());

            if (_studType == StudType.TopStud) {
                _eventAggregator?.GetEvent<TopPlateBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }

            if (_studType == StudType.BottomStud)
            {
                _eventAggregator?.GetEvent<BottomPlateBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }

            if (_studType == StudType.TopCover) {
                _eventAggregator?.GetEvent<TopCoverBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);

            }
            if (_studType == StudType.BottomPad) {
                _eventAggregator?.GetEvent<BottomPadBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }
        }

        /// <summary>
        /// Forces the connection type to T before the base builds the join parameters, and always
        /// builds them editable whatever isReadOnly says.
        /// </summary>
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isReadOnly = true)
        {
            _connectionType = WallJoinType.T;
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, isReadOnly: false);
        }

        /// <summary>
        /// Writes parameter values back into the plate settings, passing each current setting as
        /// the second argument; rotate-by-slope is negated again to undo the negation used when it
        /// was displayed.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            _plateSettings.Settings.DoNotRotateBySlope = !_ruleParameters.UpdateBoolean("DoNotRotateBySlope", !_plateSettings.Settings.DoNotRotateBySlope);
            _plateSettings.Settings.CountOfUncutPlatesThroughOpening = _ruleParameters.UpdateInt("CountOfUncutPlatesThroughOpening", _plateSettings.Settings.CountOfUncutPlatesThroughOpening);

            _plateSettings.Settings.CutType = _ruleParameters.UpdateEnum<BridgingCutType>("CutType", _plateSettings.Settings.CutType);

            UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Reacts only to edits of a visible, editable uncut-plates count on a wall host, and picks
        /// the custom join preview image from the stud type and the count.
        /// </summary>
        public void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                if (rp.Name == "CountOfUncutPlatesThroughOpening" &&
                    rp.IsVisible &&
                    !rp.ReadOnly &&
                    (GLOBAL_STATE.IsWall()))
                {
                    string imgKey = null;
                    var customJoinRp = RuleParameters.FindParameter("customJoinRuleParameter");
                    if (_studType == StudType.BottomStud)
                    {
                        // Sloped bottom plates always get the sloped T image, whatever the count.
                        if (_plateSettings.Block.Definition.Identity.ViewTag == "Sloped")
                        {
                            var customConnection = customJoinRp.ValueObject as CustomConnectionBase;
                            customConnection.PreviewImageVm = new LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview.PreviewImageVm($"Wood_BottomStud_Sloped_T_");
                            customJoinRp.ValueObject = customConnection;
                            return;
                        }
                        else
                        {
                            var imgKey0 = $"Wood_BottomStud__T_";
                            // The zero-count key and the positive-count key differ only by the
                            // trailing ">".
                            var imgKeyMore = $"Wood_BottomStud__T_>";
                            SetImageWithCounter(rp, imgKey, customJoinRp, imgKey0, imgKeyMore);
                        }
                    }
                    else if (_studType == StudType.BottomPad)
                    {
                        var imgKey0 = $"Wood_BottomPad__T_";
                        var imgKeyMore = $"Wood_BottomPad__T_>";
                        SetImageWithCounter(rp, imgKey, customJoinRp, imgKey0, imgKeyMore);
                    }
                }
            }
        }

        /// <summary>
        /// imageFileKey arrives null and becomes imgKey0 for 0 or imgKeyMore for a positive value;
        /// below zero, including the -1 passed as default, it stays null and the preview is left
        /// unchanged.
        /// </summary>
        static void SetImageWithCounter(RuleParameterExtended rp, string imageFileKey, RuleParameterExtended rpCustomJoin, string imgKey0, string imgKeyMore) {
            if (rp.GetValueInteger(-1) == 0) {
                imageFileKey = imgKey0;
            } else if (rp.GetValueInteger(-1) > 0) {
                imageFileKey = imgKeyMore;
            }

            if (!string.IsNullOrEmpty(imageFileKey)) {
                var customConnection = rpCustomJoin.ValueObject as CustomConnectionBase;
                customConnection.PreviewImageVm = new LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview.PreviewImageVm(imageFileKey);
                rpCustomJoin.ValueObject = customConnection;
            }
        }

        /// <summary>
        /// Only ever lowers the value to count and never raises it: 4 with count 2 becomes 2, and 1
        /// stays 1. The stored setting is the default read value, and the tooltip is rewritten each
        /// time with the range 0 to count.
        /// </summary>
        void SynchronizeWithRowCount(RuleParameterExtended rp, int count) {
            if (rp != null) {
                if (rp.GetValueInteger(_plateSettings.Settings.CountOfUncutPlatesThroughOpening) > count) {
                    rp.ValueString = count.ToString();
                }

                rp.ToolTipDescription = $"maximum{count};minimum0";
            }
        }

        /// <summary>
        /// Callers check for a null result and then skip the clamp.
        /// </summary>
        RuleParameterExtended GetCountOfUnSplitPlatesRp() {
            return _ruleParameters.FindParameter("CountOfUncutPlatesThroughOpening");
        }
    }
}
