/*
 * Builds the repository manager of the quick-hide settings: one repository for the quick-hide
 * tree, kept in the tool's folder, whatever categories it shows (they are part of the settings).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Services;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Data.Factory.Implemantations;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Repositories.Implementations;
using Prism.Events;

namespace LanmeNo.BimTreeCore.Persistance.QuickHide
{
    /// <summary>
    /// The categories only reach the default configurations; the repository location and the stored
    /// settings are the same whatever is passed.
    /// </summary>
    public class QuickHideSettingRepositoryFactory : IFactory<RepositoryManager<QuickHideSettings>, List<BuiltInCategory>>
    {
        /// <summary>
        /// Folder name of the store, placed under the application data and tool folder.
        /// </summary>
        private const string RepositoryFolder = "QuickHide";

        private readonly IEventAggregator _eventAggregator;

        public QuickHideSettingRepositoryFactory(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public RepositoryManager<QuickHideSettings> Construct(List<BuiltInCategory> bics)
        {
            // Sets the personal path to the QuickHide folder and takes the active location, which
            // the repository, the available-configs provider and the manager all share.
            var repoLocation = ConfigurePathsController.Create()
                .SetInitialPersonalPath(AppDomainUtils.ApplicationData.GetFolderInApplicationDataAndToolFolder(RepositoryFolder, folderToolDependency: true))
                .GetActiveLocation();

            // This one repository instance goes both to the current-repository provider and to the
            // manager, so both read and write the same store.
            var repository = new XmlDirectoryRepository<QuickHideSettings>(repoLocation, new XmlFullReaderFactory<QuickHideSettings>());
            // One reader factory serves both the available-configs provider and the manager.
            var xmlRepositoryFactory = new XmlRepositoryFullReaderFactory<QuickHideSettings>();

            // Configurations are gathered from all users' folders, and
            // DefaultQuickHideSettingsFactory supplies a configuration showing bics when none
            // exist.
            var repositoryManager = new RepositoryManager<QuickHideSettings>(
                repoLocation,
                new CurrentRepositoryProvider<QuickHideSettings>(repository, new XmlRepositoryFullReaderFactory<CurrentRepository>()),
                new AvailableConfigsProvider<QuickHideSettings>(repoLocation, xmlRepositoryFactory, fromAllUsers: true),
                new GenericEmptyConfigsChecker<QuickHideSettings>(),
                defaultConfigurations: new DefaultQuickHideSettingsFactory(bics),
                repository,
                xmlRepositoryFactory,
                _eventAggregator,
                fromAllUsers: true
            );
            // Initialize runs before returning, so callers get a manager that is already set up.
            repositoryManager.Initialize();

            return repositoryManager;
        }
    }
}
