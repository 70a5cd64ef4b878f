/*
 * Creates a new XmlFullReader<T> for each path through the one-argument constructor, so the
 * can-deserialize check stays off.
 */
using LanmeNo.Repository.Data.Factory.Interfaces;
using LanmeNo.Repository.Data.Xml.Implemantations;
using LanmeNo.Repository.Data.Xml.Interfaces;

namespace LanmeNo.Repository.Data.Factory.Implemantations
{
    public class XmlFullReaderFactory<T> : IFactory<IXmlReader<T>, string> where T : class
    {
        public IXmlReader<T> Construct(string repositoryPath)
        {
            return new XmlFullReader<T>(repositoryPath);
        }
    }
}
