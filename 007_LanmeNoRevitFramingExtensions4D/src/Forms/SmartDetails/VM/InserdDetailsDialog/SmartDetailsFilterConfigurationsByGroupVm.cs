/*
 * View model that chooses a configuration group and exposes the stored configurations belonging to
 * it. The constructor settles the starting group. Each group change then writes the group name
 * into the repository's DefaultConfigInfo and raises a change for AvailableConfigurations, which
 * filters again on every read. Reading AvailableConfigurations also updates
 * IsConfigurationsEnabled and may replace SelectedConfigurationName, so those two reflect the
 * current group only after the list has been read.
 */
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Wpf.Extensions.Base;
using IRepository = LanmeNo.Repository.Repositories.Interfaces.IRepository<LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs.SmartDetailsConfiguration>;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    public class SmartDetailsFilterConfigurationsByGroupVm : SmartDetailsFilterConfigurationsByGroupVmBase
    {
        #region Fields

        private readonly SmartDetailsConfigurationRepository _configurationsRepository;
        private bool _isConfigurationsEnabled;
        private Tabs.SmartDetailsConfigurationType _configType;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Overload with no explicit group; the selected name is taken from the repository's
        /// default configuration.
        /// </summary>
        public SmartDetailsFilterConfigurationsByGroupVm(Tabs.SmartDetailsConfigurationType configType,
            SmartDetailsConfigurationRepository configurationsRepository,
            ConfigurationsGroupRepositoryWithNoneAndNotAssigned groupsRepository,
             string activeGroupName)
            : this(configType,
                  configurationsRepository,
                  groupsRepository,
                  activeGroupName,
                  null,
                  configurationsRepository.DefaultConfigInfo.ConfigurationName)
        {
        }

        /// <summary>
        /// Passes null to the base so its constructor sets no group; the CurrentGroup override here
        /// needs _configurationsRepository, which is only assigned in this body.
        /// </summary>
        public SmartDetailsFilterConfigurationsByGroupVm(Tabs.SmartDetailsConfigurationType configType,
            SmartDetailsConfigurationRepository configurationsRepository,
            ConfigurationsGroupRepositoryWithNoneAndNotAssigned groupsRepository,
            string activeGroupName,
            ConfigurationGroupItem currentGroup,
            string selectedConfigurationName)
            : base(groupsRepository, null)
        {
            _configType = configType;
            SelectedConfigurationName = selectedConfigurationName;
            _configurationsRepository = configurationsRepository;
            //determine current configuration
            if (currentGroup != null)
            {
                CurrentGroup = currentGroup;
                return;
            }

            // Starting group is chosen in this order: the explicit currentGroup, then an available
            // group named activeGroupName, then the group named in DefaultConfigInfo, then the
            // not-assigned item. For example, a blank activeGroupName skips straight to the
            // default-group lookup.
            var needsDefauktCheck = true;
            if (!string.IsNullOrWhiteSpace(activeGroupName))
            {
                var activeGroupFromTheNotConnectedHost = AvailableGroups.FirstOrDefault(x => x.Name == activeGroupName);
                if (activeGroupFromTheNotConnectedHost != null)
                {
                    CurrentGroup = activeGroupFromTheNotConnectedHost;
                    needsDefauktCheck = false;
                }
            }
            if (needsDefauktCheck)
            {
                //not found or  != "" - get default group
                var defaultGroupName = AvailableGroups.FirstOrDefault(x => x.Name == _configurationsRepository.DefaultConfigInfo.GroupName);

                if (defaultGroupName != null)
                {
                    CurrentGroup = defaultGroupName;
                }
                else
                {
                    CurrentGroup = ConfigurationGroupItem.GetNotAssignedItem();
                }
            }
        }

        #endregion Constructors

        #region Properties

        public IEnumerable<Tabs.SmartDetailsConfiguration> AvailableConfigurations
        {
            get
            {
                // The query is deferred: Any enumerates it here, and callers enumerate it again
                // against the repository as it is then.
                var availableConfigurations = _configurationsRepository.Configurations.Select(x => x.Item)
                    .Where(x => x.ConfigurationGroup.ContainsGroup(CurrentGroup, AvailableGroups));
                // Empty result for the current group disables configuration selection, and the
                // getter returns one empty non-valid configuration instead.
                IsConfigurationsEnabled = availableConfigurations.Any();
                if (!IsConfigurationsEnabled)
                {
                    // A placeholder replaces the selected name only when one was set; an empty
                    // name stays empty.
                    if (!string.IsNullOrEmpty(SelectedConfigurationName))
                    {
                        SelectedConfigurationName = "-- No Configurations --";
                    }
                    return new List<Tabs.SmartDetailsConfiguration>() { Tabs.SmartDetailsConfigurationMigrator.CreateEmptyNonValidConfiguration(_configType) };
                }
                return availableConfigurations;
            }
        }
        private string _selectedConfigurationName = "";
        public override ConfigurationGroupItem CurrentGroup
        {
            get => _currentGroup;
            set
            {
                SetProperty(ref _currentGroup, value);
                // value must not be null, since its Name is copied into DefaultConfigInfo, keeping
                // the stored default group in step with the selection.
                _configurationsRepository.DefaultConfigInfo.GroupName = value.Name;
                SetProperty(ref _currentGroup, value);
                // Raised so bindings re-read AvailableConfigurations, which in turn refreshes
                // IsConfigurationsEnabled and possibly SelectedConfigurationName.
                OnPropertyChanged(nameof(AvailableConfigurations));
            }
        }
        public string SelectedConfigurationName
        {
            get { return _selectedConfigurationName; }
            set { SetProperty(ref _selectedConfigurationName, value); }
        }

        public bool IsConfigurationsEnabled
        {
            get { return _isConfigurationsEnabled; }
            set { SetProperty(ref _isConfigurationsEnabled, value); }
        }

        public SmartDetailsConfigurationRepository ConfigurationsRepository => _configurationsRepository;


        #endregion Properties
    }

    public class SMResult
    {
        /// <summary>
        /// Nullable, so a result can be left unset as well as true or false.
        /// </summary>
        public bool? ShowResult;
        public string Last;
    }
}
