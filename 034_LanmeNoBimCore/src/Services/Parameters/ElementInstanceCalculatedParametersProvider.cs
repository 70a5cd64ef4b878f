/*
 * Acts as the element-to-parameter-info value provider without producing any parameters: each
 * call, whatever element it gets, returns an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.ValueProviders.Implementations;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ElementInstanceCalculatedParametersProvider :
        IValueProvider<Element, IEnumerable<IParamInfo>>
    {
        public IEnumerable<IParamInfo> Provide(Element item)
        {
            return Enumerable.Empty<IParamInfo>();
        }
    }
}
