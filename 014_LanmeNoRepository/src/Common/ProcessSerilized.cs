/*
 * Turns the *.xml files directly inside one directory into objects of a requested type T, using
 * the AppDomainUtils.ApplicationData XML deserializer. SerializedTypeProvider holds the directory,
 * lists its files through FileListProvider, and returns either the bare objects or
 * DeserializedObjectFromFile<T> wrappers that add each file's FileInfo. Each file is tried in its
 * own try block, so a file that fails or yields null is skipped and the rest still load. An outer
 * catch turns any other failure into whatever list was built so far. The static lookup for a
 * single full path scans the same way but stops at the first matching file.
 */
using LanmeNo.Repository.Repositories.Interfaces;
using LanmeNo.Utilities;
using LanmeNo.Utilities.FileUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.Repository.Common
{
    /// <summary>
    /// Pairs a deserialized item with the FileInfo of the file it came from.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        private string path;
        private T item;
        private FileInfo fileInformation;

        public T Item { get { return item; } set { item = value; } }
        public FileInfo FileInformation { get { return fileInformation; } set { fileInformation = value; } }

        public IRepository<T> FileRep { get; set; }

        public DeserializedObjectFromFile(T item, string fullPath)
        {
            this.item = item;
            this.path = fullPath;
            // FileInformation is filled only when fullPath is non-blank and names an existing
            // file; otherwise, or if FileInfo throws, it stays null while Item is still set.
            if (!string.IsNullOrWhiteSpace(fullPath) && File.Exists(fullPath))
            {
                try
                {
                    fileInformation = new FileInfo(fullPath);
                }
                catch { }
            }
        }
    }

    public class SerializedTypeProvider
    {
        /// <summary>
        /// Bare file names, compared by exact string equality with Path.GetFileName of each listed
        /// file; null or empty excludes nothing. Only GetObjectsAndFileInfoFromPath consults this
        /// list.
        /// </summary>
        List<string> _excludeNames;
        public List<string> ExcludeNames { get { return _excludeNames; } set { _excludeNames = value; } }
        string _fileFilter = "*.xml";
        string _path;
        public SerializedTypeProvider(string path)
        {
            _path = path;
        }

        /// <summary>
        /// useCanDeserializeToCheck is passed unchanged to the deserializer for every file, and a
        /// missing directory gives an empty list.
        /// </summary>
        public List<T> GetObjectsFromPath<T>(bool useCanDeserializeToCheck = false)
        {
            var list = new List<T>();
            try
            {
                if (Directory.Exists(_path))
                {
                    // TopDirectoryOnly: files in subfolders are never read.
                    var files = FileListProvider.GetFilesFiltered(_path, _fileFilter, SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (var fileName in files)
                        {
                            try
                            {
                                var item = (T)AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(T), fileName, useCanDeserializeToCheck);
                                if (item != null)
                                    list.Add(item);
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            return list;
        }

        public List<DeserializedObjectFromFile<T>> GetObjectsAndFileInfoFromPath<T>(bool useCanDeserializeToCheck = false)
        {
            var list = new List<DeserializedObjectFromFile<T>>();
            try
            {
                if (Directory.Exists(_path))
                {
                    var files = FileListProvider.GetFilesFiltered(_path, _fileFilter, SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (var fileName in files)
                        {
                            try
                            {
                                // For example, with ExcludeNames holding "a.xml", a listed path
                                // ending in "a.xml" is skipped before any deserialization, while
                                // one ending in "A.xml" is not.
                                if (!_excludeNames.IsNullOrEmptyIList() && _excludeNames.Any(x => Path.GetFileName(fileName) == x))
                                {
                                    continue;
                                }

                                var item = (T)AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(T), fileName, useCanDeserializeToCheck);
                                if (item != null)
                                    list.Add(new DeserializedObjectFromFile<T>(item, fileName));
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            return list;
        }

        /// <summary>
        /// Ignores the instance directory and scans the folder of fullPath instead, deserializing
        /// listed files in order until one equals fullPath as a string; files listed before it are
        /// deserialized too. Returns null when the folder is missing or no listed name matches
        /// exactly.
        /// </summary>
        public static DeserializedObjectFromFile<T> GetObjectAndFileInfoFromFullPath<T>(string fullPath)
        {
            DeserializedObjectFromFile<T> retVal = null;
            try
            {
                var dir = Path.GetDirectoryName(fullPath);
                if (Directory.Exists(dir))
                {
                    var files = FileListProvider.GetFilesFiltered(dir, "*.xml", SearchOption.TopDirectoryOnly);
                    if (files != null)
                    {
                        foreach (var fileName in files)
                        {
                            try
                            {
                                var item = (T)AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(T), fileName, false);
                                // A target file that deserializes to null is passed over like a
                                // non-matching one.
                                if (item != null && fileName == fullPath)
                                {
                                    retVal = new DeserializedObjectFromFile<T>(item, fileName);
                                    break;
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }

            return retVal;
        }
    }

}
