/*
 * Holds the group list and selected group shared by the group-filtering view models.
 * AvailableGroups queries the groups repository on every read instead of caching. CurrentGroup
 * starts as the not-assigned item until the constructor finds a group with the given name.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.InserdDetailsDialog
{
    /// <summary>
    /// This is the base of <see cref="SmartDetailsFilterConfigurationsByGroupVm"/> and <see cref="FilterByConfigGroupsManager"/>
    /// which handles the binding of the default UI controls.
    /// </summary>
    public class SmartDetailsFilterConfigurationsByGroupVmBase : BindableBase
    {
        #region Fields

        protected readonly IRepositoryWithMaybe<ConfigurationGroupItem> GroupsRepository;
        #endregion Fields

        #region Constructors

        public SmartDetailsFilterConfigurationsByGroupVmBase(
            IRepositoryWithMaybe<ConfigurationGroupItem> groupsRepository, string currentGroup)
        {
            GroupsRepository = groupsRepository;

            // A null or unknown name keeps the not-assigned default from the field initializer. A
            // match goes through the virtual setter, so an overriding setter runs during base
            // construction.
            if (currentGroup != null && AvailableGroups.Any(x => x.Name == currentGroup))
            {
                CurrentGroup = AvailableGroups.First(x => x.Name == currentGroup);
            }
        }
        #endregion Constructors

        #region Properties

        public IEnumerable<ConfigurationGroupItem> AvailableGroups => GroupsRepository.Get();
        /// <summary>
        /// Initialized before any constructor body runs, so CurrentGroup is never null unless a
        /// caller sets null.
        /// </summary>
        protected ConfigurationGroupItem _currentGroup = ConfigurationGroupItem.GetNotAssignedItem();

        public virtual ConfigurationGroupItem CurrentGroup
        {
            get => _currentGroup;
            set => SetProperty(ref _currentGroup, value);
        }
        #endregion Properties
    }
}
