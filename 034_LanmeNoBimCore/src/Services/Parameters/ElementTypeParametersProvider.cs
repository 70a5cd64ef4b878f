/*
 * Provides the parameters of an element's type that hold a value; none for an element without a
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ElementTypeParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            var type = item?.Document?.GetElement(item.GetTypeId());
            return type?.GetOrderedParameters().Where(p => p.StorageType != StorageType.None) ?? Enumerable.Empty<Parameter>();
        }
    }
}
