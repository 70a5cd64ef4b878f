/*
 * Reads Revit elements of type T from whichever document the provider returns at the time of the
 * call. Get with no arguments lists every element of that class, and Get with an id looks up one
 * element.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.ElementRepositories
{
    public class DocumentRepository<T> : IGetRepositoryWithMaybe<T>, IGetRepositoryWithId<T>
        where T : class
    {
        private IProvider<Document> _documentProvider;

        public DocumentRepository(IProvider<Document> documentProvider)
        {
            _documentProvider = documentProvider;
        }
        
        /// <summary>
        /// OfClass filters on typeof(T), so T must be a Revit element class that the collector can
        /// filter by.
        /// </summary>
        public List<T> Get()
        {
            return new FilteredElementCollector(_documentProvider.Provide())
                .OfClass(typeof(T))
                .Cast<T>()
                .ToList();
        }

        /// <summary>
        /// The id must be an integer in string form; int.Parse throws on anything else. If the
        /// element is missing or is not a T, the `as` cast passes null into Some.
        /// </summary>
        public Maybe<T> Get(string id)
        {
            return Maybe<T>
                .Some(_documentProvider
                .Provide()
                .GetElement(ElementIdWrapper.Create(int.Parse(id))) as T);
        }
    }
}
