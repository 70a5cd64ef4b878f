/*
 * Orders elements by the value of one parameter, read through its parameter info as the user sees
 * it; the ordering is named and identified after the parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.Common.Ordering;

namespace LanmeNo.BimCore.Ordering
{
    public class OrderByParamInfoProvider : IOrderBy<List<Element>>
    {
        private readonly IParamInfo _paramInfo;

        public OrderByParamInfoProvider(IParamInfo paramInfo)
        {
            _paramInfo = paramInfo;
            Name = paramInfo?.Name;
            Guid = paramInfo?.Uid;
        }

        public string Name { get; set; }
        public string Guid { get; set; }

        public List<Element> Order(List<Element> items) =>
            items?.OrderBy(e => _paramInfo?[e]?.ToString() ?? "", StringComparer.CurrentCulture).ThenBy(e => e.Id.Value).ToList();
    }
}
