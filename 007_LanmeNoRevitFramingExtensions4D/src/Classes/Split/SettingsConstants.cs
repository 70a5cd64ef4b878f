/*
 * Keys under which the framing commands keep their settings on split infos and segments (see
 * SegmentSplitInfo.Settings, AdditionalSettingsBase): each key is its own name.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// Each value is the key text itself, and SegmentSplitInfo keeps its settings in a serialized
    /// dictionary under these keys. Changing a value would leave settings already saved under the
    /// old text unfound, so GetSetting would give null, GetSettingInt 0 and GetSettingBool false.
    /// </summary>
    public static class SettingsConstants
    {
        public const string AutoPlateSplitWithFreeDistanceSplitPoint = "AutoPlateSplitWithFreeDistanceSplitPoint";
        public const string EndGapInLayerSplitInfo = "EndGapInLayerSplitInfo";
        public const string EndSplitInfo = "EndSplitInfo";
        public const string HeaderBracesInfo = "HeaderBracesInfo";
        public const string IndexOfNoggingsInNoggingManager = "IndexOfNoggingsInNoggingManager";
        public const string NoggingNumber = "NoggingNumber";
        public const string PlateNumber = "PlateNumber";
        /// <summary>
        /// Row numbers count from 0, as Synch numbers new entries by their list position. A missing
        /// value read through GetSettingInt also gives 0, so it cannot be told apart from the first
        /// row.
        /// </summary>
        public const string PlateRowNumber = "PlateRowNumber";
        public const string SettingsFromTJoinInstance = "SettingsFromTJoinInstance";
        public const string SimpleTSplitEndInfo = "SimpleTSplitEndInfo";
        public const string SimpleTSplitStartInfo = "SimpleTSplitStartInfo";
        public const string SplitBottom = "SplitBottom";
        /// <summary>
        /// SegmentSplitInfo stores an AutoSplitPlateData here through SetSplitLengtheningData and
        /// reads it back with GetSplitLengtheningData, which gives null when the split has none.
        /// </summary>
        public const string SplitFromAutoSplitPlateSettings = "SplitFromAutoSplitPlateSettings";
        public const string SplitFromFrameEndSettings = "SplitFromFrameEndSettings";
        public const string SplitIsFromLeftWallEnd = "SplitIsFromLeftWallEnd";
        public const string SplitReasonIsAutoNoggingSplit = "SplitReasonIsAutoNoggingSplit";
        public const string SplitReasonIsAutoPlateSplit = "SplitReasonIsAutoPlateSplit";
        public const string SplitReasonIsAutoPlateSplitWithFreeDistance = "SplitReasonIsAutoPlateSplitWithFreeDistance";
        public const string SplitReasonIsTJoinWithGap = "SplitReasonIsTJoinWithGap";
        public const string SplitTop = "SplitTop";
        public const string SplitingStudUID = "SplitingStudUID";
        public const string StartGapInLayerSplitInfo = "StartGapInLayerSplitInfo";
        public const string StartSplitInfo = "StartSplitInfo";
        public const string TJoinnerUID = "TJoinnerUID";
    }
}
