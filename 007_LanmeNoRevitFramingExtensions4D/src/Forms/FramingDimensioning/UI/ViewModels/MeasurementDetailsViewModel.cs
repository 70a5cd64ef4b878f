/*
 * Backs the editor for one measurement direction of a measure rule. The constructor calls
 * InitializeSourceCollections and loads the dimension types once. ChangeMeasuremenetDetails then
 * binds a rule and its details and reloads the text note parameters for the rule's category. It
 * also re-resolves the selected dimension type and text note parameter against the loaded lists.
 * MeasureSides and AddToTotalMeasurementModes are recomputed on each read from the current
 * details' view type and measurement type.
 */
using System.Collections.Generic;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public partial class MeasurementDetailsViewModel : ViewModelBaseForDetails
{
    private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
    private readonly IRepositoryGetByIdGetForCategory<DisplayModel> _textNoteParametersRepository;
    private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
    private MeasurementDetailsWrapper _measurementDetails;
    private MeasureRuleWrapper _measureRule;
    
    public MeasurementDetailsViewModel(IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
        IGetRepositoryWithMaybe<DisplayModel> filtersRepository,
        IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository, bool displayTextNoteSettings = true)
    {
        DisplayTextNoteSettings = displayTextNoteSettings;
        _dimensionTypesRepository = dimensionTypesRepository;
        _filtersRepository = filtersRepository;
        _textNoteParametersRepository = textNoteParametersRepository;
        Initialize();
    }

    public MeasurementDetailsWrapper MeasurementDetails
    {
        get => _measurementDetails;
        set
        {
            _measurementDetails = value;
            OnPropertyChanged(nameof(MeasurementDetails));
        }
    }
    
    /// <summary>
    /// The measure rule that the measurement details belongs to
    /// </summary>
    public MeasureRuleWrapper MeasureRule
    {
        get => _measureRule;
        set
        {
            _measureRule = value;
            OnPropertyChanged(nameof(MeasureRule));
        }
    }
    
    public IReadOnlyCollection<HorizontalDirection> HorizontalSides { get; private set; }
    public IReadOnlyCollection<VerticalDirection> VerticalSides { get; private set; }

    public IEnumerable<MeasureSide> MeasureSides
    {
        get
        {
            // Two dictionary lookups pick a provider, first by view type and then by measurement
            // type, and the provider computes the sides from the rule model. MeasureRule and
            // MeasurementDetails must be set first, and a combination missing from
            // MeasureSidesByView makes the indexer throw.
            var firstLevel = MeasureSidesByView[MeasurementDetails.ViewType];
            var secondLevel = firstLevel[MeasurementDetails.MeasurementType];
            var target = secondLevel.Provide(MeasureRule.Model, MeasurementDetails.ViewType,
                MeasurementDetails.MeasurementType);
            return target;
        }
    }

    public IReadOnlyDictionary<
        ElementViewType,
        IDictionary<
            MeasurementType,
            IValueProvider<
                Revit.FramingDimensioning.BusinessLogic.Model.Rule.MeasureRule,
                ElementViewType,
                MeasurementType,
                MeasureSide[]>>> MeasureSidesByView { get; private set; }

    public IReadOnlyDictionary<MeasurementType, IEnumerable<DisplayModel<AddTotalMeasurementMode>>>
        AllAddToTotalMeasurementModes { get; private set; }

    /// <summary>
    /// Looked up through the current MeasurementType on every access, so it requires
    /// MeasurementDetails to be set.
    /// </summary>
    public IEnumerable<DisplayModel<AddTotalMeasurementMode>> AddToTotalMeasurementModes =>
        AllAddToTotalMeasurementModes[MeasurementDetails.MeasurementType];

    public IEnumerable<DisplayModel> DimensionTypes { get; private set; }
    public IEnumerable<DisplayModel> TextNoteParameters { get; private set; }

    /// <summary>
    /// Comes from the constructor argument, which defaults to true.
    /// </summary>
    public bool DisplayTextNoteSettings { get; set; }

    public void ChangeMeasuremenetDetails(MeasureRuleWrapper measureRule, MeasurementDetailsWrapper measurementDetails)
    {
        // The rule and details are assigned first because the steps below and MeasureSides read
        // them. measureRule.Model must implement IRuleTaggingMeasure or the category lookup cast
        // throws.
        MeasureRule = measureRule;
        MeasurementDetails = measurementDetails;

        // Load available text note parameters
        TextNoteParameters = _textNoteParametersRepository.GetForCatagory(DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid((IRuleTaggingMeasure)measureRule.Model));

        // Use shared settings to select correct values in combo/multiselect boxes
        MeasurementDetails.DimensionType = LoadDimensionDisplayModels(_dimensionTypesRepository,
            DimensionTypes, MeasurementDetails.DimensionType);
        // Runs after TextNoteParameters has been reloaded, so the selected parameter is matched
        // against the current rule's category list. No repository is passed here, unlike the
        // dimension type lookup.
        MeasurementDetails.TextNoteText.Parameter = LoadDimensionDisplayModels(null,
        TextNoteParameters, MeasurementDetails.TextNoteText.Parameter);
    }

    private void Initialize()
    {
        InitializeSourceCollections();
        LoadDimensionTypes();
    }

    private void LoadDimensionTypes()
    {
        // Loaded only at construction, so dimension types stay the same across rules while text
        // note parameters are refreshed per rule.
        DimensionTypes = _dimensionTypesRepository.Get();
    }
}
