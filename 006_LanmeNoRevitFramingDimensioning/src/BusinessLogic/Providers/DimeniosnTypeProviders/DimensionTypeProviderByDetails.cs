/*
 * Chooses which dimension style id a measurement uses and resolves it through the injected
 * provider. For rules on structural framing or structural columns, each measurement's own
 * DimensionType id is used. For any other category, the rule-wide id from CommonDetails applies to
 * every measurement.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers.DimeniosnTypeProviders
{
    public class DimensionTypeProviderByDetails : IValueProvider<MeasurementDetailsBase, DimensionType>
    {
        private readonly string _ruleDimensionTypeId;
        private readonly IValueProvider<string, DimensionType> _dimensionTypeProvider;
        private readonly bool _useRuleDimension;
        
        public DimensionTypeProviderByDetails(MeasureRule rule, IValueProvider<string, DimensionType> dimensionTypeProvider)
        {
            _ruleDimensionTypeId = rule.CommonDetails.DimensionType.Id;
            // This is decided once at construction. For example, a rule whose Category equals
            // OST_StructuralFraming gives false, so Provide reads item.DimensionType.Id.
            _useRuleDimension = rule.Category != (long)BuiltInCategory.OST_StructuralFraming &&
                 rule.Category != (long)BuiltInCategory.OST_StructuralColumns;
            _dimensionTypeProvider = dimensionTypeProvider;
        }

        public DimensionType Provide(MeasurementDetailsBase item)
        {
            // When the rule-wide id is used, the item's own DimensionType is never read.
            string dimentionTypeId = _useRuleDimension ? _ruleDimensionTypeId : item.DimensionType.Id;
            return _dimensionTypeProvider.Provide(dimentionTypeId);
        }
    }
}
