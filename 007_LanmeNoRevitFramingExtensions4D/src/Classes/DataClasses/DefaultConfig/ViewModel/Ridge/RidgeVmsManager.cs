/*
 * Builds and holds the ridge configuration view models from one FrameRidgeSettings. There are two
 * stepped ridge blocks and a middle-stud block, plus simple and cripple blocks for the top and
 * bottom plates, each pair nested in its own two-tab container. Create must run before the other
 * members: until then every block field is null. In that state Update does nothing, GetTabs
 * returns null entries, and ExecuteOnRuleParameters passes nulls to its action. When a TotalFrame
 * is supplied, each block gets a predicate that checks whether a beam uid belongs to a matching
 * ridge in that frame.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.MiddleStudRidge;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.View;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Ridge
{
    public class RidgeVmsManager
    {
        private RidgeInfoVM _ridgeInfo;
        /// <summary>
        /// These block fields are assigned only in Create, and the two double-tab fields wrap the
        /// simple and cripple blocks.
        /// </summary>
        private RidgeBlockVm _steepedTopPlateRidgeVm;
        private RidgeBlockVm _steepedBottomPlateRidgeVm;
        private RidgeBlockVm _simpleTopPlateRidgeVm;
        private RidgeBlockVm _crippleTopPlateRidgeVm;
        private RidgeBlockVm _simpleBottomPlateRidgeVm;
        private RidgeBlockVm _crippleBottomPlateRidgeVm;
        private MiddleStudBlockVm _middleStudRidgeVm;
        private SimpleAndCrippleRidgeDoubleTab _topSimpleAndCrippleRidgeVm;
        private SimpleAndCrippleRidgeDoubleTab _bottomSimpleAndCrippleRidgeVm;
        private readonly FrameRidgeSettings _ridgeSettings;
        private readonly Document _doc;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Optional. When it is null, the four ridge presence helpers return null instead of a
        /// predicate.
        /// </summary>
        private readonly TotalFrame _frame;

        /// <summary>
        /// Only stores its dependencies. No view model exists until Create is called.
        /// </summary>
        public RidgeVmsManager(Document doc, FrameRidgeSettings ridgeSettings, IEventAggregator eventAggregator, TotalFrame frame = null)
        {
            _frame = frame;
            _eventAggregator = eventAggregator;
            _doc = doc;

            _ridgeSettings = ridgeSettings;
        }

        /// <summary>
        /// For a beam uid, the predicate answers true when any top profile node has a ridge
        /// containing that beam and a ridge type that allows NonSteeped. Null nodes, ridges or node
        /// lists make it answer false instead of throwing.
        /// </summary>
        private WeakFunc<string, bool> IsTopRideBeamPresent()
        {
            if (_frame != null)
                return new WeakFunc<string, bool>(uid => _frame?.TopProfileNodes?.Any(x => x?.Ridge?.IsBeamPresent(uid) == true && x.Ridge.RidgeType.AllowRidge(RidgeType.NonSteeped)) ?? false, true);
            return null;
        }
        /// <summary>
        /// Same check as the non-stepped one, but the ridge type must equal SteepedTopRidge exactly
        /// rather than merely allowing a kind.
        /// </summary>
        private WeakFunc<string, bool> IsTopSteepedRideBeamPresent()
        {
            if (_frame != null)
                return new WeakFunc<string, bool>(uid => _frame?.TopProfileNodes?.Any(x => x?.Ridge?.IsBeamPresent(uid) == true && x.Ridge.RidgeType == RidgeType.SteepedTopRidge) ?? false, true);
            return null;
        }
        /// <summary>
        /// Mirror of the top non-stepped predicate, walking BottomProfileNodes instead of
        /// TopProfileNodes.
        /// </summary>
        private WeakFunc<string, bool> IsBottomRideBeamPresent()
        {
            if (_frame != null)
                return new WeakFunc<string, bool>(uid => _frame?.BottomProfileNodes?.Any(x => x?.Ridge?.IsBeamPresent(uid) == true && x.Ridge.RidgeType.AllowRidge(RidgeType.NonSteeped)) ?? false, true);
            return null;
        }
        /// <summary>
        /// Matches bottom-profile ridges whose type is exactly SteepedBottomRidge.
        /// </summary>
        private WeakFunc<string, bool> IsBottomSteepedRideBeamPresent()
        {
            if (_frame != null)
                return new WeakFunc<string, bool>(uid => _frame?.BottomProfileNodes?.Any(x => x?.Ridge?.IsBeamPresent(uid) == true && x.Ridge.RidgeType == RidgeType.SteepedBottomRidge) ?? false, true);
            return null;
        }
        /// <summary>
        /// Each block has its rule parameters created and its view tag set right after
        /// construction. The whole sequence sits in one try, so an exception leaves the blocks
        /// built before it in place and the later fields unchanged (null on a first call).
        /// </summary>
        public void Create(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            try
            {
                //Top-plate TEs ridge
                _steepedTopPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SteppedTopPlateRidge,
                    false,
                    StudType.RidgeStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    IsTopSteepedRideBeamPresent(),
                    null)
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionSteppedTopRidgeStuds") };
                _steepedTopPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _steepedTopPlateRidgeVm.SetViewTagName("SteppedTopPlateRidge");

                _steepedBottomPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SteppedBottomPlateRidge,
                    false,
                    StudType.RidgeStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    IsBottomSteepedRideBeamPresent(),
                    null)
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionSteppedBottomRidgeStuds") };
                _steepedBottomPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _steepedBottomPlateRidgeVm.SetViewTagName("SteppedBottomPlateRidge");

                // One settings view model is shared by the four simple and cripple blocks, while
                // the two stepped blocks get null instead.
                OtherRidgeSettingsVm otherSettingsVm = new OtherRidgeSettingsVm(_ridgeSettings.OtherSettings);

                _simpleTopPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SimpleTopPlateRidge,
                    false,
                    StudType.TopCrippleRidgeStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    IsTopRideBeamPresent(),
                    otherSettingsVm)
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStud") };
                _simpleTopPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _simpleTopPlateRidgeVm.SetViewTagName("SimpleTopPlateRidge");

                _crippleTopPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.CrippleTopPlateRidge,
                    false,
                    StudType.TopCrippleRidgeStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    IsTopRideBeamPresent(),
                    otherSettingsVm)
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopCripple") };
                _crippleTopPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _crippleTopPlateRidgeVm.SetViewTagName("CrippleTopPlateRidge");

                // Built after both top blocks, so the nested collection holds initialized
                // instances. The container exposes them through a single parameter whose
                // ValueObject is that collection, tagged "TabsInTab".
                _topSimpleAndCrippleRidgeVm = new SimpleAndCrippleRidgeDoubleTab()
                {
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds"),
                    RuleParameters =
                    {
                            new RuleParameterExtended
                            {
                                ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                                        {
                                            _simpleTopPlateRidgeVm,
                                            _crippleTopPlateRidgeVm
                                        },
                                ToolTipDescription = "TabsInTab"
                            }
                    }
                };

                // The bottom simple and cripple blocks use StudType.TopCrippleRidgeStud, the same
                // stud type as the top ones.
                _simpleBottomPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.SimpleBottomPlateRidge,
                    false,
                    StudType.TopCrippleRidgeStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    IsBottomRideBeamPresent(),
                    otherSettingsVm)
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionRidgeStud") };
                _simpleBottomPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _simpleBottomPlateRidgeVm.SetViewTagName("SimpleBottomPlateRidge");

                _crippleBottomPlateRidgeVm = new RidgeBlockVm(_ridgeSettings.CrippledBottomPlateRidge,
                    false,
                    StudType.TopCrippleRidgeStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    IsBottomRideBeamPresent(),
                    otherSettingsVm)
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomCriples") };
                _crippleBottomPlateRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _crippleBottomPlateRidgeVm.SetViewTagName("CrippledBottomPlateRidge");

                _bottomSimpleAndCrippleRidgeVm = new SimpleAndCrippleRidgeDoubleTab()
                {
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionBottomRidgeStuds"),
                    RuleParameters =
                    {
                            new RuleParameterExtended
                            {
                                ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                                        {
                                            _simpleBottomPlateRidgeVm,
                                            _crippleBottomPlateRidgeVm
                                        },
                                ToolTipDescription = "TabsInTab"
                            }
                    }
                };

                //Middle stud
                _middleStudRidgeVm = new MiddleStudBlockVm(
                    _ridgeSettings.MiddleStudRidge,
                    false,
                    StudType.VerticalStud,
                    false,
                    typesFilter,
                    _doc,
                    _eventAggregator,
                    new WeakFunc<string, bool>((string uid) => _frame?.MiddleStudManager?.Segment?.IsBeamPresent(uid) ?? false))
                { DisplayName = FramingLocalizationUtils.GetString("globalCaptionMiddleStud") };
                // The presence predicate given to the middle-stud block is created even without a
                // frame. In that case it answers false for every uid instead of being null like
                // the ridge predicates.
                _middleStudRidgeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt);
                _middleStudRidgeVm.SetViewTagName("MiddleStudRidge");
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Pushes each block's edited values back to its settings. The two double-tab containers
        /// are not updated themselves, only the blocks inside them. An exception in one call skips
        /// the remaining ones.
        /// </summary>
        public void Update()
        {
            try
            {
                _steepedTopPlateRidgeVm?.UpdateCustomJoinParameters();
                _steepedBottomPlateRidgeVm?.UpdateCustomJoinParameters();
                _simpleBottomPlateRidgeVm?.UpdateCustomJoinParameters();
                _simpleTopPlateRidgeVm?.UpdateCustomJoinParameters();
                _crippleBottomPlateRidgeVm?.UpdateCustomJoinParameters();
                _crippleTopPlateRidgeVm?.UpdateCustomJoinParameters();
                _middleStudRidgeVm?.UpdateCustomJoinParameters();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Returns a new collection with five entries on each call. The four simple and cripple
        /// blocks appear only inside the two containers, not as separate tabs.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            return new ObservableCollectionEx<IRuleParameterExtendedProvider>
            {
                _topSimpleAndCrippleRidgeVm,
                _bottomSimpleAndCrippleRidgeVm,
                _steepedTopPlateRidgeVm,
                _steepedBottomPlateRidgeVm,
                _middleStudRidgeVm
            };
        }
        /// <summary>
        /// Invokes the action seven times, once per block, including the four nested in the
        /// containers. The action must accept null, which it gets for any block Create did not
        /// build. An exception stops the remaining calls silently.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                actionToExecute(_steepedTopPlateRidgeVm?.RuleParameters);
                actionToExecute(_steepedBottomPlateRidgeVm?.RuleParameters);
                actionToExecute(_simpleTopPlateRidgeVm?.RuleParameters);
                actionToExecute(_crippleTopPlateRidgeVm?.RuleParameters);
                actionToExecute(_simpleBottomPlateRidgeVm?.RuleParameters);
                actionToExecute(_crippleBottomPlateRidgeVm?.RuleParameters);
                actionToExecute(_middleStudRidgeVm?.RuleParameters);
            }
            catch
            {

                // ignored
            }
        }
    }

}
