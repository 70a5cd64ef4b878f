/*
 * Orders elements by their Mark parameter as text, then by element id where the marks are equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Common.Ordering;
using LanmeNo.ElementUtils;

namespace LanmeNo.BimCore.Ordering
{
    public class OrderByElementMark : IOrderBy<List<Element>>
    {
        public string Name { get; set; } = "Mark";
        public string Guid { get; set; } = "9b3e7f52-6c1d-4a8e-b2f0-3d5a8c4e1f02";

        public List<Element> Order(List<Element> items) =>
            items?.OrderBy(e => e.GetMark() ?? "", StringComparer.CurrentCulture).ThenBy(e => e.Id.Value).ToList();
    }
}
