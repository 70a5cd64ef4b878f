/*
 * The link settings of all host types of a document: for each wall, floor or roof type, which
 * framing, sheathing and paneling configuration each of its layers uses, together with the lists of
 * configurations a layer may be linked to. GetAllLinkInfo reads the links stored on the types (a
 * type with none starts from its layers); Persist writes every type's links back onto it. Adding,
 * renaming or deleting a configuration updates the lists, and a rename or delete updates the layers
 * linked to it by GUID.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;

namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public class FrameHostTypesMegaConfig
    {
        /// <summary>
        /// May be null; Persist then writes nothing, and FindHostType searches this document afresh
        /// on each call.
        /// </summary>
        private readonly Document _doc;

        public FrameHostTypesMegaConfig(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Get-only, so this same list is kept for the object's life; GetAllLinkInfo adds one entry
        /// per host type in the document, and the rename and delete methods walk the layers of
        /// these entries.
        /// </summary>
        public List<HostObjectAttrbutesAndLayerInfo> HostTypes { get; } = new List<HostObjectAttrbutesAndLayerInfo>();

        public List<FrameConfigurationBase> AllFramingConfigurations { get; set; } = new List<FrameConfigurationBase>();

        public List<FrameConfigurationBase> AllSheathingConfigurations { get; set; } = new List<FrameConfigurationBase>();

        public List<FrameConfigurationBase> AllPanelingConfigurations { get; set; } = new List<FrameConfigurationBase>();

        public static FrameHostTypesMegaConfig GetAllLinkInfo(Document doc)
        {
            var config = new FrameHostTypesMegaConfig(doc);
            // The framing list falls back to an empty list when the repository returns null; the
            // sheathing and paneling lists are built from the repositories' view models, keeping
            // only name and GUID.
            config.AllFramingConfigurations = WallPlusConfigRepository.GetConfigurationsRepository().GetConfigBaseInfo() ?? new List<FrameConfigurationBase>();
            config.AllSheathingConfigurations = PartOrSheathingConfigurationVmRepository<SheathingConfigurationVM>.GetRepository()
                .GetConfigBaseInfo(false).Select(x => ToConfigurationBase(x.ConfigurationName, x.GUID)).ToList();
            config.AllPanelingConfigurations = PartOrSheathingConfigurationVmRepository<PartConfigurationVM>.GetRepository()
                .GetConfigBaseInfo(false).Select(x => ToConfigurationBase(x.ConfigurationName, x.GUID)).ToList();

            // The three configuration lists must be filled before this loop, because Update
            // reconciles each host type's links against them.
            foreach (var hostType in new FilteredElementCollector(doc).OfClass(typeof(HostObjAttributes)).Cast<HostObjAttributes>())
            {
                // A host type with stored links starts from them, any other from its own layers;
                // either way Update then brings it in line with the current configuration lists.
                var linkInfo = HostObjectAttrbutesAndLayerInfo.GetLinkInfo(hostType) ?? new HostObjectAttrbutesAndLayerInfo(hostType);
                linkInfo.Update(hostType, null, config.AllFramingConfigurations, config.AllSheathingConfigurations, config.AllPanelingConfigurations);
                config.HostTypes.Add(linkInfo);
            }

            return config;
        }

        /// <summary>
        /// The links of the host type, found by its unique id or else by its family and type name.
        /// </summary>
        public HostObjectAttrbutesAndLayerInfo FindInConfig(HostObjAttributes hostType)
        {
            if (hostType == null)
                return null;
            // Entries without FrameHostTypeInfo never match; of the rest, the first that IsEqual
            // accepts for the type's unique id, family name and name is returned, else null.
            return HostTypes.FirstOrDefault(x => x.FrameHostTypeInfo != null &&
                                                 x.FrameHostTypeInfo.IsEqual(hostType.UniqueId, hostType.FamilyName, hostType.Name));
        }

        /// <summary>
        /// Writes every host type's links onto the type, in one transaction.
        /// </summary>
        public void Persist()
        {
            if (_doc == null)
                return;
            // All writes share one transaction: if PersistOn throws, Commit is not reached and
            // disposing the started transaction rolls every change back.
            using (var transaction = new Transaction(_doc, "Host type links"))
            {
                transaction.Start();
                foreach (var linkInfo in HostTypes)
                {
                    // Host types no longer found in the document are skipped, so their links are
                    // not written.
                    var hostType = FindHostType(linkInfo);
                    if (hostType != null)
                        linkInfo.PersistOn(hostType);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Add ignores a null configuration and one whose Guid is already listed, so adding twice
        /// keeps a single entry.
        /// </summary>
        public void AddNewFramingConfig(FrameConfigurationBase configuration) => Add(AllFramingConfigurations, configuration);

        public void AddNewSheathingConfig(FrameConfigurationBase configuration) => Add(AllSheathingConfigurations, configuration);

        public void AddNewPanelingConfig(FrameConfigurationBase configuration) => Add(AllPanelingConfigurations, configuration);

        public void RenameFramingConfig(string guid, string name)
        {
            Rename(AllFramingConfigurations, guid, name);
            // Example: renaming GUID "a" to "X" sets Name "X" on every framing entry with Guid "a"
            // and ConfigurationName "X" on every layer whose ConfigurationGUID is "a".
            foreach (var layer in AllLayers().Where(x => x.ConfigurationGUID == guid))
                layer.ConfigurationName = name;
        }

        public void RenameSheathingConfig(string guid, string name) => RenameSheathingOrPaneling(AllSheathingConfigurations, guid, name);

        public void RenamePanelingConfig(string guid, string name) => RenameSheathingOrPaneling(AllPanelingConfigurations, guid, name);

        public void DeleteFramingConfig(string guid)
        {
            // Layers linked to the removed configuration are unlinked by blanking both GUID and
            // name, so they no longer point to a missing entry.
            AllFramingConfigurations.RemoveAll(x => x.Guid == guid);
            foreach (var layer in AllLayers().Where(x => x.ConfigurationGUID == guid))
            {
                layer.ConfigurationGUID = "";
                layer.ConfigurationName = "";
            }
        }

        public void DeleteSheathingConfig(string guid) => DeleteSheathingOrPaneling(AllSheathingConfigurations, guid);

        public void DeletePanelingConfig(string guid) => DeleteSheathingOrPaneling(AllPanelingConfigurations, guid);

        /// <summary>
        /// The sheathing and paneling view models carry only name and GUID, so the remaining fields
        /// get ConfigurationType.NONE, 0 and the name again.
        /// </summary>
        private static FrameConfigurationBase ToConfigurationBase(string name, string guid) =>
            new FrameConfigurationBase(name, guid, ConfigurationType.NONE, 0, name);

        private static void Add(List<FrameConfigurationBase> configurations, FrameConfigurationBase configuration)
        {
            if (configuration != null && configurations.All(x => x.Guid != configuration.Guid))
                configurations.Add(configuration);
        }

        private static void Rename(List<FrameConfigurationBase> configurations, string guid, string name)
        {
            // Every entry with that GUID is renamed; an unknown GUID changes nothing in the list.
            foreach (var configuration in configurations.Where(x => x.Guid == guid))
                configuration.Name = name;
        }

        private void RenameSheathingOrPaneling(List<FrameConfigurationBase> configurations, string guid, string name)
        {
            Rename(configurations, guid, name);
            // Sheathing and paneling both link through SheathingConfigurationGUID and
            // SheathingConfigurationName, so either kind of rename updates layers matching that
            // field.
            foreach (var layer in AllLayers().Where(x => x.SheathingConfigurationGUID == guid))
                layer.SheathingConfigurationName = name;
        }

        private void DeleteSheathingOrPaneling(List<FrameConfigurationBase> configurations, string guid)
        {
            // As with framing, removal goes by GUID and the layers that linked to it get empty
            // sheathing GUID and name.
            configurations.RemoveAll(x => x.Guid == guid);
            foreach (var layer in AllLayers().Where(x => x.SheathingConfigurationGUID == guid))
            {
                layer.SheathingConfigurationGUID = "";
                layer.SheathingConfigurationName = "";
            }
        }

        /// <summary>
        /// Host types without layer info are skipped rather than flattened.
        /// </summary>
        private IEnumerable<HostObjectLayerConfigVM> AllLayers() =>
            HostTypes.Where(x => x.LayerInfo != null).SelectMany(x => x.LayerInfo);

        private HostObjAttributes FindHostType(HostObjectAttrbutesAndLayerInfo linkInfo)
        {
            var info = linkInfo.FrameHostTypeInfo;
            if (info == null)
                return null;
            // Runs a new collector over all host types for each call, so Persist searches the
            // document once per entry.
            return new FilteredElementCollector(_doc).OfClass(typeof(HostObjAttributes)).Cast<HostObjAttributes>()
                .FirstOrDefault(x => info.IsEqual(x.UniqueId, x.FamilyName, x.Name));
        }
    }
}
