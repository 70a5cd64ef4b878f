/*
 * File-system checks shared by the parts.
 */
using System.IO;

namespace LanmeNo.Utilities
{
    public static class InputOutputUtilities
    {
        /// <summary>False for a blank path as well as for a missing file.</summary>
        public static bool FileExists(this string path) => !string.IsNullOrWhiteSpace(path) && File.Exists(path);

        public static bool DirectoryExists(string path) => !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);

        /// <summary>Opens the file with the program the system associates with it.</summary>
        public static void RunFile(string path) =>
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(path) { UseShellExecute = true });

        /// <summary>The folder part of a file path.</summary>
        public static string GetFileDirectoryPath(this string path) => Path.GetDirectoryName(path);

        public static string GetFileName(string path) => Path.GetFileName(path);

        public static string GetFileNameWithoutExtension(this string path) => Path.GetFileNameWithoutExtension(path);

        /// <summary>The user's temporary folder, ending in a separator so that a file name can be appended.</summary>
        public static string GetTempPath() => Path.GetTempPath();

        /// <summary>Deletes the file if it is there; false when it is missing or cannot be deleted.</summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (!FileExists(path))
                    return false;
                File.Delete(path);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Moves the folder to its new path; false when it is missing or cannot be moved.</summary>
        public static bool RenameDirectory(string sourcePath, string targetPath)
        {
            try
            {
                if (!DirectoryExists(sourcePath))
                    return false;
                Directory.Move(sourcePath, targetPath);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Deletes the folder with everything in it; false when it is missing or cannot be deleted.</summary>
        public static bool DeleteDirectory(string path)
        {
            try
            {
                if (!DirectoryExists(path))
                    return false;
                Directory.Delete(path, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Copies the file, replacing one at the target; false when it cannot be copied.</summary>
        public static bool CopyFile(string sourcePath, string targetPath)
        {
            try
            {
                File.Copy(sourcePath, targetPath, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Moves the file, replacing one at the target; false when it cannot be moved.</summary>
        public static bool MoveFile(string sourcePath, string targetPath)
        {
            try
            {
                File.Move(sourcePath, targetPath, true);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Makes the file writable; false when its attributes cannot be changed.</summary>
        public static bool RemoveReadOnlyAtribute(string path)
        {
            try
            {
                File.SetAttributes(path, File.GetAttributes(path) & ~FileAttributes.ReadOnly);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }


        /// <summary>
        /// Copies the files matching the pattern from the folder and its subfolders into the target folder,
        /// keeping the subfolders; a file already at the target is replaced only when overwrite is set.
        /// </summary>
        public static void CopyDirectoryAndSubDirectories(string sourcePath, string targetPath, bool overwrite, string searchPattern)
        {
            if (!DirectoryExists(sourcePath))
                return;
            Directory.CreateDirectory(targetPath);
            foreach (var file in Directory.GetFiles(sourcePath, searchPattern, SearchOption.AllDirectories))
            {
                var target = Path.Combine(targetPath, Path.GetRelativePath(sourcePath, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                if (overwrite || !File.Exists(target))
                    File.Copy(file, target, true);
            }
        }

        /// <summary>Makes the folder (and the folders above it) when it is not there yet.</summary>
        public static void CreateDirectory(this string path) => System.IO.Directory.CreateDirectory(path);

        /// <summary>Whether the folder holds no file and no folder; a missing folder counts as empty.</summary>
        public static bool IsDirectoryEmpty(string path) =>
            !DirectoryExists(path) || !Directory.EnumerateFileSystemEntries(path).GetEnumerator().MoveNext();

        /// <summary>
        /// Makes the folder; when one of that name is there already, the first free name with
        /// "_1", "_2", ... added is made instead and handed back in path. False when it can't be made.
        /// </summary>
        public static bool CreateDirectoryWithNumber(ref string path)
        {
            try
            {
                var candidate = path;
                for (var i = 1; Directory.Exists(candidate); i++)
                    candidate = path + "_" + i;
                Directory.CreateDirectory(candidate);
                path = candidate;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>Whether a file can be written in the folder: one is written there and deleted again.</summary>
        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            if (!DirectoryExists(folder))
                return false;
            try
            {
                var testFile = Path.Combine(folder, Path.GetRandomFileName());
                File.WriteAllText(testFile, "");
                File.Delete(testFile);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>Whether the path is short enough (under 260 characters) to be written; with showMessage, a too long path is told.</summary>
        public static bool CheckFilePathLength(this string path, bool showMessage)
        {
            var ok = !string.IsNullOrEmpty(path) && path.Length < 260;
            if (!ok && showMessage)
                System.Windows.Forms.MessageBox.Show("The path is too long: " + path, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            return ok;
        }
    }
}
