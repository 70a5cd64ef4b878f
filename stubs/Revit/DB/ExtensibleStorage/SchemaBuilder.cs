// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder: collects a schema's description;
// Finish registers the schema for the session.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder : IDisposable
    {
        internal readonly List<FieldBuilder> Fields = new List<FieldBuilder>();

        public SchemaBuilder(Guid guid) { SchemaGuid = guid; }

        internal Guid SchemaGuid { get; }

        internal string Name { get; private set; } = string.Empty;

        internal string VendorId { get; private set; } = string.Empty;

        internal string Documentation { get; private set; } = string.Empty;

        internal Guid ApplicationGuid { get; private set; }

        internal AccessLevel ReadAccess { get; private set; } = AccessLevel.Public;

        internal AccessLevel WriteAccess { get; private set; } = AccessLevel.Public;

        public SchemaBuilder SetSchemaName(string name) { Name = name; return this; }

        public SchemaBuilder SetVendorId(string vendorId) { VendorId = vendorId; return this; }

        public SchemaBuilder SetDocumentation(string documentation) { Documentation = documentation ?? string.Empty; return this; }

        public SchemaBuilder SetApplicationGUID(Guid guid) { ApplicationGuid = guid; return this; }

        public SchemaBuilder SetReadAccessLevel(AccessLevel level) { ReadAccess = level; return this; }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel level) { WriteAccess = level; return this; }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Simple, null, fieldType));

        public FieldBuilder AddArrayField(string fieldName, Type fieldType) => Add(new FieldBuilder(fieldName, ContainerType.Array, null, fieldType));

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => Add(new FieldBuilder(fieldName, ContainerType.Map, keyType, valueType));

        public Schema Finish()
        {
            // Only an empty name is refused here, while Revit also refuses a schema name it does
            // not find acceptable.
            if (string.IsNullOrEmpty(Name)) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The schema has no name.");
            return Schema.Register(new Schema(this));
        }

        public void Dispose() { }

        private FieldBuilder Add(FieldBuilder field)
        {
            // Only empty and repeated names are refused here, while Revit also refuses field names
            // it does not find acceptable and value types it does not support.
            if (string.IsNullOrEmpty(field.FieldName) || Fields.Exists(f => f.FieldName == field.FieldName))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The field name is empty or already used.");
            Fields.Add(field);
            return field;
        }
    }
}
