// Stands in for Revit's Autodesk.Revit.DB.SymbolGeometryId: names the symbol whose geometry an instance shows.
namespace Autodesk.Revit.DB
{
    public class SymbolGeometryId
    {
        internal SymbolGeometryId(ElementId symbolId) { SymbolId = symbolId; }

        public ElementId SymbolId { get; }
    }
}
