/*
 * Holds a file-name provider together with a folder creator, so an export can name its files and
 * create its folders through one object. FileNameAndFolderCachedProvider produces and caches these
 * pairs.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations {
    public class FileNameAndFolderCreator {
        public IFileNameProvider FileNameProvider { get; private set; }
        public IFolderCreator FolderCreator { get; private set; }
        /// <summary>
        /// Stores both references as given, without checks. Either one may be null when the saw
        /// type matched no branch in the cached provider.
        /// </summary>
        public FileNameAndFolderCreator(IFileNameProvider fileNameProvider, IFolderCreator folderCreator) {
            this.FileNameProvider = fileNameProvider;
            this.FolderCreator = folderCreator;
        }
    }
}
