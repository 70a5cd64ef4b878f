/*
 * Stores one TElementInfo object per element as XML text inside an extensible-storage entity whose
 * field holds a string map. The serialized object sits under the map key equal to FieldName, and
 * other keys already in the map are kept on save. Writes use GetOrCreateSchema from the base
 * class, while reads and deletion use GetSchema. Failures are logged or swallowed rather than
 * thrown, so callers see null, false or a failed flag.
 */
using Autodesk.Revit.DB;

using Autodesk.Revit.DB.ExtensibleStorage;

using System;
using System.Collections.Generic;

using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.ElementUtils.PersistanceUtils
{
    public class GeneralElementSchema<TElementInfo> : ZaltezaSchemaBase
        where TElementInfo : class
    {
        public GeneralElementSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
            : base(schemaGuid, schemaName, documentation, fieldName)
        {
        }

        /// <summary>
        /// Removes the element's whole entity for this schema, including every key in its map and
        /// not just FieldName. Errors are logged.
        /// </summary>
        public void DeleteAllFrom(Element element)
        {
            try
            {
                Schema schema = GetSchema();
                if (schema != null)
                {
                    ///delete all entity
                    element.DeleteEntity(schema);
                }
            }
            catch (Exception ex)
            {
                LoggingUtility.Logger.WriteLine(ex);
            }
        }

        /// <summary>
        /// True when the element has a valid entity for the schema; it does not check that the
        /// FieldName key exists or deserializes.
        /// </summary>
        public bool HasInfo(Element element)
        {
            try
            {
                if (element != null)
                {
                    Schema schema = GetSchema();
                    if (schema != null)
                    {
                        Entity entity = element.GetEntity(schema);
                        if (entity != null)
                        {
                            if (entity.IsValid())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Starts from a fresh entity and an empty map. When the element already has a valid
        /// entity, that entity and its map are reused so existing keys survive. The XML under
        /// FieldName is added or overwritten and the entity is written back, which needs an open
        /// transaction. Errors are logged, not thrown.
        /// </summary>
        public void SaveInfo(Element element, TElementInfo info)
        {
            try
            {
                Schema schema = GetOrCreateSchema();
                if (schema != null)
                {
                    Entity entity = new Entity(schema);
                    Entity receivedEntity = element.GetEntity(schema);
                    IDictionary<string, string> mapStore = new Dictionary<string, string>();

                    Field field = schema.GetField(FieldName);
                    if (receivedEntity.IsValid())
                    {
                        entity = receivedEntity;
                        mapStore = entity.Get<IDictionary<string, string>>(field);
                    }
                    if (mapStore.ContainsKey(FieldName))
                    {
                        mapStore[FieldName] = Serializer.SerializeXml(info);
                    }
                    else
                    {
                        mapStore.Add(FieldName, Serializer.SerializeXml(info));
                    }

                    entity.Set(field, mapStore);
                    element.SetEntity(entity);
                }
            }
            catch (Exception ex)
            {
                LoggingUtility.Logger.WriteLine(ex);
            }
        }

        /// <summary>
        /// Same write as the other SaveInfo, but a failure is reported through failed instead of
        /// being logged.
        /// </summary>
        public void SaveInfo(Element element, TElementInfo info, out bool failed)
        {
            try
            {
                failed = false;
                Schema schema = GetOrCreateSchema();
                if (schema != null)
                {
                    Entity entity = new Entity(schema);
                    Entity receivedEntity = element.GetEntity(schema);
                    IDictionary<string, string> mapStore = new Dictionary<string, string>();

                    Field field = schema.GetField(FieldName);
                    if (receivedEntity.IsValid())
                    {
                        entity = receivedEntity;
                        mapStore = entity.Get<IDictionary<string, string>>(field);
                    }
                    if (mapStore.ContainsKey(FieldName))
                    {
                        mapStore[FieldName] = Serializer.SerializeXml(info);
                    }
                    else
                    {
                        mapStore.Add(FieldName, Serializer.SerializeXml(info));
                    }

                    entity.Set(field, mapStore);
                    element.SetEntity(entity);
                }
            }
            catch
            {
                failed = true;
            }
        }

        /// <summary>
        /// Reads with the schema from GetSchema; the overload below takes a schema the caller
        /// already holds.
        /// </summary>
        public TElementInfo GetInfo(Element element)
        {
            return GetInfoFromElement(element, GetSchema());
        }

        public TElementInfo GetInfo(Element element, Schema schema)
        {
            return GetInfoFromElement(element, schema);
        }

        /// <summary>
        /// Returns null when the element or schema is null, when no valid entity exists, when the
        /// map lacks FieldName, or when the XML does not deserialize to TElementInfo; the inner
        /// catch covers the last two.
        /// </summary>
        private TElementInfo GetInfoFromElement(Element element, Schema schema)
        {
            TElementInfo info = null;
            try
            {
                ///get schema
                if (element != null && schema != null)
                {
                    Entity entity = element.GetEntity(schema);
                    if (entity != null)
                    {
                        if (entity.IsValid())
                        {
                            ///get field
                            IDictionary<string, string> idInfo = entity.Get<IDictionary<string, string>>(FieldName);

                            try
                            {
                                info = Serializer.DeserializeXml(idInfo[FieldName], typeof(TElementInfo), true) as TElementInfo;
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            return info;
        }

    }
}
