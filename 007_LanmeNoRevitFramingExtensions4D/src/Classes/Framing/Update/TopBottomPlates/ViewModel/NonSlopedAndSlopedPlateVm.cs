/*
 * The pair of plate block view models for one kind of plate (top plate, top cover, bottom plate or
 * bottom pad): one edits the settings used on level profile segments, the other those used on sloped
 * ones. The view models are built by CreateRuleParameters; UpdateCustomJoinParameters writes both back
 * into the frame configuration.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class NonSlopedAndSlopedPlateVm
    {
        private readonly StudType _studType;
        private readonly PlateSettings _nonSlopedSettings;
        private readonly PlateSettings _slopedSettings;
        private readonly Document _doc;
        private readonly TypesFilter _typesFilter;
        private readonly IEventAggregator _eventAggregator;
        private readonly WeakFunc<string, bool> _elementBelongsPredicate;
        private readonly RuleParameterExtended _platePlateCutTypeParameter;

        public NonSlopedAndSlopedPlateVm(StudType studType, DefaultFrameInfo frameConfiguration, Document doc, TypesFilter typesFilter,
            IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate, RuleParameterExtended platePlateCutTypeParameter = null)
        {
            _studType = studType;
            _doc = doc;
            _typesFilter = typesFilter;
            _eventAggregator = eventAggregator;
            _elementBelongsPredicate = elementBelongsPredicate;
            _platePlateCutTypeParameter = platePlateCutTypeParameter;

            switch (studType)
            {
                case StudType.TopStud:
                    _nonSlopedSettings = frameConfiguration.TopPlateSettings;
                    _slopedSettings = frameConfiguration.SlopedTopPlateSettings;
                    break;
                case StudType.TopCover:
                    _nonSlopedSettings = frameConfiguration.TopCoverSettings;
                    _slopedSettings = frameConfiguration.SlopedTopCoverSettings;
                    break;
                case StudType.BottomPad:
                    _nonSlopedSettings = frameConfiguration.BottomPadSettings;
                    _slopedSettings = frameConfiguration.SlopedBottomPadSettings;
                    break;
                default:
                    _nonSlopedSettings = frameConfiguration.BottomPlateSettings;
                    _slopedSettings = frameConfiguration.SlopedBottomPlateSettings;
                    break;
            }
        }

        /// <summary>Edits the settings used on level profile segments; null until CreateRuleParameters.</summary>
        public PlateBlockVm NonSlopedVm { get; private set; }

        /// <summary>Edits the settings used on sloped profile segments; null until CreateRuleParameters.</summary>
        public PlateBlockVm SlopedVm { get; private set; }

        /// <summary>Builds both view models and their parameters; the plate-to-plate cut type, when given, is shown in both.</summary>
        public void CreateRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool newFormulasEnabled)
        {
            NonSlopedVm = PlateBlockVmFactory.Create(_studType, _nonSlopedSettings, _doc, _typesFilter, false, newFormulasEnabled,
                _eventAggregator, _elementBelongsPredicate);
            NonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _platePlateCutTypeParameter);

            SlopedVm = PlateBlockVmFactory.Create(_studType, _slopedSettings, _doc, _typesFilter, false, newFormulasEnabled,
                _eventAggregator, _elementBelongsPredicate);
            SlopedVm.CreateRuleParameters(beamCache, ct, mt, _platePlateCutTypeParameter);
        }

        /// <summary>Writes the edited parameters of both view models back into their plate settings.</summary>
        public void UpdateCustomJoinParameters()
        {
            NonSlopedVm.UpdateFromRuleParameters();
            SlopedVm.UpdateFromRuleParameters();
        }
    }
}
