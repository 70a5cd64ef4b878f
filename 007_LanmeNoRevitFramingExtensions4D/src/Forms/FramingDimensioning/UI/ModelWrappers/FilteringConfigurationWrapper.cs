/*
 * Wraps a FilteringConfiguration for binding, exposing what to filter by, the chosen filter, and
 * its criteria text. All three are read and written through the base class's GetValue and
 * SetValue.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using LanmeNo.Common.Model;
using LanmeNo.Wpf.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    public class FilteringConfigurationWrapper : Base.ModelWrapper<FilteringConfiguration>
    {
        public FilteringConfigurationWrapper(FilteringConfiguration model) : base(model) { }

        public DisplayModel FilterBy
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }

        public DisplayModel Filter
        {
            get { return GetValue<DisplayModel>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Free-form text; no validation is applied in this wrapper.
        /// </summary>
        public string FilterCriteria
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }
    }
}
