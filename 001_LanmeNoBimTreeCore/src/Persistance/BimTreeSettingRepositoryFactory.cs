/*
 * Builds and initializes a repository manager for BimTree settings kept as XML in an
 * application-data folder chosen from the requested Revit categories. A single category gives a
 * folder named after it, and any other input shares "MultiCategories". `BimTreeSettings` is the
 * stored configuration, and its static helper reads the current configuration from that same
 * folder without building a manager.
 */
using System.Collections.Generic;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services;
using LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using LanmeNo.CommonControls.Services;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Data.Factory.Implemantations;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Utilities;
using Prism.Events;
using Autodesk.Revit.DB;
using System.Linq;
using LanmeNo.Repository.Data.Factory.Interfaces;

namespace LanmeNo.BimTreeCore.Persistance
{
    public class BimTreeSettingRepositoryFactory : IBimTreeSettingRepositoryFactory
    {
        /// <summary>
        /// Handed to every manager this factory builds.
        /// </summary>
        IEventAggregator _eventAggregator;
        public BimTreeSettingRepositoryFactory(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Every reader, provider and the manager itself share one location; the manager is
        /// initialized before it is returned.
        /// </summary>
        public RepositoryManager<BimTreeSettings> Construct(List<BuiltInCategory> bics)
        {
            // For example, [OST_Walls] gives "OST_Walls", while null, empty or two categories give
            // "MultiCategories", because `bics?.Count` is then null, 0 or 2.
            var repoFileName = bics?.Count == 1 ? bics[0].ToString() : "MultiCategories";
            var repoLocation = ConfigurePathsController.Create()
                .SetInitialPersonalPath(AppDomainUtils.ApplicationData.GetFolderInApplicationDataAndToolFolder(repoFileName, folderToolDependency: true))
                .GetActiveLocation();

            var repository = new XmlDirectoryRepository<BimTreeSettings>(repoLocation, new XmlFullReaderFactory<BimTreeSettings>());

            var xmlRepositoryFactory = new XmlRepositoryFullReaderFactory<BimTreeSettings>();

            // `fromAllUsers: true` here and on the manager below, so both look beyond the current
            // user's configurations.
            var availableConfigsProvider = new AvailableConfigsProvider<BimTreeSettings>(repoLocation, xmlRepositoryFactory, fromAllUsers: true);

            var currentRepositoryProvider = new CurrentRepositoryProvider<BimTreeSettings>(repository, new XmlRepositoryFullReaderFactory<CurrentRepository>());

            var repositoryManager = new RepositoryManager<BimTreeSettings>(
                repoLocation,
                currentRepositoryProvider, availableConfigsProvider,
                new GenericEmptyConfigsChecker<BimTreeSettings>(),
                defaultConfigurations: new DefaultBimTreeSettingsFactory(bics?.ToList()),
                repository,
                xmlRepositoryFactory,
                _eventAggregator,
                fromAllUsers: true
            );
            repositoryManager.Initialize();

            return repositoryManager;
        }

    }
    /// <summary>
    /// Configuration persisted as XML for the BimTree tool.
    /// </summary>
    public class BimTreeSettings : LanmeNo.Repository.Configuration.Interfaces.IConfiguration
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
        public bool ShowDynamicSectionBox { get; set; }

        /// <summary>
        /// Derives the folder the same way `Construct` does, so both must change together; it falls
        /// back to `DefaultBimTreeSettingsFactory` with the caller's own list.
        /// </summary>
        public static BimTreeSettings GetCurrentConnfig(List<BuiltInCategory> bics)
        {
            var repoFileName = bics?.Count == 1 ? bics[0].ToString() : "MultiCategories";
            var repoLocation = ConfigurePathsController.Create()
               .SetInitialPersonalPath(AppDomainUtils.ApplicationData.GetFolderInApplicationDataAndToolFolder(repoFileName, folderToolDependency: true))
               .GetActiveLocation();
            return new LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services.CurrentRepositoryProvider<BimTreeSettings>(
            directoryRepository: new LanmeNo.Repository.Repositories.Implementations.XmlDirectoryRepository<BimTreeSettings>(repoLocation, new LanmeNo.Repository.Data.Factory.Implemantations.XmlFullReaderFactory<BimTreeSettings>()),
            currentRepositoryFileFactory: new LanmeNo.Repository.Data.Factory.Implemantations.XmlRepositoryFullReaderFactory<LanmeNo.Repository.Configuration.CurrentRepository>()
            ).GetCurrentRepository(new DefaultBimTreeSettingsFactory(bics));
        }

        /// <summary>
        /// Lists start empty rather than null, so a new instance can be enumerated without checks.
        /// </summary>
        public List<string> GroupingParametersGroupsGuids { get; set; } = new List<string>();
        public List<LanmeNo.BimCore.Models.Parameters.ParamInfoUidDto> GroupingParameterGuids { get; set; } = new List<LanmeNo.BimCore.Models.Parameters.ParamInfoUidDto>();
        public List<LanmeNo.BimCore.Models.Parameters.ParamInfoUidDto> ColumnParameterGuids { get; set; } = new List<LanmeNo.BimCore.Models.Parameters.ParamInfoUidDto>();
    }
}
