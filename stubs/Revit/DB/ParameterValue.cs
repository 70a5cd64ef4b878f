// Stands in for Revit's Autodesk.Revit.DB.ParameterValue: a parameter's value held apart from any element.
namespace Autodesk.Revit.DB
{
    public abstract class ParameterValue
    {
    }
}
