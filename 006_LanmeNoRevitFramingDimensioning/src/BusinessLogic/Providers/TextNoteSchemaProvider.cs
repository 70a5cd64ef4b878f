/*
 * Supplies the extensible-storage schema for text note data. The schema with this type's fixed
 * GUID is returned if registered, or the factory creates it otherwise.
 */
using Autodesk.Revit.DB.ExtensibleStorage;

using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.Common.Factories;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class TextNoteSchemaProvider : IProvider<Schema>
    {
        private const string _schemaID = "AB83E8D0-3671-4D89-8CD8-C3B98888F6AF";
        static Guid _id;
        static TextNoteSchemaProvider()
        {
            // The static constructor parses the constant once, so every instance shares the id.
            _id = Guid.Parse(_schemaID);
        }

        IFactory<Schema, Guid> _schemaFactory;

        public TextNoteSchemaProvider(IFactory<Schema, Guid> schemaFactory)
        {
            _schemaFactory = schemaFactory;
        }

        public Schema Provide() => GetSchema();

        private Schema GetSchema()
        {
            // A null result means the schema is not registered yet and must be built.
            Schema schema = Schema.Lookup(_id);
            if (schema == null)
            {
                schema = _schemaFactory.Create(_id);
            }
            return schema;
        }

    }
}
