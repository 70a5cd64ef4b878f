/*
 * What the settings of one kind of plate (top, bottom, top cover) have in common: the custom join
 * block that lays the plate rows, one member to each row, in the block's item order, and the plate
 * options (cut type, turning by the slope, plates left uncut through openings). Written from PlateBlockVm,
 * PlateCutter and TJoinPanelSplitter, which maps a frame's plate rows (of either kind) to their split settings; the
 * top and bottom plate settings of a frame configuration are this.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    public class PlateSettings
    {
        public CustomConnectionBase Block { get; set; } = new CustomConnectionBase();

        public BottomPlateFrameInfoSingle Settings { get; set; } = new BottomPlateFrameInfoSingle();

        /// <summary>
        /// The type of the block's first item that places members (its type, turning and depth by layer).
        /// </summary>
        public CommonTypeInfoBase GetFirstCommonTypeInfoBase()
        {
            var items = Block?.Definition?.Items;
            var item = items?.FirstOrDefault(x => x.JoinItemDefinition?.Count > 0) ?? items?.FirstOrDefault();
            var typeInfo = new CommonTypeInfoBase();
            if (item?.TypeDefinition != null)
            {
                typeInfo.CopyTypeFields(item.TypeDefinition);
                typeInfo.UseCoreData = item.JoinItemDefinition?.DepthByLayer == true;
            }
            return typeInfo;
        }
    }
}
