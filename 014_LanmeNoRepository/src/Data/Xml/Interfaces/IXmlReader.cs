/*
 * Declares reading one T and writing one, with a bool result.
 */
namespace LanmeNo.Repository.Data.Xml.Interfaces;

public interface IXmlReader<T>
{
    T DeserializeItem();
    bool SerializeItem(T item);
}
