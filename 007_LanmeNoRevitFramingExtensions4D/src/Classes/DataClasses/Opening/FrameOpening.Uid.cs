/*
 * The id of a frame opening: the joined opening's id for openings framed together, else the
 * unique id of the opening element (IsEqualOpenings matches openings by the same ids).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public partial class FrameOpening
    {
        public string UID => IsJoinedOpening() ? JoinedOpening.OpeningUid : OpeningInfo?.OpeningUID;
    }
}
