/*
 * Stores an opening's identity on a Revit element through extensible storage: the object is
 * serialized to XML and kept in a string dictionary under one key, then read back the same way.
 * Persist stamps an element with its own unique id, and GetStudInfoFromElement recovers it. All
 * storage errors are swallowed, so a failed write is silent and a failed read gives null.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.SerializationUtils;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class FrameOpeningidentityInfo
    {
        private string _openingUid = "";
        public string OpeningUID
        {
	        get
	        {
		        return _openingUid;
	        }
	        set
	        {
		        _openingUid = value;
	        }
        }

        public FrameOpeningidentityInfo()
        { 
        }
        public FrameOpeningidentityInfo(string openingUID)
        {
            _openingUid = openingUID;
        }

        /// <summary>
        /// Uses the element's own UniqueId as the opening id; like any entity write, this needs an
        /// open transaction on the document.
        /// </summary>
        public static void Persist(Element element)
        {
            FrameOpeningidentityInfo frameOpeningidentityInfo = new FrameOpeningidentityInfo(element.UniqueId);
            frameOpeningidentityInfo.PersistOn(element);
        }

        /// <summary>
        /// Reuses the element's existing entity and dictionary when present, so other keys survive.
        /// It then adds or overwrites the XML under OpeningDataPersistance.FieldName, which also
        /// names the dictionary field. The schema is created if it is missing.
        /// </summary>
        public void PersistOn(Element element)
        {
            try
            {
                Schema schema = OpeningDataPersistance.GetOrCreateSchema();
                if (schema != null)
                {
                    Entity entity = new Entity(schema);
                    Entity retrievedEntity = element.GetEntity(schema);
                    IDictionary<string, string> values = new Dictionary<string, string>();
                    Field field = schema.GetField(OpeningDataPersistance.FieldName);
                    if (retrievedEntity.IsValid())
                    {
                        entity = retrievedEntity;
                        values = entity.Get<IDictionary<string, string>>(field);
                    }
                    if (values.ContainsKey(OpeningDataPersistance.FieldName))
                    {
                        values[OpeningDataPersistance.FieldName] = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
                    }
                    else
                    {
                        values.Add(OpeningDataPersistance.FieldName, LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this));
                    }

                    entity.Set(field, values);
                    element.SetEntity(entity);
                }
            }
            catch { }
        }

        /// <summary>
        /// Unlike PersistOn, this never creates the schema, so reading an element before any write
        /// yields null. A missing key, or XML that does not deserialize to this type, also returns
        /// null.
        /// </summary>
        public static FrameOpeningidentityInfo GetStudInfoFromElement(Element element)
        {
            FrameOpeningidentityInfo studInfo = null;
            try
            {
                if (element != null)
                {
                    Schema schema = OpeningDataPersistance.GetSchema();
                    if (schema != null)
                    {
                        Entity retrievedEntity = element.GetEntity(schema);
                        if (retrievedEntity != null && retrievedEntity.IsValid())
                        {
                            IDictionary<string, string> readValues = retrievedEntity.Get<IDictionary<string, string>>(OpeningDataPersistance.FieldName);
                            try
                            {
                                studInfo = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(readValues[OpeningDataPersistance.FieldName],
                                    typeof(FrameOpeningidentityInfo), true) as FrameOpeningidentityInfo;
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
            return studInfo;
        }
    }
}
