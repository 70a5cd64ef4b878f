/*
 * String names for rule kinds. Each constant's value is its own name without the RN_ prefix, so
 * the names can be compared or stored as plain text.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class SDRuleConstants
{
    public const string RN_LineVerticalSideFaces = "LineVerticalSideFaces";

    public const string RN_PointBased = "PointBased";

    public const string RN_PointEndFaces = "PointEndFaces";

    public const string RN_PointSideFaces = "PointSideFaces";

    public const string RN_LineTopBottomBased = "LineTopBottomBased";

    public const string RN_LineTopBottomBasedCopy = "LineTopBottomBasedCopy";

    public const string RN_LineSideFaces = "LineSideFaces";

    public const string RN_LineEndFaces = "LineEndFaces";
}
