/*
 * The add-in's folder under the user's application data, where settings and logs are kept.
 */
using System;
using System.IO;

namespace LanmeNo.Utilities.AppDomainUtils
{
    public static class ApplicationData
    {
        public static string GetApplicationDataFolder()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), GetToolNameFolderName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The name of the add-in's folder under the user's application data.</summary>
        public static string GetToolNameFolderName() => "LanmeNo";

        public static string GetFileName(string fileName) => Path.Combine(GetApplicationDataFolder(), fileName);

        /// <summary>The application data folder, as callers that keep their own subfolders in it ask for it.</summary>
        public static string GetApplicationData() => GetApplicationDataFolder();

        /// <summary>The tool's own folder under application data; the add-in keeps one for all its tools.</summary>
        public static string GetApplicationDataAndToolFolder() => GetApplicationDataFolder();

        /// <summary>
        /// A subfolder, created if missing, of the tool's folder (folderToolDependency) or else of
        /// the application data folder.
        /// </summary>
        public static string GetFolderInApplicationDataAndToolFolder(string folderName, bool folderToolDependency = false)
        {
            // The tool's folder is the application data folder, so folderToolDependency picks the same parent.
            string folder = Path.Combine(GetApplicationDataFolder(), folderName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Reads an object of the given type from an XML file; null when the file is not there.
        /// With checkCanDeserialize a file holding another root element also gives null.
        /// </summary>
        public static object DeserializeXmlFromPath(Type type, string path, bool checkCanDeserialize = false)
        {
            if (!File.Exists(path))
                return null;
            return SerializationUtils.Serializer.DeserializeXml(type, path, false, checkCanDeserialize);
        }

        /// <summary>Writes the object as XML to the path, creating its folder first.</summary>
        public static void SerializeXmlWithPath(object item, string path)
        {
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            SerializationUtils.Serializer.SerializeXml(item, path);
        }

        /// <summary>
        /// Reads an object of the given type from a file in the application data folder (a rooted
        /// path is taken as it is); null when the file is not there.
        /// </summary>
        public static object DeserializeXml(Type type, string fileName, bool checkCanDeserialize = false) => DeserializeXmlFromPath(type, GetFileName(fileName), checkCanDeserialize);

        /// <summary>Writes the object as XML to a file in the application data folder (or a rooted path).</summary>
        public static void SerializeXml(object item, string fileName) => SerializeXmlWithPath(item, GetFileName(fileName));

        /// <summary>
        /// The full path of a file in the application data folder; with deleteExisting a file
        /// already there is deleted first, so the caller writes a fresh one.
        /// </summary>
        public static string GetFileName(string fileName, bool deleteExisting)
        {
            string path = GetFileName(fileName);
            if (deleteExisting && File.Exists(path))
                File.Delete(path);
            return path;
        }

        /// <summary>What GetFileName does about the file (or its folder) before giving its path.</summary>
        public enum FileExistsAction
        {
            /// <summary>Nothing.</summary>
            None,
            /// <summary>Nothing: the path as it is, unchecked.</summary>
            UseDefaultWithoutCheck,
            /// <summary>An existing file is left as it is.</summary>
            LeaveExisting,
            /// <summary>The file's folder is made, so the file can be written.</summary>
            Create,
            /// <summary>The file's folder is made, so the file can be written.</summary>
            CreateIfNotExists,
            /// <summary>An existing file is deleted, so the caller writes a fresh one.</summary>
            Overwrite,
            /// <summary>A missing file throws FileNotFoundException.</summary>
            Exception,
            /// <summary>A missing file throws FileNotFoundException.</summary>
            ThrowIfDoesNotExist
        }

        /// <summary>The full path of a file in the application data folder, after the given action.</summary>
        public static string GetFileName(string fileName, FileExistsAction action)
        {
            string path = GetFileName(fileName);
            switch (action)
            {
                case FileExistsAction.Create:
                case FileExistsAction.CreateIfNotExists:
                    string folder = Path.GetDirectoryName(path);
                    if (!string.IsNullOrEmpty(folder))
                        Directory.CreateDirectory(folder);
                    break;
                case FileExistsAction.Overwrite:
                    if (File.Exists(path))
                        File.Delete(path);
                    break;
                case FileExistsAction.Exception:
                case FileExistsAction.ThrowIfDoesNotExist:
                    if (!File.Exists(path))
                        throw new FileNotFoundException("File not found.", path);
                    break;
            }
            return path;
        }

        /// <summary>The full path of a file in the application data folder; same as GetFileName.</summary>
        public static string GetFilePath(string fileName) => GetFileName(fileName);

        /// <summary>
        /// The full path of a file in the tools' folder, which the add-in keeps together with its
        /// application data; the folder is always created, whatever createFolder says.
        /// </summary>
        public static string GetFileNameInToolsFolder(string fileName, bool createFolder)
            => Path.Combine(GetApplicationDataAndToolFolder(), fileName);

        /// <summary>
        /// The path of a folder in the parent folder, after the given action: made when missing
        /// (Create, CreateIfNotExists, LeaveExisting, Overwrite), or a missing folder throws
        /// DirectoryNotFoundException (Exception, ThrowIfDoesNotExist); else the path unchecked.
        /// </summary>
        public static string GetFolderNameInFolder(string toolNameFolderName, string parentFoldePath, FileExistsAction action = FileExistsAction.None)
        {
            string path = Path.Combine(parentFoldePath ?? string.Empty, toolNameFolderName ?? string.Empty);
            switch (action)
            {
                case FileExistsAction.Create:
                case FileExistsAction.CreateIfNotExists:
                case FileExistsAction.LeaveExisting:
                case FileExistsAction.Overwrite:
                    Directory.CreateDirectory(path);
                    break;
                case FileExistsAction.Exception:
                case FileExistsAction.ThrowIfDoesNotExist:
                    if (!Directory.Exists(path))
                        throw new DirectoryNotFoundException(path);
                    break;
            }
            return path;
        }

        /// <summary>Deletes the file at the full path if it is there.</summary>
        public static void DeleteFileByFullPath(string path)
        {
            if (File.Exists(path))
                File.Delete(path);
        }

        /// <summary>Deletes a file of the application data folder (or a rooted path) if it is there.</summary>
        public static void DeleteFile(string fileName)
        {
            string path = GetFileName(fileName);
            if (File.Exists(path))
                File.Delete(path);
        }
    }
}
