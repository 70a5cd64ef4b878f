/*
 * Defines the extensible-storage schema that holds the project's delta-Z reference point. A fixed
 * GUID identifies it, read and write access are public, and its single field is a string-to-string
 * map. Lookup, lazy creation and entity retrieval are static methods, so the repository deriving
 * from this class calls them directly.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils.PersistanceUtils;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ.ProjectPoint
{
    public class DeltaZProjectPointSchema
    {
        /// <summary>
        /// Schema.Lookup finds an already registered schema by this identifier.
        /// </summary>
        private static readonly Guid SchemaGuid = new Guid("3E462529-7BD2-455E-BE31-0D3DF7138166");
        private static readonly string _schemaName = "t4r_Framing_DeltaZProjectPoint";
        private static readonly string _documentation = "Schema for deltaZ project persisted point. T4R framing tools.";
        private static readonly string _fieldName = "DeltaZPoint";
     
        public static string FieldName
        {
            get { return _fieldName; }
        }

        private static Schema CreateSchema()
        {
            SchemaBuilder builder = new SchemaBuilder(SchemaGuid);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetVendorId("NORSATIA");
            builder.SetSchemaName(_schemaName);
            if (_documentation is not null)
            {
                builder.SetDocumentation(_documentation);
            }
            // Both key and value are strings; the repository stores serialized XML under a key
            // equal to the field name.
            builder.AddMapField(_fieldName, typeof(string), typeof(string))
                   .SetDocumentation(_documentation);
            
            return builder.Finish();
        }

        /// <summary>
        /// Returns null both when no schema is registered and when the lookup throws.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(SchemaGuid);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Builds the schema only when the lookup finds none, so repeated calls return the same
        /// registration; any exception gives null.
        /// </summary>
        public static Schema GetOrCreateSchema()
        {
            try
            {
                var schema = Schema.Lookup(SchemaGuid);
                if (schema == null)
                {
                    schema = CreateSchema();
                }
                return schema;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Null when the schema can't be obtained; otherwise the entity comes from
        /// DataStorageUtils.
        /// </summary>
        public static Entity GetSchemaEntity(Autodesk.Revit.DB.Document doc)
        {
            var schema = GetOrCreateSchema();
            if (schema is not null)
            {
                return DataStorageUtils.GetSchemaEntity(doc, schema);
            }
            return null;
        }


    }
}
