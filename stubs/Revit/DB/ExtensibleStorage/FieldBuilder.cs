// Stands in for Revit's Autodesk.Revit.DB.ExtensibleStorage.FieldBuilder: describes a field while its schema is built.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class FieldBuilder
    {
        internal FieldBuilder(string fieldName, ContainerType containerType, Type keyType, Type valueType)
        {
            FieldName = fieldName;
            ContainerType = containerType;
            KeyType = keyType;
            ValueType = valueType;
        }

        internal string FieldName { get; }

        internal ContainerType ContainerType { get; }

        internal Type KeyType { get; }

        internal Type ValueType { get; }

        internal string Documentation { get; private set; } = string.Empty;

        internal Guid SubSchemaGUID { get; private set; }

        internal ForgeTypeId SpecTypeId { get; private set; }

        public FieldBuilder SetDocumentation(string documentation)
        {
            if (documentation == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("documentation");
            Documentation = documentation;
            return this;
        }

        /// <summary>
        /// The spec is stored without a check here, while Revit refuses a spec that does not suit
        /// the field's value type.
        /// </summary>
        public FieldBuilder SetSpec(ForgeTypeId specTypeId)
        {
            SpecTypeId = specTypeId;
            return this;
        }

        public FieldBuilder SetSubSchemaGUID(Guid guid)
        {
            SubSchemaGUID = guid;
            return this;
        }
    }
}
