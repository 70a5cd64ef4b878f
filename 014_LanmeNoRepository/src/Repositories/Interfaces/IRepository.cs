/*
 * Declares saving, loading and deleting a single T, with a settable access mode.
 */
using System.Xml.Serialization;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IRepository<T>
{
    void SetAccessMode(AccessType mode);
    AccessType GetAccessMode();
    bool Save(T item);
    T Load();
    bool Delete();
}
