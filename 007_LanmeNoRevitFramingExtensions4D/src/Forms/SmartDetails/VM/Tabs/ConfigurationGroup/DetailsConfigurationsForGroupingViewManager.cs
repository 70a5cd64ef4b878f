/*
 * The content of the MEP grouping dialog, set as the window's data context: a group picked from
 * the group repository (the manager's current group first) and the configurations of the details
 * repository of the configuration type, ticked where they are in that group. Ticks change working
 * copies of the configurations' groups; Save (the window's OK) gives each changed configuration
 * its copy and writes it back into its own file's folder, so a cancel leaves everything as it was.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View;
using LanmeNo.Revit.FramingExtensions4D.Classes.Library;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Repository.Common;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.ConfigurationGroup
{
    public class DetailsConfigurationsForGroupingViewManager : BindableBase
    {
        private readonly List<DeserializedObjectFromFile<SmartDetailsConfiguration>> _configurations;
        private readonly Dictionary<SmartDetailsConfiguration, Model.Configurations.ConfigurationGroup> _workingGroups =
            new Dictionary<SmartDetailsConfiguration, Model.Configurations.ConfigurationGroup>();
        private readonly HashSet<SmartDetailsConfiguration> _changed = new HashSet<SmartDetailsConfiguration>();
        private ConfigurationGroupItem _currentGroup;
        private MultiSelectItemsWithColumnCaptions<SmartDetailsConfiguration> _groupConfigurations;

        public DetailsConfigurationsForGroupingViewManager(TemplateWindowHost window,
            SmartDetailsMultiCategoryRepository detailsRepository,
            ConfigurationsGroupRepositoryWithNoneAndNotAssigned groupRepository,
            string currentConfigurationName,
            ConfigurationGroupItem currentGroup,
            SmartDetailsConfigurationType configType)
        {
            CurrentConfigurationName = currentConfigurationName;
            _configurations = detailsRepository.Configurations
                .Where(x => x?.Item != null && x.Item.GetConfigType() == configType)
                .ToList();
            _configurations.ForEach(x => _workingGroups[x.Item] = x.Item.ConfigurationGroup.CloneXML());
            // "Not assigned" is no group a configuration can be put into.
            AvailableGroups = groupRepository.Get().Where(g => g.IsValidConfigurationGroup()).ToList();
            CurrentGroup = AvailableGroups.FirstOrDefault(g => g.IsEqualTo(currentGroup)) ?? AvailableGroups.FirstOrDefault();
            window.DataContext = this;
            window.ButtonOk.Click += (s, e) => Save();
        }

        public string CurrentConfigurationName { get; }

        public List<ConfigurationGroupItem> AvailableGroups { get; }

        public ConfigurationGroupItem CurrentGroup
        {
            get => _currentGroup;
            set
            {
                SetProperty(ref _currentGroup, value);
                GroupConfigurations = CreateGroupConfigurations();
            }
        }

        public MultiSelectItemsWithColumnCaptions<SmartDetailsConfiguration> GroupConfigurations
        {
            get => _groupConfigurations;
            private set => SetProperty(ref _groupConfigurations, value);
        }

        private MultiSelectItemsWithColumnCaptions<SmartDetailsConfiguration> CreateGroupConfigurations()
        {
            var items = _configurations
                .Select(x => new MultiSelectItemModel<SmartDetailsConfiguration>(
                    _currentGroup != null && _workingGroups[x.Item].Groups.Any(g => g.IsEqualTo(_currentGroup)),
                    x.Item.ConfigurationName, x.Item))
                .ToList();
            items.ForEach(item => item.PropertyChanged += IsSelectedChanged);
            return new MultiSelectItemsWithColumnCaptions<SmartDetailsConfiguration> { Items = items };
        }

        private void IsSelectedChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(MultiSelectItemModel<SmartDetailsConfiguration>.IsSelected) ||
                !(sender is MultiSelectItemModel<SmartDetailsConfiguration> item) || _currentGroup == null)
                return;

            var groups = _workingGroups[item.Item].Groups;
            groups.RemoveAll(x => x.IsEqualTo(_currentGroup));
            if (item.IsSelected)
                groups.Add(_currentGroup);
            _changed.Add(item.Item);
        }

        /// <summary>
        /// A configuration not read from a file (one taken from an element) gets its groups but is
        /// written nowhere.
        /// </summary>
        private void Save()
        {
            foreach (var configuration in _configurations.Where(x => _changed.Contains(x.Item)))
            {
                configuration.Item.ConfigurationGroup = _workingGroups[configuration.Item];
                if (configuration.FileInformation != null)
                    configuration.Item.Persist(configuration.FileInformation.DirectoryName,
                        System.IO.Path.GetFileNameWithoutExtension(configuration.FileInformation.Name), null);
            }
        }
    }
}
