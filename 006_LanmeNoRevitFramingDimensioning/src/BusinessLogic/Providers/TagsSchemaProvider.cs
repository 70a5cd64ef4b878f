/*
 * Gives the extensible-storage schema for tag data by a fixed GUID. It looks up a registered
 * schema first and only calls the factory when the lookup comes back empty.
 */
using Autodesk.Revit.DB.ExtensibleStorage;

using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class TagsSchemaProvider : IProvider<Schema>
    {
        private const string _schemaID = "9B9EC568-D03E-40B4-8541-79AFE6AC3F78";
        static Guid _id;
        static TagsSchemaProvider()
        {
            // Parsed a single time for the type, before any instance uses it.
            _id = Guid.Parse(_schemaID);
        }

        IFactory<Schema, Guid> _schemaFactory;

        public TagsSchemaProvider(IFactory<Schema, Guid> schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide() => GetSchema();

        private Schema GetSchema()
        {
            Schema schema = Schema.Lookup(_id);
            if (schema == null)
            {
                // The factory receives the same id, so a later Lookup finds the schema it creates.
                schema = _schemaFactory.Create(_id);
            }
            return schema;
        }

    }
}
