using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

/// <summary>
///     Lets through the members their frame holds as vertical studs (joists of floors and roofs) or cripple studs,
///     in whatever direction the frame stands. The frames are read from each picked member's own document (the
///     document the picks are made in) and kept for the picks that follow.
/// </summary>
public class VerticalJoistOrStudLineSelectionFilter : OnlyVerticalStudOrJoistSelectionFilter
{
    public VerticalJoistOrStudLineSelectionFilter(Document doc)
    {
    }
}
