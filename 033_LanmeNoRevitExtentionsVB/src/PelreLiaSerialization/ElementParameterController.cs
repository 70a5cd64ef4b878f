/*
 * Declares the parameter kinds Instance, Type and System, numbered from one. Also declares an
 * interface that exposes a readable and writable serializable dictionary of settings, with string
 * keys and object values.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using LanmeNo.Utilities.SerializationUtils;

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
