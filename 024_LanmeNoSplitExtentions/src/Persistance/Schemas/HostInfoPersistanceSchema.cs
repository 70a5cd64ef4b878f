/*
 * The extensible storage schema that keeps the split records (HostInfo) of a document's hosts in
 * one data storage element: a map from each host's unique id to its record. A host in a linked
 * file is recorded in the document that splits it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.SplitExtentions.Models;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.SplitExtentions.Persistance.Schemas
{
    public class HostInfoPersistanceSchema : ZaltezaSchemaBase
    {
        public HostInfoPersistanceSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
            : base(schemaGuid, schemaName, documentation, fieldName)
        {
        }

        /// <summary>The schema of the split records of roofs.</summary>
        public static HostInfoPersistanceSchema CreateRoofSplitHostDataSchema() =>
            new HostInfoPersistanceSchema(new Guid("A4F1C8D2-6B3E-47A9-8E25-C91D0F7B6A53"), "RoofSplitHostData", "Split records of roofs", "HostInfos");

        /// <summary>Every record stored in the document; empty when there is none.</summary>
        public List<HostInfo> GetAll(Document doc) =>
            ReadMap(doc).Values.Select(Read).Where(x => x != null).ToList();

        /// <summary>The record of the host, or null.</summary>
        public HostInfo GetInfo(Document doc, string hostGuid) =>
            hostGuid != null && ReadMap(doc).TryGetValue(hostGuid, out string xml) ? Read(xml) : null;

        /// <summary>Stores the record under its host's unique id, replacing the one stored before.</summary>
        public void SaveInfo(Document doc, HostInfo info)
        {
            Schema schema = GetOrCreateSchema();
            if (doc == null || schema == null || info?.HostGuid == null)
                return;
            IDictionary<string, string> map = ReadMap(doc);
            map[info.HostGuid] = Serializer.SerializeXml(info);
            Entity entity = new Entity(schema);
            entity.Set(schema.GetField(FieldName), map);
            DataStorageUtils.GetOrCreateDataStorage(doc, schema).SetEntity(entity);
        }

        private IDictionary<string, string> ReadMap(Document doc)
        {
            Entity entity = GetSchemaSingleDataSorageEntity(doc);
            IDictionary<string, string> map = entity != null && entity.IsValid() ? entity.Get<IDictionary<string, string>>(FieldName) : null;
            return map != null ? new Dictionary<string, string>(map) : new Dictionary<string, string>();
        }

        private static HostInfo Read(string xml)
        {
            try
            {
                return Serializer.DeserializeXml(typeof(HostInfo), xml, true) as HostInfo;
            }
            catch
            {
                return null;
            }
        }
    }
}
