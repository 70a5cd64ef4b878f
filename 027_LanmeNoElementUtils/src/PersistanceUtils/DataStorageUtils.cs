/*
 * Locates, creates and removes DataStorage elements that carry a valid extensible-storage entity
 * for a given schema. Every lookup scans all DataStorage elements in the document through a
 * collector and checks GetEntity(schema) followed by IsValid, so results follow collector order
 * and the first match wins in single-result methods. DataStorageAndEntity pairs a storage element
 * with the entity read from it. Creating or deleting elements and entities changes the document
 * and needs an open transaction from the caller.
 */
using Autodesk.Revit.DB;

using Autodesk.Revit.DB.ExtensibleStorage;

using System;
using System.Collections.Generic;

namespace LanmeNo.ElementUtils.PersistanceUtils
{
    public class DataStorageUtils
    {
        /// <summary>
        /// Returns the first valid entity found for the schema, or null when the document or schema
        /// is null or no storage holds one.
        /// </summary>
        public static Entity GetSchemaEntity(Document doc, Schema schema)
        {
            if (doc != null && schema != null)
            {
                FilteredElementCollector fec = new FilteredElementCollector(doc);

                foreach (Element dataStorage in fec.OfClass(typeof(DataStorage)))
                {
                    Entity currEnt = (dataStorage as DataStorage).GetEntity(schema);

                    if (currEnt != null)
                    {
                        if (currEnt == null || currEnt.IsValid())
                        {
                            return currEnt;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Null for a null document or schema, but an empty list when the scan finds nothing, so
        /// callers must tell the two apart.
        /// </summary>
        public static List<Entity> GetSchemaEntities(Document doc, Schema schema)
        {
            if (doc != null && schema != null)
            {
                List<Entity> entities = new List<Entity>();

                FilteredElementCollector fec = new FilteredElementCollector(doc);

                foreach (Element dataStorage in fec.OfClass(typeof(DataStorage)))
                {
                    Entity currEnt = (dataStorage as DataStorage).GetEntity(schema);

                    if (currEnt != null)
                    {
                        if (currEnt == null || currEnt.IsValid())
                        {
                            entities.Add(currEnt);
                        }
                    }
                }

                return entities;
            }

            return null;
        }

        /// <summary>
        /// Same scan as GetSchemaEntity but returns the storage element instead of its entity.
        /// </summary>
        public static DataStorage GetDataStorage(Document doc, Schema schema)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            foreach (DataStorage dataStorage in fec.OfClass(typeof(DataStorage)))
            {
                Entity currEnt = dataStorage.GetEntity(schema);

                if (currEnt != null)
                {
                    if (currEnt.IsValid())
                    {
                        return dataStorage;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A newly created storage has no entity yet; until the caller sets one, later calls will
        /// not find it and will create another storage.
        /// </summary>
        public static DataStorage GetOrCreateDataStorage(Document doc, Schema schema)
        {
            DataStorage settingsDataStorage = GetDataStorage(doc, schema);
            if (settingsDataStorage == null)
            {
                return DataStorage.Create(doc);
            }

            return settingsDataStorage;
        }

        /// <summary>
        /// Removes the schema's entity from each storage that holds a valid one and leaves the
        /// storage elements in place; the return value is always null.
        /// </summary>
        public static Entity DeleteSchemaEntity(Document doc, Schema schema)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            foreach (DataStorage dataStorage in fec.OfClass(typeof(DataStorage)))
            {
                Entity currEnt = dataStorage.GetEntity(schema);

                if (currEnt != null)
                {
                    if (currEnt == null || currEnt.IsValid())
                    {
                        dataStorage.DeleteEntity(schema);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Ids are gathered first and deleted after the scan, so no element is removed while the
        /// collector is iterated. A storage whose entity read throws is skipped and kept.
        /// Afterwards any id that still resolves to an element raises InvalidOperationException.
        /// </summary>
        public static void DeleteDataStorageElementsForSchema(Document doc, Schema schema)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            var dataStorages = fec.OfClass(typeof(DataStorage));

            List<string> uniqueIdsToDelete = new List<string>();

            foreach (DataStorage dataStorage in dataStorages)
            {
                try
                {
                    var entity = dataStorage.GetEntity(schema);
                    if (entity == null || (entity != null && !entity.IsValid()))
                    {
                        continue;
                    }

                    uniqueIdsToDelete.Add(dataStorage.UniqueId);
                }
                catch { }
            }

            ///delete them
            if (!Utilities.CollectionUtils.IsNullOrEmptyIList(uniqueIdsToDelete))
            {
                DocumentUtils.DeleteElements(doc, uniqueIdsToDelete);
                if (uniqueIdsToDelete.Exists(uid => doc.GetElement(uid) != null))
                    throw new InvalidOperationException("The data storage elements could not be deleted.");
            }
        }

        /// <summary>
        /// Returns the first storage whose valid entity has a schema GUID equal to guid, compared
        /// as lower-case text.
        /// </summary>
        private DataStorage GetSettingsDataStorage(Document doc, Schema schema, string guid)
        {
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            foreach (DataStorage dataStorage in fec.OfClass(typeof(DataStorage)))
            {
                Entity currEnt = dataStorage.GetEntity(schema);

                if (currEnt != null)
                {
                    if (currEnt == null || currEnt.IsValid())
                    {
                        if (currEnt.SchemaGUID.ToString().ToLower() == guid.ToLower())
                        {
                            return dataStorage;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same scan as GetSchemaEntities but keeps each storage with its entity; null for null
        /// inputs, an empty list when none match.
        /// </summary>
        public static List<DataStorageAndEntity> GetSchemaDataStoragesWithEntities(Document doc, Schema schema)
        {
            if (doc != null && schema != null)
            {
                var list = new List<DataStorageAndEntity>();

                FilteredElementCollector fec = new FilteredElementCollector(doc);

                foreach (DataStorage dataStorage in fec.OfClass(typeof(DataStorage)))
                {
                    Entity currEnt = dataStorage.GetEntity(schema);

                    if (currEnt != null)
                    {
                        if (currEnt == null || currEnt.IsValid())
                        {
                            list.Add(new DataStorageAndEntity(dataStorage, currEnt));
                        }
                    }
                }

                return list;
            }

            return null;
        }
    }

    /// <summary>
    /// Plain holder that pairs a storage element with the entity read from it.
    /// </summary>
    public class DataStorageAndEntity
    {
        public DataStorage DataStorage { get; set; }

        public Entity Entity { get; set; }

        public DataStorageAndEntity(DataStorage dataStorage, Entity entity)
        {
            DataStorage = dataStorage;
            Entity = entity;
        }
    }
}
