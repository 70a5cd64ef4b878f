/*
 * Offers the rebar tag types of the provided document as display models keyed by UniqueId,
 * labelled "Family : Type", plus a none entry. The dictionary is built on first use and reused for
 * the lifetime of the instance. Both Get overloads read from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Common.Model;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories;

public class TagTypesRepository : IDimensionTypesRepository {
	private readonly IProvider<Document> _documentProvider;
	private IDictionary<String, DisplayModel> _tagTypeModels;

	public TagTypesRepository(IProvider<Document> documentProvider) {
		_documentProvider = documentProvider;
	}

	public List<DisplayModel> Get() {
		// The none entry is also in the dictionary, so it is removed after sorting and reinserted
		// at index 0. This keeps it first and keeps only one copy of it.
		List<DisplayModel> rtn = GetTagTypes().Values
			.OrderBy(keySelector : x => x.Name).ToList();
		DisplayModel none = DisplayModel.GetNone();
		rtn.RemoveAll(match: x => x.Id == none.Id);
		rtn.Insert(index: 0, item: none);
		return rtn;
	}

	public Maybe<DisplayModel> Get(String id) {
		String strId = id.ToString();
		if (GetTagTypes().ContainsKey(key: strId)) {
			return Maybe<DisplayModel>.Some(value: GetTagTypes()[key: strId]);
		}
		return Maybe<DisplayModel>.None();
	}

	private IDictionary<String, DisplayModel> GetTagTypes() {
		if (_tagTypeModels == null) {
			_tagTypeModels = GetRebarTagTypes(_documentProvider.Provide())
				.Select(selector : d => new DisplayModel(id: d.UniqueId, name: $"{d.FamilyName} : {d.Name}"))
				.ToDictionary(keySelector : d => d.Id, elementSelector : d => d);
			DisplayModel none = DisplayModel.GetNone();
			_tagTypeModels.Add(key: none.Id, value: none);
		}

		return _tagTypeModels;
	}

	public FamilySymbol GetTagType(String id) {
		Maybe<DisplayModel> maybe = Get(id: id);
		FamilySymbol rtn = null;
		maybe.Do(d => {
			rtn = (FamilySymbol)_documentProvider.Provide().GetElement(d.Id);
		});
		// When the id is unknown, falls back to the element of the first Get() entry, which is the
		// none entry.
		return rtn ?? (FamilySymbol)_documentProvider.Provide().GetElement(Get().First().Id);
	}

	public static IEnumerable<FamilySymbol> GetRebarTagTypes(Document doc) {
		ElementFilter rebarTagTypeFilter = new ElementMulticategoryFilter(new List<BuiltInCategory>()
			{ BuiltInCategory.OST_RebarTags});

		// Only element types in the rebar tag category pass, and each is cast to FamilySymbol.
		return new FilteredElementCollector(document: doc)
			.WherePasses(filter : rebarTagTypeFilter)
			.WhereElementIsElementType()
			.Cast<FamilySymbol>();
	}
}
