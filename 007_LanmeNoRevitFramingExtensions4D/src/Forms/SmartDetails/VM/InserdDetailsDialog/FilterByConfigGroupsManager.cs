/*
 * Scopes the configuration list of a tree-configuration window to one configuration group. It puts
 * a group combobox bound to itself into the window. It narrows configuration lists to those whose
 * groups contain the selected group. It also tags new or duplicated configurations with that
 * group. Every later change of CurrentGroup is broadcast as
 * SmartDetailsConfigurationGroupChangedEvent, whether it comes from the combobox or from code, so
 * listeners can filter again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Ac.Mui;
using LanmeNo.CommonControls.UI.TreeConfiguration;
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    public class FilterByConfigGroupsManager : SmartDetailsFilterConfigurationsByGroupVmBase
    {
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Kind of configuration handed to the migrator when Filter has to build an empty
        /// placeholder.
        /// </summary>
        private Tabs.SmartDetailsConfigurationType _configType; 
        public FilterByConfigGroupsManager(
            IRepositoryWithMaybe<Model.Configurations.ConfigurationGroupItem> groupsRepository,
            IEventAggregator eventAggregator,
            string currentGroup,
            Tabs.SmartDetailsConfigurationType configType)
            : base(groupsRepository, currentGroup)
        {
            _configType = configType;
            _eventAggregator = eventAggregator;
            // Subscribed after the base constructor has run, so picking the initial group there
            // publishes nothing; only later changes do.
            PropertyChanged += OnPropertyChanged;
        }
        #endregion Constructors

        #region Methods

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs?.PropertyName == nameof(CurrentGroup))
            {
                // The event carries no payload, so subscribers read the new group from this
                // object.
                _eventAggregator.GetEvent<SmartDetailsConfigurationGroupChangedEvent>().Publish();
            }
        }

        public void InsertUiControls(TreeConfigMainWindow form, bool isUpdate = false)
        {
            try
            {
                var grid = form.gridForCustomControlsBeforeConfigurations;
                var configurationGroupCombobox = new ConfigurationGroupCombobox();
                configurationGroupCombobox.label.Content = Localization.GetString("globalCaptionGroup") + ": ";
                configurationGroupCombobox.DataContext = this;
                // When updating, the group is fixed, so the selector is shown but disabled.
                configurationGroupCombobox.IsEnabled = !isUpdate;
                var stackPanel = configurationGroupCombobox;
                form.FirstRowDockPlaceholder.Children.Add(stackPanel);
            }
            catch
            {/*do nothing*/}
        }

        public List<Tabs.SmartDetailsConfiguration> Filter(List<Tabs.SmartDetailsConfiguration> configs, string configurationCategory = "")
        {
            // Fallback runs in two stages. If no configuration belongs to the current group, Smart
            // Details mode takes the predefined ones. If that is still empty, or another tool type
            // is active, one empty non-valid configuration is returned, so callers never get an
            // empty list. For example, three configurations none in the current group under
            // another tool type yield one placeholder, whose ElementCategory is
            // configurationCategory when that is not blank.
            var filtered = configs.Where(x => x.ConfigurationGroup.ContainsGroup(CurrentGroup, AvailableGroups)).ToList();
            if (!filtered.Any())
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    filtered = configs.Where(x => x.IsPedefinedConfig).ToList();
                }
                if (!filtered.Any())
                {
                    var emptyConfiguration = Tabs.SmartDetailsConfigurationMigrator.CreateEmptyNonValidConfiguration(_configType);
                    if (!string.IsNullOrWhiteSpace(configurationCategory))
                    {
                        emptyConfiguration.ElementCategory = configurationCategory;
                    }
                    return new List<Tabs.SmartDetailsConfiguration>() { emptyConfiguration };
                }
            }
            return filtered.ToList();
        }

        public void OnConfigurationDuplicated(Tabs.SmartDetailsConfiguration duplicatedConfig)
        {
            AddCurrentGroupToConfigGroups(duplicatedConfig);
        }

        public void OnCreateNewConfiguration(Tabs.SmartDetailsConfiguration newConfig)
        {
            AddCurrentGroupToConfigGroups(newConfig);
        }

        public void AddCurrentGroupToConfigGroups(Tabs.SmartDetailsConfiguration duplicatedConfig)
        {
            // Adds the group only if the target has a group list, holds no equal group yet and the
            // current group is valid, so repeated calls add it at most once.
            if (
                duplicatedConfig?.ConfigurationGroup?.Groups != null &&
                !duplicatedConfig.ConfigurationGroup.Groups.Any(x => x.IsEqualTo(CurrentGroup)) &&
                CurrentGroup.IsValidConfigurationGroup())
            {
                duplicatedConfig.ConfigurationGroup.Groups.Add(CurrentGroup);
            }
        }

        public void RefreshAvailableGroups()
        {
            // AvailableGroups is re-read from the repository on each access, so raising its change
            // makes bindings fetch the new list; the name is not CurrentGroup, so no group-changed
            // event follows.
            OnPropertyChanged(nameof(AvailableGroups));
        }
        #endregion Methods
    }
}
