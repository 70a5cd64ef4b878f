using LanmeNo.CncUtils.Model.FileNamimg.Providers;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.BuisnessLogic.CncExport.Data;
using LanmeNo.CncWood.BuisnessLogic.CncExport.Implementations;
using LanmeNo.CncWood.BuisnessLogic.Services.Exceptions;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.FramingMaterials;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.FramingMaterials.Base;
using LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using LanmeNo.Revit.FramingExtensions4D.Basics.Common.BoardDataProviders;
using LanmeNo.Revit.FramingExtensions4D.Basics.ExportFraming;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Basements.Layered.Providers;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.DirectLayered.ExportFraming;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.DoubleLayered.ExportFraming;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.DoubleLayered.Model.ExportProvider;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.Layered.ExportFraming;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.SingleLayered.ExportFraming;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.SingleLayered.Model.ExportProvider;
using LanmeNo.Revit.FramingExtensions4D.FramingTypes.Frames.WallRBeam.ExportFraming;
using LanmeNo.Revit.FramingExtensions4D.Providers.ByAccordance.ExportAccordance;
using LanmeNo.Revit.FramingExtensions4D.Providers.BySets.Frames.ExportFraming;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using CncRevitWood.Common;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations {
    public class FileNameAndFolderCreator {
        public IFileNameProvider FileNameProvider { get; private set; }
        public IFolderCreator FolderCreator { get; private set; }
        public FileNameAndFolderCreator(IFileNameProvider fileNameProvider, IFolderCreator folderCreator) {
            this.FileNameProvider = fileNameProvider;
            this.FolderCreator = folderCreator;
        }
    }
}
