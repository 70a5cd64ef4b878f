/*
 * Declares storage of T by file name under a settable directory path, where Save returns a string.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IDirectoryRepository<T>
{
    string RepositoryFullPath { get; set; }
    string Save(string fileName, T item);
    T Load(string fileName);
    bool Delete(string fileName);
    List<T> GetAll();
}
