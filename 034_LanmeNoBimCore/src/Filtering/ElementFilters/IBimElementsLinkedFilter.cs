/*
 * Admits every element that does not come from a linked document, and admits a linked element only
 * when an element with the same UID is in the list given to the constructor.
 */
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.Common.Filtering.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class IBimElementsLinkedFilter : IFilter<IBimElement>
    {
        public string Name { get; set; }
        public string Guid { get; set; }

        private List<IBimElement> _validElements { get; set; }

        public IBimElementsLinkedFilter(List<IBimElement> validElements)
        {
            _validElements = validElements;
        }

        public bool Belongs(IBimElement item)
        {
            // Host-document elements pass without a lookup. A linked element is matched by UID
            // rather than by reference, so a different wrapper for the same element still counts.
            if (!item.IsLinkedElement)
            {
                return true;
            }
            else { return _validElements.Any(x => x.UID == item.UID); }
        }

        public void Reset()
        {
        }
    }
}
