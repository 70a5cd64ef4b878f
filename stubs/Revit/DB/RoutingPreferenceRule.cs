// Stands in for Revit's Autodesk.Revit.DB.RoutingPreferenceRule: one rule naming the part (segment or fitting) it uses.
namespace Autodesk.Revit.DB
{
    public class RoutingPreferenceRule
    {
        public RoutingPreferenceRule(ElementId mepPartId, string description)
        {
            MEPPartId = mepPartId;
            Description = description;
        }

        public ElementId MEPPartId { get; set; }

        public string Description { get; set; }
    }
}
