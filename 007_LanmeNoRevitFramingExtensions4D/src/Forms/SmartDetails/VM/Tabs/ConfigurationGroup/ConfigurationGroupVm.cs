/*
 * The groups a smart details configuration belongs to, as a list to tick: every group of the
 * repository, ticked where the configuration is in it. Ticking or unticking one adds the group to
 * the configuration's groups or takes it out.
 */
using System.ComponentModel;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class ConfigurationGroupVm : MultiSelectItemsWithColumnCaptions<ConfigurationGroupItem>
    {
        private readonly Model.Configurations.ConfigurationGroup _configurationGroup;

        public ConfigurationGroupVm(Model.Configurations.ConfigurationGroup configurationGroup, ConfigurationsGroupRepository repository)
        {
            _configurationGroup = configurationGroup;
            var items = repository.Get()
                .Select(g => new MultiSelectItemModel<ConfigurationGroupItem>(
                    configurationGroup.Groups.Any(x => x.IsEqualTo(g)), g.Name, g))
                .ToList();
            items.ForEach(item => item.PropertyChanged += IsSelectedChanged);
            Items = items;
        }

        private void IsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MultiSelectItemModel<ConfigurationGroupItem>.IsSelected) ||
                !(sender is MultiSelectItemModel<ConfigurationGroupItem> item))
                return;

            _configurationGroup.Groups.RemoveAll(x => x.IsEqualTo(item.Item));
            if (item.IsSelected)
                _configurationGroup.Groups.Add(item.Item);
        }
    }
}
