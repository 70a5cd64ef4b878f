using LanmeNo.CollectionExtensions;
using LanmeNo.Repository.Repositories.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.DataAccess.Repositories
{
    public class FileRepository : IGetRepositoryWithMaybe<string>, IGetRepositoryWithId<string>
    {
        private string _extension;
        private string _directory;

        public List<string> ConfigNamesToIgnore = new List<string>();

        public FileRepository(string directory, string extension)
        {
            if (extension == null)
            {
                throw new ArgumentNullException(nameof(extension));
            }

            if (directory == null)
            {
                throw new ArgumentNullException("directoryProvider");
            }

            this._directory = directory;
            this._extension = extension;            
        }

        public List<string> Get() => GetFiles()
            .Where(x => !ConfigNamesToIgnore.Any(y => x.Name == y))
            .Select(f => Path.GetFileNameWithoutExtension(f.FullName))
            .ToList();

        public Maybe<string> Get(string id) => Maybe<string>.Some(GetFile(id + _extension));

        public IEnumerable<FileInfo> GetFiles()
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(_directory);
            return !directoryInfo.Exists ? Enumerable.Empty<FileInfo>() : directoryInfo.EnumerateFiles("*" + _extension);
        }

        public string GetFile(string fileName) => this.GetFiles().FirstOrDefault(f => f.Name == fileName) != null ? fileName : null;


    }
}
