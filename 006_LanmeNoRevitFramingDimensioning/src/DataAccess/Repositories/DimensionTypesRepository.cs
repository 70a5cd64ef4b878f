/*
 * Serves the project's linear dimension types as display models keyed by their UniqueId, built
 * once from the provided document on first use and not rebuilt afterwards. The list read sorts by
 * name, the id read looks up the UniqueId, and the type lookup resolves a display model back to
 * the Revit element.
 */
using LanmeNo.Repository.Repositories.Interfaces;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.Model;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class DimensionTypesRepository : IDimensionTypesRepository, IGetRepositoryWithMaybe<DisplayModel>, IGetRepositoryWithId<DisplayModel>
    {
        private IProvider<Document> _documentProvider;
        private IDictionary<string, DisplayModel> _dimensionTypeModels;
        
        public DimensionTypesRepository(IProvider<Document> documentProvider)
        {
            this._documentProvider = documentProvider;
        }

        public List<DisplayModel> Get()
        {
            // Sorting happens on each call; the cached dictionary itself keeps no order.
            return GetDimensionTypes().Values
                .OrderBy(x => x.Name)
                .ToList();
        }

        public Maybe<DisplayModel> Get(string id)
        {
            string dimTypeId = id.ToString();
            return GetDimensionTypes().ContainsKey(dimTypeId)
                ? Maybe<DisplayModel>.Some(GetDimensionTypes()[dimTypeId])
                : Maybe<DisplayModel>.None();
        }

        private IDictionary<string, DisplayModel> GetDimensionTypes()
        {
            if (_dimensionTypeModels == null)
            {
                _dimensionTypeModels = DimensionUtils
                    .GetLinearDimensionTypesInProject(_documentProvider.Provide())
                    .Select(d => new DisplayModel(d.UniqueId, d.Name))
                    .ToDictionary(d => d.Id, d => d);
            }

            return _dimensionTypeModels;
        }

        public DimensionType GetDimensionType(string id)
        {
            DimensionType dimensionType = null;
            // The UniqueId string overload of GetElement turns the display model back into the
            // element.
            Get(id).Do(d => dimensionType = (DimensionType)_documentProvider.Provide().GetElement(d.Id));

            // An unknown id falls back to the first type by name; when the project has no linear
            // dimension types, First throws InvalidOperationException.
            return dimensionType ??
                (DimensionType)_documentProvider.Provide().GetElement(Get().First().Id);
        }

    }
}
