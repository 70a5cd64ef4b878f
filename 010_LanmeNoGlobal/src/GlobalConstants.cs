/*
 * Literal names shared across the program: file extensions, unit library labels, folder names,
 * group and tool names, parameter names and grid column headers. Every member except two is a
 * const string, which the compiler copies into each assembly that reads it, so a changed value
 * takes effect there only after that assembly is rebuilt. The two exceptions, a tool name string
 * and a list of image extensions, are static fields read at run time. The class has no methods or
 * instance state, and members are reached through the type name.
 */
using System.Collections.Generic;

namespace LanmeNo.Global
{
    public class GlobalConstants
    {
        /// <summary>
        /// Extensions keep their leading dot, the same form Path.GetExtension returns. String == is
        /// ordinal and case-sensitive, so ".XML" does not equal FileExtention_XML unless it is
        /// lowered first.
        /// </summary>
        public const string FileExtention_XML = ".xml";
        public const string FileExtention_HTML = ".html";
        public const string FileExtention_HTM = ".htm";

        /// <summary>
        /// Plain labels. Any == comparison against them must match case and spelling exactly, so
        /// "metric" is not equal to MetricLibrary.
        /// </summary>
        public const string MetricLibrary = "Metric";
        public const string ImperialLibrary = "Imperial";

        public const string Folder_SortingFilters = "SortingFilters";
        public const string Folder_MultiConfigurations = "MultiConfigurations";
        /// <summary>
        /// Concatenating two constants keeps the result a compile-time const. The escaped "\\"
        /// becomes a single backslash, giving MultiConfigurations\SortingFilters, a relative path
        /// that changes along with Folder_SortingFilters.
        /// </summary>
        public const string Folder_MultiConfigurationSortingFilters = "MultiConfigurations\\" + Folder_SortingFilters;

        public const string GroupNameBidGrouping = "BID Grouping";
        public const string GroupName_InfiniBIM = "InfiniBIM";



        #region Revit Default Parameter Names
        /// <summary>
        /// Like every name in this class, these are literal strings. Text compared with them by ==
        /// must match character for character, so case, spaces and punctuation cannot be tidied
        /// without breaking those matches.
        /// </summary>
        public const string ParameterName_Name = "Name";
        public const string ParameterName_Mark = "Mark";
        public const string ParameterName_Type = "Type";
        public const string ParameterName_Symbol = "Symbol";
        public const string ParameterName_res_Quantity = "res_Quantity";
        public const string ParameterName_RangePipe = "Range Pipe";
        public const string ParameterName_Zone_Name = "Zone Name";


        public const string ParameterName_BID_Phase = "BID_Phase";
        public const string ParameterName_BID_Keynote = "BID_Keynote";
        public const string ParameterName_HostID = "HostID";

        public const string ToolNameSmartAssemblies = "Smart Assemblies";


        /// <summary>
        /// These values contain non-ASCII letters such as ė and Š, and Teta_it_ParameterName holds
        /// the Greek θ. The source file has to stay in an encoding that preserves them. A
        /// look-alike character, for example a Latin letter in place of θ, gives a different string
        /// that no longer compares equal.
        /// </summary>
        public const string MechaninisVedinimas_ParameterName = "Mechaninis vėdinimas";
        public const string IsPagalbine_ParameterName = "Pagalbinė patalpa";

        public const string BuildingFunctionParamName = "Pastato paskirtis";
        public const string RoomTypeParamName = "Patalpos Tipas";

        public const string Rekuperacija_ParameterName = "Rekuperacija";
        public const string IsHeated1_ParameterName = "Šildoma Patalpa";
        public const string IsHeated_ParameterName = "Šilta patalpa";
        public const string internalTemperatureWinter = "Teta_i_w";
        public const string Teta_it_ParameterName = "θit";
        #endregion

        /// <summary>
        /// Unlike its neighbours, this is a static field and not a const. It is read at run time,
        /// any code can reassign it, and it cannot be used as a switch case label or attribute
        /// argument.
        /// </summary>
        public static string ToolNameSmartViews = "SipSmartViews";


        /// <summary>
        /// A single list instance shared by every caller, so an Add or Remove made anywhere is seen
        /// everywhere. Entries are lower-case with leading dots, and Contains uses default ordinal
        /// string equality. Contains(".JPG") is therefore false until the text is lowered to
        /// ".jpg". Matching is whole-string, which is why ".jpeg" and ".tiff" are listed beside
        /// ".jpg" and ".tif".
        /// </summary>
        public static List<string> ImageExtentions = new List<string> { ".jpg",
                                                                ".jpeg",
                                                                ".png",
                                                                ".bmp",
                                                                ".gif",
                                                                ".cgm",
                                                                ".emf",
                                                                ".eps",
                                                                ".pcx",
                                                                ".tga",
                                                                ".tif",
                                                                ".tiff",
                                                                ".wmf"};


        #region Parameter Names

