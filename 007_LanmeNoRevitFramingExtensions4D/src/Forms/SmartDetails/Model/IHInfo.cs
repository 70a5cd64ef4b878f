/*
 * IHInfo is the record stored on a host of smart details: the host's UniqueId, the gravity point
 * element placed for it and, for each configuration applied to it, the details each rule placed.
 * It is kept in the host's extensible storage; for a host in a linked file, whose elements cannot
 * be written, in a data storage of the current document (LinkedHostSmartDetailsPersister).
 * GetPersisted migrates older configurations before handing the record on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PersistanceUtils;
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Storage;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    /// <summary>
    /// Type comment: the record is read and written whole through Schema; the static members hide
    /// the split between hosts in this document and hosts in a linked file, so callers pass an
    /// ElementOrLinkedElement or SmartDetailHost and never pick a store themselves.
    /// </summary>
    public class IHInfo
    {
        public InsertedHostElementInfo HostInfo { get; set; }

        public ElementGravityPoint ElementGravityPoint { get; set; }

        /// <summary>
        /// One entry per configuration applied to the host, kept in insert order; lookups below
        /// return the first match.
        /// </summary>
        public List<InsertedSmartDetailsByConfig> InsertedSmartDetails { get; set; } = new List<InsertedSmartDetailsByConfig>();

        /// <summary>
        /// A new schema object is built on each access, but the fixed GUID makes every instance
        /// address the same stored entity.
        /// </summary>
        private static GeneralElementSchema<IHInfo> Schema =>
            new GeneralElementSchema<IHInfo>(new Guid("D0C4F70C-146C-4B37-8706-AC7E99F1F3FE"),
                "Tools4Revit_SmartDetails_DetailHost_Schema", "Entity for persisting the smart details inserted on a host",
                "InsertedHostInformation");

        /// <summary>
        /// Returns the live list, so changes by the caller change this record.
        /// </summary>
        public List<InsertedSmartDetailsByConfig> GetAllInsertedConfigurations()
        {
            return InsertedSmartDetails;
        }

        /// <summary>
        /// An entry without a loaded configuration gives a null item, so the result can hold nulls.
        /// </summary>
        public List<SmartDetailsConfiguration> GetAllSmartDetailConfigurations()
        {
            return InsertedSmartDetails.Select(x => x.SmartDetailsConfiguration).ToList();
        }

        public InsertedSmartDetailsByConfig GetInsertedSmartDetailsByConfig(ConfigurationNameAndGuid configurationId)
        {
            // The static Equals is used so an entry whose DetailsConfigurationId is null is
            // compared without throwing.
            return InsertedSmartDetails.Find(x => Equals(x.DetailsConfigurationId, configurationId));
        }

        public InsertedSmartDetailsByConfig GetInsertedSmartDetailsByConfig(Element detail)
        {
            // Matches through the detail's UniqueId, so it finds the configuration only while its
            // rules still list that detail.
            return detail == null ? null : InsertedSmartDetails.Find(x => x.GetRuleByInsertedDetail(detail.UniqueId) != null);
        }

        public InsertedSmartDetailsByConfig GetInsertedSmartDetailsByConfig(SmartDetailsConfiguration configuration)
        {
            // Matches by name, and falls back to the stored id's name when the configuration was
            // not loaded: an entry with no configuration but id name "A" matches a configuration
            // named "A".
            return configuration == null
                ? null
                : InsertedSmartDetails.Find(x => (x.SmartDetailsConfiguration?.ConfigurationName ?? x.DetailsConfigurationId?.ConfigurationName) == configuration.ConfigurationName);
        }

        public void ClearInsertedElements()
        {
            // The entries and their configurations stay; only each entry's list of rules with
            // their details is emptied.
            InsertedSmartDetails.ForEach(x => x.InsertedElementsToHost.Clear());
        }

        public void ClearSmartDetailsConfigutations()
        {
            InsertedSmartDetails.Clear();
        }

        /// <summary>
        /// Keeps the configuration's place in the insert order but forgets its details and takes
        /// the configuration as given.
        /// </summary>
        public void ClearInsertedSmartDetailsRecord(InsertedSmartDetailsByConfig inserted, SmartDetailsConfiguration configuration)
        {
            inserted.InsertedElementsToHost.Clear();
            inserted.SmartDetailsConfiguration = configuration;
        }

        public void RemoveInsertedSmartDetailsRecord(InsertedSmartDetailsByConfig inserted)
        {
            // Does nothing when the entry is not in the list.
            InsertedSmartDetails.Remove(inserted);
        }

        public void PersistOn(Element element)
        {
            // Write failures are swallowed, so a caller cannot tell whether the record was saved.
            try
            {
                if (element != null)
                    Schema.SaveInfo(element, this);
            }
            catch { }
        }

        public void PersistOn(ElementOrLinkedElement host)
        {
            if (host == null)
                return;
            if (host.IsLinked())
                new LinkedHostSmartDetailsPersister(host.CurrentProjectDocument).Persist(this, host);
            else
                PersistOn(host.Instance);
        }

        /// <summary>
        /// On a failure the method returns what was read so far: null if reading failed, the
        /// unmigrated record if migration failed.
        /// </summary>
        public static IHInfo GetPersisted(Element element)
        {
            IHInfo info = null;
            try
            {
                if (element != null)
                {
                    info = Schema.GetInfo(element);
                    SmartDetailsConfigurationMigrator.Migrate(info);
                }
            }
            catch { }
            return info;
        }

        public static IHInfo GetPersisted(ElementOrLinkedElement host)
        {
            if (host?.Instance == null)
                return null;
            // For a linked host the record is looked up by the host's UniqueId in the current
            // project document, not on the host.
            if (host.IsLinked())
                return new LinkedHostSmartDetailsPersister(host.CurrentProjectDocument).GetPersisted(host.Instance.UniqueId);
            return GetPersisted(host.Instance);
        }

        public static SmartDetailHost GetPersisteDetailHost(Element element)
        {
            // The element's own document serves as both the host document and the current project
            // document; the result is never null, but its HostInfo is null when the element has no
            // record.
            var host = new ElementOrLinkedElement(element, element?.Document);
            return new SmartDetailHost(host, GetPersisted(host), element?.Document);
        }

        /// <summary>
        /// Removes only the stored record; the details it lists stay in the document.
        /// </summary>
        public static void DeleteEntity(SmartDetailHost host)
        {
            try
            {
                if (host?.Host?.Instance == null)
                    return;
                if (host.Host.IsLinked())
                    new LinkedHostSmartDetailsPersister(host.CurrentProjectDocument).Delete(host.Host.Instance.UniqueId);
                else
                    Schema.DeleteAllFrom(host.Host.Instance);
            }
            catch { }
        }

        /// <summary>
        /// Deletes the details of every configuration applied to the host.
        /// </summary>
        public static void DeleteInsertedElementsFromHost(SmartDetailHost host, Action<SmartDetailHost> deleteDetailAction)
        {
            if (host?.HostInfo == null)
                return;
            // Iterates a copy, so the host's list may change during the deletions without breaking
            // the loop.
            foreach (var inserted in host.HostInfo.InsertedSmartDetails.ToList())
                DeleteElementOfInsertedConfiguration(inserted, host.CurrentProjectDocument, deleteDetailAction);
        }

        /// <summary>
        /// Deletes the details one configuration placed; a detail that hosts details of its own
        /// first goes through deleteDetailAction.
        /// </summary>
        public static void DeleteElementOfInsertedConfiguration(InsertedSmartDetailsByConfig inserted, Document doc, Action<SmartDetailHost> deleteDetailAction)
        {
            if (inserted == null || doc == null)
                return;
            foreach (var rule in inserted.InsertedElementsToHost)
            {
                // Each rule has its own try, so a failure skips the rest of that rule while the
                // other rules are still deleted.
                try
                {
                    foreach (var detail in rule.GetInsertedDetails(doc))
                    {
                        // A detail that carries its own record is a host of further details;
                        // handing it to deleteDetailAction first lets those be removed before the
                        // detail itself goes.
                        var detailAsHost = GetPersisteDetailHost(detail);
                        if (detailAsHost.HostInfo != null)
                            deleteDetailAction?.Invoke(detailAsHost);
                    }
                    // The record is not changed here: InsertedElementsToHost still lists the
                    // deleted elements until the caller clears or removes the entry.
                    DocumentUtils.DeleteElements(doc, rule.InsertedElementGUIDS);
                }
                catch { }
            }
        }
    }
}
