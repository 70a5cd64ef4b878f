/*
 * Defines and resolves the extensible storage schema under which framing assembly data is stored
 * on elements: a single public map field from string keys to string values. GetSchema only looks
 * the schema up, while GetOrCreateSchema builds it when the lookup finds nothing. Both return null
 * instead of throwing.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using SchemaType = Autodesk.Revit.DB.ExtensibleStorage.Schema;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Persistance
{

    public static class FrameAssemblyPeristance
    {
        /// <summary>
        /// The schema is identified by this fixed GUID, so changing it would make data written
        /// under the old identifier unreachable through these methods.
        /// </summary>
        private static readonly Guid SchemaGuid = new("AEF5293B-9988-408F-BC77-0FE0EF7A8289");
        private static readonly string _schemaName = "T4R_Framing_Assembly";
        private static readonly string _documentation = "Schema for framing Assemblies.";
        private static readonly string _fieldName = "AssemblyInfo";

        #region Properties
        public static string FieldName => _fieldName;
        #endregion
        #region Methods
        private static SchemaType CreateSchema()
        {
            SchemaBuilder builder = new SchemaBuilder(SchemaGuid);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetVendorId("AGAC");
            builder.SetSchemaName(_schemaName);
            if (_documentation != null)
            {
                builder.SetDocumentation(_documentation);
            }
            // Data Storage
            builder.AddMapField(_fieldName, typeof(string), typeof(string)).SetDocumentation(_documentation);
            return builder.Finish();
        }
        public static SchemaType GetSchema()
        {
            try
            {
                return SchemaType.Lookup(SchemaGuid);
            }
            catch (Exception)
            {
            }
            return null;
        }
        public static SchemaType GetOrCreateSchema()
        {
            try
            {
                // Lookup returns null when no schema with this GUID is loaded in the session, and
                // that triggers creation.
                SchemaType schema = SchemaType.Lookup(SchemaGuid);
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
        #endregion
    }
}
