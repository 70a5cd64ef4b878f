/*
 * Regenerates smart dimensions in a Revit view. CreateDimensions loads the measure-rule
 * configurations, rejects unsuitable view types and picks the configuration named in the settings.
 * It then clears the dimension, tag and (when enabled) text-note groups kept in the view's
 * schema-backed repositories and measures every categorized element in the view. The private core
 * Dimension overload measures those elements, saves the results through DimensionPersister, and
 * stores text notes and tags under the parent ID it returns. The configuration repository field is
 * filled on the first call and reused on later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.WorkshopDrawings.TextNote.TextNotePossition;
using LanmeNo.WorkshopDrawings.Model;

using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;

public class SmartAssemblySmartDimensionsManager<T>
where T : View
{
    private readonly UIDocument _uiDoc;
    /// <summary>
    /// Gates three steps: creating and clearing the text-note repository, asking the measurer for
    /// text notes, and saving them. Nothing in this class sets it to true.
    /// </summary>
    private bool _createSmartDimensionTextNotes = false;
    private readonly IUseSmartDimensionsSettings _steelOrConreateDimensionSettings;
    private ISmartDimensionsAvailableParameterFilters? _documentParameterProvider;
    /// <summary>
    /// When the constructor receives null, the first CreateDimensions call fills this from the
    /// document's repository. Its AllMeasureRuleConfigs list is loaded once and then reused.
    /// </summary>
    private SmartDimensionConfigurationRepository? _allMeasureRuleConfigs;

    /// <summary>
    /// Konstruktor sa argumentima 
    /// </summary>
    /// <param name="uiDoc"></param>
    /// <param name="steelDetailsSmartDimensionSettings"></param>
    /// <param name="documentParameterProvider"></param>
    /// <param name="allMeasureRuleConfigs"></param>
    public SmartAssemblySmartDimensionsManager(UIDocument uiDoc,
        IUseSmartDimensionsSettings steelDetailsSmartDimensionSettings,
        ISmartDimensionsAvailableParameterFilters? documentParameterProvider, 
        SmartDimensionConfigurationRepository? allMeasureRuleConfigs)
    {
        _steelOrConreateDimensionSettings = steelDetailsSmartDimensionSettings;
        _uiDoc = uiDoc;
        _documentParameterProvider = documentParameterProvider;
        _allMeasureRuleConfigs = allMeasureRuleConfigs;
    }

    public void CreateDimensionsHeightOnly(T view)
    {
    }

    /// <summary>
    /// Returns dimension and measure pairs, the created tags and the persister that saved them. The
    /// result is empty when the view type is rejected or no configuration matches. Repository and
    /// deletion errors propagate, but measuring errors are swallowed by the core Dimension
    /// overload.
    /// </summary>
    public IEnumerable<Tuple<Dimension, DimensionMeasure>> CreateDimensions(
        T view,
        out IList<DimensionAndTag> tags,
        out DimensionPersister? persister,
        Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy>? positionStrategyProvider = null)
    {
        // Both out parameters must be assigned before the early returns below.
        persister = null;

        tags = new List<DimensionAndTag>();

        var s = SmartDimensionsInSmartAssembliesConfigurationRepository.GetRepository(_uiDoc.Document);

        // Looks up the rule stored under the name of a default ElementMeasureRule. If no such rule
        // exists, a fresh default instance is used instead.
        var allMeasureRulesResult = new ConfigurationFileRepository<ElementMeasureRule>(SmartDimensionConfigurationRepository.GetPath())
            .Get(new ElementMeasureRule().Name);

        var allMeasureRules = allMeasureRulesResult.HasValue ? allMeasureRulesResult.Value : new ElementMeasureRule();

        if (_allMeasureRuleConfigs == null)
            _allMeasureRuleConfigs = s;

        // ??= loads the configuration list only when it is still null, so later calls keep the
        // first list even if the files change.
        _allMeasureRuleConfigs.AllMeasureRuleConfigs ??= s.Get();

        //if not dimensionable no need for futher calculations, return
        if (!IsViewDimensionable(view))
            return Enumerable.Empty<Tuple<Dimension, DimensionMeasure>>();

        var configuration = GetConfiguration(_allMeasureRuleConfigs.AllMeasureRuleConfigs);

        if (configuration == null) return Enumerable.Empty<Tuple<Dimension, DimensionMeasure>>();

        try
        {
            var dimensionRepository = new DimensionGroupEntityRepository(
                new QuickProvider<Element>(view),
                new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), dg => dg.ID
                );

            // Removes every dimension group recorded for this view, so the repository afterwards
            // holds only the groups saved by this run.
            DeleteDimensions(view, dimensionRepository);

            TextNotesGroupEntityRepository? textNotesRepository = null;

            if (_createSmartDimensionTextNotes)
            {
                textNotesRepository = new TextNotesGroupEntityRepository(
                    new QuickProvider<Element>(view),
                    new TextNoteSchemaProvider(new SchemaFactory("TextNoteRepository")), tN => tN.ID
                );

                DeleteTextNotes(view, textNotesRepository);
            }

            var tagsRepository = new TagEntityRepository(
                    new QuickProvider<Element>(view),
                    new TagsSchemaProvider(new SchemaFactory("TagRepository")), tag => tag.ID
                );

            FramingAssemblyDimensionManager<View>.DeleteTags(tagsRepository);
            

            // Collects all non-type elements in the view that have a category. The measurer
            // receives these as the elements to dimension, and the volume search below uses them
            // too.
            var allParameters = new FilteredElementCollector(view.Document, view.Id)
                .WhereElementIsNotElementType()
                .Where(e => e.Category != null)
                .ToList();

            // Runs before measuring, so the measurer reads the migrated settings.
            configuration.MigrateCreateTextNotesTagsFromOldToNew();

            var dimensions = Dimension(
                view, configuration, dimensionRepository, textNotesRepository, tagsRepository, allParameters,
                _documentParameterProvider, 
                out tags, out persister, positionStrategyProvider);

            // The check is case-sensitive: a name such as "ElementRules" matches, but
            // "elementRules" does not.
            if (configuration.Name.StartsWith("Element"))
            {
                // Picks the element with the largest volume. With volumes 2, 5 and 5, the stable
                // sort keeps the first 5 in collector order. An empty list yields null, and the
                // step is skipped.
                var maxVolumeElement = allParameters
                    .Select(x => new { Element = x, Volume = VolumeUtils.GetElementVolume(x) })
                    .OrderByDescending(x => x.Volume)
                    .FirstOrDefault()?.Element;

                if (maxVolumeElement != null)
                    Dimension(view, dimensionRepository, maxVolumeElement, allMeasureRules);
            }

            return dimensions;
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Accepts any non-null view except schedules, drafting views and 3D views.
    /// </summary>
    private bool IsViewDimensionable(View view)
    {
        return view != null &&
               view.ViewType != ViewType.Schedule &&
               view.ViewType != ViewType.DraftingView &&
               view.ViewType != ViewType.ThreeD;
    }

    /// <summary>
    /// Core
    /// </summary>
    /// <param name="view"></param>
    /// <param name="configuration"></param>
    /// <param name="dimensionRepository"></param>
    /// <param name="textNotesRepository"></param>
    /// <param name="tagRepository"></param>
    /// <param name="elementsToDimension"></param>
    /// <param name="tags"></param>
    /// <param name="persister"></param>
    /// <returns></returns>
    private IEnumerable<Tuple<Dimension, DimensionMeasure>> Dimension(
        T view,
        MeasureConfiguration configuration,
        DimensionGroupEntityRepository dimensionRepository,
        TextNotesGroupEntityRepository? textNotesRepository,
        TagEntityRepository tagRepository,
        List<Element> elementsToDimension,
        ISmartDimensionsAvailableParameterFilters? parametersProvider,
        out IList<DimensionAndTag> tags,
        out DimensionPersister? persister,
        Func<View, FourBoundingPlanes, FourBoundingPlanes, ITextNotePossitionStrategy>? positionStrategyProvider = null
        )
    {
        // Assigning both out values first lets the catch below return safely. After a failure,
        // persister and tags may still hold the partly built state.
        tags = new List<DimensionAndTag>();
        persister = null;

        try
        {
            var measurer = new ElementMeasurerGeneric(_uiDoc, new QuickProvider<View>(view));

            var measureInfoFactoryP = new SystemMeasurementInfoFactoryByConfiguration(configuration,
                new QuickProvider<Document>(_uiDoc.Document),
                measurer.ViewProvider, parametersProvider);

            var measurementManagerFactory = new MeasurementManagerFactoryByConfig(measurer.ViewProvider);

            persister = new DimensionPersister(configuration, dimensionRepository);

            // This is a placeholder; the measurer fills the list through the ref parameter.
            IList<TextNote> textNotes = null!;

            var dimensions = measurer
                .MeasureElementsInner(
                    elementsToDimension.Select(x => new ElementOrLinkedElement(x, view.Document)),
                    measureInfoFactoryP,
                    measurementManagerFactory.Create(configuration.Settings),
                    parametersProvider,
                    ref textNotes,
                    ref tags,
                    _createSmartDimensionTextNotes,
                    true,
                    false,
                    positionStrategyProvider,
                    configuration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);

            // The parent ID returned here links the text notes and tags to the saved dimension
            // group.
            var parentID = persister.SaveDimensions(dimensions.Select(x => x.Item1));

            if (_createSmartDimensionTextNotes)
            {
                // textNotesRepository is non-null here, because CreateDimensions builds it under
                // the same flag.
                new TextNotesPersister(configuration, textNotesRepository).Save(textNotes, parentID);
            }

            // Saving is skipped when the measurer produced no tags.
            if (tags.Any())
            {
                new TagsPersister(configuration, tagRepository).Save(tags, parentID);
            }

            return dimensions;
        }
        catch
        {
            // ignored
        }

        return Enumerable.Empty<Tuple<Dimension, DimensionMeasure>>();
    }

    /// <summary>
    /// Dimensions a single element with one rule, using the first linear dimension type in the
    /// project. That type is null when the project has none. The results are saved under Guid.Empty
    /// and the name "none", and any failure is ignored.
    /// </summary>
    private void Dimension(T view, DimensionGroupEntityRepository dimensionRepository, Element element,
        ElementMeasureRule rule)
    {
        try
        {
            var dimensioner = new ElementMeasurerGeneric(_uiDoc, new QuickProvider<View>(view))
            {
                Dimensioner =
                {
                    DimensionType = DimensionUtils.GetLinearDimensionTypesInProject(element.Document)
                        .FirstOrDefault()
                }
            };

            var dimensions = dimensioner.MeasureElement(element, rule, null);

            var persister = new DimensionPersister(Guid.Empty, "none", dimensionRepository);

            persister.SaveDimensions(dimensions);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Rethrows, so a failed deletion aborts CreateDimensions before anything new is measured.
    /// </summary>
    private static void DeleteDimensions(T view, DimensionGroupEntityRepository dimensionRepo)
    {
        try
        {
            var groups = dimensionRepo.Get();

            foreach (var dimensionGroup in groups)
                dimensionRepo.Delete(dimensionGroup.ID);
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Unlike DeleteDimensions, errors are swallowed. A failure stops the loop, leaving the
    /// remaining groups in place, but dimensioning continues.
    /// </summary>
    private static void DeleteTextNotes(T view, TextNotesGroupEntityRepository dimensionRepo)
    {
        try
        {

            var groups = dimensionRepo.Get();

            foreach (var dimensionGroup in groups)
                dimensionRepo.Delete(dimensionGroup.ID);
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Matches by GUID first and falls back to the configuration name. For example, if the stored
    /// GUID no longer exists but a configuration with the same name does, that configuration is
    /// returned. Returns null when the settings do not use a smart-dimension configuration or
    /// nothing matches.
    /// </summary>
    private MeasureConfiguration? GetConfiguration(List<MeasureConfiguration> allConfigs)
    {
        if (_steelOrConreateDimensionSettings.UseSmartDimensionCofiguration)
        {
            var config = allConfigs
                    .Find(x => x.ID.ToString() == _steelOrConreateDimensionSettings.SmartDimensionsConfiguration.GUID);

            if(config == null)
            {
                config = allConfigs
                    .Find(x => x.Name == _steelOrConreateDimensionSettings.SmartDimensionsConfiguration.ConfigurationName);
            }

            return config;
        }

        return null;
    }
}
