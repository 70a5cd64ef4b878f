// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.Field: one named, typed field of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.FieldName;
            ContainerType = builder.ContainerType;
            KeyType = builder.KeyType;
            ValueType = builder.ValueType;
            Documentation = builder.Documentation;
            SubSchemaGUID = builder.SubSchemaGUID;
            SpecTypeId = builder.SpecTypeId;
        }

        public Schema Schema { get; }

        public string FieldName { get; }

        public ContainerType ContainerType { get; }

        public Type KeyType { get; }

        public Type ValueType { get; }

        public string Documentation { get; }

        public Guid SubSchemaGUID { get; }

        /// <summary>
        /// Always true in this stub, while Revit's IsValidObject turns false once the field is no
        /// longer usable.
        /// </summary>
        public bool IsValidObject => true;

        internal ForgeTypeId SpecTypeId { get; }

        public ForgeTypeId GetSpecTypeId() => SpecTypeId ?? new ForgeTypeId(string.Empty);

        public Schema SubSchema => SubSchemaGUID == Guid.Empty ? null : Schema.Lookup(SubSchemaGUID);
    }
}
