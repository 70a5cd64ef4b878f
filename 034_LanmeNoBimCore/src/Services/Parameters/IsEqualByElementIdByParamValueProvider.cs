/*
 * Matches an element whose element id parameter names the same element as the criteria. Both the
 * value and the criteria may be an element, an ElementId or an id number; anything else never
 * matches.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Services.Parameters.ParameterValues.ElementId;
using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Services.Parameters;

public class IsEqualByElementIdByParamValueProvider : ICriteriaComparer<Element, Parameter, object>
{
    public string Guid { get; set; } = "0E9C7B1A-6A63-4F2B-9C1E-2B7D6E3C4A51";
    public string Name { get; set; } = Ac.Mui.Localization.GetString("globalCaptionSearchEquals", "equals");

    public bool MeetsCriteria(Element e, IValueGeterAndSetter<Element, Parameter, object> item, object criteria)
    {
        ElementId value = ElementIdByParamValueProvider.ToElementId(item?.Provide(e));
        ElementId criteriaId = ElementIdByParamValueProvider.ToElementId(criteria);
        return value != null && value == criteriaId;
    }
}
