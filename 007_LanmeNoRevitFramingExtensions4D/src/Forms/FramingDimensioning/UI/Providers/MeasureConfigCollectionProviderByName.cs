/*
 * Picks the measure configuration whose name is the given one (the configuration to preselect when
 * the dimensioning window opens); null when none has that name.
 */
using LanmeNo.Revit.FramingDimensioning.Common.Providers;
using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers
{
    public class MeasureConfigCollectionProviderByName : ICollectionItemProvider<MeasureConfigurationWrapper>
    {
        private readonly string _name;

        public MeasureConfigCollectionProviderByName(string name)
        {
            _name = name;
        }

        public MeasureConfigurationWrapper Provide(IEnumerable<MeasureConfigurationWrapper> items)
        {
            return items?.FirstOrDefault(x => x?.Model != null && x.Model.Name == _name);
        }
    }
}
