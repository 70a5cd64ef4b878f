/*
 * Lists an element's parameters lazily and in a fixed order. The host id, element type and
 * schedule level built-in parameters come first, each only when the element has it, followed by
 * the element's ordered parameters.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Comparers;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Services.Parameters
{
    public class ElementInstanceParametersProvider : IElementParametersProvider
    {
        public IEnumerable<Parameter> Provide(Element item)
        {
            var itemLocation = ParameterUtilsAc.GetParameter(item, BuiltInParameter.HOST_ID_PARAM);
            if (itemLocation != null)
            {
                yield return itemLocation;
            }

            var itemType = ParameterUtilsAc.GetParameter(item, BuiltInParameter.ELEM_TYPE_PARAM);
            if (itemType != null)
            {
                yield return itemType;
            }

            var itemFamily = ParameterUtilsAc.GetParameter(item, BuiltInParameter.SCHEDULE_LEVEL_PARAM);
            if (itemFamily != null)
            {
                yield return itemFamily;
            }

            var parameters = item.GetOrderedParameters();

            foreach (var parameter in parameters)
            {
                // Parameters whose storage type is None hold no value, so they are skipped; the
                // three built-in parameters above are yielded without this check.
                if (parameter.StorageType != StorageType.None)
                {
                    yield return parameter;
                }
            }
        }
    }
}
