/*
 * Builds the view models that edit one opening's framing configuration and arranges them into
 * nested tabs for the settings UI. The constructor only stores shared dependencies.
 * CreateRuleParameters then creates every header, stud, cripple and offsets view model from a
 * DefaultOpeningFrameInfoBase, and it must run before the other methods, which read those
 * properties. UpdateFromRuleParameters writes edited values back through each view model and can
 * also apply cripple settings to a live FrameOpening. GetTabs wraps the left/right pairs in small
 * container view models, defined at the end, whose single rule parameter holds a nested
 * collection.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.Preview3D;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    public class OpeningVmsManager
    {

        /// <summary>
        /// Passed unchanged into every view model that CreateRuleParameters builds.
        /// </summary>
        readonly TypesFilter _typesFilter;

        public SymbolicOpeningPreviewManager _openingPreview;
        /// <summary>
        /// Only the header, sill, king and trimmer view models receive this flag; the top/bottom
        /// trimmer and cripple view models are always created with false.
        /// </summary>
        bool _extendEndsEnabled;
        IEventAggregator _eventAggregator;
        MainWindow _formWindow;
        /// <summary>
        /// Stores dependencies only; all view model properties stay null until CreateRuleParameters
        /// runs.
        /// </summary>
        public OpeningVmsManager(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator, MainWindow formWindow)
        {
            _formWindow = formWindow;
            _eventAggregator = eventAggregator;
            _extendEndsEnabled = extendEndsEnabled;
            _typesFilter = typesFilter;
        }

        public  CustomHeaderVmBase OpeningHeaderCustomTypeVm { get; set; }
        public  CustomHeaderVmBase OpeningSillCustomTypeVm { get; set; }
        public  CustomHeaderVmBase OpeningTopSupportHeaderCustomTypeVm { get; set; }
        public WindowOffsetsInfo OpeningOffsets { get; set; }
        public CustomKingLeftAndRightVm OpeningKingCustomTypeVmLeftAndRight { get; set; } 
        public CustomTrimmerLeftAndRightVm OpeningTrimmerCustomTypeVmLeftAndRight { get; set; }
        public CustomTopBottomTrimmerLeftAndRightVm TopTrimmerLeftAndRightVM { get; set; }
        public CustomTopBottomTrimmerLeftAndRightVm BottomTrimmerLeftAndRightVM { get; set; }  
        public CustomTopBottomCrippleVm TopAndBottomCrippleVM { get; set; } 

        /// <summary>
        /// Each call assigns new instances to every property, so anything still bound to the
        /// previous view models keeps the old objects. Each view model is constructed and then
        /// immediately asked to create its rule parameters, using the same document, beam type
        /// cache, configuration type and material type.
        /// </summary>
        public void CreateRuleParameters(DefaultOpeningFrameInfoBase openingConfig, Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isDoor, bool isInstanceConfiguration)
        {
            OpeningOffsets = new WindowOffsetsInfo();
            OpeningOffsets.CreateRuleParameters(openingConfig);
            // The header, top support header and sill share one class and differ only by the
            // configuration type taken from openingConfig and the StudType passed in.
            OpeningHeaderCustomTypeVm = new CustomHeaderVmBase(openingConfig.CustommHeaderType, _extendEndsEnabled, StudType.HeaderStud, isInstanceConfiguration, _typesFilter, doc, openingConfig, _eventAggregator);
            OpeningHeaderCustomTypeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
            OpeningTopSupportHeaderCustomTypeVm = new CustomHeaderVmBase(openingConfig.CustommTopSupportHeaderType, _extendEndsEnabled, StudType.TopSupportHeaderStud, isInstanceConfiguration, _typesFilter, doc, openingConfig, _eventAggregator);
            OpeningTopSupportHeaderCustomTypeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);
            OpeningSillCustomTypeVm = new CustomHeaderVmBase(openingConfig.CustomSillType,   _extendEndsEnabled, StudType.SillStud, isInstanceConfiguration, _typesFilter, doc, openingConfig, _eventAggregator);
            OpeningSillCustomTypeVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

            // Only a FrameInfoOpeningConfig carries an OpeningType, so for other configuration
            // classes the three view tag names are left unset.
            if (openingConfig is FrameInfoOpeningConfig openingFrameConfig)
            {
                OpeningHeaderCustomTypeVm.SetViewTagName(openingFrameConfig.OpeningType.ToString());
                OpeningTopSupportHeaderCustomTypeVm.SetViewTagName(openingFrameConfig.OpeningType.ToString());
                OpeningSillCustomTypeVm.SetViewTagName(openingFrameConfig.OpeningType.ToString());
            }


            OpeningKingCustomTypeVmLeftAndRight = new CustomKingLeftAndRightVm(openingConfig, _eventAggregator);
            OpeningKingCustomTypeVmLeftAndRight.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, _extendEndsEnabled);
            OpeningTrimmerCustomTypeVmLeftAndRight = new CustomTrimmerLeftAndRightVm(openingConfig, _eventAggregator);
            OpeningTrimmerCustomTypeVmLeftAndRight.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, _extendEndsEnabled);

            // Top and bottom trimmers use the same class, told apart by the boolean argument (true
            // for top, false for bottom) and by the configuration type they wrap.
            TopTrimmerLeftAndRightVM = new CustomTopBottomTrimmerLeftAndRightVm(openingConfig, openingConfig.CustomTopTrimmerType, true, _eventAggregator);
            TopTrimmerLeftAndRightVM.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, false);
            BottomTrimmerLeftAndRightVM = new CustomTopBottomTrimmerLeftAndRightVm(openingConfig, openingConfig.CustomBottomTrimmerType, false, _eventAggregator);
            // Set before CreateRuleParameters and only on the bottom trimmer view model; the top
            // one keeps whatever its class assigns by default.
            BottomTrimmerLeftAndRightVM.StudTypeForCustomConnectionUI = StudType.BottomTrimmerStud;
            BottomTrimmerLeftAndRightVM.CreateRuleParameters(doc, beamCache, ct, mt, isInstanceConfiguration, _typesFilter, false);
            // A single view model covers both cripple blocks, taking the top block first and the
            // bottom block second.
            TopAndBottomCrippleVM = new CustomTopBottomCrippleVm(openingConfig.TopCrippleBlock, openingConfig.BottomCrippleBlock, _eventAggregator, openingConfig);
            TopAndBottomCrippleVM.CreateRuleParameters(false, isInstanceConfiguration, _typesFilter, doc, beamCache, ct, mt);

        }

        /// <summary>
        /// Pushes edited rule parameter values back into openingConfig through each view model in a
        /// fixed order: offsets, the three header-type view models, then kings, trimmers,
        /// top/bottom trimmers and cripples. isPreview goes only to the stud and cripple view
        /// models. Any exception, including a null property when CreateRuleParameters has not run,
        /// is caught and discarded, and the steps after the failing one are skipped.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultOpeningFrameInfoBase openingConfig, Document doc, FrameOpening fOpening = null, bool isPreview = false)
        {
            try
            {
                OpeningOffsets.UpdateFromRuleParameters(openingConfig, doc);
                OpeningHeaderCustomTypeVm.UpdateCustomJoinParameters();
                OpeningTopSupportHeaderCustomTypeVm.UpdateCustomJoinParameters();
                OpeningSillCustomTypeVm.UpdateCustomJoinParameters();

                OpeningKingCustomTypeVmLeftAndRight.UpdateCustomJoinParameters(isPreview);
                OpeningTrimmerCustomTypeVmLeftAndRight.UpdateCustomJoinParameters(isPreview);
                TopTrimmerLeftAndRightVM.UpdateCustomJoinParameters(isPreview);
                BottomTrimmerLeftAndRightVM.UpdateCustomJoinParameters(isPreview);
                TopAndBottomCrippleVM.UpdateRuleParameters(isPreview);
                // When an existing opening is given, its top and bottom cripple managers receive
                // the block settings that the cripple view model has just updated.
                if (fOpening != null)
                {
                    fOpening.TopCrippleStudsManager.ApplySettings(openingConfig.TopCrippleBlock.Settings);
                    fOpening.BottomCrippleStudsManager.ApplySettings(openingConfig.BottomCrippleBlock.Settings);
                }
            }
            catch 
            {
               
            }
  
        }
        /// <summary>
        /// Assigns ValueString to itself so that whatever the setter does on assignment runs again
        /// with an unchanged value. Offsets, kings and trimmers sit in separate try blocks, so a
        /// failure in the offsets loop does not stop the king and trimmer re-trigger.
        /// </summary>
        public void ReTriggerBeamTypesOpening()
        {
            try
            {
                try
                {
                    // Matches by name prefix: with a group name G, a parameter named G +
                    // "ruleBeamType" followed by any suffix is selected.
                    foreach (RuleParameterExtended rpBeamOpening in OpeningOffsets.RuleParameters.Where(x => x.Name.StartsWith(OpeningOffsets.GroupName + "ruleBeamType")))
                    {
                        rpBeamOpening.ValueString = rpBeamOpening.ValueString;
                    }
                }
                catch 
                {
                }
                try
                {
                    // Only the king and trimmer view models are re-triggered; the headers,
                    // top/bottom trimmers and cripples are not.
                    OpeningKingCustomTypeVmLeftAndRight.ReTriggerBeamTypesOpening();
                    OpeningTrimmerCustomTypeVmLeftAndRight.ReTriggerBeamTypesOpening();
                }
                catch 
                {
                }
        
            }
            catch
            {
            }

        }
        /// <summary>
        /// Builds a new collection on every call, so the container tab view models are not reused
        /// between calls. The order of the result sets the tab order: kings, header, top support
        /// header, sill, trimmers, top trimmers, bottom trimmers, cripples, offsets.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            // Left first, then right; this order carries into the nested tab collection.
            ObservableCollectionEx<IRuleParameterExtendedProvider> kings = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                    OpeningKingCustomTypeVmLeftAndRight.LeftKingsVm,
                    OpeningKingCustomTypeVmLeftAndRight.RightKingsVm,
                };

            // Each container holds exactly one RuleParameterExtended whose ValueObject is the
            // nested left/right collection, marked with the tooltip value "TabsInTab".
            KingSimpleAndCustomVm sckvKingTab = new KingSimpleAndCustomVm
            {
                RuleParameters =
                {
                    new RuleParameterExtended {ValueObject = kings,ToolTipDescription = "TabsInTab"}
                }
            };

            ObservableCollectionEx<IRuleParameterExtendedProvider> trimmers = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                    OpeningTrimmerCustomTypeVmLeftAndRight.LeftTrimmersVm,
                    OpeningTrimmerCustomTypeVmLeftAndRight.RightTrimmersVm,
                };

            TrimmerSimpleAndCustomVm sckvTrimmerTab = new TrimmerSimpleAndCustomVm
            {
                RuleParameters =
                {
                    new RuleParameterExtended {ValueObject = trimmers,ToolTipDescription = "TabsInTab"}
                }
            };


            ObservableCollectionEx<IRuleParameterExtendedProvider> topTrimmers = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                    TopTrimmerLeftAndRightVM.LeftVm,
                    TopTrimmerLeftAndRightVM.RightVm,
                };

            // The constructor sets StudsType to TrimmerStud; the initializer runs after it and
            // overrides that value for the top trimmer tab.
            TrimmerSimpleAndCustomVm sckvTopTrimmerTab = new TrimmerSimpleAndCustomVm
            {
                StudsType = StudType.TopTrimmerStud,
                RuleParameters =
                {
                    new RuleParameterExtended {ValueObject = topTrimmers,ToolTipDescription = "TabsInTab"}
                }
            };
            ObservableCollectionEx<IRuleParameterExtendedProvider> bottomTrimmers = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                    BottomTrimmerLeftAndRightVM.LeftVm,
                    BottomTrimmerLeftAndRightVM.RightVm,
                };

            TrimmerSimpleAndCustomVm sckvBottomTrimmerTab = new TrimmerSimpleAndCustomVm
            {
                StudsType = StudType.BottomTrimmerStud,
                RuleParameters =
                {
                    new RuleParameterExtended {ValueObject = bottomTrimmers,ToolTipDescription = "TabsInTab"}
                }

            };
            // Uses the trimmer container class but with TopCrippleStud, a localized caption, and
            // the TAG value "CustomDisplayName" alongside that caption.
            TrimmerSimpleAndCustomVm sckvCripleTab = new TrimmerSimpleAndCustomVm
            {
                StudsType = StudType.TopCrippleStud,
                DisplayName = FramingLocalizationUtils.GetString("globalCaptionCripples", ""),
                TAG = "CustomDisplayName",
                RuleParameters =
                    {
                        new RuleParameterExtended
                        {
                            // Top cripple first, then bottom, matching the order of the other
                            // left/right pairs.
                            ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                            {
                                TopAndBottomCrippleVM.TopCrippleVM,
                                TopAndBottomCrippleVM.BottomCrippleVM
                            },
                            ToolTipDescription = "TabsInTab"
                        }
                    }
            };


            ObservableCollectionEx<IRuleParameterExtendedProvider> result = new ObservableCollectionEx<IRuleParameterExtendedProvider>
                {
                    sckvKingTab,
                    OpeningHeaderCustomTypeVm,
                    OpeningTopSupportHeaderCustomTypeVm,
                    OpeningSillCustomTypeVm,
                    sckvTrimmerTab,
                    sckvTopTrimmerTab,
                    sckvBottomTrimmerTab,
                    sckvCripleTab,
                    OpeningOffsets
                };

            try
            {
                // Chained assignment gives every listed target the final value false. The bottom
                // trimmer, cripple and top/bottom trimmer container view models are not part of
                // the chain.
                OpeningHeaderCustomTypeVm.RuleParameters.IsSymbolicPreviewVisible = OpeningTopSupportHeaderCustomTypeVm.RuleParameters.IsSymbolicPreviewVisible = OpeningSillCustomTypeVm.RuleParameters.IsSymbolicPreviewVisible = OpeningKingCustomTypeVmLeftAndRight.LeftKingsVm.RuleParameters.IsSymbolicPreviewVisible = OpeningKingCustomTypeVmLeftAndRight.RightKingsVm.RuleParameters.IsSymbolicPreviewVisible = sckvKingTab.RuleParameters.IsSymbolicPreviewVisible = OpeningTrimmerCustomTypeVmLeftAndRight.LeftTrimmersVm.RuleParameters.IsSymbolicPreviewVisible = OpeningTrimmerCustomTypeVmLeftAndRight.RightTrimmersVm.RuleParameters.IsSymbolicPreviewVisible = sckvTrimmerTab.RuleParameters.IsSymbolicPreviewVisible = OpeningOffsets.RuleParameters.IsSymbolicPreviewVisible = TopTrimmerLeftAndRightVM.LeftVm.RuleParameters.IsSymbolicPreviewVisible = TopTrimmerLeftAndRightVM.RightVm.RuleParameters.IsSymbolicPreviewVisible = false;
            }
            catch { }
            // The outer tab collection is flagged as well, separately from its members.
            result.IsSymbolicPreviewVisible = false;
            return result;
        }
    }

    /// <summary>
    /// Adds a RuleParameters collection to RuleParameterProviderBase so a tab can carry its own
    /// list of parameters, such as the single nested-tabs parameter built in GetTabs.
    /// </summary>
    public class DoubleTabOpeningRuleParameterProviderBase: RuleParameterProviderBase
    {
        public DoubleTabOpeningRuleParameterProviderBase(LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<string, bool> elementBelongsPredicate) : base(elementBelongsPredicate)
        {
        }

        /// <summary>
        /// Marked XmlIgnore, so XmlSerializer skips the collection when serializing these
        /// providers.
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }
      
    }

    public class KingSimpleAndCustomVm : DoubleTabOpeningRuleParameterProviderBase
    {
        /// <summary>
        /// The base receives the predicate from GetOpeningElementBelongs, which is null.
        /// </summary>
        public KingSimpleAndCustomVm() : base(GetOpeningElementBelongs())
        {
            IsVisible = true;
            GroupName = "King";
            StudsType = StudType.KingStud;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        } 
        /// <summary>
        /// Both factory methods return null.
        /// </summary>
        public static LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<string, bool> GetOpeningElementBelongs()
        {
            return null;
        }
        public static LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<string, bool> GetNonExistingElementBelongs()
        {
            return null;
        }
    }
    public class TrimmerSimpleAndCustomVm : DoubleTabOpeningRuleParameterProviderBase
    {
        /// <summary>
        /// Reuses the king class's predicate factory, so this class also passes null to the base.
        /// GroupName and StudsType are set here, and GetTabs may override StudsType afterwards.
        /// </summary>
        public TrimmerSimpleAndCustomVm() : base(KingSimpleAndCustomVm.GetOpeningElementBelongs())
        {
            IsVisible = true;
            GroupName = "Trimmer";
            StudsType = StudType.TrimmerStud;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }
    }
}
