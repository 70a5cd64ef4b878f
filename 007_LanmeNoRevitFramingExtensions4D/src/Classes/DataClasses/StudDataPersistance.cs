/*
 * The extensible-storage schema under which a framing member keeps its stud info (StudInfo, as XML under the key StudInfo).
 * One map field of string keys to string values, named by FieldName. Readers only look the schema
 * up; writers create it the first time.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class StudDataPersistance
    {
        private static readonly Guid SchemaGuid = new Guid("CCC37F91-C253-4C80-B914-2B9CD11E01AC");
        private const string SchemaName = "LanmeNo_StudData";
        private const string Documentation = "Schema for the frame data of framing members.";

        public static string FieldName => "StudData";

        /// <summary>The schema if it exists; null before the first write or when the lookup fails.</summary>
        public static Schema GetSchema()
        {
            try
            {
                return Schema.Lookup(SchemaGuid);
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>The schema, created the first time; null when that fails.</summary>
        public static Schema GetOrCreateSchema()
        {
            try
            {
                return Schema.Lookup(SchemaGuid) ?? CreateSchema();
            }
            catch (Exception) { }
            return null;
        }

        private static Schema CreateSchema()
        {
            var sb = new SchemaBuilder(SchemaGuid);
            sb.SetReadAccessLevel(AccessLevel.Public);
            sb.SetWriteAccessLevel(AccessLevel.Public);
            sb.SetSchemaName(SchemaName);
            sb.SetDocumentation(Documentation);
            sb.AddMapField(FieldName, typeof(string), typeof(string)).SetDocumentation(Documentation);
            return sb.Finish();
        }
    }
}
