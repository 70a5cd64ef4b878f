// Stands in for Revit's Autodesk.Revit.DB.AreaScheme: an area plan's scheme, gross building or not, as set.
namespace Autodesk.Revit.DB
{
    public class AreaScheme : Element
    {
        public bool IsGrossBuildingArea { get; set; }
    }
}
