/*
 * Resolves a dimension style from an id string in the provided document. If the id finds nothing,
 * or finds an element that is not a DimensionType, it falls back to the first linear dimension
 * type in the project.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using System.Linq;
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders
{
    public class DimensionTypeProvider : IValueProvider<string, DimensionType>
    {
        /// <summary>
        /// The fallback is cached after the first successful lookup and reused even if the document
        /// provider later returns another document. A null result is not cached and is searched for
        /// again.
        /// </summary>
        DimensionType _defaultDimensionType = null;
        IProvider<Document> _documentProvider;

        public DimensionTypeProvider(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }

        public DimensionType Provide(string id)
        {
            return _documentProvider.Provide().GetElement(id) as DimensionType ?? GetDefaultDimensionType();
        }

        private DimensionType GetDefaultDimensionType()
        {
            if (_defaultDimensionType == null)
                _defaultDimensionType = DimensionUtils.GetLinearDimensionTypesInProject(_documentProvider.Provide()).FirstOrDefault();
            return _defaultDimensionType;
        }
    }
}
