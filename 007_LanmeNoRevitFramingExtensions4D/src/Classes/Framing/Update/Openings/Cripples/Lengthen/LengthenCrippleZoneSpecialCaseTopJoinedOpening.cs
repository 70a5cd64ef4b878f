/*
 * Does the same sideways widening of the top short-stud zone as the single-opening version, but
 * for a shared segment inside a joined opening. Whether each side qualifies is not read from one
 * opening. It is worked out here from the shared segment's outermost in-between parts and the
 * joined opening's king and trimmer managers, and then passed to
 * LengthenCrippleZoneSpecialCaseJoinedOpening.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;

public class LengthenCrippleZoneSpecialCaseTopJoinedOpening
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    public LengthenCrippleZoneSpecialCaseTopJoinedOpening(TotalFrame frame, Document doc)
    {
        this._frame = frame;
        this._doc = doc;
    }
    public CripplePlacementData LengthenTopCrippleZone(TopCripleCreationData creationData,CripplePlacementData placementData, JoinedFrameOpening jOpening, WallFramingManager frameManager, FrameOpening fOpening = null)
    {
        try
        {
            // The start side qualifies only if the segment's first in-between is the leftmost one
            // of the joined opening and the left king type has no left count. The end side mirrors
            // this with the last in-between and the right king. An empty InBetweens list throws
            // here, and placementData comes back untouched.
            var special = new LengthenCrippleZoneSpecialCaseJoinedOpening(frameManager,
                creationData.SharedSegment.InBetweens.FirstOrDefault().IsMostLeftInBetweenInJoinedOpening && jOpening.LeftKingManager.CustomKingType.HasCount(FrameSide.Left) == false,
                creationData.SharedSegment.InBetweens.LastOrDefault().IsMostRightInBetweenInJoinedOpening && jOpening.RightKingManager.CustomKingType.HasCount(FrameSide.Right) == false,
                jOpening.LeftTrimmerManager.CustomTrimmerType, jOpening.RightTrimmerManager.CustomTrimmerType);
            // fOpening may stay null: the joined subclass's side checks ignore it, and its trimmer
            // lookups use the stored trimmer types.
            if (special.IsSpecialCase(fOpening))
            {
                if (special.IsSpecialCaseStart(fOpening))
                {
                    var lengthen = special.GetStartLengthen(fOpening, false);
                    placementData.GeomericInfo.CrippleZoneStartPoint += this._frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * lengthen;
                    placementData.Length += lengthen;
                }

                if (special.IsSpecialCaseEnd(fOpening))
                {
                    var lengthen = special.GetEndLengthen(fOpening, false);
                    placementData.GeomericInfo.CrippleZoneEndPoint += this._frame.CommonWallFrameInfo.FrameV.LeftToRight * lengthen;
                    placementData.Length += lengthen;
                }
            }

        }
        catch
        {
        }

        return placementData;
    }

}
