/*
 * Keeps what the hip/valley inserter placed in the document's extensible storage: one data storage element
 * a roof, its entity holding the serialized record under one fixed schema. Written from its callers
 * (HipValleyInserterForMultiRoofs, HipValleyInsertedData).
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils.PersistanceUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public static class HipValleyPeristance
    {
        private static readonly Guid SchemaGuid = new Guid("3B5E2C71-9A4D-4F0B-8E61-2D7C5A9F1B34");
        private const string SchemaName = "Tools4Revit_Inserted_HipValley_Info_Schema";
        private const string FieldName = "HipValleyInsertionInformation";

        private static GeneralElementSchema<T> GetSchema<T>() where T : class
        {
            return new GeneralElementSchema<T>(SchemaGuid, SchemaName,
                "Entity for persisting hip/valley insertion information", FieldName);
        }

        /// <summary>
        /// Every data storage element holding a record, with the record read from it; records that can't be
        /// read are left out.
        /// </summary>
        public static List<DataStorageAndEntityAndValue<T>> GetAllDataStoragesWithEntities<T>(Document doc) where T : class
        {
            var result = new List<DataStorageAndEntityAndValue<T>>();
            GeneralElementSchema<T> elementSchema = GetSchema<T>();
            Schema schema = elementSchema.GetSchema();
            if (doc == null || schema == null)
            {
                return result;
            }

            foreach (DataStorageAndEntity storageAndEntity in
                     DataStorageUtils.GetSchemaDataStoragesWithEntities(doc, schema) ?? new List<DataStorageAndEntity>())
            {
                T value = elementSchema.GetInfo(storageAndEntity.DataStorage, schema);
                if (value != null)
                {
                    result.Add(new DataStorageAndEntityAndValue<T>(storageAndEntity, value));
                }
            }

            return result;
        }

        /// <summary>
        /// Writes the record to the data storage element, creating one when none is given.
        /// </summary>
        public static DataStorage Save<T>(Document doc, DataStorage dataStorage, T value) where T : class
        {
            dataStorage ??= DataStorage.Create(doc);
            GetSchema<T>().SaveInfo(dataStorage, value);
            return dataStorage;
        }
    }
}
