/*
 * Lists the files of a folder that match a pattern such as "*.xml", in name order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.Utilities.FileUtils
{
    public class FileListProvider
    {
        private readonly string _path;
        private readonly SearchOption _searchOption;
        private readonly string _filter;

        /// <summary>A provider for one folder; without a filter it lists family files (*.rfa).</summary>
        public FileListProvider(string path, SearchOption searchOption, string filter = "*.rfa")
        {
            _path = path;
            _searchOption = searchOption;
            _filter = filter;
        }

        /// <summary>The folder's matching files as full paths, or as file names when fullPaths is false; null when the folder is missing.</summary>
        public List<string> GetObjectsFromPath(bool fullPaths)
        {
            var files = GetFilesFiltered(_path, _filter, _searchOption);
            return fullPaths || files == null ? files : files.Select(Path.GetFileName).ToList();
        }

        /// <summary>Full paths of the matching files, sorted by path ignoring case; null when the folder is missing.</summary>
        public static List<string> GetFilesFiltered(string path, string filter, SearchOption searchOption)
        {
            if (!Directory.Exists(path))
                return null;
            return Directory.GetFiles(path, filter, searchOption).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }
}
