/*
 * Presents parameters for text notes as display models, using the filter Guid as id and the filter
 * name as label. They are backed by an AvailableParameterFiltersRepository that GetRepository
 * builds. Per-category lists are fetched from that repository on demand and cached here, with its
 * built-in filters placed ahead of them. EvaluateParameter resolves an id back to its filter and
 * reads the value from an element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;

public class TextNoteParameterRepository : IRepositoryGetByIdGetForCategory<DisplayModel>
{
	private readonly AvailableParameterFiltersRepository _availableParameterFiltersRepository;
	private Dictionary<long, List<DisplayModel>> _cachedParametersByCategory = new Dictionary<long, List<DisplayModel>>();
	private readonly List<DisplayModel> _builtInParameters = new List<DisplayModel>();

	public TextNoteParameterRepository(AvailableParameterFiltersRepository availableParameterFiltersRepository) {
		_availableParameterFiltersRepository = availableParameterFiltersRepository;
	}

	private void Init() {
		if (_cachedParametersByCategory == null) {
			_cachedParametersByCategory = new Dictionary<long, List<DisplayModel>>();
			foreach (KeyValuePair<long, List<IFilterBy<Element, Parameter, object>>> keyValuePair in
				 _availableParameterFiltersRepository.GetCachedParametersByCategory()) {
				_cachedParametersByCategory.Add(key: keyValuePair.Key,
					value: keyValuePair.Value.Select(x => new DisplayModel(id: x.Guid, name: x.Name))
						.ToList());
			}

			foreach (IFilterBy<Element, Parameter, object> parameter in _availableParameterFiltersRepository.BuiltInFilters) {
				_builtInParameters.Add(item: new DisplayModel(id: parameter.Guid, name: parameter.Name));
			}
		}
	}

	public object EvaluateParameter(string id, Element element)
	{
		CollectionExtensions.Maybe<IFilterBy<Element, Parameter, object>> parameter =
			_availableParameterFiltersRepository.Get(id);

		if (!parameter.HasValue)
		{
			// When the id is not yet known, the element's category is requested first and the
			// lookup is repeated. This lets filters of a category not listed before still be
			// resolved. Null is returned if both lookups miss.
			_availableParameterFiltersRepository.GetForCatagory(element.Category.Id.IntOrLong());
			parameter = _availableParameterFiltersRepository.Get(id);
		}

		if (parameter.HasValue)
		{
			return parameter.Value.ValueProvider.Provide(element);
		}

		return null;
	}

	public static TextNoteParameterRepository GetRepository(Document doc, ISmartDimensionsAvailableParameterFilters documentParameterProvider) {
		AvailableParameterFiltersRepository availableParameterFiltersRepository =
			new AvailableParameterFiltersRepository(documentParameterProvider, doc);
		return new TextNoteParameterRepository(availableParameterFiltersRepository: availableParameterFiltersRepository);
	}

	public List<DisplayModel> GetForCatagory(long categoryId) {
		Init();
		if (!_cachedParametersByCategory.ContainsKey(key: categoryId)) {
			List<IFilterBy<Element, Parameter, object>> newCacheValue =
				_availableParameterFiltersRepository.GetForCatagory(categoryId: categoryId);
			// An empty result is not cached, so that category is queried again on the next call,
			// and only a copy of the built-in list is returned.
			if (newCacheValue.Any())
			{
				_cachedParametersByCategory.Add(
					key: categoryId,
					value: newCacheValue.Select(x => new DisplayModel(id: x.Guid, name: x.Name))
						.ToList());
			}
			else
			{
				return _builtInParameters.ToList();
			}
		}

		// Built-ins come first. With 2 built-ins and 3 category filters, the result holds 5 items,
		// with the built-ins at indexes 0 and 1.
		return _builtInParameters
			.Concat(_cachedParametersByCategory[key: categoryId])
			.ToList();
	}

	public List<DisplayModel> GetForCategories(IEnumerable<BuiltInCategory> categories)
		{
			// Unlike the provider, this merged list is not sorted. Entries with the same name
			// collapse to one, so a built-in repeated under each category appears once.
			return categories
				.SelectMany(selector: @bic => GetForCatagory(categoryId: (Int64)@bic))
				.DistinctByExt(keySelector: x => x.Name)
				.ToList();
		}
	}
