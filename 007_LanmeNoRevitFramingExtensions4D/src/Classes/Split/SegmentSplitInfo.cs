/*
 * One split of a frame's plates or noggings: the plane it cuts along, the gap it leaves
 * (SplitOffset), which plates it cuts and why, and the settings the command that made it keeps on it
 * (the stud or wall it came from, the plate row, top or bottom, ...), kept with the frame (XML).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplit;
using LanmeNo.Utilities.SerializationUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class SegmentSplitInfo : AdditionalSettingsBase
    {
        public SegmentSplitInfo()
        {
            Settings = new SerializableDictionary<string, object>();
        }

        [System.Xml.Serialization.XmlIgnore]
        public FrameDatumPlane SplitPlane { get; set; }

        /// <summary>Width of the gap the split leaves; 0 for a plain cut.</summary>
        public double SplitOffset { get; set; }

        public SplitPlateTypes SplitPlateType { get; set; }

        public SplitReasons SplitReason { get; set; }

        /// <summary>The setting as text (null where it is missing), so that settings compare by value.</summary>
        public string GetSetting(string key) => HasSetting(key) ? Settings[key]?.ToString() : null;

        public int GetSettingInt(string key) => HasSetting(key) && int.TryParse(Settings[key]?.ToString(), out int value) ? value : 0;

        public bool GetSettingBool(string key) => HasSetting(key) && bool.TryParse(Settings[key]?.ToString(), out bool value) && value;

        /// <summary>How the pieces at an automatic plate split are lengthened; null where the split has none.</summary>
        public AutoSplitPlateData GetSplitLengtheningData() => GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);

        public void SetSplitLengtheningData(AutoSplitPlateData data) => SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, data);
    }
}