        public const string ParameterName_B_Start = "B_Start";
        public const string ParameterName_B_End = "B_End";

        public const string ParameterName_Sh_Start = "Sh_Start";
        public const string ParameterName_Sh_End = "Sh_End";
        public const string ParameterName_Lengthen_Start = "Lengthen_Start";
        public const string ParameterName_Lengthen_End = "Lengthen_End";
        public const string ParameterName_Lengthen_Start_True = "Lengthen_Start_True";
        public const string ParameterName_Lengthen_End_True = "Lengthen_End_True";
        public const string ParameterName_Slope = "Slope";
        public const string ParameterName_Bottom_Slope = "Bottom Slope";
        public const string ParameterName_Top_Slope = "Top Slope";
        public const string ParameterName_Start_Slope = "Start Slope";
        public const string ParameterName_End_Slope = "End Slope";


        /// <summary>
        /// The fallback value differs from the primary one only by dropping "Member" ("FM
        /// HostSortMark" against "FM HostMemberSortMark"). The two are independent constants.
        /// </summary>
        public const string ParameterName_FM_HostMemberSortMark = "FM HostMemberSortMark";
        public const string ParameterName_FM_HostMemberSortMarkFallback = "FM HostSortMark";
        public const string ParameterName_FM_SortMark = "FM SortMark";
        public const string ParameterName_Framing_Member_Type = "Framing Member Type";
        public const string ParameterName_Framing_Member_Volume = "Framing Member Volume";
        public const string ParameterName_FM_SortNumber = "FM SortNumber";
        public const string ParameterName_FM_SortSubNumber = "FM SortSubNumber";
        /// <summary>
        /// Holds the same text as ParameterName_FM_Module_Mark further down. Either constant
        /// matches "FM Module Mark", but editing one leaves the other unchanged, and they then
        /// diverge.
        /// </summary>
        public const string ParameterName_FM_ModuleMark = "FM Module Mark";

        public const string ParameterName_Framing_Member_Description = "Framing Member Description";
        public const string ParameterName_Framing_Member = "Framing Member";

        public const string ParameterName_FM_SC_Height_Parameter_Name = "FM SC Height Parameter Name";
        public const string ParameterName_FM_SC_Width_Parameter_Name = "FM SC Width Parameter Name";

        public const string ParameterName_Specification = "Specification";
        public const string ParameterName_Priority = "Priority";
        public const string ParameterName_Pack = "Pack";
        public const string ParameterName_Crown = "Crown";
        public const string ParameterName_Number_In_Crown = "Number in Crown";
        public const string ParameterName_Crown_Name = "Crown Name";
        public const string ParameterName_Add_Cut_Ends = "Add Cut Ends";
        public const string ParameterName_Cut_Start_End = "Cut Start End";
        public const string ParameterName_Cut_End_End = "Cut End End";

        /// <summary>
        /// A single value here mixes a space and an underscore ("FM Cut Bevel_Start"). Both
        /// characters must stay exactly as written for equality to hold.
        /// </summary>
        public const string ParameterName_FM_Cut_Bevel_Start = "FM Cut Bevel_Start";
        public const string ParameterName_FM_Cut_Bevel_End = "FM Cut Bevel_End";
        public const string ParameterName_Cut_Depth = "Cut Depth";
        public const string ParameterName_Cut_Depth_CNC_Cross_Meas_2 = "CNC Cross-Meas 2";
        public const string ParameterName_Hole_Diameter = "Hole Diameter";
        public const string ParameterName_Hole_Radius = "Hole Radius";
        public const string ParameterName_CNC_Command = "CNC Command";
        public const string ParameterName_Additional_Cut = "Additional Cut";

        /// <summary>
        /// Column header texts. Name_ColumnName holds the same "Name" as ParameterName_Name but is
        /// a separate constant.
        /// </summary>
        public const string Name_ColumnName = "Name";
        public const string Value_ColumnName = "Value";
        public const string Display_ColumnName = "Display";

        /// <summary>
        /// The identifiers are upper-case, but the values are ordinary title-case text such as
        /// "Start Flange", and that text is what comparisons see.
        /// </summary>
        public const string START_FLANGE = "Start Flange";
        public const string END_FLANGE = "End Flange";
        public const string FACE_OFFSET = "Face Offset";
        public const string ParameterName_Left = "Left";
        public const string ParameterName_Right = "Right";
        public const string ParameterName_Valley = "Valley";

        public const string ParameterName_Vertical_Cut = "Vertical Cut";
        public const string ParameterName_CSFT_Input = "CSFT Input";
        public const string ParameterName_Overhang_Start_True = "Overhang Start True";
        public const string ParameterName_Overhang_End_True = "Overhang End True";
        public const string ParameterName_Web_Type = "Web Type";
        public const string ParameterName_BCH = "BCH";
        public const string ParameterName_Bottom_Chord_Hor = "Bottom Chord_Hor";
        public const string ParameterName_Drop_Top_Chord = "Drop Top Chord";
        public const string ParameterName_Number = "Number";
        public const string ParameterName_Sub_Number = "Sub Number";
        public const string ParameterName_Heel_Height_L = "Heel_Height_L";
        public const string ParameterName_Heel_Height_R = "Heel_Height_R";
        public const string ParameterName_OF_Frame = "OF Frame";
        public const string ParameterName_FM_Start = "FM Start";
        public const string ParameterName_FM_End = "FM End";

