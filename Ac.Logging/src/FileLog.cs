/*
 * A log file: each line written is appended to it at once.
 */
using System.IO;

namespace Ac.Logging
{
    public class FileLog
    {
        /// <summary>
        /// The lock serializes WriteLine calls on this instance, so concurrent lines don't
        /// interleave.
        /// </summary>
        private readonly object _lock = new object();

        public FileLog(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public void WriteLine(string text)
        {
            lock (_lock)
            {
                string folder = Path.GetDirectoryName(FilePath);
                // A bare file name gives an empty folder, so no directory is created and the file
                // lands in the working directory.
                if (!string.IsNullOrEmpty(folder))
                    Directory.CreateDirectory(folder);
                // AppendAllText creates the file when it is missing.
                File.AppendAllText(FilePath, text + System.Environment.NewLine);
            }
        }
    }
}
