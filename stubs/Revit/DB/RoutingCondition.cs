// Stands in for Revit's Autodesk.Revit.DB.RoutingCondition: one size condition of a routing-preference lookup.
namespace Autodesk.Revit.DB
{
    public class RoutingCondition
    {
        public RoutingCondition(double size) { Size = size; }

        public double Size { get; }
    }
}
