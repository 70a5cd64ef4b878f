/*
 * Keeps objects as XML strings in a Guid-keyed map held in the field "name" of an extensible
 * storage entity on one element. Every operation reads the whole map from the element and changes
 * it in memory. Save and Delete then write the whole map back. The element is taken once in the
 * constructor, while the schema is asked of the provider on each access. Writes go through
 * Element.SetEntity, which Revit allows only inside an open transaction.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.EntityRepository
{
    public class EntityRepository<T> : IRepository<T> where T : class
    {
        private Element _element;
        private IProvider<Schema> _schemaProvider;
        protected readonly Document _doc;
        private Func<T, Guid> _idProvider;

        /// <summary>
        /// Uses a schema provider built from a schema factory named "DimensionRepository".
        /// </summary>
        public EntityRepository(IProvider<Element> viewProvider, Func<T, Guid> idProvider)
            : this(viewProvider, 
                  new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), 
                   idProvider) { }

        public EntityRepository(
            IProvider<Element> viewProvider,
            IProvider<Schema> schemaProvider,
            Func<T, Guid> idProvider)
        {
            if (viewProvider == null)
                throw new ArgumentNullException("element");
            if (schemaProvider == null)
                throw new ArgumentNullException("schemaFactory");


            // The element is fetched only once, so later changes behind the provider are not seen;
            // its document is kept for derived classes.
            _element = viewProvider.Provide();
            _schemaProvider = schemaProvider;
            _doc = _element.Document;
            _idProvider = idProvider;
        }

        public List<T> Get()
        {
            var mapping = GetMapping();

            var objects = new List<T>(mapping.Count);

            // Each stored string is deserialized on its own, in the map's enumeration order.
            foreach (var xml in mapping.Values)
            {
                var obj = Serializer.DeserializeXml(xml, typeof(T), true) as T;
                objects.Add(obj);
            }

            return objects;
        }
        public Maybe<T> Get(string id)
        {
            // Guid.Parse throws FormatException when the id is not a Guid string.
            var guid = Guid.Parse(id);

            var mapping = GetMapping();

            if (!mapping.ContainsKey(guid))
                return Maybe<T>.None();
            return Maybe<T>.Some(Serializer.DeserializeXml(mapping[guid], typeof(T), true) as T);
        }

        public virtual void Delete(object id)
        {
            // The unboxing cast needs a boxed Guid; a string id, as taken by Get, throws
            // InvalidCastException here.
            var guid = (Guid)id;

            var mapping = GetMapping();
            // The map is written back even when the id was absent.
            if (mapping.ContainsKey(guid))
                mapping.Remove(guid);
            SetMapping(mapping);
        }

        public virtual void Save(T obj)
        {
            var mapping = GetMapping();
            // Assigning through the indexer inserts or replaces, so saving an object whose id is
            // already stored overwrites its XML.
            mapping[_idProvider(obj)] = Serializer.SerializeXml(obj);
            SetMapping(mapping);
        }

        protected IDictionary<Guid, string> GetMapping()
        {
            var en = GetEntity();
            return en.Get<IDictionary<Guid, string>>("name");
        }

        /// <summary>
        /// Returns an entity bound to the schema: when the element has none for it, a new one is
        /// made, which is attached to the element only by SetMapping.
        /// </summary>
        protected Entity GetEntity()
        {
            var schema = _schemaProvider.Provide();

            var entity = _element.GetEntity(schema);
            if (entity.Schema == null)
            {
                entity = new Entity(schema);
            }
            return entity;
        }

        protected void SetMapping(IDictionary<Guid, string> mapping)
        {
            var entity = GetEntity();
            entity.Set("name", mapping);
            _element.SetEntity(entity);
        }

        /// <summary>
        /// Unlike Save, this refuses an id that is already stored instead of overwriting it.
        /// </summary>
        private void Add(T obj, Guid id)
        {
            var mapping = GetMapping();
            if (mapping.ContainsKey(id))
                throw new InvalidOperationException("Cannot add object. Another object already exist with same id");

            mapping.Add(id, Serializer.SerializeXml(obj));
            SetMapping(mapping);
        }
    }
}
