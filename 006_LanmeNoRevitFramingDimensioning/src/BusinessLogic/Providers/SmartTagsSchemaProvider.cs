/*
 * Returns the extensible-storage schema for smart tag data, keyed by a fixed GUID. An existing
 * registered schema is reused; when none exists, the injected factory creates one under that GUID.
 */
using Autodesk.Revit.DB.ExtensibleStorage;

using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class SmartTagsSchemaProvider : IProvider<Schema>
    {
        private const string _schemaID = "D329E188-FD2A-406A-9F55-00B97AC1BB79";
        static Guid _id;
        static SmartTagsSchemaProvider()
        {
            // The id is parsed once per type and shared by all instances.
            _id = Guid.Parse(_schemaID);
        }

        IFactory<Schema, Guid> _schemaFactory;

        public SmartTagsSchemaProvider(IFactory<Schema, Guid> schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide() => GetSchema();

        private Schema GetSchema()
        {
            Schema schema = Schema.Lookup(_id);
            // Lookup returns null for a schema that is not in memory, which triggers creation.
            if (schema == null)
            {
                schema = _schemaFactory.Create(_id);
            }
            return schema;
        }

    }
}
