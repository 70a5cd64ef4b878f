/*
 * The model categories of the elements the active view shows, each once.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.CategoryProviders
{
    /// <summary>
    /// On each call, reads the active view from the container and collects the non-type elements in
    /// it through a view-scoped collector, keeping each model category once.
    /// </summary>
    public class ActiveViewCategoriesProvider : IProvider<IEnumerable<Category>>
    {
        private readonly DocumentContainer _docH;

        public ActiveViewCategoriesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<Category> Provide()
        {
            var view = _docH.ActiveView;
            // Without an active view it gives an empty list rather than throwing.
            if (view == null)
                return new List<Category>();

            // A view-scoped collector reads only the host document, so linked elements are not
            // counted.
            return ModelCategories.Of(new FilteredElementCollector(_docH.Doc, view.Id).WhereElementIsNotElementType());
        }
    }
}
