/*
 * Holds fixed names for rule-configuration files, element and rule parameters and field names. It
 * also holds a few static settings that any caller in the assembly can change at run time,
 * including the order in which hanger layout rule parameters are listed.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.VB;

public class GlobalConstantsIE
{

    internal const string RulesConfigurationChangesVersion = "1.1";
    internal const string RulesConfigurationFileName = "_RulesConfiguration.xml";
    internal const string RulesConfigurationChangesFileName = "_RulesConfigurationChanges.xml";
    internal const string ElementGroupingRoomNumber = "RoomNumber";
    internal const string RoomPowerParameterName = "Design Heating Load";
    internal const string ElementTypePowerParameterName = "Power";
    internal const string HostID = "HostID";

    internal const string BeamDetailType = "Beam Detail Type";
    internal const string H3 = "H3";
    internal const string ColumnDetailType = "Column Detail Type";
    internal const string DistanceTo_ParameterName = "Distance To";
    internal const string ConnectionRotation_ParameterName = "Connection Rotation";
    public const string ConnectionType_RuleParameterName = "ConnectionType";
    internal const string ConnectionType_V_RuleParameterName = "V";
    internal const string ConnectionType_H_RuleParameterName = "H";
    internal const string ConnectionDirection_RuleParameterName = "ConnectionDirection";
    internal const string Connect2Category_RuleParameterName = "Connect2Category";
    internal const string IntersectionCategory_RuleParameterName = "IntersectionCategory";
    internal const string IntersectionFamilyType_RuleParameterName = "IntersectionFamilyType";
    internal const string IntersectionMaxDistance_RuleParameterName = "IntersectionMaxDistance";
    /// <summary>
    /// Being const, these flags are fixed when compiled and cannot be switched at run time, unlike
    /// the static fields below.
    /// </summary>
    internal const bool AllowVerticalElementsInHorizontalFaceInsert = true;
    internal const bool AllowVerticalElementsInSplit = true;
    internal const string Rule_FieldName = "Rule";

    public GlobalConstantsIE()
    {

    }

    /// <summary>
    /// Static fields are shared by every user of the class in the process, so a change made
    /// anywhere is seen everywhere.
    /// </summary>
    internal static bool ShowAdditionalParameters = true;
    internal static bool IsSmartHangers = false;
    /// <summary>
    /// This is a mutable shared list, so callers can change its order. It names five of the rule
    /// parameters defined above as constants, but not IntersectionMaxDistance.
    /// </summary>
    internal static List<string> SmartHangersRulesOrder = new List<string>()
    {
        "LayoutRule",
        "LayoutRuleValue",
        "Justification",
        "SEExtension",
        "SEExtensionOption",
        "Offset",
        "ConnectionType",
        "ConnectionDirection",
        "Connect2Category",
        "IntersectionCategory",
        "IntersectionFamilyType"
    };
}
