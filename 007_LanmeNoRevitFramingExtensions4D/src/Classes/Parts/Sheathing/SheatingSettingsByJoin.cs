/*
 * Maps a part's join context to the matching entry in the sheathing and part configuration view
 * models. Three methods use two flags of PartJoinInfo to pick one of four entries: IsFirst chooses
 * the first or second layer and IsOuter chooses outer or inner sheathing. They do this for
 * layouts, additional opening offsets and marks. The two overloads of GetPartEndConnectionSettings
 * switch on the wall join type to choose a group of connection settings, and mostly hand
 * partJoinInfo on to its GetSettings. Each method swallows any exception and returns null instead,
 * so every caller has to handle a null result.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
    /// <summary>
    /// Static information about sheathings and openings
    /// </summary>
    public static class SheatingSettingsByJoin
    {
        /// <summary>
        /// Get sheathing layout information
        /// </summary>
        /// <param name="sheathingConfig"></param>
        /// <param name="partJoinInfo"></param>
        /// <returns></returns>
        internal static SheathingLayout GetSheathingLayout(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
        {
            // Stays null unless one of the four branches completes. Null is therefore the result
            // both when the selected property holds null and when reading the settings chain
            // throws.
            SheathingLayout sheathingLayout = null;

            // Any exception in the property chain, such as a null reference in sheathingConfig or
            // one of its nested settings objects, is swallowed by the empty catch below. The
            // method reports failure only as a null return, never as an exception.
            try
            {
                // IsFirst selects the layer and IsOuter the sheathing side, which gives four
                // cases. For example, IsFirst false and IsOuter true resolves to
                // SheatingLayoutSettings.OuterSheathing.SecondLayer.
                if (partJoinInfo.IsFirst)
                {
                    if (partJoinInfo.IsOuter)
                    {
                        sheathingLayout = sheathingConfig.SheatingLayoutSettings.OuterSheathing.FirstLayer;
                    }
                    else
                    {
                        sheathingLayout = sheathingConfig.SheatingLayoutSettings.InnerSheathing.FirstLayer;
                    }
                }
                else
                {
                    if (partJoinInfo.IsOuter)
                    {
                        sheathingLayout = sheathingConfig.SheatingLayoutSettings.OuterSheathing.SecondLayer;
                    }
                    else
                    {
                        sheathingLayout = sheathingConfig.SheatingLayoutSettings.InnerSheathing.SecondLayer;
                    }
                }
            }
            catch { }

            // A null here cannot be told apart from a configured but empty layer slot, so callers
            // must check before using the layout.
            return sheathingLayout;
        }

        /// <summary>
        /// Get sheathing openings layout information
        /// </summary>
        /// <param name="sheathingConfig"></param>
        /// <param name="partJoinInfo"></param>
        /// <returns></returns>
        internal static Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> GetSheathingOpeningOffsetAdditional(
            SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
        {
            // Uses the same two-by-two selection as GetSheathingLayout but reads from
            // AdditionalOpeningOffsets. The result maps each SheathingOpeningType to its layer
            // settings, or is null on any failure.
            Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> settings = null;

            try
            {
                // IsFirst true picks the FirstLayerOpenings dictionary and false picks
                // SecondLayerOpenings. In both cases IsOuter chooses the outer or inner sheathing
                // group.
                if (partJoinInfo.IsFirst)
                {
                    if (partJoinInfo.IsOuter)
                    {
                        settings = sheathingConfig.AdditionalOpeningOffsets.OuterSheathing.FirstLayerOpenings;
                    }
                    else
                    {
                        settings = sheathingConfig.AdditionalOpeningOffsets.InnerSheathing.FirstLayerOpenings;
                    }
                }
                else
                {
                    if (partJoinInfo.IsOuter)
                    {
                        settings = sheathingConfig.AdditionalOpeningOffsets.OuterSheathing.SecondLayerOpenings;
                    }
                    else
                    {
                        settings = sheathingConfig.AdditionalOpeningOffsets.InnerSheathing.SecondLayerOpenings;
                    }
                }
            }
            catch
            {

            }

            // Callers that look up an opening type in this dictionary must first check that it is
            // not null, since every failure path ends here with the initial null.
            return settings;
        }

        /// <summary>
        /// Get part connection settings
        /// </summary>
        /// <param name="sheathingConfig"></param>
        /// <param name="partJoinInfo"></param>
        /// <returns></returns>
        internal static PartConnectionSettings GetPartEndConnectionSettings(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo,
            FramingJoins.JoinTypes.WallJoinType joinType, bool isStartJoin)
        {
            // Every matched case returns directly from inside the try. Only a join type with no
            // case, or an exception raised while resolving settings, falls through to the null
            // return at the end.
            try
            {
                // The join type picks the settings group. L, FLE, LI and FLI use
                // LConnectionSettings; V, VFE, VI and VFI use VConnectionSettings; T and FTI use
                // TConnectionSettings; F, FTS, FE and FS use FreeEndConnectionSettings. Each
                // F-prefixed corner or tee variant reads the same property as its counterpart but
                // calls GetSettings with a second argument of true.
                switch (joinType)
                {
                    // For L corners, IsOuter chooses between the outer-sheathing and
                    // inner-sheathing settings of the outer corner. For example, L with IsOuter
                    // false resolves to
                    // LConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo).
                    case FramingJoins.JoinTypes.WallJoinType.L:
                        if (partJoinInfo.IsOuter)
                        {
                            return sheathingConfig.LConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                        }
                        else
                        {
                            return sheathingConfig.LConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo);
                        }
                    // V corners follow the same outer corner split by IsOuter as L, but read from
                    // VConnectionSettings.
                    case FramingJoins.JoinTypes.WallJoinType.V:
                        if (partJoinInfo.IsOuter)
                        {
                            return sheathingConfig.VConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                        }
                        else
                        {
                            return sheathingConfig.VConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo);
                        }
                    // Tee joins use a single settings object with no IsOuter branch, and
                    // partJoinInfo is passed to GetSettings unchanged.
                    case FramingJoins.JoinTypes.WallJoinType.T:
                        return sheathingConfig.TConnectionSettings.Settings.GetSettings(partJoinInfo);
                    // F and FTS share this block, and isStartJoin is consulted only here. False
                    // reads FreeEndEndConnectionSheatingSettings and true reads
                    // FreeEndConnectionSheatingSettings.
                    case FramingJoins.JoinTypes.WallJoinType.F:
                    case FramingJoins.JoinTypes.WallJoinType.FTS:
                        {
                            // In both branches, outer sheathing calls GetSettings with true and
                            // inner sheathing uses the one-argument call. Here the extra argument
                            // follows the sheathing side, unlike the corner cases where it follows
                            // the join type.
                            if (!isStartJoin)
                            {
                                if (partJoinInfo.IsOuter)
                                {
                                    return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.GetSettings(partJoinInfo, true);
                                }
                                else
                                {
                                    return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings.GetSettings(partJoinInfo);
                                }
                            }
                            else
                            {
                                if (partJoinInfo.IsOuter)
                                {
                                    return sheathingConfig.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.GetSettings(partJoinInfo, true);
                                }
                                else
                                {
                                    return sheathingConfig.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings.GetSettings(partJoinInfo);
                                }
                            }
                        }
                    // LI reads the inner corner settings of LConnectionSettings, split by IsOuter
                    // like L. For example, IsOuter true gives
                    // InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo).
                    case FramingJoins.JoinTypes.WallJoinType.LI:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.LConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                            }
                            else
                            {
                                return sheathingConfig.LConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo);
                            }
                        }
                    // VI mirrors LI but reads the inner corner settings of VConnectionSettings.
                    case FramingJoins.JoinTypes.WallJoinType.VI:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.VConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo);
                            }
                            else
                            {
                                return sheathingConfig.VConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo);
                            }
                        }
                    // FE and FS both read the StartEndConnection settings, outer or inner by
                    // IsOuter. They differ only in that FE passes true to GetSettings and FS uses
                    // the one-argument call.
                    case FramingJoins.JoinTypes.WallJoinType.FE:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                            else
                            {
                                return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                        }
                    case FramingJoins.JoinTypes.WallJoinType.FS:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionOuterSheatingSettings.GetSettings(partJoinInfo);
                            }
                            else
                            {
                                return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionInnerSheatingSettings.GetSettings(partJoinInfo);
                            }
                        }
                    // FLI reuses the inner corner settings of LI, with true passed as the second
                    // argument.
                    case FramingJoins.JoinTypes.WallJoinType.FLI:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.LConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                            else
                            {
                                return sheathingConfig.LConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                        }
                    // VFI reuses the inner corner settings of VI, with true passed as the second
                    // argument.
                    case FramingJoins.JoinTypes.WallJoinType.VFI:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.VConnectionSettings.InnerCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                            else
                            {
                                return sheathingConfig.VConnectionSettings.InnerCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                        }
                    // FLE reuses the L outer corner settings, with true passed as the second
                    // argument.
                    case FramingJoins.JoinTypes.WallJoinType.FLE:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.LConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                            else
                            {
                                return sheathingConfig.LConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                        }
                    // VFE reuses the V outer corner settings, with true passed as the second
                    // argument.
                    case FramingJoins.JoinTypes.WallJoinType.VFE:
                        {
                            if (partJoinInfo.IsOuter)
                            {
                                return sheathingConfig.VConnectionSettings.OuterCornerOuterSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                            else
                            {
                                return sheathingConfig.VConnectionSettings.OuterCornerInnerSheatingSettings.GetSettings(partJoinInfo, true);
                            }
                        }
                    // FTI reuses the tee settings of T, with true passed as the second argument.
                    case FramingJoins.JoinTypes.WallJoinType.FTI:
                        return sheathingConfig.TConnectionSettings.Settings.GetSettings(partJoinInfo, true);
                    // Join types without a case leave the switch here and end at the null return
                    // below.
                    default:
                        break;
                }
            }
            catch { }

            // Reached both for unhandled join types and after a swallowed exception, so callers
            // cannot tell the two apart.
            return null;
        }

        /// <summary>
        /// Get part connection settings
        /// </summary>
        /// <param name="sheathingConfig"></param>
        /// <param name="partJoinInfo"></param>
        /// <returns></returns>
        internal static PartConnectionSettings GetPartEndConnectionSettings(PartConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo,
            FramingJoins.JoinTypes.WallJoinType joinType, bool isStartJoin)
        {
            // This overload takes a PartConfigurationVM, whose corner groups expose OuterCorner
            // and InnerCorner directly, so no case branches on IsOuter. The static type of the
            // first argument at the call site decides which overload is used.
            try
            {
                // The mapping from join type to settings group matches the
                // SheathingConfigurationVM overload. For example, FLE resolves to
                // LConnectionSettings.OuterCorner.GetSettings(partJoinInfo, true), and plain L
                // resolves to the same property without true.
                switch (joinType)
                {
                    case FramingJoins.JoinTypes.WallJoinType.L:
                        return sheathingConfig.LConnectionSettings.OuterCorner.GetSettings(partJoinInfo);
                    case FramingJoins.JoinTypes.WallJoinType.V:
                        return sheathingConfig.VConnectionSettings.OuterCorner.GetSettings(partJoinInfo);
                    case FramingJoins.JoinTypes.WallJoinType.T:
                        return sheathingConfig.TConnectionSettings.GetSettings(partJoinInfo);
                    // For F and FTS, the free-end settings objects are returned as they are,
                    // without a GetSettings call, so partJoinInfo has no effect on the result.
                    // isStartJoin alone picks the property: false gives
                    // FreeEndEndConnectionSheatingSettings and true gives
                    // FreeEndConnectionSheatingSettings.
                    case FramingJoins.JoinTypes.WallJoinType.F:
                    case FramingJoins.JoinTypes.WallJoinType.FTS:
                        {
                            if (!isStartJoin)
                            {
                                return sheathingConfig.FreeEndConnectionSettings.FreeEndEndConnectionSheatingSettings;
                            }
                            else
                            {
                                return sheathingConfig.FreeEndConnectionSettings.FreeEndConnectionSheatingSettings;
                            }
                        }
                    // LI, and VI below, read the InnerCorner settings of their group with the
                    // one-argument call.
                    case FramingJoins.JoinTypes.WallJoinType.LI:
                        {
                            return sheathingConfig.LConnectionSettings.InnerCorner.GetSettings(partJoinInfo);
                        }
                    case FramingJoins.JoinTypes.WallJoinType.VI:
                        {
                            return sheathingConfig.VConnectionSettings.InnerCorner.GetSettings(partJoinInfo);
                        }
                    // FE and FS share StartEndConnectionSheatingSettings for both sheathing sides.
                    // FE passes true and FS uses the one-argument call.
                    case FramingJoins.JoinTypes.WallJoinType.FE:
                        {
                            return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionSheatingSettings.GetSettings(partJoinInfo, true);
                        }
                    case FramingJoins.JoinTypes.WallJoinType.FS:
                        {
                            return sheathingConfig.FreeEndConnectionSettings.StartEndConnectionSheatingSettings.GetSettings(partJoinInfo);
                        }
                    // FLI, VFI, FLE, VFE and FTI reuse the settings of LI, VI, L, V and T
                    // respectively, each with true as the second argument.
                    case FramingJoins.JoinTypes.WallJoinType.FLI:
                        {
                            return sheathingConfig.LConnectionSettings.InnerCorner.GetSettings(partJoinInfo, true);
                        }
                    case FramingJoins.JoinTypes.WallJoinType.VFI:
                        {
                            return sheathingConfig.VConnectionSettings.InnerCorner.GetSettings(partJoinInfo, true);
                        }
                    case FramingJoins.JoinTypes.WallJoinType.FLE:
                        {
                            return sheathingConfig.LConnectionSettings.OuterCorner.GetSettings(partJoinInfo, true);
                        }
                    case FramingJoins.JoinTypes.WallJoinType.VFE:
                        {
                            return sheathingConfig.VConnectionSettings.OuterCorner.GetSettings(partJoinInfo, true);
                        }
                    case FramingJoins.JoinTypes.WallJoinType.FTI:
                        return sheathingConfig.TConnectionSettings.GetSettings(partJoinInfo, true);
                    // Unmatched join types, like exceptions caught below, end at the null return.
                    default:
                        break;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Get sheathing marks information
        /// </summary>
        /// <param name="sheathingConfig"></param>
        /// <param name="partJoinInfo"></param>
        /// <returns></returns>
        internal static SheathingMarks GetSheathingMarks(SheathingConfigurationVM sheathingConfig, PartJoinInfo partJoinInfo)
        {
            // Uses the same four-way selection by IsFirst and IsOuter as GetSheathingLayout,
            // reading SheatingMarkSettings instead. Null is returned if the selected entry is null
            // or any step throws.
            SheathingMarks marks = null;

            try
            {
                // For example, IsFirst true with IsOuter false resolves to
                // SheatingMarkSettings.InnerSheathing.FirstLayer.
                if (partJoinInfo.IsFirst)
                {
                    if (partJoinInfo.IsOuter)
                    {
                        marks = sheathingConfig.SheatingMarkSettings.OuterSheathing.FirstLayer;
                    }
                    else
                    {
                        marks = sheathingConfig.SheatingMarkSettings.InnerSheathing.FirstLayer;
                    }
                }
                else
                {
                    if (partJoinInfo.IsOuter)
                    {
                        marks = sheathingConfig.SheatingMarkSettings.OuterSheathing.SecondLayer;
                    }
                    else
                    {
                        marks = sheathingConfig.SheatingMarkSettings.InnerSheathing.SecondLayer;
                    }
                }
            }
            catch { }

            // Null here covers both a missing marks entry and a swallowed exception.
            return marks;
        }
    }
}
