// Stands in for Revit's Autodesk.Revit.DB.Structure.AreaReinforcement: a reinforcement system whose bars are RebarInSystem elements.
namespace Autodesk.Revit.DB.Structure
{
    public class AreaReinforcement : Element
    {
        private readonly System.Collections.Generic.List<ElementId> _rebarInSystemIds = new System.Collections.Generic.List<ElementId>();

        /// <summary>The bars of the system, as added.</summary>
        public System.Collections.Generic.IList<ElementId> GetRebarInSystemIds() => _rebarInSystemIds.ToArray();

        /// <summary>Stand-in only: adds a bar to the system.</summary>
        public void AddRebarInSystem(ElementId rebarId) => _rebarInSystemIds.Add(rebarId);
    }
}
