using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// The family types a caller offers for inserting: a type is offered when no item rejects it,
    /// so an empty list offers every type.
    /// </summary>
    public class FamilySymbolsData
    {
        public List<FamilySymbolsDataItem> Items = new List<FamilySymbolsDataItem>();
    }
}
