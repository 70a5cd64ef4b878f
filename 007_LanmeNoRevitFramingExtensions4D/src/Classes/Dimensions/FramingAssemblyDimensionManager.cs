/*
 * Rebuilds smart dimensions, text notes and tags on a set of assembly views within a transaction
 * the caller supplies. CreateDimensions drops schedules, sheets and 3D views, then finds a measure
 * configuration for each remaining view through the view config's dimensioning GUID. For each
 * matched view it activates the view, deletes the dimension, text-note and tag groups stored on it
 * and measures the view's categorized elements. The configurations list is read lazily and at most
 * once per call. The view activator's OnEnd runs in a finally block, so it follows OnStart even
 * when an exception escapes the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories;
using LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.AssemblyPartialUpdate;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions.StorageClasses;
using DataRepositories = LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using DimensionGroupEntityRepository = LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories.DimensionGroupEntityRepository;
using Entity = LanmeNo.Common.ValueProviders.Implementations.QuickProvider<Autodesk.Revit.DB.View>;
using IFactory = LanmeNo.Revit.FramingDimensioning.Common.Factories.IFactory<Autodesk.Revit.DB.ExtensibleStorage.Schema, System.Guid>;
using TagEntity = LanmeNo.Common.ValueProviders.Implementations.QuickProvider<Autodesk.Revit.DB.Element>;
using TagEntityRepository = LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories.TagEntityRepository;
using TextNoteEntity = LanmeNo.Common.ValueProviders.Implementations.QuickProvider<Autodesk.Revit.DB.Element>;
using TextNotesGroupEntityRepository = LanmeNo.Revit.FramingDimensioning.DataAccess.DimensionRepositories.TextNotesGroupEntityRepository;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;

/// <summary>
/// Holds the views, view configuration, parameter filters and partial-update settings given at
/// construction, and reads them on each CreateDimensions call.
/// </summary>
public class FramingAssemblyDimensionManager<T> where T : View
{
    private readonly List<T> _allViews;
    private readonly List<Element> _assemblyMembers;

    private readonly IViewConfig _assemblyViewConfig;

    private readonly ISmartDimensionsAvailableParameterFilters _documentParameterProvider;
    /// <summary>
    /// May be null; when it is, every eligible view is cleared and redimensioned.
    /// </summary>
    private readonly AssemblyPartialUpdateSettings _frameAssemblyUpdateSettings;
    private readonly UIDocument _uiDoc;

    public FramingAssemblyDimensionManager(UIDocument uiDoc, List<T> allViews,
        List<Element> assemblyMembers, IViewConfig assemblyViewConfig,
        ISmartDimensionsAvailableParameterFilters documentParameterProvider,
        AssemblyPartialUpdateSettings frameAssemblyUpdateSettings)
    {
        _assemblyViewConfig = assemblyViewConfig;
        _uiDoc = uiDoc;
        _assemblyMembers = assemblyMembers;
        _allViews = allViews;
        _documentParameterProvider = documentParameterProvider;
        _frameAssemblyUpdateSettings = frameAssemblyUpdateSettings;
    }

    /// <summary>
    /// The transaction must already be open, because the activator, deletions and new dimensions
    /// all write through it. A blank initRepoPath means the default repository and its default path
    /// are used; otherwise that path supplies both the configurations and the element measure rule.
    /// </summary>
    public void CreateDimensions(Transaction tr, string initRepoPath = null)
    {
        var eligibleFramingViews = _allViews.Where(IsViewDimensionable).ToList();
        var allElements = _assemblyMembers;
        SmartDimensionConfigurationRepository repo = null;
        var configPath = initRepoPath;
        if (string.IsNullOrWhiteSpace(initRepoPath))
        {
            repo = SmartDimensionConfigurationRepository.GetRepository(_uiDoc.Document);
            configPath = SmartDimensionConfigurationRepository.GetPath();
        }
        else
        {
            repo = SmartDimensionConfigurationRepository.GetRepository(_uiDoc.Document, initRepoPath);
        }

        // The element measure rule is read from the same path as the configurations; if none is
        // stored under the rule's default name, a default-constructed rule is used.
        var ruleRepo = new ConfigurationFileRepository<ElementMeasureRule>(configPath);
        var ruleMaybe = ruleRepo.Get(new ElementMeasureRule().Name);
        var rule = ruleMaybe.HasValue ? ruleMaybe.Value : new ElementMeasureRule();
        Lazy<List<MeasureConfiguration>> ruleHandler = null;

        // The counter advances only while the progress bar is shown; with 3 eligible views the
        // comments read 1 of 3, 2 of 3 and 3 of 3.
        var cnt = 1;
        var tempViewActivator = new TemporaryViewActivator(_uiDoc, tr);
        tempViewActivator.OnStart();
        try
        {
            foreach (var view in eligibleFramingViews)
            {
                if (Progress.IsShown)
                    Progress.SetComment(
                        string.Format(Ac.Mui.Localization.GetString("globalMessageCreatingOneOfManyDimensions"), cnt++,
                            eligibleFramingViews.Count));
                // repo.Get() runs only when GetConfiguration first reads Value, which happens only
                // for a view with a usable GUID, so no view needing a template means no repository
                // read.
                ruleHandler ??= new Lazy<List<MeasureConfiguration>>(() => { return repo.Get(); });
                var configuration = GetConfiguration(view, ruleHandler);
                if (configuration != null)
                {
                    // Existing text-note and tag settings are moved to their current form before
                    // the configuration is used for measuring.
                    configuration.MigrateCreateTextNotesTagsFromOldToNew();
                    // The view is activated before any of its stored groups are read or deleted.
                    tempViewActivator.ActivateView(view);
                    try
                    {
                        // Each repository is bound to this view and keyed by group ID, so the
                        // deletions below remove only this view's groups.
                        var dimensionRepo = new DimensionGroupEntityRepository(
                            new QuickProvider<Element>(view), new DimensionSchemaProvider(
                                new SchemaFactory("DimensionRepository")),
                            dg => dg.ID);

                        var textNoteRepo = new TextNotesGroupEntityRepository(
                            new TextNoteEntity(view), new TextNoteSchemaProvider(
                                new SchemaFactory("TextNoteRepository")),
                            dg => dg.ID);
                        var tagRepo = new TagEntityRepository(
                            new TagEntity(view), new TagsSchemaProvider(
                                new SchemaFactory("TagRepository")),
                            dg => dg.ID);
                        // With no partial-update settings every view counts as due; otherwise a
                        // skipped view keeps its old annotations and gets no new ones.
                        var shouldDimensionView = _frameAssemblyUpdateSettings?.ShouldDimensionView(view) ?? true;
                        if (shouldDimensionView)
                        {
                            DeleteDimensions(dimensionRepo);
                            DeleteTextNotes(textNoteRepo);
                            DeleteTags(tagRepo);
                        }
                        // The element list is rebuilt from everything visible in the current view
                        // that has a category, excluding element types.
                        allElements = new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType()
                            .Where(e => e.Category != null).ToList();

                        // Only the exact string "true" turns this filter on; the default "false"
                        // keeps elements whose volume is zero.
                        if (ConfigAppDomain.GetValue("IsTrussTool", "false") == "true")
                        {
                            allElements = allElements.Where(x => x.IsNonZeroVolume()).ToList();
                        }

                        if (shouldDimensionView)
                        {
                            Dimension(view, configuration, dimensionRepo, textNoteRepo, tagRepo, allElements,
                            _documentParameterProvider);
                        }

                        // For configurations whose name starts with "Element", the element with
                        // the largest volume gets an extra set of dimensions. With volumes 2.0,
                        // 5.5 and 0 the 5.5 element is picked. On a tie the first in collector
                        // order wins, and an empty list gives null, which skips this step.
                        if (configuration.Name.StartsWith("Element"))
                        {
                            var e = allElements.Select(x => new
                            {
                                Element = x,
                                Volume = x.GetElementVolume()
                            }).OrderByDescending(x => x.Volume).FirstOrDefault()?.Element;
                            if (e != null && shouldDimensionView)
                            {
                                Dimension(view, dimensionRepo, e, rule);
                            }
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

        }
        finally
        {
            // Runs once after all views, whether the loop finished or threw.
            tempViewActivator.OnEnd();
        }
    }


    /// <summary>
    /// Excludes schedules, drawing sheets and 3D views; a null view is also rejected.
    /// </summary>
    private bool IsViewDimensionable(View view)
    {
        return view != null && view.ViewType != ViewType.Schedule &&
               view.ViewType != ViewType.DrawingSheet && !(view.ViewType == ViewType.ThreeD);
    }


    /// <summary>
    /// Measures the elements with the given configuration and stores the results. Any exception is
    /// swallowed, so a failure leaves the view without new annotations and the loop continues.
    /// </summary>
    private void Dimension(T view, MeasureConfiguration configuration, DimensionGroupEntityRepository dimensionRepository,
        TextNotesGroupEntityRepository textNotesRepository, TagEntityRepository tagRepository, List<Element> elementsToDimension,
        ISmartDimensionsAvailableParameterFilters parametersProvider)
    {
        try
        {
            var elementMeasurer = new ElementMeasurerGeneric(_uiDoc, new Entity(view));

            var measurementInfoFactory =
                new SystemMeasurementInfoFactoryByConfiguration(configuration,
                    new QuickProvider<Document>(_uiDoc.Document),
                    elementMeasurer.ViewProvider, parametersProvider);
            var measurementManagerFactory = new MeasurementManagerFactoryByConfig(elementMeasurer.ViewProvider);
            //using a factory we create all the dimensions and textnotes we need.
            var dimensionPersister = new DimensionPersister(configuration, dimensionRepository);
            // Each element is wrapped together with the host document. The text notes and tags
            // produced come back through the out parameters. Whether intersected dimension text is
            // moved out comes from the configuration's total-measure settings.
            var dimensions = elementMeasurer.MeasureElements(elementsToDimension.Select(x => new ElementOrLinkedElement(x, _uiDoc.Document)),
                measurementInfoFactory,
                measurementManagerFactory.Create(configuration.Settings),
                parametersProvider,
                out var textNotes,
                out var tags, true, true, true,
                null, configuration.Settings.TotalMeasureDetails.MoveOutIntersectedDimensionText);

            // Dimensions are saved first because the returned group is what text notes and tags
            // are attached to.
            var dimensionsGroup = dimensionPersister.SaveDimensions(dimensions);
            var textNotesPersister = new TextNotesPersister(configuration, textNotesRepository);
            textNotesPersister.Save(textNotes, dimensionsGroup);
            // A tag persister is created only when tags exist, while text notes are saved even
            // when the list is empty.
            if (tags.Any())
            {
                var tagPersister = new TagsPersister(configuration, tagRepository);
                tagPersister.Save(tags, dimensionsGroup);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Dimensions one element by the element measure rule, using the first linear dimension type in
    /// the element's document. The result is saved under a fixed identifier and the name "none"
    /// instead of the configuration's, and failures are swallowed.
    /// </summary>
    private void Dimension(T view, DimensionGroupEntityRepository dimensionRepository, Element element,
        ElementMeasureRule rule)
    {
        try
        {
            var elementMeasurer = new ElementMeasurerGeneric(_uiDoc, new Entity(view))
            {
                Dimensioner =
                {
                    DimensionType =
                        element.Document
                            .GetLinearDimensionTypesInProject().FirstOrDefault()
                }
            };
            var dimensions = elementMeasurer.MeasureElement(element, rule, null);
            var dimensionPersister =
                new DimensionPersister(Guid.Empty, "none", dimensionRepository);
            dimensionPersister.SaveDimensions(dimensions);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Removes every dimension group stored in the repository, one ID at a time. Exceptions
    /// propagate, so in CreateDimensions a failure here ends work on that view only.
    /// </summary>
    public static void DeleteDimensions(DimensionGroupEntityRepository dimensionRepo)
    {
        try
        {
            //get all configuration ids 
            var configurations = dimensionRepo.Get();
            foreach (var configuration in configurations)
                dimensionRepo.Delete(configuration.ID);
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Same removal for text-note groups, but exceptions are swallowed, so a failure leaves some
    /// groups in place without stopping the caller.
    /// </summary>
    private static void DeleteTextNotes(TextNotesGroupEntityRepository dimensionRepo)
    {
        try
        {
            //get all configuration ids 
            var configurations = dimensionRepo.Get();
            foreach (var configuration in configurations)
                dimensionRepo.Delete(configuration.ID);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same removal for tag groups, and exceptions are likewise swallowed.
    /// </summary>
    public static void DeleteTags(TagEntityRepository dimensionRepo)
    {
        try
        {
            //get all configuration ids 
            var configurations = dimensionRepo.Get();
            foreach (var configuration in configurations)
                dimensionRepo.Delete(configuration.ID);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Returns null when the view has no parameter group, no dimensioning GUID, a GUID of "-1", or
    /// a GUID matching no stored configuration.
    /// </summary>
    private MeasureConfiguration GetConfiguration(View view,
        Lazy<List<MeasureConfiguration>> allConfigs)
    {
        MeasureConfiguration result = null;
        var group = _assemblyViewConfig.GetIViewParameters(view);
        group?.SetDoc(view.Document);
        if (group?.DimensioningTemplateUnitDependent?.DimensioningGUID != null &&
            group.DimensioningTemplateUnitDependent.DimensioningGUID.GUID != "-1")
        {
            // Matching compares the configuration ID's string form with the stored GUID text
            // exactly, and the first match wins.
            result = allConfigs.Value
                .FirstOrDefault(x => x.ID.ToString() == group.DimensioningTemplateUnitDependent.DimensioningGUID.GUID);
        }

        return result;
    }
}
