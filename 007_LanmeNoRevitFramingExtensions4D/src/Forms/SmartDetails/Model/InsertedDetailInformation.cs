/*
 * IEInfo is the record stored on a placed detail: its rule, rule instance id, host, configuration
 * identity and host GUID. PersistOn writes it through InsertedSmartDetailInfoProvider and ignores
 * any error. GetPersisted reads the current schema first, falls back to an older dictionary-based
 * XML entry, and runs the connection-type migrator on whatever it finds. InsertedElementHostInfo
 * identifies a host by its UniqueId and by whether it is linked.
 */
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Utilities.SerializationUtils;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class IEInfo
    {
        public SmartDetailsConfiguration? Rule { get; set; }
        public string RuleInsatnceGUID { get; set; }

        public InsertedElementHostInfo? HostInfo { get; set; }

        public string ConfigurationName { get; set; }

        /// <summary>
        /// Initialized at construction, so this field is non-null on a new object.
        /// </summary>
        public ConfigurationNameAndGuid DetailsConfigurationId = new ConfigurationNameAndGuid();

        public string HostGuid { get; set; }

        public void PersistOn(Element element)
        {
            try
            {
                // Null elements are skipped and any failure while saving is swallowed, so a caller
                // cannot tell whether anything was written.
                if (element != null)
                    new InsertedSmartDetailInfoProvider().SetValue(element, this);
            }
            catch { }
        }

        public void PersistOn(IEnumerable<Element> elements)
        {
            foreach (Element element in elements)
                this.PersistOn(element);
        }

        public static bool HasIEINFOElementSchema(ElementOrLinkedElement e)
        {
            return HasIEINFOElementSchema(e?.Instance);
        }
        public static bool HasIEINFOElementSchema(Element e)
        {
            // Presence is judged by fully reading, and migrating, the stored data, not only by
            // checking for an entity.
            if (e != null && IEInfo.GetPersisted(e) != null)
            {
                return true;
            }
            return false;
        }

        public static IEInfo? GetPersisted(ElementOrLinkedElement element)
        {
            return GetPersisted(element?.Instance);
        }

        public static IEInfo? GetPersisted(Element element)
        {
            IEInfo? ieinfo = null;
            try
            {
                if (element != null)
                {
                    // The older format is read only when the current schema yields nothing.
                    ieinfo = new InsertedSmartDetailInfoProvider().Provide(element);
                    if (ieinfo == null)
                        ieinfo = GetIEInfoObsoleteWay(element);
                    // The migrator runs on data from either format before it reaches callers.
                    if (ieinfo != null)
                        MigrateConnectionTypeFromDepricatedVersions.GetMigrator().Migrate(ieinfo);
                }
            }
            catch { }
            return ieinfo;
        }

        private static IEInfo? GetIEInfoObsoleteWay(Element element)
        {
            IEInfo? ieinfo = null;
            try
            {
                Schema? ss = GetObsoleteSchema();
                if (ss != null)
                {
                    Entity entity = element.GetEntity(ss);
                    if (entity != null && entity.IsValid())
                    {
                        // The older entity holds a string dictionary stored under the field name,
                        // with the XML text under that same key. A missing key or a failed
                        // deserialization leaves the result null.
                        IDictionary<string, string> s = entity.Get<IDictionary<string, string>>(InsertedElementsInformation.FieldName);
                        try
                        {
                            ieinfo = Serializer.DeserializeXml(s[InsertedElementsInformation.FieldName], typeof(IEInfo), true) as IEInfo;
                        }
                        catch (Exception) { }
                    }
                }
            }
            catch { }
            return ieinfo;
        }

        private static Schema? GetObsoleteSchema()
        {
            return InsertedElementsInformation.GetSchema();
        }
    }

    public class InsertedElementHostInfo
    {
        public string Guid
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        public bool IsLinked { get; set; }

        /// <summary>
        /// Starts as "0" until a host is assigned.
        /// </summary>
        private string guid = "0";

        public InsertedElementHostInfo() { }

        /// <summary>
        /// host.Instance must be non-null, because its UniqueId is read directly.
        /// </summary>
        public InsertedElementHostInfo(ElementOrLinkedElement host)
        {
            this.Guid = host.Instance.UniqueId;
            this.IsLinked = host.IsLinked();
        }
    }
}
