/*
 * Reads the first stored AppSettings record and returns its last used configuration, either as a
 * name or as a Guid depending on which provider interface the caller resolves. Both reads go
 * through GetAppSettings, so every call asks the repository's Get again.
 */
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Application;
using System;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Providers
{
    public class LastConfigurationInfoProvider : IProvider<string>, IProvider<Guid>
    {
        private IGetRepositoryWithMaybe<AppSettings> _appSettingsRepository;

        public LastConfigurationInfoProvider(IGetRepositoryWithMaybe<AppSettings> appSettingsRepository)
        {
            _appSettingsRepository = appSettingsRepository;
        }

        public string Provide()
        {
            AppSettings appSettings = GetAppSettings();
            // With no stored settings, the name comes back as an empty string rather than null.
            return appSettings != null ? appSettings.LastUsedConfigurationName : "";
        }

        Guid IProvider<Guid>.Provide()
        {
            AppSettings appSettings = GetAppSettings();
            // With no stored settings, the identifier comes back as Guid.Empty.
            return appSettings != null ? appSettings.LastUsedConfiguration : Guid.Empty;
        }

        private AppSettings GetAppSettings()
        {
            // Only the first record is used and any others are ignored.
            return _appSettingsRepository.Get().FirstOrDefault<AppSettings>();
        }
    }
}
