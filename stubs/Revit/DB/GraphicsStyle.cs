// Stands in for Revit's Autodesk.Revit.DB.GraphicsStyle: the element behind a line style, naming the (sub)category it draws.
namespace Autodesk.Revit.DB
{
    public class GraphicsStyle : Element
    {
        public Category GraphicsStyleCategory { get; set; }
    }
}
