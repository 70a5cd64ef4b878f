using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

public static class BraceAddPossitonUtils {
    /// <summary>
    /// Checks if add possition is external or internal
    /// </summary>
    /// <param name="enu">Brace add possition</param>
    public static bool IsExternalInternal(this BraceAddPossiton enu) {
        return enu is BraceAddPossiton.ToExternalSide or BraceAddPossiton.ToInternalSide;
    }

    /// <summary>
    /// Gets correspondig localization captions
    /// </summary>
    public static string GetCaption(BraceAddPossiton enu, StudType studType = StudType.INVALID) {
        switch (enu) {
            case BraceAddPossiton.ToCenter:
                if (studType == StudType.BracingGroupStud)
                    return FramingLocalizationUtils.GetString("globalCaptionOneCentered", "");
                return FramingLocalizationUtils.GetString("globalCaptionCenterCentered", "");
            case BraceAddPossiton.ToExternalSide:
                return FramingLocalizationUtils.GetString("globalCaptionExternal", "");
            case BraceAddPossiton.ToInternalSide:
                return FramingLocalizationUtils.GetString("globalCaptionInternal", "");
            case BraceAddPossiton.ToCenterSided:
                if (studType == StudType.BracingGroupStud)
                    return FramingLocalizationUtils.GetString("globalCaptionTwoSided", "");
                return FramingLocalizationUtils.GetString("globalCaptionCenterSided", "");
            default:
                return "-- No Translation --";
        }
    }

    /// <summary>
    /// Checks whether it is valid for user interface
    /// </summary>
    public static bool IsValidForUserInterface(BraceAddPossiton enu, StudType studType) {
        var b = enu != BraceAddPossiton.NONE;
        if (studType == StudType.BracingStud) {
            b = enu != BraceAddPossiton.NONE && enu != BraceAddPossiton.ToCenterSided;
        }
        return b;
    }

    /// <summary>
    /// Sets beam on specific set side
    /// </summary>
    /// <param name="beam">FamilyInstance to set</param>
    /// <param name="createData">data used to determine the set side</param>
    internal static void SetSide(FamilyInstance beam, AdditionalVerticalInfo createData) {
        var addToSide = createData.AddToSide;
        _ = createData.Rotate180;
        BeamCreator.SetSide(beam, addToSide);
    }

    /// <summary>
    /// Sets element`s row number depending on it`s position being in a row or column of bracing group elements
    /// </summary>
    /// <param name="element">Element to be set</param>
    /// <param name="isRow">Whether the element is part of a row</param>
    /// <param name="rowNumber">The element`s row number in relation to other elements of the bracing group</param>
    /// <param name="addPosition">The element`s add position</param>
    /// <param name="totalRowElementCount">How many elements will be placed in the same row in this particular bracing group</param>
    public static void SetRowNumber(Element element, bool isRow, int rowNumber, BraceAddPossiton addPosition, int totalRowElementCount) {
        if (isRow) {
            if (totalRowElementCount == 1 &&
                (addPosition == BraceAddPossiton.ToCenter || addPosition == BraceAddPossiton.ToCenterSided)) {
                BeamCreator.SetRowNumber(element, 0);
                return;
            }

            BeamCreator.SetRowNumber(element, rowNumber);
            return;
        }

        BeamCreator.SetRowNumber(element, 0);
    }
}
