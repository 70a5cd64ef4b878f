/*
 * Declares path-based reading of T: several paths into a list, one path into Maybe<T>, plus
 * writing.
 */
using LanmeNo.CollectionExtensions;
using System.Collections.Generic;

namespace LanmeNo.Repository.Data.Xml.Interfaces;

public interface IXmlReaderWithMaybe<T>
{
    List<T> DeserializeItems(IEnumerable<string> fullPaths);
    Maybe<T> DeserializeItem(string fullPath);
    void SerializeItem(T item, string fullPath);
}
