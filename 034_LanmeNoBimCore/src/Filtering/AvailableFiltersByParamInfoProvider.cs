/*
 * Makes a filter for each described parameter that can be filtered by (a number, text or integer),
 * reading type parameters through the element's type.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.ExtensionMethods;
using LanmeNo.BimCore.Filtering.FiltersBy;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Filtering
{
    public class AvailableFiltersByParamInfoProvider : IValueProvider<IEnumerable<IParamInfo>, IEnumerable<IFilterBy<Element, Parameter, object>>>
    {
        private readonly DocumentContainer _docH;

        public AvailableFiltersByParamInfoProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public IEnumerable<IFilterBy<Element, Parameter, object>> Provide(IEnumerable<IParamInfo> paramInfos)
        {
            return paramInfos
                .Where(info => info?.P != null && ElementFilterByFactory.IsValidParameterForFiltering(info.P))
                .Select(info => (IFilterBy<Element, Parameter, object>)ElementFilterByFactory.GetParameterFilter(info.P, _docH.Doc, info.IsType()))
                .ToList();
        }
    }
}
