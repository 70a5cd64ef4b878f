using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

public class RuleActivationLimits
{
    public double MinimumElementLength { get; set; } = 0;
    public double MaximumElementLength { get; set; } = 200;

    public RuleActivationLimits()
    {
    }

    /// <summary>
    /// With the default limits of 0 and 200, a length of 150 passes. The range check is skipped
    /// when the global tool type reports smart details.
    /// </summary>
    public bool Passes(double elementHostLength)
    {
        if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
        {
            return true;
        }

        return elementHostLength.IsBetween(MinimumElementLength, MaximumElementLength);
    }
}
