/*
 * Keeps a map from each host's unique id to the unique id of the DataStorage element that holds
 * that host's details. The map is a string dictionary stored in one field of a single repository
 * DataStorage. Initialize loads the map, or starts it empty when the repository has no valid
 * entity. Each Add or Remove writes the whole map back at once. Creating elements and setting
 * entities changes the document, so these calls need an open Revit transaction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.ElementExtentions.StorageClasses;


namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Storage
{
    public class LinkedHostToHostInfoRepo
    {
        private readonly Document _doc;

        private IDictionary<string, string> _hostGuidToDataStorageGuidMap;
        private DataStorage _repoDataStorage;
        private Entity _entity;
        private Field _field;

        public LinkedHostToHostInfoRepo(Autodesk.Revit.DB.Document doc)
        {
            _doc = doc;
            Initialize();
        }

        public void Initialize()
        {
            // Any exception is swallowed. If it happens before the map is assigned, the map stays
            // null and GetDataStorage then returns null through its catch.
            try
            {
                var schema = new LinkedHostSchemaProvider().Provide().GetOrCreateSchema();
                // If no DataStorage with this schema exists yet, one is created immediately.
                _repoDataStorage = DataStorageUtils.GetDataStorage(_doc, schema)
                                   ?? DataStorage.Create(_doc);

                _hostGuidToDataStorageGuidMap = new Dictionary<string, string>();
                _entity = _repoDataStorage.GetEntity(schema);
                // The schema's first field is taken as the field that holds the map.
                _field = schema.ListFields().First();
                if (_entity == null || !_entity.IsValid())
                {
                    _entity = new Entity(schema);
                }
                else
                {
                    _hostGuidToDataStorageGuidMap = _entity.Get<IDictionary<string, string>>(_field);
                }
            }
            catch
            {
            }
        }

        private void Persist()
        {
            _entity.Set(_field, _hostGuidToDataStorageGuidMap);
            _repoDataStorage.SetEntity(_entity);
        }

        /// <summary>
        /// Overwrites an existing entry, so each host maps to at most one storage.
        /// </summary>
        private void Add(string hostUid, string dataStorageUid)
        {
            if (_hostGuidToDataStorageGuidMap.ContainsKey(hostUid))
            {
                _hostGuidToDataStorageGuidMap[hostUid] = dataStorageUid;
            }
            else
            {
                _hostGuidToDataStorageGuidMap.Add(hostUid, dataStorageUid);
            }

            Persist();
        }

        private void Remove(string hostUid)
        {
            if (_hostGuidToDataStorageGuidMap.ContainsKey(hostUid))
            {
                _hostGuidToDataStorageGuidMap.Remove(hostUid);
            }

            Persist();
        }


        /// <summary>
        /// The key is the host instance's unique id. A new storage is created and recorded whenever
        /// no mapped DataStorage is found, including when the mapped element no longer exists.
        /// </summary>
        public DataStorage GetOrCreateDataStorage(ElementOrLinkedElement host)
        {
            var storage = GetDataStorage(host?.Instance?.UniqueId);
            if (storage == null)
            {
                storage = DataStorage.Create(_doc);
                Add(host.Instance.UniqueId, storage.UniqueId);
            }

            return storage;
        }

        /// <summary>
        /// Returns null for a blank id, an unknown id, an id whose element is not a DataStorage, or
        /// any exception.
        /// </summary>
        public DataStorage GetDataStorage(string hostUid)
        {
            try
            {
                string map;
                if (!string.IsNullOrWhiteSpace(hostUid) && _hostGuidToDataStorageGuidMap.TryGetValue(hostUid, out map))
                {
                    return _doc.GetElement(map) as DataStorage;
                }
            }
            catch
            {
                // ignored
            }

            return null;
        }

        /// <summary>
        /// Deletes the host's storage element first, then drops the map entry and writes the map
        /// back.
        /// </summary>
        public void DeleteDataStorage(string hostUid)
        {
            GetDataStorage(hostUid).DeleteElement();
            Remove(hostUid);
        }
    }
}
