/*
 * Provides one custom join configuration repository per folder, created only through
 * GetCachedRepository, which hands the global cache manager the folder name and a factory that
 * builds a new instance. Once every configuration has been read from file, each item's types are
 * checked against the last seen types filter before the base handling continues. GetPath places
 * the folder under the main tool folder.
 */
using System.Collections.Generic;
using LanmeNo.Repository.Common;
using LanmeNo.Repository.Repositories.Implementations;
using LanmeNo.Revit.FramingExtensions4D.Classes.Cache;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CachedCustomJoinVmRepository : GenericRepository<CustomJoinVm>
    {
        private readonly string _folderName;

        private CachedCustomJoinVmRepository(string folderName) : base(false)
        {
            _folderName = folderName;
            Init();
        }

        public static CachedCustomJoinVmRepository
            GetCachedRepository(string folderName)
        {
            return Cache.GlobalCache.CacheManager.Get(folderName,
                () => new CachedCustomJoinVmRepository(folderName));
        }

        protected override IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> OnAllConfigurationsWasReadFromRepository(
            IEnumerable<DeserializedObjectFromFile<CustomJoinVm>> configs)
        {
            try
            {
                // When GlobalBeamsCache is null, the checker receives a null filter. Any exception
                // during the checks is caught, so the configurations still reach the base handler.
                var ch = new TypesChecker(GLOBAL_SETTINGS.GlobalBeamsCache
                    ?.LastSeenTypesFilter);
                foreach (var i in configs)
                {
                    TemporalyFindTypesByIdCustomConnectionHelper.CheckTypes(i.Item, ch);
                }
            }

            catch
            {
            }
            return base.OnAllConfigurationsWasReadFromRepository(configs);
        }

        public override string GetPath()
        {
            // For folder "A", the result is the main tool folder, then CustomFramingJoins, then A,
            // then the CONF_PREFIX segment.
            return System.IO.Path.Combine(ConfigurationRepositoryPathUtils
                .GetFramingToolsMainToolFolder(), "CustomFramingJoins", _folderName,
                GLOBAL_PARAMETERS.CONF_PREFIX);
        }
    }
}
