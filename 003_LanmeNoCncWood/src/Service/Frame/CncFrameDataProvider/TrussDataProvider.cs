/*
 * Supplies the wood trusses to export, as returned by TrussUtils.GetOrPromptToSelectWoodTruss for
 * the active UI document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Common;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Utilities;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider
{
    public class TrussDataProvider : ICncFrameDataProvider<Truss>
    {

        public List<Truss> Provide(DocumentContainer docH)
        {
            List<Truss> elements = new List<Truss>();
            List<Element> items = TrussUtils.GetOrPromptToSelectWoodTruss(docH.ActiveUiDocument);
            // A null or empty result gives an empty list; otherwise every element is cast to
            // Truss, which throws for any element that is not one.
            if (!CollectionUtils.IsNullOrEmptyIList(items))
            {
                elements = items.Cast<Truss>().ToList();
            }
            return elements;

        }
    }
}
