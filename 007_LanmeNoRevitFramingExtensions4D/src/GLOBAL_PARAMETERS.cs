/*
 * The names of the family and shared parameters the framing engine writes on and reads from its
 * members, the names of the settings it keeps on frame segments, the tags it puts on segments
 * while it frames, and the folders under the tool's application data its configurations live in.
 * Names also written out elsewhere take that spelling (010's GlobalConstants: "B_Start",
 * "Start Flange", "FM Start", "Top&Bottom Plate", "Slope Angle Start", ...); the others are their
 * constant's words.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static class GLOBAL_PARAMETERS
    {
        /// <summary>The unit system of the family library and of the configurations.</summary>
        public static DisplayUnit DUT = DisplayUnit.METRIC;

        public static bool IsTruss;

        public static bool IsFramingTool;

        /// <summary>The categories of framing members (structural framing and columns).</summary>
        public static List<long> allowedCategoriesInt = new List<long>
        {
            (long)BuiltInCategory.OST_StructuralFraming,
            (long)BuiltInCategory.OST_StructuralColumns
        };

        // Plate and stud ends
        public const string B_START = "B_Start";
        public const string B_END = "B_End";
        public const string START_FLANGE = "Start Flange";
        public const string END_FLANGE = "End Flange";
        public const string FM_START = "FM Start";
        public const string FM_END = "FM End";
        public const string SLOPE_START = "Start Slope";
        public const string SLOPE_END = "End Slope";
        public const string TOP_BOTTOM_PLATE = "Top&Bottom Plate";
        public const string LEFT_SIDE = "Left Side";
        public const string RIGHT_SIDE = "Right Side";
        public const string SPLIT_GAP_START = "Split Gap Start";
        public const string SPLIT_GAP_END = "Split Gap End";
        public const string ExtendStart = "ExtendStart";
        public const string ExtendEnd = "ExtendEnd";
        public const string ANALYTICAL_START = "Analytical Start";
        public const string ANALYTICAL_END = "Analytical End";

        // V joins
        public const string V_JOIN_POSITION = "V Join Position";
        public const string V_JOIN_ANGLE_START = "V Join Angle Start";
        public const string V_JOIN_ANGLE_END = "V Join Angle End";
        public const string START_V = "Start V";
        public const string END_V = "End V";

        // Braces and slopes
        public const string BRACE_SLOPE_ANGLE_START = "Slope Angle Start";
        public const string BRACE_SLOPE_ANGLE_END = "Slope Angle End";
        public const string SLOPE_ANGLE_START_ON_Z_Plane = "Slope Angle Start On Z Plane";
        public const string SLOPE_ANGLE_END_ON_Z_PLANE = "Slope Angle End On Z Plane";
        public const string BRACE_INSERT_LEFT = "Brace Insert Left";
        public const string BRACE_INSERT_RIGHT = "Brace Insert Right";
        public const string BRACE_LENGTHEN_START = "Brace Lengthen Start";
        public const string BRACE_LENGTHEN_END = "Brace Lengthen End";
        public const string BRACE_SIDE_OFFSET = "Brace Side Offset";
        public const string BRACE_TOP_BOTTOM_PLATES = "Brace Top&Bottom Plates";
        public const string ROOF_SLOPE = "Roof Slope";
        public const string ROOF_SLOPE2 = "Roof Slope 2";

        // Noggings, sidings and openings
        public const string START = "Start";
        public const string END = "End";
        public const string XDistance = "XDistance";
        public const string JoinsOnStartType = "JoinsOnStartType";
        public const string JoinsOnEndType = "JoinsOnEndType";
        public const string SIDING_NUMBER = "Siding Number";
        public const string SIDING_FROM_END = "Siding From End";
        public const string Internal = "Internal";
        public const string External = "External";
        public const string IsHeader = "IsHeader";
        public const string IsSill = "IsSill";
        public const string IsTopSupportHeader = "IsTopSupportHeader";
        public const string SplitPart = "SplitPart";

        // Frames and assemblies
        public const string IsUniqueFrame = "IsUniqueFrame";
        public const string IsUniqueFrameInGroup = "IsUniqueFrameInGroup";
        public const string ReverseStartEndConnections = "ReverseStartEndConnections";
        public const string EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE = "Exclude from Assembly";
        public const string EXCLUDE_FROM_ASSEMBLY_IF_PARAMETER_TRUE2 = "Exclude from Assembly 2";
        public const string IS_ASSEMBLY_INSTANCE_MAIN_ASSEMBLY = "Is Main Assembly";
        public const string BUILD_IN_PLACE = "Build in Place";

        // Tags of segments while a frame is built
        public const string TMP_SIDE_TAG = "SIDE";
        public const string TMP_KING_TAG = "KING";
        public const string TMP_TRIMMER_TAG = "TRIMMER";
        public const string TMP_TOP_TRIMMER_TAG = "TOP_TRIMMER";
        public const string TMP_BOTTOM_TRIMMER_TAG = "BOTTOM_TRIMMER";
        public const string TMP_TOP_CRIPPLE_TAG = "TOP_CRIPPLE";
        public const string TMP_BOTTOM_CRIPPLE_TAG = "BOTTOM_CRIPPLE";
        public const string TMP_TJOIN_TAG = "TJOIN";
        public const string IsSplittingElementDoNotSetFalanges = "IsSplittingElementDoNotSetFalanges";
        public const string IsSplittingElementOnSlopedFrameSplitVertically = "IsSplittingElementOnSlopedFrameSplitVertically";
        public const string IsSplittingElementOnSlopedFrameSplitVerticallyStart = "IsSplittingElementOnSlopedFrameSplitVerticallyStart";
        public const string IsSplittingElementOnSlopedFrameSplitVerticallyEnd = "IsSplittingElementOnSlopedFrameSplitVerticallyEnd";

        public static string GetBeamLenghthenStartParameterName() => "Lengthen_Start";

        public static string GetBeamLenghthenEndParameterName() => "Lengthen_End";

        // Configuration folders
        /// <summary>The folder of the library's unit system ("Metric" or "Imperial").</summary>
        public static string CONF_PREFIX => DUT == DisplayUnit.METRIC ? "Metric" : "Imperial";

        public const string SDIM_CONFS_FOLDER_NAME = "Smart Dimensions Configurations";

        /// <summary>
        /// A configuration folder under the tool's application data folder, in the unit system's
        /// folder where asked.
        /// </summary>
        public static string GetConfigPath(string folderName, bool inUnitFolder)
        {
            string path = Path.Combine(ApplicationData.GetApplicationDataAndToolFolder(), folderName);
            return inUnitFolder ? Path.Combine(path, CONF_PREFIX) : path;
        }

        public static string GetConfigurationsFolderPath() => GetConfigPath("CNC Configurations", true);

        public static string GetSplitPartsConfigPath() => GetConfigPath("Part Configurations", true);

        public static string GetSplitSheathingPartsConfigPath() => GetConfigPath("Sheathing Configurations", true);

        public static string GetRootFolderOfWorkshopAndDimensioning() => GetConfigPath("Shop Drawing Configurations", false);

        public static string GetDimensioningConfigPath() =>
            Path.Combine(GetRootFolderOfWorkshopAndDimensioning(), "Dimensioning Configurations", CONF_PREFIX);
    }
}
