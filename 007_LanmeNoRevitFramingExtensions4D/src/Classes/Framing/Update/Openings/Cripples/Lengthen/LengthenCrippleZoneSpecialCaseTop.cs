/*
 * Widens the zone of short studs above an opening sideways when LengthenCrippleZoneSpecialCase
 * reports the special case for that opening. That class makes the check and works out the amounts;
 * this one only moves the zone's end points and adds to its length.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;

public class LengthenCrippleZoneSpecialCaseTop
{
    private readonly TotalFrame _frame;
    private readonly Document _doc;

    public LengthenCrippleZoneSpecialCaseTop(TotalFrame frame, Document doc)
    {
        this._frame = frame;
        this._doc = doc;
    }
    public CripplePlacementData LengthenTopCrippleZone(CripplePlacementData placementData, FrameOpening fOpening)
    {
        // Null input returns placementData as it was passed in, which may itself be null.
        if (fOpening == null || placementData == null)
        {
            return placementData;
        }
        // Any exception stops further changes, so the start side may already be applied when the
        // end side fails.
        try
        {
            var special = new LengthenCrippleZoneSpecialCase(_frame, _doc);
            if (special.IsSpecialCase(fOpening))
            {
                if (special.IsSpecialCaseStart(fOpening))
                {
                    // includeTrimmer is false, so only half the stud block item width counts. For
                    // example, a width of 0.13 gives 0.065, which moves the start point 0.065
                    // against LeftToRight and adds 0.065 to Length.
                    var lengthen = special.GetStartLengthen(fOpening, includeTrimmer: false);
                    placementData.GeomericInfo.CrippleZoneStartPoint += this._frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate() * lengthen;
                    placementData.Length += lengthen;
                }

                if (special.IsSpecialCaseEnd(fOpening))
                {
                    var lengthen = special.GetEndLengthen(fOpening, includeTrimmer: false);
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
