/*
 * Base of the frame's stored pieces (segments, curve records) that carry settings of their own
 * under string keys: flags and values the framing commands set on a piece and read back later,
 * kept with the piece when the frame is stored (XML). Reading a key that is missing, or of another
 * type, gives the default. Values of other types than the plain ones are kept as their XML text
 * (the serialized settings).
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class AdditionalSettingsBase
    {
        public AdditionalSettingsBase()
        {
        }

        /// <summary>A piece with a copy of the other's settings.</summary>
        public AdditionalSettingsBase(AdditionalSettingsBase other)
        {
            if (other?.Settings != null)
            {
                Settings = new SerializableDictionary<string, object>();
                foreach (var pair in other.Settings)
                    Settings.Add(pair.Key, pair.Value);
            }
        }

        public SerializableDictionary<string, object> Settings { get; set; }

        /// <summary>Settings kept with the piece while the frame is updated only; not stored with it.</summary>
        [XmlIgnore]
        public Dictionary<string, object> AdditionalSettings { get; set; }

        public bool HasSetting(string key) => Settings != null && key != null && Settings.ContainsKey(key);

        public T GetSetting<T>(string key) => GetSetting(key, out T value) ? value : default;

        public bool GetSetting<T>(string key, out T value)
        {
            value = default;
            if (HasSetting(key) && Settings[key] is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }

        public void SetSetting<T>(string key, T value)
        {
            Settings ??= new SerializableDictionary<string, object>();
            Settings[key] = value;
        }

        public bool HasSerializedSetting(string key) => HasSetting(key);

        /// <summary>Keeps the value as its XML text.</summary>
        public void SetSerializedSetting<T>(string key, T value) => SetSetting(key, Serializer.SerializeXml(value));

        public T GetSerializedSetting<T>(string key) => GetSerializedSetting(key, out T value) ? value : default;

        public bool GetSerializedSetting<T>(string key, out T value)
        {
            value = default;
            if (!GetSetting(key, out string xml) || string.IsNullOrEmpty(xml))
                return false;
            try
            {
                value = (T)xml.DeserializeXml(typeof(T), true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void RemoveSetting(string key)
        {
            if (HasSetting(key))
                Settings.Remove(key);
        }
    }
}
