/*
 * The sides a measurement tab offers for a rule: the sides listed for the rule's category, or the
 * default sides when its category has none listed. The view and measurement type are passed on for
 * providers that narrow the list further.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers
{
    public class MeasureSidesProviderByRule : IValueProvider<MeasureRule, ElementViewType, MeasurementType, MeasureSide[]>
    {
        private readonly IDictionary<long, MeasureSide[]> _sidesPerCategory;
        private readonly MeasureSide[] _defaultSides;

        public MeasureSidesProviderByRule(IDictionary<long, MeasureSide[]> sidesPerCategory, params MeasureSide[] defaultSides)
        {
            _sidesPerCategory = sidesPerCategory ?? new Dictionary<long, MeasureSide[]>();
            _defaultSides = defaultSides ?? new MeasureSide[0];
        }

        public virtual MeasureSide[] Provide(MeasureRule item, ElementViewType viewType, MeasurementType measurementType)
        {
            if (item != null && _sidesPerCategory.TryGetValue(item.Category, out var sides))
            {
                return sides;
            }

            return _defaultSides;
        }
    }
}
