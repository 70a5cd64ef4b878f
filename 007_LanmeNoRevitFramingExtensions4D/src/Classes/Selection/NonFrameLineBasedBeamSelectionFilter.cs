using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the structural framing beams on a straight location line that belong to no frame.
/// </summary>
public class NonFrameLineBasedBeamSelectionFilter : ISelectionFilter
{
    public bool AllowElement(Element elem)
    {
        try
        {
            return elem is FamilyInstance beam
                   && beam.Category?.Id == new ElementId(BuiltInCategory.OST_StructuralFraming)
                   && beam.Location is LocationCurve { Curve: Line }
                   && !StudInfo.HasStudInfo(beam);
        }
        catch
        {
        }

        return false;
    }

    public bool AllowReference(Reference reference, XYZ position)
    {
        return false;
    }
}
