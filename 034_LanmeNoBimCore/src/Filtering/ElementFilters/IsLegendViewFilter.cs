/*
 * Admits only views whose view type is Legend.
 */
using Autodesk.Revit.DB;
using LanmeNo.Common.Filtering.Interfaces;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class IsLegendViewFilter : IFilter<Element>
    {
        /// <summary>
        /// Unlike the other filters here, Guid and Name come preset, so this filter has an identity
        /// without any setup.
        /// </summary>
        public string Guid { get; set; } = "4473CE7F-12E5-4ABE-95C8-36797698B7E4";
        public string Name { get; set; } = "Is Legend View";

        public bool Belongs(Element item)
        {
            try { return item is View v && v.ViewType == ViewType.Legend; } catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
