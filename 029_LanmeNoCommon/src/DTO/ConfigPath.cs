/*
 * Describes one configured settings location: its kind (personal, company or shared), a Guid,
 * whether it is the active one, and the folder or file path. Instances come only from the two
 * static factory methods, because the constructor is private. ConfigPaths keeps a list of them and
 * decides which one is active.
 */
using System;

namespace LanmeNo.Common.DTO {
    /// <summary>
    /// A wrapper class used in creation 
    /// of json string with list of all paths
    /// </summary>
    public class ConfigPath {
        /// <summary>
        /// Sets the path as personal, company or shared
        /// </summary>
        public PathType Type { get; set; }
        /// <summary>
        /// Just a wrapper
        /// </summary>
        public Guid Uid { get; set; }
        /// <summary>
        /// Sets the path as currently selected
        /// </summary>
        public bool IsSelected { get; set; }
        /// <summary>
        /// The path itself
        /// </summary>
        public string PathText { get; set; }

        private ConfigPath() {

        }

        /// <summary>
        /// Creates an empty config path, without any data
        /// </summary>
        public static ConfigPath CreateEmpty(PathType type) {
            // The empty entry still gets a fresh Guid, so empty entries never share one; it starts
            // unselected with a null path.
            return Create(type, Guid.NewGuid(), false, null);
        }
        /// <summary>
        /// Creates default config path
        /// </summary>
        public static ConfigPath Create(PathType type, Guid uid, bool isSelected, string path) {
            return new ConfigPath() {
                Type = type,
                Uid = uid,
                IsSelected = isSelected,
                PathText = path
            };
        }
    }
}
