/*
 * Supplies the extensible-storage schema for dimension data under a fixed GUID. An already
 * registered schema is returned; otherwise the injected factory builds one for that GUID.
 */
using Autodesk.Revit.DB.ExtensibleStorage;

using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class DimensionSchemaProvider : IProvider<Schema>
    {
        private const string _schemaID = "B8975B7A-F819-4601-85BA-AF4FCCD677FF";
        static Guid _id;
        static DimensionSchemaProvider()
        {
            // Parsed once per type before first use, so every instance looks up the same id.
            _id = Guid.Parse(_schemaID);
        }

        IFactory<Schema, Guid> _schemaFactory;

        public DimensionSchemaProvider(IFactory<Schema, Guid> schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide() => GetSchema();

        private Schema GetSchema()
        {
            // Lookup gives null when no schema with this id is in memory yet.
            Schema schema = Schema.Lookup(_id);
            if (schema == null)
            {
                schema = _schemaFactory.Create(_id);
            }
            return schema;
        }

    }
}
