/*
 * Maps a DocumentsType value to two yes/no questions: whether linked documents are covered and
 * whether the current document is. LikedAndCurrentDocuments answers true to both, so callers can
 * test each source on its own instead of matching enum members.
 */
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.CollectionExtensions;
using LanmeNo.CompoundStructureExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public static class DocumentsTypeExtensions
    {
        /// <summary>
        /// Any value other than the two compared here yields false.
        /// </summary>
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
