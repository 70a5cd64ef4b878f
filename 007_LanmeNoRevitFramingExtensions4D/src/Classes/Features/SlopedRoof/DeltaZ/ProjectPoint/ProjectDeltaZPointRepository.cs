/*
 * Persists one XYZ point in the document's extensible storage and reads it back, serializing it to
 * XML inside the schema's string map. The constructor finds or creates the DataStorage element and
 * immediately loads any stored point into ProjectDeltaZPoint. Get wraps that property; Save
 * overwrites the property and then writes it back.
 */
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities.SerializationUtils;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ.ProjectPoint
{
    public class ProjectDeltaZPointRepository : DeltaZProjectPointSchema ,ISingularRepositoryWithMaybe<Revit.Extentions.Serialization.XYZ>
    {
        public Revit.Extentions.Serialization.XYZ ProjectDeltaZPoint { get; set; }

        private readonly Autodesk.Revit.DB.ExtensibleStorage.DataStorage _dataStorage;

        public ProjectDeltaZPointRepository(Autodesk.Revit.DB.Document doc)
        {
            // Reuses a DataStorage element that already carries the schema; otherwise it creates a
            // new one, and Revit allows that only inside an open transaction.
            _dataStorage = DataStorageUtils.GetDataStorage(doc, GetOrCreateSchema()) 
                                ?? Autodesk.Revit.DB.ExtensibleStorage.DataStorage.Create(doc);
            Init(doc);
        }

        private void Init(Autodesk.Revit.DB.Document doc)
        {
            var entity = GetSchemaEntity(doc);

            // With no valid entity, the point stays null.
            if (entity is null || !entity.IsValid())
                return;
            try
            {
                IDictionary<string, string> dict = entity.Get<IDictionary<string, string>>(FieldName);
                // The XML sits under a map key equal to the field name; a missing key or
                // unreadable XML is swallowed and leaves the point null.
                ProjectDeltaZPoint = Serializer.DeserializeXml(dict[FieldName], typeof(Revit.Extentions.Serialization.XYZ), true) 
                                    as Revit.Extentions.Serialization.XYZ;
            }
            catch
            {
            }
        }



        /// <summary>
        /// Wraps the current property as it is, including null when nothing was loaded or saved.
        /// </summary>
        public Maybe<Revit.Extentions.Serialization.XYZ> Get()
        {
            return Maybe<Revit.Extentions.Serialization.XYZ>.Some(ProjectDeltaZPoint);
        }

        public void Save(Revit.Extentions.Serialization.XYZ item)
        {
            ProjectDeltaZPoint = item;
            Serialize();
        }

        private void Serialize()
        {
            try
            {
                var dataStr = new Dictionary<string, string>();
                var schema = GetOrCreateSchema();
                var field = schema.GetField(FieldName);
                var entity = new Entity(schema);
                // The map holds this single entry, so each save replaces the whole stored map.
                dataStr.Add(FieldName, Serializer.SerializeXml(ProjectDeltaZPoint));
                entity.Set<IDictionary<string, string>>(field, dataStr);
                // SetEntity replaces this schema's existing entity on the storage element; any
                // failure is rethrown to the caller of Save.
                _dataStorage.SetEntity(entity);
            }
            catch
            {
                throw;
            }
        }
    }
}
