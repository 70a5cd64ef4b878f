/*
 * The numbering setups saved in the tool's numbering setup folder (of the library's unit system),
 * and the one named the default there.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Configuration;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class NumberingSetupRepository
    {
        private readonly string _path;
        private DefaultConfigurationNameProvider _defaultConfigInfo;
        private List<DeserializedObjectFromFile<NumberingSetupConfiguration>> _configurations = new List<DeserializedObjectFromFile<NumberingSetupConfiguration>>();

        public NumberingSetupRepository(string path)
        {
            _path = path;
            try
            {
                Directory.CreateDirectory(_path);
                _defaultConfigInfo = DefaultConfigurationNameProvider.GetDefaultConfigInfo(_path);
                ReLoad();
            }
            catch
            {
                // an unreadable folder leaves the repository empty
            }
        }

        public IEnumerable<DeserializedObjectFromFile<NumberingSetupConfiguration>> Configurations => _configurations;

        /// <summary>The repository of the numbering setups the document's numbering reads.</summary>
        public static NumberingSetupRepository GetRepository(Document doc)
        {
            return new NumberingSetupRepository(GLOBAL_PARAMETERS.GetConfigPath("Numbering Setup Configurations", true));
        }

        public void ReLoad()
        {
            var provider = new SerializedTypeProvider(_path) { ExcludeNames = new List<string> { DefaultConfigurationNameProvider.FileName } };
            _configurations = provider.GetObjectsAndFileInfoFromPath<NumberingSetupConfiguration>(true);
        }

        /// <summary>The setup named the default, else the first one; null when there is none.</summary>
        public NumberingSetupConfiguration GetDefaultConfiggg()
        {
            var configs = _configurations.Where(x => x?.Item != null).Select(x => x.Item).ToList();
            return configs.FirstOrDefault(x => x.ConfigurationName == _defaultConfigInfo?.ConfigurationName) ?? configs.FirstOrDefault();
        }
    }
}
