// Stands in for Revit's Autodesk.Revit.DB.TableCellCombinedParameterData: one parameter of a combined schedule field.
namespace Autodesk.Revit.DB
{
    public class TableCellCombinedParameterData
    {
        public ElementId ParamId { get; set; } = ElementId.InvalidElementId;

        public string Prefix { get; set; } = string.Empty;

        public string Suffix { get; set; } = string.Empty;

        public string Separator { get; set; } = string.Empty;
    }
}
