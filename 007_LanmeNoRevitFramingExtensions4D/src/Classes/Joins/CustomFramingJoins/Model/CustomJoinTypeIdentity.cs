/*
 * What a custom join is for: the member type it frames (stud type or wall join type), the side it
 * is drawn from, the opening and frame type it serves. Configurations are filed in the join
 * database by it; a view tag tells variants of one identity apart (e.g. "Sloped" plates).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomJoinTypeIdentity
    {
        public CustomJoinTypeIdentity()
        {
        }

        public CustomJoinTypeIdentity(CustomJoinTypeIdentity from)
        {
            if (from == null)
            {
                return;
            }
            StudType = from.StudType;
            ConnectionType = from.ConnectionType;
            DrawDirection = from.DrawDirection;
            ExtendEndsEnabled = from.ExtendEndsEnabled;
            OpeningType = from.OpeningType;
            FrameType = from.FrameType;
            IsJoinedBottomTrimmerWindowWindow = from.IsJoinedBottomTrimmerWindowWindow;
            ViewTag = from.ViewTag;
        }

        /// <summary>
        /// A join at a frame end: the wall join type it frames.
        /// </summary>
        public CustomJoinTypeIdentity(WallJoinType connectionType, bool extendEndsEnabled, ConfigurationType frameType)
        {
            ConnectionType = connectionType;
            ExtendEndsEnabled = extendEndsEnabled;
            FrameType = frameType;
        }

        /// <summary>
        /// A block of members of one stud type, such as an opening's header or trimmer.
        /// </summary>
        public CustomJoinTypeIdentity(StudType studType, CustomJoinDrawDirection drawDirection, bool extendEndsEnabled, FrameOpeningType openingType, ConfigurationType frameType, bool isJoinedBottomTrimmerWindowWindow = false)
        {
            StudType = studType;
            DrawDirection = drawDirection;
            ExtendEndsEnabled = extendEndsEnabled;
            OpeningType = openingType;
            FrameType = frameType;
            IsJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
        }

        public StudType StudType { get; set; } = StudType.None;

        public WallJoinType ConnectionType { get; set; } = WallJoinType.F;

        public CustomJoinDrawDirection DrawDirection { get; set; } = CustomJoinDrawDirection.LeftToRight;

        public bool ExtendEndsEnabled { get; set; }

        public FrameOpeningType OpeningType { get; set; } = FrameOpeningType.StandardOpening;

        public ConfigurationType FrameType { get; set; }

        public bool IsJoinedBottomTrimmerWindowWindow { get; set; }

        public string ViewTag { get; set; }

        /// <summary>
        /// The kind of members the cut rules of this join are named for.
        /// </summary>
        public BridgingCutTypeSubTypes GetCutSubType()
        {
            switch (StudType)
            {
                case StudType.TopStud:
                case StudType.BottomStud:
                case StudType.TopCover:
                case StudType.BottomPad:
                case StudType.BottomPlate:
                    return BridgingCutTypeSubTypes.PlateWithStuds;
                case StudType.SillStud:
                case StudType.HeaderStud:
                case StudType.TopSupportHeaderStud:
                case StudType.KingStud:
                case StudType.TrimmerStud:
                case StudType.TopTrimmerStud:
                case StudType.BottomTrimmerStud:
                case StudType.TopCrippleStud:
                case StudType.BottomCripleStud:
                    return BridgingCutTypeSubTypes.OpeningElements;
                case StudType.VerticalNoggingStud:
                    return BridgingCutTypeSubTypes.VerticalNogging;
                case StudType.VerticalFreeNoggingStud:
                    return BridgingCutTypeSubTypes.VerticalFreeNogging;
                case StudType.VerAdditionalElementSupportStud:
                    return BridgingCutTypeSubTypes.VerticalSupportStud;
                case StudType.BracingStud:
                case StudType.BracingGroupStud:
                    return BridgingCutTypeSubTypes.BracingVertical;
                default:
                    return BridgingCutTypeSubTypes.Default;
            }
        }
    }
}
