using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using static LanmeNo.ElementUtils.SelectionFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     The filter of the external elements a frame element can be measured from: beams of no frame standing
///     along the frame's bottom-to-top direction (so across its normal).
/// </summary>
public static class ExternalElementSelectionFilter
{
    public static ISelectionFilter GetFilter(XYZ bottomToTop, XYZ normal)
    {
        return new LogicalAndSelectionFilter(new NonFrameLineBasedBeamSelectionFilter(),
            new LocationLineByVectorSelectionFilter(bottomToTop));
    }
}
