/*
 * How the sheets of one sheathing layer (or of a paneling configuration) are laid out and split:
 * direction and alignment of sheets, gaps, division profiles, split lines at the ends, ridges and
 * openings, face offsets at the top and bottom, split-off strips and merging. Written from the part
 * splitting callers and the configuration repository that fills it after reading.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Merge;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingLayout : UiGroupCaption
    {
        private FamilySymbol _verticalDivisionSymbol;
        private FamilySymbol _horizontalDivisionSymbol;

        // Sheet direction and alignment
        public bool ParallelToStudJoist { get; set; }
        public bool PerpendicularToStudJoist { get; set; }
        public bool AllignWithStuds { get; set; }
        public bool IncludeSecondaryStudSystemToPartSplitAsBlockCenter { get; set; }
        public bool IncludeInnerKing { get; set; }
        public HorizontalSheathingDirection HorizontalSheatingPlacementDirection { get; set; }
        public bool CompleateSheetsinFirstRow { get; set; }
        public double FirstSheetMaxWidth { get; set; }
        public double SecondRowOverlapDistance { get; set; }

        // Gaps and division profiles
        public double Gap { get; set; }
        public double VerticalGap { get; set; }
        public double DivisionOffset { get; set; }
        public double HorizontalDivisionOffset { get; set; }
        public SerializedType VerticalDivisionProfile { get; set; } = new SerializedType();
        public SerializedType HorizontalDivisionProfile { get; set; } = new SerializedType();
        public bool VerticalDivisionProfileMirror { get; set; }
        public bool VerticalDivisionProfileAlongFlip { get; set; }
        public bool HorizontalDivisionProfileMirror { get; set; }
        public bool HorizontalDivisionProfileAlongFlip { get; set; }
        public bool ApplyDivisionProfileFromSplitStud { get; set; }

        // Split lines
        public bool SpecialStartEndSplitLines { get; set; }
        public bool SpecialStartEndSplitLinesEnd { get; set; }
        public bool SplitBySteepedTopRidge { get; set; }
        public bool SplitBySteepedBottomRidge { get; set; }
        public bool VerticalSplitByElementSplitParameter { get; set; }
        public bool HorizontalSplitByElementSplitParameter { get; set; }
        public bool SplitByParameterOnlyIfCurveIsCrossingOrOnPartBounds { get; set; }
        public VerticalPartSplitThroughOpeningType VerticalSplitThroughOpeningType { get; set; }
        public bool SplitInSingleRound { get; set; }
        public bool SimpleSplitInOneRound { get; set; }
        public PartMergeType PartMergeType { get; set; }

        // Cutting by the frame and building in place
        public bool CutPartsWithVerticalFrameElements { get; set; }
        public bool CutPartsWithHorizontalFrameElements { get; set; }
        public bool BuildInPlace { get; set; }

        // Face offsets at the top and bottom, applied near openings at least as wide as the minimal width
        public double TopOffset { get; set; }
        public double TopMinimalOpeningWidth { get; set; }
        public bool ApplyHorizontallyTop { get; set; }
        public double TopSlopedOffset { get; set; }
        public double TopSlopedMinimalOpeningWidth { get; set; }
        public bool ApplyHorizontallyTopSloped { get; set; }
        public double BottomOffset { get; set; }
        public double BottomMinimalOpeningWidth { get; set; }
        public bool ApplyHorizontallyBottom { get; set; }
        public double BottomSlopedOffset { get; set; }
        public double BottomSlopedMinimalOpeningWidth { get; set; }
        public bool ApplyHorizontallyBottomSloped { get; set; }

        // Strips split off at the top and bottom
        public double TopSplitOffOffset { get; set; }
        public double BottomSplitOffOffset { get; set; }
        public bool DoNotExcludeSplitOffParts { get; set; }

        // Settings of older versions, carried into the per-opening offsets after reading
        public double? MinimalWidthOfOpeningForSplit { get; set; }
        public bool? HorizontalSplitOnOpeningSide { get; set; }
        public SplitVerticalyNearOpeningType? SplitVerticallyNearOpeningType { get; set; }

        // What the settings screen shows
        [XmlIgnore]
        public bool CompleateFirstSheetVisible { get; set; }

        [XmlIgnore]
        public bool VerticalSplitOptionsVisible { get; set; }

        [XmlIgnore]
        public List<SerializedType> AvailableDivisionProfiles { get; set; } = new List<SerializedType>();

        /// <summary>Resolves both division profiles' types in the document and keeps their symbols.</summary>
        public void UpdateTypeInfo(Document doc)
        {
            _verticalDivisionSymbol = VerticalDivisionProfile?.UpdateTypeInfo(doc);
            _horizontalDivisionSymbol = HorizontalDivisionProfile?.UpdateTypeInfo(doc);
        }

        /// <summary>
        /// A copy of the layout for splitting parts again after they were split and merged: the copy does not merge
        /// the pieces a second time.
        /// </summary>
        public SheathingLayout GetModifiedSheathingLayoutForMerger()
        {
            var copy = (SheathingLayout)MemberwiseClone();
            copy.PartMergeType = PartMergeType.None;
            return copy;
        }

        /// <summary>The division profile type of vertical splits; null for none.</summary>
        public FamilySymbol GetVerticalDivisionSymbol()
        {
            return _verticalDivisionSymbol;
        }

        /// <summary>The division profile type of horizontal splits; null for none.</summary>
        public FamilySymbol GetHorizontalDivisionSymbol()
        {
            return _horizontalDivisionSymbol;
        }
    }
}
