/*
 * Builds and caches, per Revit category, the parameter filters that smart dimensions can use,
 * drawn from the current document and optionally from chosen linked documents. The document set is
 * fixed once, when a factory method runs the private constructor. Each category is computed at
 * most once and then served from the dictionary, which is also exposed directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.Filtering.Implementations;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.BimCore.Services.ElementFilterProviders;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;

public class SmartDimensionsAvailableParametersProvider : ISmartDimensionsAvailableParameterFilters, IRepositoryGetForCategory<IFilterBy<Element, Parameter, Object>> {
	private readonly DocumentContainer _docContainer;

	/// <summary>
	/// Returns the live cache instance, so callers see later additions and can change its contents.
	/// </summary>
	public Dictionary<Int64, List<IFilterBy<Element, Parameter, Object>>> CachedParametersByCategory { get { return _cachedParametersByCategory; } }

	private readonly Dictionary<Int64, List<IFilterBy<Element, Parameter, Object>>> _cachedParametersByCategory =
		new Dictionary<Int64, List<IFilterBy<Element, Parameter, Object>>>();

	private SmartDimensionsAvailableParametersProvider(Document doc, String[] suitableLinkedDocPaths = null, Boolean includeCurrentDoc = true) {
		_docContainer = new DocumentContainer(new UIApplication(doc.Application), false, includeCurrentDoc);
		_docContainer.FilterAllDocuments(suitableLinkedDocPaths: suitableLinkedDocPaths);
	}

	public static SmartDimensionsAvailableParametersProvider Create(Document doc) {
		return new SmartDimensionsAvailableParametersProvider(doc: doc);
	}

	public static SmartDimensionsAvailableParametersProvider CreateForCustomDocuments(Document doc, String[] linkedDocPaths, Boolean includeCurrentDoc) {
		return new SmartDimensionsAvailableParametersProvider(doc: doc, suitableLinkedDocPaths: linkedDocPaths, includeCurrentDoc: includeCurrentDoc);
	}

	public List<IFilterBy<Element, Parameter, Object>> GetForCatagory(Int64 categoryId) {
		// -1 is handled as structural framing, so GetForCatagory(-1) and
		// GetForCatagory((Int64)OST_StructuralFraming) share one cache entry.
		if (categoryId == -1) {
			categoryId = (Int64)BuiltInCategory.OST_StructuralFraming;
		}

		// Entries are never refreshed, so parameters added to the documents after the first
		// request for a category are not seen by this instance.
		if (!_cachedParametersByCategory.ContainsKey(key: categoryId)) {
			_cachedParametersByCategory[key: categoryId] = GetAvailableFiltersOld(
				docH: _docContainer,
				parametersOfElementCategories : new List<BuiltInCategory> {categoryId.GetBuiltInCategory()}
			);
		}

		return _cachedParametersByCategory[key: categoryId];
	}

	public List<IFilterBy<Element, Parameter, Object>> GetForCategories(IEnumerable<BuiltInCategory> categories) {
		// Merges the cached lists of all categories, keeps one filter per name and sorts by name.
		// For example, framing and columns that both offer a "Mark" filter yield a single "Mark".
		return categories
			.SelectMany(selector: @bic => GetForCatagory(categoryId: (Int64)@bic))
			.DistinctByExt(keySelector: x => x.Name)
			.OrderBy(keySelector: x => x.Name)
			.ToList();
	}

	private List<IFilterBy<Element, Parameter, Object>> GetAvailableFiltersOld(DocumentContainer docH, List<BuiltInCategory> parametersOfElementCategories) {
		// Default parameters come from non-type elements of the categories, and the inverted class
		// filter leaves out DirectShape elements. No extra parameters are added.
		var availableParamsProvider = new AvailableFiltersByParamInfoFromCategoriesProvider(
			docH: docH,
			collectorFilterProvider: new CategoryNotTypeElementsFilterProvider(
				linkedInclude: false,
				elementClassFilter: new ElementClassFilter(typeof(DirectShape), true)),
			multiElementsFilter: new EmptyFilter<Element>()
		);
		return availableParamsProvider.Provide(parametersOfElementCategories);
	}
}
