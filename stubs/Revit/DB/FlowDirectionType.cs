// Stands in for Revit's Autodesk.Revit.DB.FlowDirectionType: which way a connector lets flow pass.
namespace Autodesk.Revit.DB
{
    public enum FlowDirectionType
    {
        Bidirectional = 0,
        In = 1,
        Out = 2
    }
}
