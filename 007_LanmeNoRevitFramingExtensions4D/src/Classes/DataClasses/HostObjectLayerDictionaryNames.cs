/*
 * The names under which the parts of one layer's frame are kept in the host's frame storage: each part's name
 * after the layer's prefix. Written from TotalFrameUtils, which reads and writes the parts under them.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Builds the storage keys of one layer by joining the prefix fixed at construction with each
    /// property's own name, taken through nameof, and no separator is added between them. Each key
    /// is built again on every read, and renaming a property changes the key it returns.
    /// </summary>
    public class HostObjectLayerDictionaryNames
    {
        private readonly string _prefix;

        public HostObjectLayerDictionaryNames(string prefix)
        {
            // A null prefix becomes empty, so every key is then just the property name, such as
            // "BottomPad".
            _prefix = prefix ?? "";
        }

        /// <summary>
        /// Example: with the prefix "Layer1." this returns "Layer1.AdditionalDetailsManager".
        /// </summary>
        public string AdditionalDetailsManager => _prefix + nameof(AdditionalDetailsManager);

        public string AdditionalElementsManager => _prefix + nameof(AdditionalElementsManager);

        public string BottomLeftProfileSegmentGroup => _prefix + nameof(BottomLeftProfileSegmentGroup);

        public string BottomPad => _prefix + nameof(BottomPad);

        public string BottomProfileNodes => _prefix + nameof(BottomProfileNodes);

        public string BottomRightProfileSegmentGroup => _prefix + nameof(BottomRightProfileSegmentGroup);

        public string BracingGroupManager => _prefix + nameof(BracingGroupManager);

        public string BracingManager => _prefix + nameof(BracingManager);

        public string CommonWallFrameInfo => _prefix + nameof(CommonWallFrameInfo);

        public string CutOpeningNoggingManagers => _prefix + nameof(CutOpeningNoggingManagers);

        public string CutOpeningsManager => _prefix + nameof(CutOpeningsManager);

        public string DefaultFrameInfo => _prefix + nameof(DefaultFrameInfo);

        public string DetailsOnHorizontalManager => _prefix + nameof(DetailsOnHorizontalManager);

        public string DetailsOnStudsJoistsManager => _prefix + nameof(DetailsOnStudsJoistsManager);

        public string ExternalAdditionalFrameElements => _prefix + nameof(ExternalAdditionalFrameElements);

        public string FrameDetailsId => _prefix + nameof(FrameDetailsId);

        public string FrameOpenings => _prefix + nameof(FrameOpenings);

        public string FrameOpeningsManager => _prefix + nameof(FrameOpeningsManager);

        public string MiddleStudManager => _prefix + nameof(MiddleStudManager);

        public string NoggingManager => _prefix + nameof(NoggingManager);

        /// <summary>
        /// The numbered nogging keys, NoggingManager2 up to NoggingManager8, differ from
        /// NoggingManager and from each other only by their trailing digit. With the prefix "A",
        /// this one gives "ANoggingManager2".
        /// </summary>
        public string NoggingManager2 => _prefix + nameof(NoggingManager2);

        public string NoggingManager3 => _prefix + nameof(NoggingManager3);

        public string NoggingManager4 => _prefix + nameof(NoggingManager4);

        public string NoggingManager5 => _prefix + nameof(NoggingManager5);

        public string NoggingManager6 => _prefix + nameof(NoggingManager6);

        public string NoggingManager7 => _prefix + nameof(NoggingManager7);

        public string NoggingManager8 => _prefix + nameof(NoggingManager8);

        /// <summary>
        /// The plural key "NoggingManagers" differs from "NoggingManager" only by its final s, so
        /// the two name separate entries.
        /// </summary>
        public string NoggingManagers => _prefix + nameof(NoggingManagers);

        public string SideSegments => _prefix + nameof(SideSegments);

        public string SplitsOfFrame => _prefix + nameof(SplitsOfFrame);

        /// <summary>
        /// The key carries the property name exactly as written, "TJoinsManger", so a lookup with
        /// any other spelling builds a different key.
        /// </summary>
        public string TJoinsManger => _prefix + nameof(TJoinsManger);

        public string TopCover => _prefix + nameof(TopCover);

        public string TopLeftProfileSegmentGroup => _prefix + nameof(TopLeftProfileSegmentGroup);

        public string TopProfileNodes => _prefix + nameof(TopProfileNodes);

        public string TopRightProfileSegmentGroup => _prefix + nameof(TopRightProfileSegmentGroup);

        public string VerticalFrameSegmentGroups => _prefix + nameof(VerticalFrameSegmentGroups);

        public string VerticalFreeNoggingManager => _prefix + nameof(VerticalFreeNoggingManager);

        public string VerticalHoleManager => _prefix + nameof(VerticalHoleManager);

        public string VerticalNoggingManager => _prefix + nameof(VerticalNoggingManager);

        /// <summary>
        /// "VerticalNoggingManagers" and "VerticalNoggingManager" are separate keys that differ
        /// only by the final s.
        /// </summary>
        public string VerticalNoggingManagers => _prefix + nameof(VerticalNoggingManagers);
    }
}
