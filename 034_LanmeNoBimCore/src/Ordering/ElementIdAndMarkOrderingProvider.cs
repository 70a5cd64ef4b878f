/*
 * Provides the two orderings that need no parameter: by element id and by mark.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Common.Ordering;
using LanmeNo.Common.ValueProviders.Interfaces;

namespace LanmeNo.BimCore.Ordering
{
    public class ElementIdAndMarkOrderingProvider : IProvider<List<IOrderBy<List<Element>>>>
    {
        public List<IOrderBy<List<Element>>> Provide() =>
            new List<IOrderBy<List<Element>>> { new OrderByElementsId(), new OrderByElementMark() };
    }
}
