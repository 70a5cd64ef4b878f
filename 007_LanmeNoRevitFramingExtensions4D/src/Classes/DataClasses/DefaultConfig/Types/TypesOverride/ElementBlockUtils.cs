/*
 * Collects the CustomConnectionBase blocks configured for wall frames and openings, either for one
 * StudType or for all types at once. The TotalFrame overloads reach the data through
 * DefaultFrameInfo. The per-type DefaultFrameInfo and opening lookups are lazy iterators that may
 * yield nulls, while the GetAllBlocks methods build eager lists and strip nulls. Each plate stud
 * type contributes two candidates from PlateSegmentSeparateBlock.GetDefaultPlateBlock, one of them
 * requested with an extra true argument. Wall end, segment, ridge and nogging types take their
 * blocks from the wall frame end joins, the ridge settings and the nogging configuration.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;

public static class ElementBlockUtils
{
    /// <summary>
    /// Returns null when frame is null. A null DefaultFrameInfo is passed on to the overload below,
    /// which also gives null.
    /// </summary>
    public static CustomConnectionBase? GetStudBlock(this TotalFrame frame)
    {
        return frame?.DefaultFrameInfo.GetStudBlock();
    }
    public static CustomConnectionBase? GetStudBlock(this DefaultFrameInfo frameConfiguration)
    {
        // Null when the configuration, its vertical stud info or its block is missing.
        return frameConfiguration?.DefaultVerticalStudsInfo?.Block;
    }



    /// <summary>
    /// Returns null, not an empty sequence, when frame or its DefaultFrameInfo is null, because the
    /// null-conditional chain skips WhereNotNullExt as well. Stud types outside the case list
    /// return an empty list instead. The case list matches the ten types handled by the
    /// DefaultFrameInfo overload; a type handled there but not listed here would return an empty
    /// list.
    /// </summary>
    public static IEnumerable<CustomConnectionBase?>? GetBlocks(this TotalFrame frame, StudType studType)
    {
        switch (studType)
        {
            case StudType.BottomStud:
            case StudType.TopStud:
            case StudType.WallEndStud:
            case StudType.VerticalStud:
            case StudType.RidgeStud:
            case StudType.NoggingStud:
            case StudType.TopCover:
            case StudType.BottomPad:
            case StudType.WallStartSegmentStud:
            case StudType.WallEndSegmentStud:
                return frame?.DefaultFrameInfo?.GetBlocks(studType)
                    .WhereNotNullExt();
            default:
                return new List<CustomConnectionBase?>();
        }
    }


    /// <summary>
    /// This is an iterator, so nothing runs until the result is enumerated. A null
    /// frameConfiguration therefore throws in the wall end, segment and ridge cases only at
    /// enumeration, not at the call. Yielded entries can be null and are left for the caller to
    /// filter. Unlisted stud types yield an empty sequence.
    /// </summary>
    public static IEnumerable<CustomConnectionBase?> GetBlocks(this DefaultFrameInfo frameConfiguration, StudType studType)
    {
        switch (studType)
        {
            case StudType.VerticalStud:
               yield return frameConfiguration?.GetStudBlock();
                break;
            // Each plate type yields two candidates, in this order: the default plate block, then
            // the one requested with the extra true flag. GetAllBlocks repeats these eight calls.
            case StudType.BottomStud:
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.BottomStud)?.Block;
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.BottomStud, true)?.Block;
                break;
            case StudType.TopStud:
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.TopStud)?.Block;
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.TopStud, true)?.Block;
                break;
            case StudType.TopCover:
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.TopCover)?.Block;
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.TopCover, true)?.Block;
                break;
            case StudType.BottomPad:
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.BottomPad)?.Block;
                yield return PlateSegmentSeparateBlock
                    .GetDefaultPlateBlock(frameConfiguration, StudType.BottomPad, true)?.Block;
                break;
            // Default arguments fetch the frame end join configs. The two segment cases below pass
            // (false, true, false) and (false, false, true) to request other selections.
            case StudType.WallEndStud:
                foreach (var block in 
                    frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs()
                    .Select(x=>x.CustomConnection))
                {
                    yield return block;
                }

                break;
            case StudType.WallStartSegmentStud:
                foreach (var block in
                    frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs(false, true, false)
                        .Select(x => x.CustomConnection))
                {
                    yield return block;
                }
                break;
            case StudType.WallEndSegmentStud:
                foreach (var block in
                    frameConfiguration.DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs(false,false, true)
                        .Select(x => x.CustomConnection))
                {
                    yield return block;
                }
                break;
            case StudType.RidgeStud:
                // Without ridge settings the iterator ends with no items rather than throwing.
                if (frameConfiguration.RidgeSettings is null) break;

                foreach (var block in 
                         frameConfiguration.RidgeSettings.GetAllRidgeBlocks())
                {
                    yield return block;
                }

                break;
            case StudType.NoggingStud:
                foreach (var block in
                         frameConfiguration.GetStandardNoggingsBlocks())
                {
                    yield return block;
                }
                break;
        }
    }


    /// <summary>
    /// Eager counterpart of the per-type lookup. It gathers the vertical stud block, the eight
    /// plate blocks, the end join connections from the default-argument call, the ridge blocks
    /// (none when RidgeSettings is null) and the nogging blocks, then removes nulls. The
    /// segment-specific calls with (false, true, false) and (false, false, true) are not made here.
    /// Duplicates are kept, and frameInfo itself must be non-null.
    /// </summary>
    public static List<CustomConnectionBase?> GetAllBlocks(this DefaultFrameInfo frameInfo)
    {
        List<CustomConnectionBase?> blocks = [
            frameInfo.GetStudBlock(),
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.BottomStud)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.BottomStud,true)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.TopStud)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.TopStud,true)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.TopCover)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.TopCover,true)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.BottomPad)?.Block,
            PlateSegmentSeparateBlock.GetDefaultPlateBlock(frameInfo,StudType.BottomPad,true)?.Block
        ];

        blocks.AddRange(frameInfo.DefaultWallFrame
            .GetAllFrameEndJoinsConnectionConfigs().Select(x=>x.CustomConnection));

        
        blocks.AddRange(frameInfo.RidgeSettings?.GetAllRidgeBlocks() ?? new List<CustomConnectionBase?>());

        blocks.AddRange(frameInfo.GetStandardNoggingsBlocks());

        // Drops every null candidate, so callers can iterate the result without null checks even
        // though the element type stays nullable.
        blocks.RemoveAll(x => x is null);

        return blocks;

    }



    /// <summary>
    /// Same lazy pattern for opening stud types. King and the three trimmer types yield left then
    /// right, the other listed types yield a single entry, and unlisted types, including the wall
    /// frame types, yield nothing. The method never returns null despite its nullable return type,
    /// since an iterator always hands back a sequence.
    /// </summary>
    public static IEnumerable<CustomConnectionBase?>? GetBlocks(this DefaultOpeningFrameInfoBase openingConfiguration, StudType studType)
    {
        switch (studType)
        {
            case StudType.KingStud:
                // CustomKingType is dereferenced without a null check, so only the configuration
                // itself may be null in this case.
                yield return openingConfiguration?.CustomKingType.CustomKingTypeLeft;
                yield return openingConfiguration?.CustomKingType.CustomKingTypeRight;
                break;
            case StudType.TopCrippleStud:
                yield return openingConfiguration?.TopCrippleBlock?.CustomConnection;
                break;
            case StudType.BottomCripleStud:
                yield return openingConfiguration?.BottomCrippleBlock?.CustomConnection;
                break;
            case StudType.TopTrimmerStud:
                yield return openingConfiguration?.CustomTopTrimmerType?.Left;
                yield return openingConfiguration?.CustomTopTrimmerType?.Right;
                break;
            case StudType.BottomTrimmerStud:
                yield return openingConfiguration?.CustomBottomTrimmerType?.Left;
                yield return openingConfiguration?.CustomBottomTrimmerType?.Right;
                break;
            case StudType.TrimmerStud:
                yield return openingConfiguration?.CustomTrimmerType?.CustomTypeLeft;
                yield return openingConfiguration?.CustomTrimmerType?.CustomTypeRight;
                break;
            case StudType.HeaderStud:
                yield return openingConfiguration?.CustommHeaderType;
                break;
            case StudType.SillStud:
                yield return openingConfiguration?.CustomSillType;
                break;
            case StudType.TopSupportHeaderStud:
                yield return openingConfiguration?.CustommTopSupportHeaderType;
                break;
        }
    }

    /// <summary>
    /// Collects the thirteen opening candidates in the same order as the per-type cases, then drops
    /// nulls. Unlike GetBlocks, this method needs openingConfig and its CustomKingType to be
    /// non-null.
    /// </summary>
    public static List<CustomConnectionBase?> GetAllBlocks(this DefaultOpeningFrameInfoBase openingConfig)
    {

        List<CustomConnectionBase?> blocks =
        [
            openingConfig.CustomKingType.CustomKingTypeLeft,
            openingConfig.CustomKingType.CustomKingTypeRight,
            openingConfig.TopCrippleBlock?.CustomConnection,
            openingConfig.BottomCrippleBlock?.CustomConnection,
            openingConfig.CustomTopTrimmerType?.Left,
            openingConfig.CustomTopTrimmerType?.Right,
            openingConfig.CustomBottomTrimmerType?.Left,
            openingConfig.CustomBottomTrimmerType?.Right,
            openingConfig.CustomTrimmerType?.CustomTypeLeft,
            openingConfig.CustomTrimmerType?.CustomTypeRight,
            openingConfig.CustommHeaderType,
            openingConfig.CustomSillType,
            openingConfig.CustommTopSupportHeaderType
        ];

        blocks.RemoveAll(x => x is null);

        return blocks;

    }
}
