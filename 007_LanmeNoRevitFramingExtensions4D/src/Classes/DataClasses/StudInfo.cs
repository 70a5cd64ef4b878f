/*
 * Stores which wall frame and opening a stud element belongs to, as XML under the "StudInfo" key
 * of a string dictionary in a Revit extensible storage entity on that element. PersistOn writes or
 * updates that entry, GetStudInfoFromElement reads it back, and HasStudInfo and Remove test for or
 * delete the entity. Most failures are caught and ignored, so callers get null, false or nothing
 * written instead of exceptions. PersistElementParameters reads, updates and writes back, so it
 * only affects elements that already carry stud data. The stored UIDs are turned back into
 * elements through CollectorUtils.GetElement on a given document.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The whole instance is serialized by PersistOn, so changing its public members changes what
    /// gets stored on elements.
    /// </summary>
    public class StudInfo
    {

 
        /// <summary>
        /// The UID fields start as empty strings rather than null, so an unset UID reads as empty.
        /// </summary>
        private string _frameUid = "";

        private string _openingUid = "";

        private string _studUid = "";


        public StudInfo()
        {

        }

        /// <summary>
        /// The wallUID argument becomes FrameUID, and StudUid stays empty until it is set.
        /// </summary>
        public StudInfo(string wallUID, string openingUID)
        {
      
            _frameUid = wallUID;

            _openingUid = openingUID;
        }



        /// <summary>
        /// Parameter snapshot, filled only by PersistElementParameters and otherwise null; it is
        /// stored along with the UIDs.
        /// </summary>
        public LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ElementPersistedParameters PersistedParameters;

        public string OpeningUID
        {
            get { return _openingUid; }
            set { _openingUid = value; }
        }

        public string FrameUID
        {
            get { return _frameUid; }
            set { _frameUid = value; }
        }

        public string StudUid
        {
            get { return _studUid; }
            set { _studUid = value; }
        }

        /// <summary>
        /// Builds a fresh record, so an earlier opening UID or parameter snapshot on the element is
        /// replaced, not merged. With a null element StudUid stays empty, and the instance
        /// PersistOn then throws inside its try block, so nothing is written.
        /// </summary>
        public static void PersistOn(Element element, string wallUID, string openingUID = "")
        {
            // init new stud info

            StudInfo studInfo = new StudInfo(wallUID, openingUID);

            if (element != null)
            {
                studInfo.StudUid = element.UniqueId;
            }


            studInfo.PersistOn(element);
        }

        /// <summary>
        /// Reuses an existing valid entity and its dictionary, so other keys in it are kept and
        /// only the StudInfo key is added or overwritten. Any exception is swallowed, so a failed
        /// write is not reported to the caller.
        /// </summary>
        public void PersistOn(Element element)
        {

            try
            {
                Schema schema = StudDataPersistance.GetOrCreateSchema();

                if (schema != null)
                {
                    Entity entity = new Entity(schema);

                    // check if object already have stud data

                    Entity existing = element.GetEntity(schema);

                    // Stays empty for an element that has no entity yet, and is replaced by the
                    // stored dictionary when one exists.
                    IDictionary<string, string> dic = new Dictionary<string, string>();

                    Field field = schema.GetField(StudDataPersistance.FieldName);

                    if (existing.IsValid())
                    {
                        entity = existing;

                        // extract dic
                        dic = entity.Get<IDictionary<string, string>>(field);
                    }

                    // Assigning through the indexer when the key exists avoids the duplicate-key
                    // exception that Add would throw.
                    if (dic.ContainsKey("StudInfo"))
                    {
                        dic["StudInfo"] = Serializer.SerializeXml(this);
                    }
                    else dic.Add("StudInfo", Serializer.SerializeXml(this));

                    // persist
                    entity.Set(field, dic);

                    // Changes made to the entity only reach the element through SetEntity.
                    element.SetEntity(entity);
                }
            }

            catch
            {
                // lets not panic on this
            }

        }

        /// <summary>
        /// Returns null when the element is null, the schema is missing, the entity is invalid, the
        /// StudInfo key is absent (the indexer throws and the inner catch handles it) or
        /// deserialization fails.
        /// </summary>
        public static StudInfo GetStudInfoFromElement(Element element)
        {
            StudInfo studInfoDecoded = null;

            try
            {
                if (element != null)
                {
                    Schema schema = StudDataPersistance.GetSchema();

                    if (schema != null)
                    {
                        Entity entity = element.GetEntity(schema);

                        if (entity != null)
                            if (entity.IsValid())
                            {
                                // extract dic
                                IDictionary<string, string> dic = entity.Get<IDictionary<string, string>>(StudDataPersistance.FieldName);

                                try
                                {
                                    studInfoDecoded = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml
                                        (dic["StudInfo"], typeof(StudInfo), true) as StudInfo;
                                }

                                catch
                                {

                                }
                            }
                    }
                }
            }

            catch
            {

            }

            return studInfoDecoded;
        }

        /// <summary>
        /// True whenever a valid entity of the schema exists, even if it has no StudInfo key or
        /// that key does not decode.
        /// </summary>
        public static bool HasStudInfo(Element element)
        {
            try
            {
                if (element != null)
                {
                    Schema schema = StudDataPersistance.GetSchema();

                    if (schema != null)
                    {
                        Entity entity = element.GetEntity(schema);

                        if (entity != null)
                            if (entity.IsValid())
                            {
                                return true;

                            }
                    }
                }
            }

            catch
            {

            }
            return false;
        }

        public static bool HasNoStudInfo(Element element)
        {
            return !StudInfo.HasStudInfo(element);
        }


        /// <summary>
        /// Only elements whose data already decodes to a StudInfo are updated; any other element is
        /// left untouched, so this never adds stud data.
        /// </summary>
        public static void PersistElementParameters(Element element)
        {
            if (element != null)
            {
                StudInfo studInfo = GetStudInfoFromElement(element);

                if (studInfo != null)
                {

                    studInfo.PersistedParameters = new LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ElementPersistedParameters(element);

                    studInfo.PersistOn(element);
                }

            }
        }


        /// <summary>
        /// Returns null when no element matches FrameUID or when the lookup or the FramingHost
        /// constructor throws.
        /// </summary>
        public FramingHost GetFrameHost(Document doc)
        {
            try
            {
                Element e = CollectorUtils.GetElement(doc, this.FrameUID);

                if (e != null)
                    return new FramingHost(e);


            }

            catch
            {
                // lets not panic on this
            }

            return null;

        }

        /// <summary>
        /// Unlike GetFrameHost, this lets exceptions from the lookup reach the caller.
        /// </summary>
        public Element GetFrameHostAsElement(Document doc)
        {
            return CollectorUtils.GetElement(doc, this.FrameUID);
        }

        public Element GetOpening(Document doc)
        {
            try
            {
               return  CollectorUtils.GetElement(doc, this.OpeningUID);
            }

            catch
            {

            }

            return null;

        }

        // determine if element has studinfo that has opening data
        public static bool StudInfoHasOpeningData(Element element)
        {
            // The null-conditional makes a missing or undecodable record count as having no
            // opening, the same as an empty or whitespace OpeningUID.
            return !string.IsNullOrWhiteSpace( GetStudInfoFromElement(element)?.OpeningUID);
        }


        /// <summary>
        /// Deletes the whole entity for the schema, not only the StudInfo key, and ignores any
        /// failure, such as a null element.
        /// </summary>
        public static  void Remove(Element element)
        {
            try
            {
                element.DeleteEntity(StudDataPersistance.GetSchema());
            }

            catch
            {

            }
        }



    }
}
