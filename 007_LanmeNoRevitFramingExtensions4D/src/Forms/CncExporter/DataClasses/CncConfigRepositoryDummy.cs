/*
 * The CNC configuration source used where no configuration files are read: it always serves the
 * built-in Metroll configuration, as if read from the given path. Written from its callers in 002
 * LanmeNo.CncUtils.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Repository.Common;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses
{
    public class CncConfigRepositoryDummy
    {
        private readonly string _path;

        public CncConfigRepositoryDummy(string path)
        {
            _path = path;
        }

        public DeserializedObjectFromFile<CncConfig> GetDefaultConfig()
        {
            return new DeserializedObjectFromFile<CncConfig>(GetDefaultMetrollConfig(), _path);
        }

        public static CncConfig GetDefaultMetrollConfig()
        {
            return new CncConfig { CNC_Type = CncType.Metroll };
        }
    }
}
