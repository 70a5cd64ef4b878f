using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.ExportPicture;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils.MaterialsDistributionUtils;
using LanmeNo.Revit.FramingExtensions4D.Forms.Converters.Framing;
using LanmeNo.Revit.FramingExtensions4D.Forms.Settings;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Commands;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Commands;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Enums;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.EventHandler;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Params;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Forms.Wpf.Converters;
using LanmeNo.Revit.FramingExtensions4D.Forms.Wpf.Converters.Library;
using LanmeNo.Revit.FramingExtensions4D.Forms.Wpf.ViewModel.TreeViewModel.TreeViewModelMaterial;
using LanmeNo.Revit.FramingExtensions4D.Forms.Wpf.ViewModel.TreeViewModel.TreeViewModelSettings;
using LanmeNo.Revit.FramingExtensions4D.Helpers;
using LanmeNo.Revit.FramingExtensions4D.Model;
using LanmeNo.Revit.FramingExtensions4D.Model.FramingDimensions;
using LanmeNo.Revit.FramingExtensions4D.Model.Sheathing.SheatingUtils;
using LanmeNo.Revit.FramingExtensions4D.Profile.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Profile.Xml;
using LanmeNo.Revit.FramingExtensions.Analytiс;
using LanmeNo.Revit.FramingExtensions.Extentions;
using LanmeNo.Revit.MenuBuilder.Library.Bitmap;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Wpf.Extensions.ColorExtentions;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.Interactions;
using LanmeNo.Wpf.Preload.Classes.Events;
using LanmeNo.Wpf.Preload.Classes.Interactions;
using LanmeNo.WpfExtensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public static class DocumentsTypeExtensions
    {
        public static bool IncludesLinkedDocuments(this DocumentsType docType)
        {
            return docType == DocumentsType.LinkedDocuments || docType == DocumentsType.LikedAndCurrentDocuments;
        }

        public static bool IncludesCurrentDocument(this DocumentsType docType)
        {
            return docType == DocumentsType.CurrentDocument || docType == DocumentsType.LikedAndCurrentDocuments;
        }
    }
}