        /// <summary>
        /// The ampersand is part of the literal, with no spaces around it: "Top&amp;Bottom Plate".
        /// </summary>
        public const string ParameterName_TopAndBottomPlate = "Top&Bottom Plate";


        public const string ParameterName_FM_Module_Mark = "FM Module Mark";
        public const string ParameterName_FM_Module_Type = "FM Module Type";
        public const string ParameterName_FM_Module_Preassembled = "FM Module Preassembled";
        public const string ParameterName_CNC_Part_Name = "CNC Part Name";
        public const string ParameterName_CNC_Part_Number = "CNC Part Number";
        public const string ParameterName_Project_Name = "Project Name";
        public const string ParameterName_Project_Number = "Project Number";
        public const string ParameterName_Comments = "Comments";
        public const string ParameterName_FM_Wood_Grade = "FM Wood Grade";
        public const string ParameterName_Sill_Height = "Sill Height";

        /// <summary>
        /// The leading "#" belongs to these two values, so "Slope_T_Angle_Left" without it is a
        /// different string. The neighbouring names switch between spaces and underscores: "Slope
        /// Angle Start" against "Slope_Angle_Start_Left". For that reason one name cannot be built
        /// from another by appending or replacing text. Use the constant itself.
        /// </summary>
        public const string ParameterName_Slope_T_Angle_Left = "#Slope_T_Angle_Left";
        public const string ParameterName_Slope_T_Angle_Right = "#Slope_T_Angle_Right";
        public const string ParameterName_Slope_Angle = "Slope_Angle";
        public const string ParameterName_Slope_Angle_Start = "Slope Angle Start";
        public const string ParameterName_Slope_Angle_End = "Slope Angle End";
        public const string ParameterName_Slope_Angle_End_Left = "Slope_Angle_End_Left";
        public const string ParameterName_Slope_Angle_End_Right = "Slope_Angle_End_Right";
        public const string ParameterName_Slope_Angle_Start_Left = "Slope_Angle_Start_Left";
        public const string ParameterName_Slope_Angle_Start_Right = "Slope_Angle_Start_Right";
        public const string ParameterName_Cut_Start_HO = "Cut_Start_HO";
        public const string ParameterName_Cut_End_HO = "Cut_End_HO";
        public const string ParameterName_Ch_LSA = "Ch_LSA";
        public const string ParameterName_Ch_LEA = "Ch_LEA";
        public const string ParameterName_Ch_RSA = "Ch_RSA";
        public const string ParameterName_Ch_REA = "Ch_REA";
        public const string ParameterName_Ch_RTA = "Ch_RTA";
        public const string ParameterName_Ch_LTA = "Ch_LTA";
        public const string ParameterName_B_Left_Start = "B_Left_Start";
        public const string ParameterName_B_Left_End = "B_Left_End";
        public const string ParameterName_B_Right_Start = "B_Right_Start";
        public const string ParameterName_B_Right_End = "B_Right_End";
        public const string ParameterName_Cut_Top_Out = "Cut_Top_Out";
        public const string ParameterName_Cut_Top_In = "Cut_Top_In";
        public const string ParameterName_BCH_Ax = "BCH Ax";
        public const string ParameterName_TCH_Ax = "TCH Ax";
        public const string ParameterName_Move_Top = "Move_Top";
        public const string ParameterName_Move_Bottom = "Move_Bottom";
        public const string ParameterName_Connect_to_Chord_Flange = "Connect to Chord Flange";
        public const string ParameterName_Chord_Flange_Parameter = "Chord Flange Parameter";
        public const string ParameterName_Right_Angle_Top = "Right_Angle_Top";
        public const string ParameterName_Right_Angle_Bottom = "Right_Angle_Bottom";
        public const string ParameterName_Left_Angle_Top = "Left_Angle_Top";
        public const string ParameterName_Left_Angle_Bottom = "Left_Angle_Bottom";

        /// <summary>
        /// Four separate constants, one for each combination of side and top or bottom. Each pairs
        /// with the matching Left_Angle_ or Right_Angle_ name above by naming pattern only.
        /// </summary>
        public const string ParameterName_Right_Element_ID_Top  = "Right_Element_ID_Top";
        public const string ParameterName_Right_Element_ID_Bottom = "Right_Element_ID_Bottom";

        public const string ParameterName_Left_Element_ID_Top = "Left_Element_ID_Top";
        public const string ParameterName_Left_Element_ID_Bottom = "Left_Element_ID_Bottom";

        #endregion
    }
}
