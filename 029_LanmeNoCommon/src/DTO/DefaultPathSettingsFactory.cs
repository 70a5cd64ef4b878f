/*
 * Builds the starting ConfigPaths: a selected personal entry and an unselected company entry, each
 * with a new Guid on every Construct call.
 */
using System;
using System.IO;
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Common.DTO {
    public class DefaultPathSettingsFactory : IFactory<ConfigPaths> {
        private readonly string _defaultPersonalPath;
        private readonly string _defaultCompanyPath;

        public DefaultPathSettingsFactory(string defaultPersonalPath = null, bool allowEmpty = false, string defaultCompanyPath = null) {
            string defaultLocalFolder = ApplicationData.GetApplicationDataAndToolFolder();

            // A non-blank argument is used as given. A blank or null one becomes an empty string
            // when allowEmpty is true, and otherwise the folder returned by
            // ApplicationData.GetApplicationDataAndToolFolder.
            this._defaultPersonalPath = string.IsNullOrWhiteSpace(defaultPersonalPath) ? allowEmpty ? "" : defaultLocalFolder : defaultPersonalPath;
            // The company path is kept as passed and stays null when omitted.
            this._defaultCompanyPath = defaultCompanyPath;
        }

        public ConfigPaths Construct() {
            return ConstructDefault();
        }

        private ConfigPaths ConstructDefault() {
            return new ConfigPaths() {
                Configs = {
                    ConfigPath.Create(PathType.Personal, Guid.NewGuid(), isSelected: true, _defaultPersonalPath),
                    ConfigPath.Create(PathType.Company, Guid.NewGuid(), isSelected: false, _defaultCompanyPath),
                }
            };
        }

        public static ConfigPaths Create(string defaultPersonalPath = null) {
            return new DefaultPathSettingsFactory(defaultPersonalPath).Construct();
        }
    }

}
