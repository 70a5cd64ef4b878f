/*
 * Extension methods on ElementIntersectsBoundingBoxResolveType that decide which resolve options
 * apply in a given framing context and turn values into localized captions. The support checks
 * only compare enum values. The caption methods return localized strings, and GetCaption uses isT
 * to choose between GetCaptionForT and GetCaptionForFrameEnds. GetCaptionForT handles Move and
 * MoveConnection itself and sends every other value to GetCaptionForFrameEnds.
 */
using System.Diagnostics.CodeAnalysis;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.BimCore.Enums;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;

public static class ElementIntersectsBoundingBoxResolveTypeUtils
{
    [SuppressMessage("ReSharper", "CyclomaticComplexity")]
    public static bool IsSupportedEnumForDeleteStud(this ElementIntersectsBoundingBoxResolveType enu)
    {
        // Only these four values are rejected, so every other member of the enum counts as
        // supported for deleting a stud.
        return enu != ElementIntersectsBoundingBoxResolveType.None &&
               enu != ElementIntersectsBoundingBoxResolveType.NoneForReal &&
               enu != ElementIntersectsBoundingBoxResolveType.Invalid &&
               enu != ElementIntersectsBoundingBoxResolveType.DeleteSelf;
    }

    public static bool IsSupportedForFrameEnd(this ElementIntersectsBoundingBoxResolveType enu, bool isT)
    {
        // With isT true, MoveConnection is accepted as well; without it, the only values accepted
        // are None, Move and NoneForReal.
        if (isT)
        {
            return enu == ElementIntersectsBoundingBoxResolveType.None ||
                   enu == ElementIntersectsBoundingBoxResolveType.Move ||
                   enu == ElementIntersectsBoundingBoxResolveType.MoveConnection ||
                   enu == ElementIntersectsBoundingBoxResolveType.NoneForReal;
        }

        return enu == ElementIntersectsBoundingBoxResolveType.None ||
               enu == ElementIntersectsBoundingBoxResolveType.Move ||
               enu == ElementIntersectsBoundingBoxResolveType.NoneForReal;
    }

    public static bool IsSupportedEnumForDeleteStudInVerticalNoggings(
        this ElementIntersectsBoundingBoxResolveType enu)
    {
        // Every value except Move passes, including None, NoneForReal and DeleteSelf, which
        // IsSupportedEnumForDeleteStud rejects.
        return enu != ElementIntersectsBoundingBoxResolveType.Move;
    }

    public static bool IsMove(this ElementIntersectsBoundingBoxResolveType enu)
    {
        // None counts as a move here, in line with IsSupportedForFrameEnd, which accepts None next
        // to Move.
        return enu == ElementIntersectsBoundingBoxResolveType.Move ||
               enu == ElementIntersectsBoundingBoxResolveType.None;
    }

    public static string GetCaptionForSecondaryStud(this ElementIntersectsBoundingBoxResolveType enu)
    {
        // Only None gets the fixed "delete other" caption; any other value uses the text from
        // GetDescription.
        return enu == ElementIntersectsBoundingBoxResolveType.None
            ? FramingLocalizationUtils.GetString("globalCaptionDeleteOther")
            : enu.GetDescription();
    }

    public static string GetCaption(this ElementIntersectsBoundingBoxResolveType enu, bool isT)
    {
        if (isT)
        {
            return enu.GetCaptionForT();
        }

        return enu.GetCaptionForFrameEnds();
    }

    public static string GetCaptionForFrameEnds(this ElementIntersectsBoundingBoxResolveType enu)
    {
        switch (enu)
        {
            case ElementIntersectsBoundingBoxResolveType.Delete:
                return FramingLocalizationUtils.GetString("globalCaptionDeleteCommonStud");
            case ElementIntersectsBoundingBoxResolveType.Move:
                return FramingLocalizationUtils.GetString("globalCaptionMoveCommonStud");
            case ElementIntersectsBoundingBoxResolveType.NoneForReal:
                return FramingLocalizationUtils.GetString("globalCaptionLeaveCommonStud");
            // DeleteSelf and any value not listed, None included, give an empty string, so callers
            // get no caption instead of an exception.
            case ElementIntersectsBoundingBoxResolveType.DeleteSelf: default:
                return string.Empty;
        }
    }

    public static string GetCaptionForT(this ElementIntersectsBoundingBoxResolveType enu)
    {
        switch (enu)
        {
            case ElementIntersectsBoundingBoxResolveType.Move:
                return FramingLocalizationUtils.GetString("globalCaptionMoveCommonStud");
            case ElementIntersectsBoundingBoxResolveType.MoveConnection:
                return FramingLocalizationUtils.GetString("globalCaptionMoveConnectionStuds");
            // Delete, NoneForReal and every other value fall through to the frame-end captions, so
            // Move gets the same caption on both paths.
            default:
                return enu.GetCaptionForFrameEnds();
        }
    }
}
