/*
 * Orders elements by their element id, lowest first: the default order of exported frames and members.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Ordering;

namespace LanmeNo.BimCore.Ordering
{
    public class OrderByElementsId : IOrderBy<List<Element>>
    {
        public string Name { get; set; } = "Element Id";
        public string Guid { get; set; } = "5d0b6c1e-2a43-4f0e-9a51-0e6c1f7a3b01";

        public List<Element> Order(List<Element> items) =>
            items?.OrderBy(e => e.Id.Value).ToList();
    }
}
