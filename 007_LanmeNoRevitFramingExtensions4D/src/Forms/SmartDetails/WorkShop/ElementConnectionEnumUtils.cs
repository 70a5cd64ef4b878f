/*
 * Decides whether an end-connection kind may be offered for a rule. When the rule's detail
 * settings have ShowLaterVersion set, Free, T, TB, V, LI, LBI, LO and LBO pass and anything else
 * fails. Otherwise only Free and TB pass.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

public static class ElementConnectionEnumUtils
{
    public static bool IsConnectionAllowed(EndConnections endConnectionEnum, SDRule rule)
    {
        if (rule.DetailSettings.ShowLaterVersion)
        {
            switch (endConnectionEnum)
            {
                case EndConnections.Free:
                case EndConnections.T:

                case EndConnections.TB:
                case EndConnections.V:
                case EndConnections.LI:
                case EndConnections.LBI:
                case EndConnections.LO:
                case EndConnections.LBO:
                    return true;
                default:
                    return false;
            }
        }
        // With the flag off, T returns false here even though it passes above.
        return endConnectionEnum is EndConnections.Free or EndConnections.TB;
    }
}
