/*
 * Edits one direction of a nearest-element measurement and supplies the lists the editor binds to.
 * On construction it fills the direction collections and loads the dimension types once.
 * ChangeMeasuremenetDetails stores the rule and the details, loads the text-note parameters for
 * the rule model's category, and then passes the stored dimension type and text-note parameter
 * through LoadDimensionDisplayModels, writing back what it returns. The measure sides are not
 * stored but worked out on each read from MeasureSidesByView, keyed by view type and then
 * measurement type.
 */
using System.Collections.Generic;
using LanmeNo.Common.Model;
using LanmeNo.Repository.Repositories;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

public partial class NearestMeasurementDetailsViewModel : ViewModelBaseForDetails
{
    private readonly IGetRepositoryWithMaybe<DisplayModel> _dimensionTypesRepository;
    private readonly IRepositoryGetByIdGetForCategory<DisplayModel> _textNoteParametersRepository;
    private readonly IGetRepositoryWithMaybe<DisplayModel> _filtersRepository;
    private NearestElementMeasurementDetailsWrapper _measurementDetails;
    private MeasureRuleWrapper _measureRule;

    public NearestMeasurementDetailsViewModel(
        IGetRepositoryWithMaybe<DisplayModel> dimensionTypesRepository,
        IGetRepositoryWithMaybe<DisplayModel> filtersRepository,
        IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository,
        bool displayTextNoteSettings = true)
    {
        DisplayTextNoteSettings = displayTextNoteSettings;
        _dimensionTypesRepository = dimensionTypesRepository;
        _filtersRepository = filtersRepository;
        _textNoteParametersRepository = textNoteParametersRepository;
        Initialize();
    }

    public NearestElementMeasurementDetailsWrapper MeasurementDetails
    {
        get { return _measurementDetails; }
        set
        {
            _measurementDetails = value;
            OnPropertyChanged(nameof(MeasurementDetails));
        }
    }

    public MeasureRuleWrapper MeasureRule
    {
        get { return _measureRule; }
        set
        {
            _measureRule = value;
            OnPropertyChanged(nameof(MeasureRule));
        }
    }

    /// <summary>
    /// Filled by InitializeSourceCollections during construction.
    /// </summary>
    public IReadOnlyCollection<HorizontalDirection> HorizontalSides { get; private set; }
    public IReadOnlyCollection<VerticalDirection> VerticalSides { get; private set; }
    public IReadOnlyCollection<SearchForNearestDirection> SearchNearestDirections { get; private set; }
    /// <summary>
    /// Needs MeasurementDetails and MeasureRule to be set and an entry for both keys; a missing key
    /// makes the dictionary indexer throw KeyNotFoundException.
    /// </summary>
    public IEnumerable<MeasureSide> MeasureSides
    {
        get
        {
            return MeasureSidesByView[MeasurementDetails.ViewType][MeasurementDetails.MeasurementType]
                .Provide(MeasureRule.Model, MeasurementDetails.ViewType, MeasurementDetails.MeasurementType);
        }
    }
    public IReadOnlyDictionary<ElementViewType,
            IDictionary<MeasurementType,
                global::LanmeNo.Common.ValueProviders.Interfaces.IValueProvider<MeasureRule, ElementViewType,
                    MeasurementType, MeasureSide[]>
            >> MeasureSidesByView
    { get; private set; }
    public IEnumerable<DisplayModel> DimensionTypes { get; private set; }
    public IEnumerable<DisplayModel> TextNoteParameters { get; private set; }
    /// <summary>
    /// Set from the constructor argument, which defaults to true.
    /// </summary>
    public bool DisplayTextNoteSettings { get; set; }

    public void ChangeMeasuremenetDetails(MeasureRuleWrapper measureRule,
        NearestElementMeasurementDetailsWrapper measurementDetails,
        IGetRepositoryWithCategoryAndId<DisplayModel> groupsRepository)
    {
        // The rule is stored first because the text-note parameters below depend on its model.
        MeasureRule = measureRule;
        MeasurementDetails = measurementDetails;

        // The category comes from DefaultMeasureConfigurationFactory based on the rule model, so
        // the list changes with each rule.
        TextNoteParameters =
        _textNoteParametersRepository.GetForCatagory(
                        DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(measureRule
                            .Model));


        // The returned value replaces the stored selection; the dimension type is checked against
        // DimensionTypes with its repository, the text-note parameter against TextNoteParameters
        // with no repository.
        MeasurementDetails.DimensionType = LoadDimensionDisplayModels(_dimensionTypesRepository,
            DimensionTypes, MeasurementDetails.DimensionType);
        MeasurementDetails.TextNoteText.Parameter = LoadDimensionDisplayModels(null,
            TextNoteParameters, MeasurementDetails.TextNoteText.Parameter);
    }

    /// <summary>
    /// Runs only at construction, so DimensionTypes is loaded once and reused for every rule,
    /// unlike TextNoteParameters.
    /// </summary>
    private void Initialize()
    {
        InitializeSourceCollections();
        LoadDimensionTypes();
    }

    private void LoadDimensionTypes()
    {
        DimensionTypes =
        _dimensionTypesRepository.Get();
    }
}
