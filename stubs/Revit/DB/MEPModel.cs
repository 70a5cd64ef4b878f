// Stands in for Revit's Autodesk.Revit.DB.MEPModel: the building-services side of a family instance, its connectors.
namespace Autodesk.Revit.DB
{
    public class MEPModel
    {
        /// <summary>Stand-in only: a model whose connectors belong to the given instance.</summary>
        public MEPModel(FamilyInstance owner) { ConnectorManager = new ConnectorManager(owner); }

        public ConnectorManager ConnectorManager { get; }
    }
}
