/*
 * Upgrades settings saved while the FramePanels flag was false. Plate blocks in L, butt L and T
 * butt connection configs are reshaped so their first item holds a single beam, and the first
 * plate split entry is set to lengthen or shorten by the connected layer width. Migrate on the
 * default frame info does this once and then sets the flag true. Migrate on a whole frame also
 * updates its left and right end segments, but only when the flag was false before that call.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split.PlateSplitFromFrameEnds;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;

public class FramePanelsMigrator {
    private readonly HashSet<CustomConnectionBase> _reformedBlocks = new HashSet<CustomConnectionBase>();

    public void Migrate(TotalFrame frame) {
        // The flag must be read before Migrate(DefaultFrameInfo) runs, since that call sets it
        // true.
        bool bIsWasFalse = frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels == false; 
        Migrate(frame.DefaultFrameInfo);
        if (bIsWasFalse) {
            MigrateFrameEnd(frame.GetLeftEndFrameSegment(), frame);
            MigrateFrameEnd(frame.GetRightEndFrameSegment(), frame);
        }
    }

    public void Migrate(DefaultFrameInfo frameConfiguration) {
        if (frameConfiguration.DefaultCommonFramingSettings.FramePanels == false) {
            MigrateL(frameConfiguration);
            MigrateT(frameConfiguration);
            frameConfiguration.DefaultCommonFramingSettings.FramePanels = true;
        }
    }

    private void MigrateFrameEnd(EndFrameSegment frameSide, TotalFrame frame) {
        // The checks are independent, so an end that matches more than one join kind gets each
        // migration in turn; L joins shorten the plates, while butt L and T butt joins lengthen
        // them.
        if (WallJoinTypeUtils.IsLJoin(frameSide.JoinType)) {
            MigratePlatesL(frame.DefaultFrameInfo, frameSide.ConnectionConfig);
        }

        if (WallJoinTypeUtils.IsButtLJoin(frameSide.JoinType)) {
            MigratePlatesLButt(frame.DefaultFrameInfo, frameSide.ConnectionConfig);
        }

        if (WallJoinTypeUtils.IsTButt(frameSide.JoinType)) {
            MigrateTButt(frame.DefaultFrameInfo, frameSide.ConnectionConfig);
        }
    }

    private void MigrateL(DefaultFrameInfo frameConfiguration) {
        // Both butt L configs get Lengthen, while every L inner and L outer configuration gets
        // Shorten through MigratePlatesL.
        MigratePlatesLButt(frameConfiguration, frameConfiguration.DefaultWallFrame.LConnectionConfigurations.FLInner);
        MigratePlatesLButt(frameConfiguration, frameConfiguration.DefaultWallFrame.LConnectionConfigurations.FLOuter);
        frameConfiguration.DefaultWallFrame.LConnectionConfigurations.LInner.GetAllConfigurations()
            .ForEachExt(c => MigratePlatesL(frameConfiguration, c));
        frameConfiguration.DefaultWallFrame.LConnectionConfigurations.LOuter.GetAllConfigurations()
            .ForEachExt(c => MigratePlatesL(frameConfiguration, c));
    }

    private void MigrateT(DefaultFrameInfo frameConfiguration) {
        var tButt = frameConfiguration.DefaultWallFrame.FTConnectionConfig;
        MigrateTButt(frameConfiguration, tButt);
    }

    private void MigrateTButt(DefaultFrameInfo frameConfiguration, RotatableConnectionBase tButt) {
        MigratePlatesTButt(frameConfiguration.TopPlateSettings.Block, tButt.PlatesSplitInfo.TopPlate);
        MigratePlatesTButt(frameConfiguration.BottomPlateSettings.Block, tButt.PlatesSplitInfo.BottomPlate);
    }

    private void MigratePlatesL(DefaultFrameInfo frameConfiguration, RotatableConnectionBase lLong) {
        MigratePlates(frameConfiguration.TopPlateSettings.Block,
            lLong.PlatesSplitInfo.TopPlate,
            LengthenShortenByConnectedLayerWidth.Shorten);

        MigratePlates(frameConfiguration.BottomPlateSettings.Block,
            lLong.PlatesSplitInfo.BottomPlate,
            LengthenShortenByConnectedLayerWidth.Shorten);
    }

    private void MigratePlatesLButt(DefaultFrameInfo frameConfiguration, RotatableConnectionBase lButt) {
        MigratePlates(frameConfiguration.TopPlateSettings.Block,
            lButt.PlatesSplitInfo.TopPlate,
            LengthenShortenByConnectedLayerWidth.Lengthen);
        
        MigratePlates(frameConfiguration.BottomPlateSettings.Block,
            lButt.PlatesSplitInfo.BottomPlate,
            LengthenShortenByConnectedLayerWidth.Lengthen);
    }

    private void MigratePlatesTButt(CustomConnectionBase platesBlock, PlateSplitShortenSettings platesSplitInfo) {
        MigratePlates(platesBlock, platesSplitInfo,
            LengthenShortenByConnectedLayerWidth.Lengthen);
    }

    private void MigratePlates(CustomConnectionBase platesBlock,
        PlateSplitShortenSettings platesSplitInfo,
        LengthenShortenByConnectedLayerWidth lengthenShortenByConnectedLayer) {
        // Blocks with one beam or fewer in total are left alone. Otherwise, when the first item
        // with a positive count holds more than one beam, it is split so the block starts with a
        // single-beam item, and the split settings are resynchronised with the changed block.
        if (platesBlock.Definition.GetTotalBeamCount() > 1) {
            CustomJoinItemWithType itemWith1Count =
                platesBlock.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 0);
            if (itemWith1Count is {JoinItemDefinition.Count: > 1}) {
                ReformBlockToCount1(platesBlock);
                _reformedBlocks.Add(platesBlock);
            }

            if (_reformedBlocks.Contains(platesBlock)) {
                platesSplitInfo.Synch(platesBlock);
            }

            // The setting goes on the first split entry whether or not the block was reshaped.
            platesSplitInfo.PlateSplitData.FirstOrDefault().LengthenShortenByConnectedLayer =
                lengthenShortenByConnectedLayer == LengthenShortenByConnectedLayerWidth.Lengthen ? Shorthen1OrLengthen2.Lengthen : Shorthen1OrLengthen2.Shorthen;
        }
    }

    private void ReformBlockToCount1(CustomConnectionBase block) {
        // This finds the same item that MigratePlates found: every item before the first positive
        // count has a count of at most 0, so none of them has a count above 1.
        CustomJoinItemWithType itemWith2Count =
            block.Definition.Items.FirstOrDefault(x => x.JoinItemDefinition.Count > 1);

        int index = block.Definition.Items.IndexOf(itemWith2Count);
        // Example: an item with count 3 at index 0 becomes count 1 at index 0, and an XML-cloned
        // copy with count 2 is inserted at index 1, so the beam total stays 3.
        CustomJoinItemWithType clone = ObjectCopier.CloneXML(itemWith2Count);
        clone.JoinItemDefinition.Count -= 1;
        block.Definition.Items.Insert(index + 1, clone);
        itemWith2Count.JoinItemDefinition.Count = 1;
    }
}
