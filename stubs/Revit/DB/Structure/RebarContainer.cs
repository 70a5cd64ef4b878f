// Stands in for Revit's Autodesk.Revit.DB.Structure.RebarContainer: holds rebar container items.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Structure
{
    public class RebarContainer : Element, IEnumerable<RebarContainerItem>
    {
        public List<RebarContainerItem> Items { get; } = new List<RebarContainerItem>();

        public int ItemsCount => Items.Count;

        public ElementId HostId { get; set; } = ElementId.InvalidElementId;

        public ElementId GetHostId() => HostId;

        /// <summary>
        /// An index out of range throws List's System exception, not Revit's
        /// ArgumentOutOfRangeException.
        /// </summary>
        public RebarContainerItem GetItem(int itemIndex) => Items[itemIndex];

        public IEnumerator<RebarContainerItem> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
