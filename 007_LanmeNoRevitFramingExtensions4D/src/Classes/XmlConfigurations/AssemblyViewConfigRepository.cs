using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations
{
    /// <summary>
    /// The workshop (shop drawing) configurations kept as XML files in one folder, with the record of
    /// the default one's name. Lookups work on the list loaded by ReLoad.
    /// </summary>
    public class AssemblyViewConfigRepository : IConfigurationFilesRepositorySimple<DefaultWorkShopmanager>
    {
        private readonly string _path;
        private readonly Document _doc;
        private readonly bool _addDefaultWhenEmpty;
        private IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> _configurations =
            new List<DeserializedObjectFromFile<DefaultWorkShopmanager>>();

        /// <param name="addDefaultWhenEmpty">When the folder holds no configuration, an empty "Default" one is listed.</param>
        public AssemblyViewConfigRepository(string path, Document doc, bool addDefaultWhenEmpty)
        {
            _path = path;
            _doc = doc;
            _addDefaultWhenEmpty = addDefaultWhenEmpty;
            try
            {
                Directory.CreateDirectory(_path);
                DefaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
            }
        }

        public DefaultConfigurationNameProvider DefaultConfigInfo { get; set; }

        public IEnumerable<DeserializedObjectFromFile<DefaultWorkShopmanager>> Configurations => _configurations;

        public void ReLoad()
        {
            var provider = new SerializedTypeProvider(_path);
            List<DeserializedObjectFromFile<DefaultWorkShopmanager>> loaded =
                provider.GetObjectsAndFileInfoFromPath<DefaultWorkShopmanager>(false).Where(x => x?.Item != null).ToList();
            if (!loaded.Any() && _addDefaultWhenEmpty)
            {
                loaded.Add(new DeserializedObjectFromFile<DefaultWorkShopmanager>(
                    new DefaultWorkShopmanager { ConfigurationName = "Default" }, Path.Combine(_path, "Default.xml")));
            }

            _configurations = loaded.OrderBy(x => x.Item.ConfigurationName).ToList();
        }

        /// <summary>The configuration named as default, else the first one, else null.</summary>
        public DeserializedObjectFromFile<DefaultWorkShopmanager> GetDefaultConfig()
        {
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName == DefaultConfigInfo?.ConfigurationName)
                   ?? Configurations.FirstOrDefault(x => x.Item.ConfigurationName != "-1");
        }

        public DefaultWorkShopmanager GetConfiguration(string name)
        {
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName == name)?.Item;
        }

        /// <summary>The folder the workshop configurations are kept in, as the library files are copied there.</summary>
        public static string GetConfigurationsPath()
        {
            string path = ApplicationData.GetApplicationDataAndToolFolder();
            if (ConfigAppDomain.IsWoodFramingCltOrSmartDocumentation())
                path = Path.Combine(ConfigurationRepositoryPathUtils.GetFramingToolsMainToolFolder(), "Workshop Configurations");
            if (AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL)
                path = Path.Combine(path, GLOBAL_PARAMETERS.CONF_PREFIX);
            return path;
        }

        public static AssemblyViewConfigRepository GetRepository(Document doc)
        {
            return new AssemblyViewConfigRepository(GetConfigurationsPath(), doc, true);
        }

        /// <summary>The project's default workshop configuration; a new repository reads the folder again.</summary>
        public static DefaultWorkShopmanager GetDefaultConfig(Document doc)
        {
            return GetRepository(doc).GetDefaultConfig()?.Item;
        }
    }
}
