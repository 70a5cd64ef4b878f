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
        /// <summary>Full paths of the matching files, sorted by path ignoring case; null when the folder is missing.</summary>
        public static List<string> GetFilesFiltered(string path, string filter, SearchOption searchOption)
        {
            if (!Directory.Exists(path))
                return null;
            return Directory.GetFiles(path, filter, searchOption).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }
}
