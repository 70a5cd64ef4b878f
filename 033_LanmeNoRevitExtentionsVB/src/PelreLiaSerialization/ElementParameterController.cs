using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace LanmeNo.Revit.Extentions.VB.PelreLiaSerialization
{
    public enum ParameterType
    {
        Instance = 1,
        Type,
        System
    }

    public interface ISettingsProvider
    {
        SerializableDictionary<string, object> Settings { get; set; }
    }
}
