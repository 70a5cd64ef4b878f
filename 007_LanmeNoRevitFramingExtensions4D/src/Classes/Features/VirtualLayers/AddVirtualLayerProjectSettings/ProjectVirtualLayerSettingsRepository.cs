/*
 * Stores a project's virtual-layer options in extensible storage, using the same pattern as the
 * delta-Z point repository: load on construction, XML kept in a string map. The base class gets
 * the schema GUID, name, documentation and the field name "Settings". The constructor then finds
 * or creates the DataStorage element and loads any saved settings. Create is the only public way
 * to build the repository.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities.SerializationUtils;
using System.Collections.Generic;
using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.VirtualLayers.AddVirtualLayerProjectSettings
{
    public class ProjectVirtualLayerSettingsRepository : ZaltezaSchemaBase, ISingularRepositoryWithMaybe<VirtualLayerSettings>
    {
        private readonly Autodesk.Revit.DB.ExtensibleStorage.DataStorage _dataStorage;

        protected VirtualLayerSettings Settings { get; set; }

        /// <summary>
        /// Hands the schema identity to the base class; the field name given here is also the map
        /// key under which the XML is stored.
        /// </summary>
        private ProjectVirtualLayerSettingsRepository(Autodesk.Revit.DB.Document doc)
                : base(new Guid("AE1BDFF3-E167-49D7-B2BE-25FFFC00E0D0"),
                    "t4r_Framing_VirtualLayerSettings",
                    "Schema for Virtual Layer settings. T4R framing tools.",
                    "Settings")
        {
            // A new DataStorage element is created only when none carries this schema yet.
            _dataStorage = DataStorageUtils.GetDataStorage(doc, GetOrCreateSchema())
                                    ?? Autodesk.Revit.DB.ExtensibleStorage.DataStorage.Create(doc);
            Init(doc);
        }

        public static ProjectVirtualLayerSettingsRepository Create(Autodesk.Revit.DB.Document doc)
        {
            return new ProjectVirtualLayerSettingsRepository(doc);
        }

        private void Init(Autodesk.Revit.DB.Document doc)
        {
            var entity = GetSchemaSingleDataSorageEntity(doc);

            // With no valid entity, Settings stays null.
            if (entity is null || !entity.IsValid())
                return;
            try
            {
                IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(FieldName);
                // Any failure reading the map or parsing the XML leaves Settings null.
                Settings = Serializer.DeserializeXml(dict[FieldName], typeof(VirtualLayerSettings), true)
                                    as VirtualLayerSettings;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns whatever Settings holds, including null when nothing was loaded.
        /// </summary>
        public Maybe<VirtualLayerSettings> Get()
        {
            return Maybe<VirtualLayerSettings>.Some(Settings);
        }

        public void Save(VirtualLayerSettings item)
        {
            // The in-memory settings change first, so Get returns the new value even if writing
            // fails.
            Settings = item;
            Serialize();
        }



        private void Serialize()
        {
            // Exceptions while writing are caught and dropped, so Save returns normally whether or
            // not the entity was stored.
            try
            {
                var dataStr = new Dictionary<string, string>();
                var schema = GetOrCreateSchema();


                var field = schema.GetField(FieldName);
                var entity = new Entity(schema);


                dataStr.Add(FieldName, Serializer.SerializeXml(Settings));
                entity.Set<IDictionary<string, string>>(field, dataStr);
                _dataStorage.SetEntity(entity);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Simple holder of two options, serialized to XML as the stored value and rebuilt from it
    /// through the parameterless constructor.
    /// </summary>
    public class VirtualLayerSettings
    {
        public VirtualLayerSettings()
        {
        }

        public bool AddVirtualExternalLayerToExternalWalls { get; set; }

        public bool AddBothVirtualLayersForInternalWalls { get; set; }
    }

}
