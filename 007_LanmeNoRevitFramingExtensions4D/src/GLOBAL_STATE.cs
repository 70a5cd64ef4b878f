/*
 * What the framing engine works on now: the kind of frame host the running command collects and
 * the structural material of the tool (the CNC wood exporter frames timber). Commands set
 * FRAME_HOST_TYPE before they collect frames; the predicates below read it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        public static FrameHostType FRAME_HOST_TYPE = FrameHostType.WallFrame;

        public static StructuralMaterialType TOOL_MATERIAL_TYPE = StructuralMaterialType.Wood;

        public static bool SMART_WALLS;

        public static bool IsRockwoolTool;

        /// <summary>The folder, under the tool's application data, of the settings all framing tools share.</summary>
        public static string CommonSettingFolderName = "Common Settings";

        public static StructuralMaterialType GetCurrentStructuralMaterialType() => TOOL_MATERIAL_TYPE;

        public static bool IsWoodTool() => TOOL_MATERIAL_TYPE == StructuralMaterialType.Wood;

        public static bool IsSteelTool() => TOOL_MATERIAL_TYPE == StructuralMaterialType.Steel;

        public static bool IsConcreteTool() => TOOL_MATERIAL_TYPE == StructuralMaterialType.Concrete;

        public static bool IsWall() => FRAME_HOST_TYPE == FrameHostType.WallFrame;

        public static bool IsFloor() => FRAME_HOST_TYPE == FrameHostType.FloorFrame;

        public static bool IsRoof() => FRAME_HOST_TYPE == FrameHostType.RoofFrame || FRAME_HOST_TYPE == FrameHostType.RafterFrame;

        public static bool IsFloorRoof() => IsFloor() || IsRoof();

        /// <summary>
        /// The text a framing member's "Framing" parameter carries for the tool's host kind.
        /// </summary>
        public static string GetToolFrameHostString() => FRAME_HOST_TYPE switch
        {
            FrameHostType.WallFrame => "Wall",
            FrameHostType.FloorFrame => "Floor",
            FrameHostType.RoofFrame => "Roof",
            FrameHostType.TrussFrame => "Truss",
            FrameHostType.RafterFrame => "Rafter",
            FrameHostType.CltFrame => "CLT",
            _ => ""
        };

        public static bool IsWoodWall() => IsWall() && IsWoodTool();

        public static bool IsFloorConcrete() => IsFloor() && IsConcreteTool();

        /// <summary>
        /// The family names whose types a configuration of that kind offers. No tool here narrows
        /// the families, so none are named and every type of the material is offered.
        /// </summary>
        public static List<string> GetFamilyFilter(Document doc, ConfigurationType ct, bool forBeams = true, bool extendEnds = false) => new List<string>();

        /// <summary>Whether only the types of GetFamilyFilter's families may be offered, even where none is found.</summary>
        public static bool GetFamilyStrictByFiltervalue(ConfigurationType ct, bool forBeams = true) => false;
    }
}
