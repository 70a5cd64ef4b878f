/*
 * The roof slope of a ridge member: it carries the host's slope and its ends' extension like any
 * vertical member, taken from the profile segments it stands under (top) or on (bottom).
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    public static partial class BeamCreator
    {
        /// <summary>
        /// The slope from the segments the ridge member meets; the extension only where allowOverrideExtendEnds.
        /// setFalseSlopes also sets the attached slope of the segment it meets.
        /// </summary>
        public static void SetRoofSlope(this Element beam, VerticalFrameSegment segment, TotalFrame frame, ExtendEndsData extendEnds,
            bool allowOverrideExtendEnds, bool allowOverrideSlope, ProfileSegment topSegment, ProfileSegment bottomSegment,
            bool setTopBottomSlopeWithMinusSign, bool setFalseSlopes)
        {
            if (allowOverrideSlope)
            {
                SetRoofSlope(beam, frame, allowOverrideExtendEnds ? extendEnds : null, bottomSegment != null, bottomSegment?.UID,
                    topSegment != null, topSegment?.UID, bottomSegment?.ProfileCurve?.GetCurve(), topSegment?.ProfileCurve?.GetCurve(),
                    reverseAxesIfSlope: setTopBottomSlopeWithMinusSign);
            }

            if (setFalseSlopes && beam is FamilyInstance instance)
            {
                SetAttachedRoofSlope(instance, topSegment ?? bottomSegment, frame);
            }
        }
    }
}
