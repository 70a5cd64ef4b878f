/*
 * Lists the configurations kept in a repository folder: every XML file of the folder that loads as
 * a configuration with a GUID, ordered by name. The file that remembers the active configuration
 * is not one of them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    public class AvailableConfigsProvider<T> where T : class, IConfiguration
    {
        private readonly string _repositoryLocation;
        private readonly IFactory<IRepository<T>, string> _repositoryFactory;

        /// <summary>
        /// fromAllUsers: the folder is shared by all users, so every user's configurations are
        /// listed (the files carry no owner here).
        /// </summary>
        public AvailableConfigsProvider(string repositoryLocation, IFactory<IRepository<T>, string> repositoryFactory, bool fromAllUsers)
        {
            _repositoryLocation = repositoryLocation;
            _repositoryFactory = repositoryFactory;
        }

        public List<T> Provide()
        {
            if (string.IsNullOrWhiteSpace(_repositoryLocation) || !Directory.Exists(_repositoryLocation))
                return new List<T>();

            return Directory.GetFiles(_repositoryLocation, "*.xml")
                .Where(path => Path.GetFileName(path) != CurrentRepositoryProvider<T>.CurrentRepositoryFileName)
                .Select(path => _repositoryFactory.Construct(path).Load())
                .Where(config => !string.IsNullOrWhiteSpace(config?.GUID))
                .OrderBy(config => config.ConfigurationName)
                .ToList();
        }
    }
}
