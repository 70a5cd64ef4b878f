// Stands in for Revit's Autodesk.Revit.DB.Structure.AreaReinforcement: a reinforcement system whose bars are RebarInSystem elements.
namespace Autodesk.Revit.DB.Structure
{
    public class AreaReinforcement : Element
    {
    }
}
