/*
 * The hip/valley mark configurations stored in the application data folder ("HipValley Marks", in the unit
 * system's folder), one file a frame layer. A layer with no stored file gets the default marks. Written
 * from its callers (HipValleyConfigSelectionProvider, CopyFilesFromLibraryService).
 */
using System.Collections.Generic;
using System.IO;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Roof.HipValley.Mark
{
    public class HipValleyMarkRepository
    {
        private const string ConfigsFolderName = "HipValley Marks";

        private readonly List<HipValleyMarkConfiguration> _configurations = new List<HipValleyMarkConfiguration>();

        public static string GetPathToConfigs()
        {
            return GLOBAL_PARAMETERS.GetConfigPath(ConfigsFolderName, true);
        }

        public static HipValleyMarkRepository GetRepository()
        {
            var repository = new HipValleyMarkRepository();
            try
            {
                string path = GetPathToConfigs();
                if (Directory.Exists(path))
                {
                    foreach (string file in Directory.GetFiles(path, "*.xml"))
                    {
                        if (ApplicationData.DeserializeXmlFromPath(typeof(HipValleyMarkConfiguration), file, true)
                            is HipValleyMarkConfiguration configuration)
                        {
                            repository._configurations.Add(configuration);
                        }
                    }
                }
            }
            catch
            {
            }

            return repository;
        }

        public HipValleyMarkConfiguration GetConfiguration(FrameLayerType frameLayerType)
        {
            return _configurations.Find(x => x.FrameLayerType == frameLayerType)
                   ?? new HipValleyMarkConfiguration { FrameLayerType = frameLayerType };
        }
    }
}
