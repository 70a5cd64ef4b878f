/*
 * The extensible-storage schema under which a frame host keeps its joined openings (JoinedOpeningManager, as XML).
 * One map field of string keys to string values, named by FieldName. Readers only look the schema
 * up; writers create it the first time.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class FrameHostJoinedOpeningsExtendedData
    {
        private static readonly Guid SchemaGuid = new Guid("784B44D0-7B42-486B-875D-884D1E544E0F");
        private const string SchemaName = "LanmeNo_FrameHostJoinedOpenings";
        private const string Documentation = "Schema for the joined openings of a frame host.";

        public static string FieldName => "FrameHostJoinedOpenings";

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
