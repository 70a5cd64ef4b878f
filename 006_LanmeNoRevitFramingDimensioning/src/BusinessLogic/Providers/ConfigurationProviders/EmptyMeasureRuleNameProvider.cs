/*
 * Returns a rule's Name unchanged, even if it is empty. A null rule throws.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.ConfigurationProviders
{
    public class EmptyMeasureRuleNameProvider : IValueProvider<MeasureRule, string>
    {
        public string Provide(MeasureRule item)
        {
            return item.Name;
        }
    }
}
