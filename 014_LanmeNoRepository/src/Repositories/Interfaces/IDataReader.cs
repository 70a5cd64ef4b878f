/*
 * Declares getting a T and a parameterless save that reports success as bool.
 */
using System.Xml.Serialization;
using System.Net.Http;
using LanmeNo.Repository.Data.Xml.Interfaces;

namespace LanmeNo.Repository.Repositories.Interfaces;

public interface IDataReader<T>
{
    T GetData();
    bool SaveData();


}
