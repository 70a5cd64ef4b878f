/*
 * Remembers which configuration of a repository folder is the active one: the folder keeps a small
 * file with the active configuration's name and GUID, and the configurations are kept in the
 * folder as files named by their GUID. With no remembered or no loadable configuration, the first
 * default configuration is the active one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Repository.Configuration;
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;

namespace LanmeNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Services
{
    public class CurrentRepositoryProvider<T> where T : class, IConfiguration
    {
        public const string CurrentRepositoryFileName = "_CurrentRepository.xml";

        private readonly IDirectoryRepository<T> _directoryRepository;
        private readonly IFactory<IRepository<CurrentRepository>, string> _currentRepositoryFileFactory;

        public CurrentRepositoryProvider(IDirectoryRepository<T> directoryRepository, IFactory<IRepository<CurrentRepository>, string> currentRepositoryFileFactory)
        {
            _directoryRepository = directoryRepository;
            _currentRepositoryFileFactory = currentRepositoryFileFactory;
        }

        private IRepository<CurrentRepository> CurrentRepositoryFile =>
            _currentRepositoryFileFactory.Construct(Path.Combine(_directoryRepository.RepositoryFullPath, CurrentRepositoryFileName));

        /// <summary>The remembered configuration, loaded from the folder; else the first default one.</summary>
        public T GetCurrentRepository(IFactory<List<T>> defaultConfigurations)
        {
            string guid = CurrentRepositoryFile.Load()?.GUID;
            T current = string.IsNullOrWhiteSpace(guid) ? null : _directoryRepository.Load(guid);

            return current ?? defaultConfigurations?.Construct()?.FirstOrDefault();
        }

        public void SetCurrentRepository(T configuration)
        {
            if (configuration == null)
                return;

            CurrentRepositoryFile.Save(new CurrentRepository { ConfigurationName = configuration.ConfigurationName, GUID = configuration.GUID });
        }
    }
}
