/*
 * Configures the divide-volumes method of a PartMaker: gap width, edge profile type and profile
 * orientation. The vertical and horizontal setters read matching values from a SheathingLayout and
 * feed one shared routine, while SetDivisionProfile works from explicit profile data. Both can
 * consult IsProfileFlipNeeded, which checks the direction of the first resulting part in wall
 * mode. Errors are swallowed, leaving whatever settings were applied before the failure.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

public static class PartSplittingUtils
{
    /// <summary>
    /// Only this vertical path lets the across-flip be computed; the horizontal setter passes
    /// false, so it never sets ProfileFlipAcross.
    /// </summary>
    public static void SetVerticalGapAndDivisionProfile(PartMaker dividedPartMaker, SheathingLayout sheathingLayout)
    {
        SetGapAndDivisionProfile(dividedPartMaker, sheathingLayout.VerticalGap,
            sheathingLayout.GetVerticalDivisionSymbol()?.Id, sheathingLayout.VerticalDivisionProfileMirror, true,
            sheathingLayout.VerticalDivisionProfileAlongFlip);
    }

    public static void SetHorizontalGapAndDivisionProfile(PartMaker dividedPartMaker, SheathingLayout sheathingLayout)
    {
        SetGapAndDivisionProfile(dividedPartMaker, sheathingLayout.Gap,
            sheathingLayout.GetHorizontalDivisionSymbol()?.Id, sheathingLayout.HorizontalDivisionProfileMirror,
            false, sheathingLayout.HorizontalDivisionProfileAlongFlip);
    }

    /// <summary>
    /// The gap is always written, but the profile settings and document regeneration happen only
    /// for a non-null, valid symbol id. Mirror and flip flags are only ever set to true here, never
    /// cleared.
    /// </summary>
    private static void SetGapAndDivisionProfile(PartMaker dividedPartMaker, double gap  , ElementId? divisionSymbolId,
        bool mirrorDivisionProfile, bool isVerticalGapCalculateFlip, bool profileAlongFlip)
    {
        try
        {
            var partMakerMethodToDivideVolumes =
                PartUtils.GetPartMakerMethodToDivideVolumeFW(dividedPartMaker);
            partMakerMethodToDivideVolumes.DivisionGap = gap;
            if (divisionSymbolId != null && divisionSymbolId != ElementId.InvalidElementId)
            {
                partMakerMethodToDivideVolumes.ProfileType = divisionSymbolId;
                if (mirrorDivisionProfile)
                    partMakerMethodToDivideVolumes.ProfileMatch = PartEdgeConditionOrientation.Mirrored;
                if (isVerticalGapCalculateFlip && IsProfileFlipNeeded(dividedPartMaker))
                    partMakerMethodToDivideVolumes.ProfileFlipAcross = true;
                if (profileAlongFlip)
                    partMakerMethodToDivideVolumes.ProfileFlipAlong = true;
                DocumentRefreshUtils.RegenerateDocument(dividedPartMaker.Document);
            }
        }
        catch
        {
            // ignored
        }
    }

    public static void SetDivisionProfile(PartMaker dividedPartMaker, BeamWithDivisionProfile.DivisionProfileData data)
    {
        try
        {
            PartMakerMethodToDivideVolumes partMakerMethodToDivideVolumes =
                PartUtils.GetPartMakerMethodToDivideVolumeFW(dividedPartMaker);

            // Without a request or with an invalid profile id nothing on the maker changes.
            if (data.ApplyDivisionProfile && data.DivisionProfile != ElementId.InvalidElementId)
            {
                partMakerMethodToDivideVolumes.ProfileType = data.DivisionProfile;
                // When a flip is needed the requested FlipAcross is inverted, so a request of
                // false becomes true.
                if (IsProfileFlipNeeded(dividedPartMaker))
                {
                    partMakerMethodToDivideVolumes.ProfileFlipAcross = !data.FlipAcross;
                }
                else
                {
                    partMakerMethodToDivideVolumes.ProfileFlipAcross = data.FlipAcross;
                }

                // FlipAlong is written only when true, so an earlier true value on the maker is
                // left in place.
                if (data.FlipAlong) partMakerMethodToDivideVolumes.ProfileFlipAlong = data.FlipAlong;

                DocumentRefreshUtils.RegenerateDocument(dividedPartMaker.Document);
            }
        }
        catch
        {
            // ignored
        }
    }

    /// <summary>
    /// Returns false outside wall mode, when the maker has no parts, or on any error.
    /// </summary>
    private static bool IsProfileFlipNeeded(PartMaker dividedPartMaker)
    {
        try
        {
            if (GLOBAL_STATE.IsWall())
            {
                var part = dividedPartMaker.GetParts().FirstOrDefault();

                if (part != null)
                {
                    // Angle of the part's left-to-right direction from the X axis, measured around
                    // Z and reduced modulo 2π.
                    var angle = FrameVectorBase.Get(part).LeftToRight.AngleOnPlaneTo(XYZ.BasisX, XYZ.BasisZ) %
                                (2 * Math.PI);


                    var isAngleEqualsZero = angle.IsDoublesEqual(0) || angle.IsDoublesEqual(2 * Math.PI);
                    var is90Minus = angle.IsBetween(0, Math.PI / 2);
                    var is270Minus = angle.IsBetween(3 * Math.PI / 2, 2 * Math.PI);
                    var is180Degree = angle.IsDoublesEqual(Math.PI);

                    // Trace: π/4 lies in the first quarter and is not zero, so no flip; π also
                    // gives no flip; 5π/4 matches no range and 0 counts as zero, so both need a
                    // flip.
                    var isFlipNeeded = !((is90Minus || is270Minus || is180Degree) && !isAngleEqualsZero);
                    return isFlipNeeded;
                }
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }
}
