/*
 * Collects every truss in the document for export, keeping only elements that really are Truss
 * objects and whose truss type is not marked metal by its parameter. If none remain, the user is
 * told there are no frames, and the selection is cleared either way.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;

public class AllTrussDataProvider : ICncFrameDataProvider<Truss>
{
    public List<Truss> Provide(DocumentContainer docH)
    {
        List<Truss> data = new List<Autodesk.Revit.DB.Structure.Truss>();

        List<Element> trussesByCat = ElementUtils.CollectorUtils.
            GetElementsOfCategory(
                docH.Doc,
                BuiltInCategory.OST_Truss);

        if (!CollectionUtils.
                IsNullOrEmptyIList(
                    trussesByCat))
        {
            // The null-conditional hands a null truss type on for non-truss elements, but those
            // are already removed by the first test of the or.
            trussesByCat.
                RemoveAll(
                    x =>
                        !(x is Autodesk.Revit.DB.Structure.Truss)
                        || ElementUtils.TrussUtils.IsMetalTrussByMetalTrussParam((x as
                                Autodesk.Revit.DB.Structure.Truss)?
                            .TrussType));
        }

        if (!CollectionUtils.
                IsNullOrEmptyIList(trussesByCat))
        {
            // The cast holds because every element left passed the Truss type test above.
            data = trussesByCat.
                Cast<Autodesk.Revit.DB.Structure.Truss>().ToList();
        }

        if (CollectionUtils.
            IsNullOrEmptyIList(
                data))
        {
            MessageBoxUtilities.
                ShowMessage1(
                    Ac.Mui.Localization.GetString("messageNoFramesForExport"),
                    MessageBoxIcon.Information);
        }

        ElementUtils.SelectionUtils.ClearSelection(docH.ActiveUiDocument);

        return data;
    }
}
