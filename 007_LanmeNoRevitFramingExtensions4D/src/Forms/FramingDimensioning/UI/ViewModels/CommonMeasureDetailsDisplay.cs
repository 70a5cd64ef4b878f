using LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;

/// <summary>
/// One row of the common measure details list: the rule's caption and its common details.
/// </summary>
public class CommonMeasureDetailsDisplay
{
    public CommonMeasureDetailsDisplay(string name, CommonMeasureDetailsWrapper commonMeasureDetails)
    {
        Name = name;
        CommonMeasureDetails = commonMeasureDetails;
    }

    public string Name { get; }

    public CommonMeasureDetailsWrapper CommonMeasureDetails { get; }
}
