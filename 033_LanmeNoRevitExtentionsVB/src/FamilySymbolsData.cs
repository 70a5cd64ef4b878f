using System.Collections.Generic;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;

namespace LanmeNo.Revit.Extentions.VB
{
    /// <summary>
    /// The family types a caller offers for inserting: a type is offered when no item rejects it,
    /// so an empty list offers every type. RuleTypes, when it holds any, narrows the rules offered
    /// for them.
    /// </summary>
    public class FamilySymbolsData
    {
        public List<FamilySymbolsDataItem> Items = new List<FamilySymbolsDataItem>();

        public List<ElementInserRulesType> RuleTypes;
    }
}
