// Stands in for Revit's Autodesk.Revit.DB.FabricationPartType: the type of a fabrication part, named by its family.
namespace Autodesk.Revit.DB
{
    public class FabricationPartType : ElementType
    {
        public string FamilyName { get; set; } = "";
    }
}
