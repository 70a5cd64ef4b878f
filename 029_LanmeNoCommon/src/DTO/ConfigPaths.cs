/*
 * Holds the list of configured locations and tracks which one is active through the IsSelected
 * flags, which the getters read and the setters change in place. Lookups take the first selected
 * entry in list order, so when several are flagged the earliest one wins. Existence checks look at
 * the disk and accept either a directory or a file. New entries are built through ConfigPath's
 * factory, or through the default factory when the list is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.Common.DTO {
    /// <summary>
    /// Contains all config path wrappers
    /// </summary>
    public class ConfigPaths {
        /// <summary>
        /// Gets the path, that has been set to 
        /// IsSelected = true.
        /// </summary>
        public ConfigPath GetConfigPath() {
            return Configs.FirstOrDefault(x => x.IsSelected);
        }
        public string GetPath() {
            return Configs.FirstOrDefault(x => x.IsSelected)?.PathText;
        }

        /// <summary>
        /// Every selected entry gets the new path, not only the first one; a null list leaves
        /// nothing to change.
        /// </summary>
        public void SetPath(string path) {
            if (Configs == null) {
                return;
            }

            foreach (var config in Configs) {
                if (config.IsSelected) {
                    config.PathText = path;
                }
            }
        }

        public void SetAllPathToFalse() {
            Configs?.ForEach(x => x.IsSelected = false);
        }

        private bool Exists(ConfigPath path) {
            return Exists(path?.PathText);
        }

        private bool Exists(string path) {
            return !string.IsNullOrEmpty(path) && (Directory.Exists(path) || File.Exists(path));
        }

        private List<string> GetExistingSharedPaths() {
            var existing = Configs?.FindAll(item => Exists(item) && item.Type == PathType.Shared);
            
            return existing?.Select(item => item.PathText).ToList();
        }

        /// <summary>
        /// Despite the name, entries are kept only when their path is non-empty and exists on disk
        /// as a directory or file; returns null when the list is null.
        /// </summary>
        public List<string> GetAllNotEmptyPaths() {
            var paths = Configs?.FindAll(path => Exists(path));
            return paths?.Select(item => item.PathText).ToList();
        }

        public void SetPersonalPathActive(string path) {
            if (Configs == null) {
                this.Configs = new DefaultPathSettingsFactory(defaultPersonalPath: path).Construct().Configs;
                return;
            }

            if (Configs.All(x => x.Type != PathType.Personal)) {
                Configs.Insert(0, ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, path));
            }

            ConfigPath personal = Configs.Find(x => x.Type == PathType.Personal);

            personal.IsSelected = true;
            personal.PathText = path;
        }

        public bool ActivateIfPathExists(string path) {
            if (Configs.All(x => x.PathText != path)) {
                return false;
            }

            this.SetAllPathToFalse();
            ConfigPath p = Configs.Find(x => x.PathText == path);
            p.IsSelected = true;
            p.PathText = path;

            return true;
        }
        /// <summary>
        /// Example: with one selected personal entry at path a, calling with b finds no exact
        /// match, so it clears every flag and appends a selected shared entry b; GetPath then
        /// returns b.
        /// </summary>
        public void ActivateOrAddNew(string path) {
            if (ActivateIfPathExists(path)) {
                return;
            }

            this.SetAllPathToFalse();
            Configs.Add(ConfigPath.Create(PathType.Shared, Guid.NewGuid(), true, path));
        }

        public List<ConfigPath> Configs { get; set; } = new();
    }
}
