/*
 * The extensible-storage schema under which an opening element keeps its identity record
 * (FrameOpeningidentityInfo): one map field of string keys to string values, the key and the field
 * both named by FieldName. Readers only look the schema up; writers create it the first time.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public static class OpeningDataPersistance
    {
        private static readonly Guid SchemaGuid = new Guid("9323799E-7F9B-4E37-9368-4E6125D44751");
        private const string SchemaName = "LanmeNo_FrameOpeningData";
        private const string Documentation = "Schema for the identity of framed openings.";

        public static string FieldName => "FrameOpeningData";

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
