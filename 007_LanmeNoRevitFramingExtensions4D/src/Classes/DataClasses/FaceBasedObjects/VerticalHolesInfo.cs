/*
 * The settings of a group of details (holes and face-based details on studs, plates or horizontal
 * members): the detail type (CommonTypeInfoBase), where it is placed along the member (offset and
 * what it is measured from, the least distance between studs), which members it cuts and on which
 * face or edge of each (InsertLocation), and when it applies. A member's location None means the
 * member is not cut; the cut flags follow the locations (UpdateOnOffByNone) and the locations the
 * flags (UpdateNoneByOnOff).
 */
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects
{
    public partial class VerticalHolesInfo : CommonTypeInfoBase
    {
        /// <summary>The kind of details the settings are for (on studs, on horizontal members, ...).</summary>
        [XmlIgnore]
        public StudType StudsType { get; set; } = StudType.INVALID;

        public OffsetFromType OffsetFrom { get; set; }

        /// <summary>The offset along the member, in internal units.</summary>
        public double Offset { get; set; }

        public bool OffsetFromLocationLine { get; set; }

        /// <summary>The least distance between studs that get details, in internal units.</summary>
        public double MinDistanceBetweenStuds { get; set; }

        /// <summary>Whether the details cut their voids into the members.</summary>
        public bool CutHoles { get; set; }

        public bool CutTop { get; set; }

        public bool CutTopCover { get; set; }

        public bool CutBottom { get; set; }

        public bool CutBottomPad { get; set; }

        public bool CutHeader { get; set; }

        public bool CutSill { get; set; }

        public bool CutNogging { get; set; }

        public bool CutAdditionalHor { get; set; }

        public bool CutSlopedTopBottom { get; set; }

        public bool CutOnlySlopedTopBottom { get; set; }

        public InsertLocation TopInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation TopCoverInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation BottomInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation BottomPadInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation HeaderInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation TopSupportHeaderInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation SillInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation NoggingInsertLocation { get; set; } = InsertLocation.None;

        public InsertLocation AdditionalHorInsertLocation { get; set; } = InsertLocation.None;

        /// <summary>Whether the details also go on the members of the frame's openings.</summary>
        public bool IncludeOpenings { get; set; }

        public bool FlipWorkPlane { get; set; }

        public bool ConnectToWebFaces { get; set; }

        public bool UseNestedElements { get; set; }

        public bool AddDetailsOnAllPlatesIfStudsAreNested { get; set; }

        public bool AllowBothSidesOfConnection { get; set; }

        public bool AddDetailsOnlyIfVerticalElementHasLeftRight { get; set; }

        public bool UseOnlyThenSupportIsCrossedTotalyByHost { get; set; }

        public bool UseOnlyThenJoistIsCrossingHost { get; set; }

        public bool UseOnlyThenLConnection { get; set; }

        /// <summary>Whether details already placed are moved when the frame is updated.</summary>
        public bool UpdateHolesPositions { get; set; }

        /// <summary>Whether the details are added by their own command only, not when the frame is framed.</summary>
        public bool UseAddDetailsCommand { get; set; }

        /// <summary>Whether there is any member to cut (with details of their own command, only when that command runs).</summary>
        public bool IsAnythingToCut(bool isRunningFromSeparateAddDetailsCommand)
        {
            if (UseAddDetailsCommand && !isRunningFromSeparateAddDetailsCommand)
                return false;
            return CutTop || CutTopCover || CutBottom || CutBottomPad || CutHeader || CutSill || CutNogging || CutAdditionalHor
                   || TopSupportHeaderInsertLocation != InsertLocation.None;
        }

        /// <summary>Whether the header of that kind (the header or the top support header) is cut.</summary>
        public bool IsSetToCut(StudType headerStudType) =>
            headerStudType == StudType.TopSupportHeaderStud ? TopSupportHeaderInsertLocation != InsertLocation.None : CutHeader;

        public InsertLocation GetHeaderInsertLocation(StudType headerStudType) =>
            headerStudType == StudType.TopSupportHeaderStud ? TopSupportHeaderInsertLocation : HeaderInsertLocation;

        /// <summary>A member that is not cut gets the location None.</summary>
        public void UpdateNoneByOnOff()
        {
            if (!CutTop) TopInsertLocation = InsertLocation.None;
            if (!CutTopCover) TopCoverInsertLocation = InsertLocation.None;
            if (!CutBottom) BottomInsertLocation = InsertLocation.None;
            if (!CutBottomPad) BottomPadInsertLocation = InsertLocation.None;
            if (!CutHeader) HeaderInsertLocation = InsertLocation.None;
            if (!CutSill) SillInsertLocation = InsertLocation.None;
            if (!CutNogging) NoggingInsertLocation = InsertLocation.None;
            if (!CutAdditionalHor) AdditionalHorInsertLocation = InsertLocation.None;
        }

        /// <summary>A member is cut where it has a location other than None.</summary>
        public void UpdateOnOffByNone()
        {
            CutTop = TopInsertLocation != InsertLocation.None;
            CutTopCover = TopCoverInsertLocation != InsertLocation.None;
            CutBottom = BottomInsertLocation != InsertLocation.None;
            CutBottomPad = BottomPadInsertLocation != InsertLocation.None;
            CutHeader = HeaderInsertLocation != InsertLocation.None;
            CutSill = SillInsertLocation != InsertLocation.None;
            CutNogging = NoggingInsertLocation != InsertLocation.None;
            CutAdditionalHor = AdditionalHorInsertLocation != InsertLocation.None;
        }
    }
}
