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

        /// <summary>The kind of construction the running tool frames; the CNC export sets Export.</summary>
        public static WallPlusType WPT = WallPlusType.Wood;

        public static bool IsRockwoolTool;

        /// <summary>Whether the framing configuration shown in the settings window is a predefined (locked) one.</summary>
        public static bool IS_LOCKED_CONFIG;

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

        /// <summary>Sets the kind of frame host the commands collect from the host kind of an element.</summary>
        public static void InitFrameHostType(LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType hostType)
        {
            switch (hostType)
            {
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Floor:
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Ceiling:
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.FloorHost:
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ScheduleSingleFloor:
                    FRAME_HOST_TYPE = FrameHostType.FloorFrame;
                    break;
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.Roof:
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.RoofHost:
                case LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.HostType.ScheduleSingleRoof:
                    FRAME_HOST_TYPE = FrameHostType.RoofFrame;
                    break;
                default:
                    FRAME_HOST_TYPE = FrameHostType.WallFrame;
                    break;
            }
        }

        /// <summary>The category of the elements the tool frames.</summary>
        public static BuiltInCategory GetBuiltinCategoryOfTool()
        {
            if (IsFloor())
            {
                return BuiltInCategory.OST_Floors;
            }

            return IsRoof() ? BuiltInCategory.OST_Roofs : BuiltInCategory.OST_Walls;
        }

        /// <summary>
        /// Whether an element is a frame host of the tool: a host object of one of its valid classes, or, without
        /// checkHostClass, any host object of the tool's category.
        /// </summary>
        public static Func<Element, bool> IsValidFrameHostPredicate(bool checkHostClass = true)
        {
            return element =>
            {
                if (element is not HostObject)
                {
                    return false;
                }

                if (checkHostClass)
                {
                    var elementType = element.GetType();
                    return LanmeNo.Revit.FramingExtensions4D.Classes.Settings.ValidFrameHostTypes.GetValidFrameHostTypes().Any(t => t.IsAssignableFrom(elementType));
                }

                return element.Category != null && element.Category.Id.Value == (long)GetBuiltinCategoryOfTool();
            };
        }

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

        /// <summary>Whether the gap between the parts of a split stud can be set: for walls, whose studs are split.</summary>
        public static bool IsSplitGapsEnabled() => IsWall();
        /// <summary>
        /// The categories of the hosts the tool frames (walls, floors or roofs; all three for CLT), with parts when asked.
        /// </summary>
        public static List<BuiltInCategory> GetBuiltinCategoriesOfTool(bool includeParts)
        {
            var categories = FRAME_HOST_TYPE switch
            {
                FrameHostType.WallFrame => new List<BuiltInCategory> { BuiltInCategory.OST_Walls },
                FrameHostType.FloorFrame => new List<BuiltInCategory> { BuiltInCategory.OST_Floors },
                FrameHostType.RoofFrame or FrameHostType.RafterFrame => new List<BuiltInCategory> { BuiltInCategory.OST_Roofs },
                _ => new List<BuiltInCategory> { BuiltInCategory.OST_Walls, BuiltInCategory.OST_Floors, BuiltInCategory.OST_Roofs }
            };
            if (includeParts)
                categories.Add(BuiltInCategory.OST_Parts);
            return categories;
        }

        public static List<long> GetBuiltinCategoriesOfToolInt(bool includeParts) =>
            GetBuiltinCategoriesOfTool(includeParts).Select(x => (long)x).ToList();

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
