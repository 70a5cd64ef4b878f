/*
 * The categories a tree of the active view starts with: those of the elements the view shows.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Services.CategoryProviders
{
    public class DefaultCategoriesProvider : IProvider<IEnumerable<BuiltInCategory>>
    {
        private readonly DocumentContainer _docH;

        public DefaultCategoriesProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<BuiltInCategory> Provide()
        {
            return new ActiveViewCategoriesProvider(_docH).Provide().Select(c => (BuiltInCategory)c.Id.Value).ToList();
        }
    }
}
