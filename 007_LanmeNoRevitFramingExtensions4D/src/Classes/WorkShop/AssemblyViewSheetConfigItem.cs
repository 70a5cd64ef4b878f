using System;
using System.Linq;
using Autodesk.Revit.DB;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The sheet of an assembly's workshop drawing: its title block (family and type), the template
    /// sheet its views are laid out by, and the number it gets.
    /// </summary>
    [Serializable]
    public class AssemblyViewSheetConfigItem : AssemblyViewConfigItem
    {
        public AssemblyViewSheetConfigItem()
        {
            AssemblieViewType = RevitAssemblyViewType.Sheet;
        }

        public string TitleBlockFamilyName { get; set; } = "";

        public string TitleBlockName { get; set; } = "";

        public string TitleBlockFullName => string.IsNullOrWhiteSpace(TitleBlockFamilyName) ? TitleBlockName : TitleBlockFamilyName + ": " + TitleBlockName;

        public string SheetTemplateName { get; set; } = "";

        public string SheetNumberSuffix { get; set; } = "";

        public FamilySymbol GetTitleBlockSymbol(Document doc)
        {
            if (doc == null || string.IsNullOrWhiteSpace(TitleBlockName))
                return null;
            return new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_TitleBlocks).OfClass(typeof(FamilySymbol))
                .Cast<FamilySymbol>()
                .FirstOrDefault(x => x.Name == TitleBlockName && (string.IsNullOrWhiteSpace(TitleBlockFamilyName) || x.FamilyName == TitleBlockFamilyName));
        }

        /// <summary>The title block type's id, or null when the project has no such title block.</summary>
        public ElementId GetTitleBlockId(Document doc)
        {
            return GetTitleBlockSymbol(doc)?.Id;
        }

        /// <summary>The project's sheet named as this item's template sheet, other than the sheet itself.</summary>
        public override ViewSheet GetSheetTemplate(Document doc, ViewSheet sheet)
        {
            if (doc == null || string.IsNullOrWhiteSpace(SheetTemplateName))
                return null;
            return new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<ViewSheet>()
                .FirstOrDefault(x => x.Name == SheetTemplateName && (sheet == null || x.Id != sheet.Id));
        }

        /// <summary>Numbers the sheet after its assembly (and the item's suffix); a number already taken is reported.</summary>
        public static void SetSheetNumberStatic(ViewSheet sheet, AssemblyInstance assembly, AssemblyViewSheetConfigItem config)
        {
            if (sheet == null || assembly == null)
                return;
            string number = assembly.AssemblyTypeName + (config?.SheetNumberSuffix ?? "");
            bool taken = new FilteredElementCollector(sheet.Document).OfClass(typeof(ViewSheet)).Cast<ViewSheet>()
                .Any(x => x.Id != sheet.Id && x.SheetNumber == number);
            if (taken)
            {
                AssemblyErrorLoger.Log(ReportItemType.SheetNumberWasNotUnique, sheet, number);
                return;
            }

            sheet.SheetNumber = number;
        }
    }
}
