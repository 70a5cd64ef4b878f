/*
 * The extensible-storage schema under which a wall, floor or roof type keeps its framing link record
 * (HostObjectAttrbutesAndLayerInfo, under the "LinkInfo" key): one map field of string keys to
 * string values, named by FieldName. Readers only look the schema up; writers create it the first
 * time. Written from HostObjectAttrbutesAndLayerInfo, after OpeningDataPersistance.
 */
using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static class HostObjAtributesConfigPersistance
    {
        private static readonly Guid SchemaGuid = new Guid("D4840146-B492-47FA-BE30-40C34FA1A9EB");
        private const string SchemaName = "LanmeNo_HostTypeFramingLink";
        private const string Documentation = "Schema for the framing configurations linked to the layers of a host type.";

        public static string FieldName => "HostTypeFramingLink";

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
