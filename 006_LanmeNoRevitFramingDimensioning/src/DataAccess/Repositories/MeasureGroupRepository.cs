/*
 * Builds and caches the grouping choices offered for elements: a fixed list of built-in comparers
 * made once in the constructor, plus parameter-based comparers built from what the injected
 * parameter source reports per category. Each choice is a DisplayModel wrapping an
 * ElementComparerModel, and every public lookup has a twin that swaps the comparer for its
 * category id set. The full list is assembled lazily by Initalize on the first full-list or id
 * query, while per-category lookups fill the category cache on demand through the private
 * Get(long). Built-in choices always come before parameter choices in every returned list.
 */
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;
using LanmeNo.Revit.FramingDimensioning.Common.Comparers.Equality.ElementEquality;
using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;

/// <summary>
/// Implements the same generic interface for two element types, so members that differ only by
/// return type must be explicit implementations, reached by casting this to the right interface.
/// </summary>
public class MeasureGroupRepository  : 
    IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>>,
    IGetRepositoryWithCategoryAndId<DisplayModel<HashSet<long>>>
{
    /// <summary>
    /// Parameter source; both its CachedParametersByCategory and its GetForCatagory are read,
    /// depending on which path builds the models.
    /// </summary>
    private readonly ISmartDimensionsAvailableParameterFilters _parametersRepository;
    /// <summary>
    /// One set holding -1, given to every built-in model as its categories, while each parameter
    /// model carries the single real category id it came from.
    /// </summary>
    private readonly HashSet<long> _emptyCategorySet;

    /// <summary>
    /// Category id to parameter models; filled by Initalize and by Get(long), and a category
    /// present here is never asked of the parameter source again.
    /// </summary>
    private Dictionary<long, List<DisplayModel<ElementComparerModel>>> _cachedParametersByCategory = new();
    private Dictionary<long, List<DisplayModel<ElementComparerModel>>> CachedParametersByCategory
    {
        get => _cachedParametersByCategory;
        set => _cachedParametersByCategory = value;
    }
    /// <summary>
    /// Null means Initalize has not run yet; once set it holds the built-ins followed by the
    /// parameter models known at that moment and is never rebuilt.
    /// </summary>
    private List<DisplayModel<ElementComparerModel>>? _allModels;
    /// <summary>
    /// Replaced once in the constructor with the list from GetCustomGroupModels.
    /// </summary>
    private List<DisplayModel<ElementComparerModel>> _builtInModels = new();

    /// <summary>
    /// Every parameter model created by either path, in creation order; Initalize copies it into
    /// _allModels.
    /// </summary>
    private readonly List<DisplayModel<ElementComparerModel>> _allParameterModels = new();

    public MeasureGroupRepository(ISmartDimensionsAvailableParameterFilters parametersRepository)
    {
        _parametersRepository = parametersRepository;
        // Must be assigned before InitalizeBuiltin, because GetCustomGroupModels reads this field
        // and would otherwise give every built-in a null category set.
        _emptyCategorySet = new HashSet<long>()
        {
            -1L
        };
        InitalizeBuiltin();
        
    }

    private void Initalize()
    {
        // Runs the build only once; later calls return immediately even if new categories have
        // been cached since.
        if (_allModels != null) return;
        foreach (var (category, parameters) in _parametersRepository.CachedParametersByCategory)
        {
            // A category already built by Get(long) keeps its existing models.
            if (_cachedParametersByCategory.ContainsKey(category)) continue;
            foreach (var parameter in parameters)
            {
                // Each parameter becomes a comparer limited to the one category it was reported
                // under.
                var comparerModel =
                    new ElementComparerModel(
                        new HashSet<long>() { category },
                        new ElementEqualityComparerParameterValueProvider(parameter.ValueProvider));
                var model = DisplayModel.Create(parameter.Guid, parameter.Name, comparerModel);
                _allParameterModels.Add(model);
                // Adds to the category's list, creating the list on first use.
                if (_cachedParametersByCategory.ContainsKey(category))
                {
                    _cachedParametersByCategory[category].Add(model);
                }
                else
                {
                    _cachedParametersByCategory[category] = new List<DisplayModel<ElementComparerModel>>() { model };
                }
            }
        }

        // Built-ins are copied first so they lead the combined list.
        _allModels = new List<DisplayModel<ElementComparerModel>>(_builtInModels);
        _allModels.AddRange(_allParameterModels);
    }

    private void InitalizeBuiltin()
    {
        _builtInModels =  GetCustomGroupModels().ToList();
    }

    public List<DisplayModel<HashSet<long>>> Get()
    {
        // Delegates to the explicit comparer version and keeps only id, name and category set of
        // each model.
        return ((IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>>)this).Get()
            .Select(m => DisplayModel.Create(m.Id,m.Name, m.Value.Categories)).ToList();
    }

    List<DisplayModel<ElementComparerModel>> IGetRepositoryWithCategoryAndId<DisplayModel<ElementComparerModel>>.Get()
    {
        Initalize();
        // ToList returns a new list, so callers can reorder or trim it without touching
        // _allModels; the models themselves are shared.
        return _allModels.ToList();
    }

    public Maybe<DisplayModel<HashSet<long>>> Get(string id)
    {
        Initalize();
        // Searches only the snapshot, so a parameter model added later by Get(long) is not found
        // here and None is returned.
        var foundModel = _allModels.FirstOrDefault(m => m.Id.Equals(id));

        if (foundModel is null) return Maybe<DisplayModel<HashSet<long>>>.None();
        return Maybe<DisplayModel<HashSet<long>>>.Some(DisplayModel.Create(foundModel.Id, foundModel.Name, foundModel.Value.Categories));
    }

    Maybe<DisplayModel<ElementComparerModel>> IGetRepositoryWithId<DisplayModel<ElementComparerModel>>.Get(string id)
    {
        Initalize();
        // Built-ins are checked first, then each cached category list in dictionary order; the
        // first match wins, and categories cached after Initalize are included.
        var builtinModel = _builtInModels.Find(x => x.Id.Equals(id));
        if (builtinModel is not null) return Maybe<DisplayModel<ElementComparerModel>>.Some(builtinModel);
        foreach (var models in _cachedParametersByCategory.Values)
        {
            var parameterModel = models.Find(x => x.Id.Equals(id));
            if(parameterModel is not null) return Maybe<DisplayModel<ElementComparerModel>>.Some(parameterModel);
        }
        return Maybe<DisplayModel<ElementComparerModel>>.None();
    }


    List<DisplayModel<HashSet<long>>> IRepositoryGetForCategory<DisplayModel<HashSet<long>>>.GetForCatagory(long categoryId)
    {
        // Projects the comparer version's result, built-ins first, down to id, name and category
        // set.
        return ((IRepositoryGetForCategory<DisplayModel<ElementComparerModel>>)this).GetForCatagory(categoryId).Select(m => DisplayModel.Create(m.Id, m.Name, m.Value.Categories)).ToList();    
    }

    List<DisplayModel<ElementComparerModel>> IRepositoryGetForCategory<DisplayModel<ElementComparerModel>>.GetForCatagory(long categoryId)
    {
        // Loads the category on demand before appending its models after the built-ins.
        var models = Get(categoryId);
        return _builtInModels.Concat(models).ToList();

    }

    private List<DisplayModel<ElementComparerModel>> Get(long categoryId)
    {
        // On a miss the source is queried; if it returns no parameters nothing is stored, so the
        // next call for that category queries it again.
        if (!_cachedParametersByCategory.TryGetValue(categoryId, out var models))
        {
            var parameters = _parametersRepository.GetForCatagory(categoryId);
            foreach (var parameter in parameters)
            {
                var comparerModel =
                    new ElementComparerModel(
                        new HashSet<long>() { categoryId },
                        new ElementEqualityComparerParameterValueProvider(parameter.ValueProvider));
                var model = DisplayModel.Create(parameter.Guid, parameter.Name, comparerModel);
                _allParameterModels.Add(model); 
                if (_cachedParametersByCategory.ContainsKey(categoryId))
                {
                    _cachedParametersByCategory[categoryId].Add(model);
                }
                else
                {
                    _cachedParametersByCategory[categoryId] = new List<DisplayModel<ElementComparerModel>>() { model };
                }
            }
        }
        // Read again because the out variable stays null after a miss, even when the loop just
        // filled the cache.
        _cachedParametersByCategory.TryGetValue(categoryId, out models);
        // Never returns null: an unknown or empty category yields a fresh empty list.
        models ??= new List<DisplayModel<ElementComparerModel>>();
        return models;
    }

    List<DisplayModel<HashSet<long>>> IRepositoryGetForCategory<DisplayModel<HashSet<long>>>.GetForCategories(IEnumerable<BuiltInCategory> categories)
    {
        return ((IRepositoryGetForCategory<DisplayModel<ElementComparerModel>>)this).GetForCategories(categories)
            .Select(m => DisplayModel.Create(m.Id, m.Name, m.Value.Categories)).ToList();
    }
    
    List<DisplayModel<ElementComparerModel>> IRepositoryGetForCategory<DisplayModel<ElementComparerModel>>.GetForCategories(IEnumerable<BuiltInCategory> categories)
    {
        // Parameter models from all requested categories are passed through DistinctByExt keyed on
        // Name, while the built-ins are concatenated outside that step and never take part in it.
        return _builtInModels.Concat(categories.SelectMany(bic => Get((long)bic)).DistinctByExt(x => x.Name)).ToList();
    }
    
    
    /// <summary>
    /// Id of each built-in comes from its position in this list, so inserting or reordering entries
    /// changes the ids callers may have stored.
    /// </summary>
    private IEnumerable<DisplayModel<ElementComparerModel>> GetCustomGroupModels()
    {
        var customGroups = new List<DisplayModel<ElementComparerModel>>()
        {
            new(string.Empty, "None", new ElementComparerModel(_emptyCategorySet, new ElementEmptyEqualityComparer())),
            new(string.Empty, "Type", new ElementComparerModel(_emptyCategorySet, new ElementBySymbolEqualityComparer())),
            new(string.Empty, "Id", new ElementComparerModel(_emptyCategorySet, new ElementEqualityComparerByBuiltInParam(BuiltInParameter.ID_PARAM))),
            new(string.Empty,"Category", new ElementComparerModel(_emptyCategorySet, new ElementByCategoryEqualityComparer())),
            new(string.Empty, "Host Category", new ElementComparerModel(_emptyCategorySet, new ElementByHostCategoryEqualityComparer())),
            new(string.Empty, "Family Name", new ElementComparerModel(_emptyCategorySet, new ElementEqualityComparerByFamilyName())),
            new(string.Empty, "Type Name", new ElementComparerModel(_emptyCategorySet, new ElementEqualityComparerByTypeName())),
            new(string.Empty, "Assembly Code", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(ParameterUtilsAc.GetAssemblyCode()))),
            new(string.Empty, "Assembly Description", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(ParameterUtilsAc.GetAssemblyDescription()))),
            new(string.Empty, "Description", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_DESCRIPTION))),
            new(string.Empty, "Keynote", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.KEYNOTE_PARAM))),
            new(string.Empty, "Model", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_MODEL))),
            new(string.Empty, "Type Comments", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS))),
            new(string.Empty, "Type Mark", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_TYPE_MARK))),
            new(string.Empty, "Cost", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_COST))),
            new(string.Empty, "Manufacturer", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_MANUFACTURER))),
            new(string.Empty, "URL", new ElementComparerModel(_emptyCategorySet, new ElementTypeEqualityComparerByBuiltInParam(BuiltInParameter.ALL_MODEL_URL))),
            new(string.Empty, ElementIsFrontInViewEqualityComparer.GetName(), new ElementComparerModel(_emptyCategorySet, new ElementIsFrontInViewEqualityComparerElement())),
        };
        // Appends a running number to the empty id: "None" gets "1", "Type" gets "2", and so on
        // through the eighteenth entry, which gets "18".
        var i = 1;
        foreach (var model in customGroups)
        {
            model.Id += i++;
        }
        return customGroups;
    }
}
