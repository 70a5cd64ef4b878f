/*
 * Builds and holds the view models behind the top and bottom plate settings tabs, and writes
 * edited plate settings back. Create must run first. It makes one sloped/non-sloped view model
 * pair each for top plates, top covers, bottom plates and bottom pads, then groups them into two
 * PlatesDoubleTab tabs, which GetTabs returns. One plate-to-plate cut type parameter is built once
 * and given to both the top and bottom plate view models, so both tabs edit the same value. Update
 * pushes the join parameters and that cut type into the frame configuration, and
 * ExecuteOnRuleParameters runs an action on all eight parameter lists.
 */
using System;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel;

public class PlateVmsManager
{
    #region Fields

    private readonly Document _doc;
    private readonly DefaultFrameInfo _frameConfiguration;
    private NonSlopedAndSlopedPlateVm _topPlateSlopedNonSlopedVm;
    private NonSlopedAndSlopedPlateVm _bottomPlateSlopedNonSlopedVm;
    private NonSlopedAndSlopedPlateVm _bottomPadSlopedNonSlopedVm;
    private NonSlopedAndSlopedPlateVm _topCoverSlopedNonSlopedVm;
    private PlatesDoubleTab _bottomPlates;
    private PlatesDoubleTab _topPlates;
    private bool _extendEndsIsEnabled;
    private readonly IEventAggregator _eventAggregator;
    private readonly bool _newFormulaEnabled;
    /// <summary>
    /// Shared by the top and bottom plate view models; Update parses its string value back into the
    /// frame configuration.
    /// </summary>
    private RuleParameterExtended _platePlateCutTypeParameter;
    private readonly TotalFrame _frame;
    #endregion
    /// <summary>
    /// Only stores its dependencies; no view model exists until Create is called.
    /// </summary>
    public PlateVmsManager(Document doc, DefaultFrameInfo frameConfiguration, IEventAggregator eventAggregator, bool newFormulaEnabled, TotalFrame frame)
    {
        _frame = frame;
        _newFormulaEnabled = newFormulaEnabled;
        _eventAggregator = eventAggregator;
        _frameConfiguration = frameConfiguration;
        _doc = doc;
    }
    public void Create(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
    {
        // If any step throws, the fields not yet assigned stay null and Create returns without
        // error, so GetTabs can return nulls and Update stops at its first null field.
        try
        {
            // Built before the view models because the top and bottom plate constructors take it;
            // the cover and pad view models are built without it.
            _platePlateCutTypeParameter = CreatePlatePlateCutTypeRule();
            //TOP PLATE = TOPSTUD
            _topPlateSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.TopStud, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.TopStud), _platePlateCutTypeParameter);
            _topPlateSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);

            _topCoverSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.TopCover, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.TopCover));
            _topCoverSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);
            //BOTTOM PLATE = BOTTOM STUD
            _bottomPlateSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.BottomStud, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.BottomStud), _platePlateCutTypeParameter);
            _bottomPlateSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);
            //BOTTOM PAD = BOTTOM PAD
            _bottomPadSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.BottomPad, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.BottomPad));
            _bottomPadSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);

            _topPlates = new PlatesDoubleTab(StudType.TopStud)
            {
                DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds", "")
            };
            // The tab holds a single parameter whose value is a collection of four sub-providers:
            // the plate and then the cover, each split into non-sloped and then sloped.
            _topPlates.RuleParameters.Add(
                new RuleParameterExtended()
                {
                    ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                    {
                        _topPlateSlopedNonSlopedVm.NonSlopedVm,
                        _topPlateSlopedNonSlopedVm.SlopedVm,
                        _topCoverSlopedNonSlopedVm.NonSlopedVm,
                        _topCoverSlopedNonSlopedVm.SlopedVm
                    },
                    ToolTipDescription = "TabsInTab"
                });

            _bottomPlates = new PlatesDoubleTab(StudType.BottomStud)
            {
                DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds", "")
            };

            // Same layout as the top tab: bottom plate then bottom pad, each non-sloped then
            // sloped.
            _bottomPlates.RuleParameters.Add(
                new RuleParameterExtended()
                {
                    ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider>()
                    {
                        _bottomPlateSlopedNonSlopedVm.NonSlopedVm,
                        _bottomPlateSlopedNonSlopedVm.SlopedVm,
                        _bottomPadSlopedNonSlopedVm.NonSlopedVm,
                        _bottomPadSlopedNonSlopedVm.SlopedVm
                    },
                    ToolTipDescription = "TabsInTab"
                });

        }
        catch
        {
        }
    }
    public void Update()
    {
        // Requires Create to have run. The join parameters are updated first, and all steps share
        // one try block, so if any of them throws, the cut type is not written either.
        try {
            _topPlateSlopedNonSlopedVm.UpdateCustomJoinParameters();
            _bottomPlateSlopedNonSlopedVm.UpdateCustomJoinParameters();
            _bottomPadSlopedNonSlopedVm.UpdateCustomJoinParameters();
            _topCoverSlopedNonSlopedVm.UpdateCustomJoinParameters();
            // The parameter's value string must match a PlatePlateCutType member name; anything
            // else makes Enum.Parse throw, and the configured cut type stays unchanged.
            _frameConfiguration.PlatePlateCutType = (PlatePlateCutType) Enum.Parse(typeof(PlatePlateCutType),
                _platePlateCutTypeParameter.GetValueString());
        } catch { }
    }
    private RuleParameterExtended CreatePlatePlateCutTypeRule()
    {
        // Starts from the cut type currently in the frame configuration, so the editor opens on
        // the value that Update last saved there.
        return RuleParameterExtended.CreateEnumParameter<PlatePlateCutType>("PlatePlateCutType",
            FramingLocalizationUtils.GetString("globalCaptionPlatePlateCutType", ""), _frameConfiguration.PlatePlateCutType);
    }

    public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
    {
        // Returns a new collection on each call, holding the top tab and then the bottom tab; both
        // entries are null until Create has built them.
        ObservableCollectionEx<IRuleParameterExtendedProvider> ret = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
        ret.Add(_topPlates);
        ret.Add(_bottomPlates);
        return ret;
    }

    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try {
            // Because of null-conditional access, the action receives null for the list of any
            // view model that was not built, so it must accept null. If the action throws, the
            // remaining lists are skipped.
            actionToExecute.Invoke(_topPlateSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
            actionToExecute.Invoke(_topPlateSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
            actionToExecute.Invoke(_topCoverSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
            actionToExecute.Invoke(_topCoverSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
            actionToExecute.Invoke(_bottomPlateSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
            actionToExecute.Invoke(_bottomPlateSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
            actionToExecute.Invoke(_bottomPadSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
            actionToExecute.Invoke(_bottomPadSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
        } catch { }
    }
}
