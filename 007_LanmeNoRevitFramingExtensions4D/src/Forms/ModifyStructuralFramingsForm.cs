/*
 * Shows the shared modify dialog for structural framing types, passing it the documents from
 * GetAllDocuments and one ElementInfoCS per element that the category selector collects. It
 * returns Succeeded only when the dialog closes with OK. It returns Failed on any other dialog
 * result, or after a warning when no elements are found.
 */
using LanmeNo.Revit.Extentions.UValue.ElementBrowserInh;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.Extentions.Common.Forms;
using LanmeNo.Revit.Extentions.UValue;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using ModifyForm = LanmeNo.Revit.Extentions.UValue.ModifyForm;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms;
public static class ModifyStructuralFramingsForm
{
    public static Result ModifyStructuralFramingTypes(UIApplication uiApp)
    {
        List<Document> documents = uiApp.ActiveUIDocument.Document.GetAllDocuments();
        // The two empty lists mean the form starts with no elements. The real lists are passed
        // later through ShowDialog.
        var modifyForm = new ModifyForm(uiApp, documents, [], [], "ModifyStrFraming.xml");
        modifyForm.HideExportoExcelButton();

        var category = BuiltInCategory.OST_StructuralFraming;

        var selectCategory = new SelectCategoryInh(uiApp)
        {
            PredefinedCategory = category
        };
        // PredefinedCategory is set in the initializer so it is already in place when
        // GetAllCategories runs.
        selectCategory.GetAllCategories();
        var elements = selectCategory.Elements.Select(e => new ElementInfoCS(e, true)).ToList();

        if (elements.Count > 0)
        {
            // The spread builds a second list holding the same ElementInfoCS objects, so the two
            // arguments are separate lists.
            modifyForm.ShowDialog(uiApp, documents, elements, [.. elements], new UValueElementInfoControler("_ElementInfoDataStrFraming.xml"), category, enabledElements: true);
            if (modifyForm.DialogResult == DialogResult.OK)
            {
                return Result.Succeeded;
            }
        }
        else
        {
            // With no elements the dialog is never shown, and the method goes on to return Failed.
            MessageBoxUtilities.ShowMessage1("No Structural Framing Types found in project.", MessageBoxIcon.Warning, true, false);
        }

        return Result.Failed;
    }

    /// <summary>
    /// If isModifyFloorTrusses = true use truss type only else use other types
    /// </summary>
    private static Predicate<Element> GetAdditionalFilter(bool isModifyFloorTrusses,
        Predicate<Element> isFloorTrussPredicate)
    {
        if (isModifyFloorTrusses)
        {
            return isFloorTrussPredicate;
        }
        // Example: with isModifyFloorTrusses false, an element the predicate marks as a truss
        // yields false and is filtered out.
        return x => !isFloorTrussPredicate(x);
    }
}
