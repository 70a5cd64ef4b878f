/*
 * The file naming view model the export configuration window shows, made when the configuration
 * is shown and not saved, and whether it is shown: only for the machines whose files are named by
 * the FileNamingConfig prefixes (FileNameAndFolderCachedProvider gives them a FileNameProvider).
 */
using System.Xml.Serialization;
using LanmeNo.CncUtils.BuisnessLogic.Wpf.FileNaming;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ExportConfiguration
    {
        [XmlIgnore]
        public FileNamingViewModel FileNamingVm { get; set; }

        [XmlIgnore]
        public bool FileNamingVmVisible =>
            Core.SawType == CncType.Onorato3x ||
            Core.SawType == CncType.OnoratoOL ||
            Core.SawType == CncType.LIG ||
            Core.SawType == CncType.BTL ||
            Core.SawType == CncType.BTLx ||
            Core.SawType == CncType.CNC500B ||
            Core.SawType == CncType.Goodwood9 ||
            Core.SawType == CncType.CDT4 ||
            Core.SawType == CncType.Spida;
    }
}
