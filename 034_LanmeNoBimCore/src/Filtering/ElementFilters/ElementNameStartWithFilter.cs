using LanmeNo.Common.Filtering.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.BimCore.Filtering.ElementFilters
{
    public class ElementNameStartWithFilter : IFilter<Element>
    {
        public string Guid { get; set; }
        public string Name { get; set; }
        private List<string> _allowedNames { get; set; }
        public IValueProvider<Element, Element> ElementCaster { get; set; }

        public ElementNameStartWithFilter(List<string> allowedNames)
        {
            // A null or empty prefix list is rejected here, so Belongs always has at least one
            // prefix.
            if (allowedNames.IsNullOrEmptyIList()) { throw new ArgumentNullException(nameof(allowedNames)); }
            _allowedNames = allowedNames;
        }

        /// <summary>
        /// Passes elements whose name begins with any of the given prefixes, ignoring case. If
        /// ElementCaster is set and returns an element, that element's name is tested. Otherwise
        /// the item's own name is tested.
        /// </summary>
        public bool Belongs(Element item)
        {
            try
            {
                Element elem = ElementCaster?.Provide(item) ?? item;
                // Both sides are lowered before comparing, so the prefix "Wall" matches "WALL-01".
                // An exception, such as one from a null name, yields false.
                return _allowedNames.Any(x=> elem.Name.ToLower().StartsWith(x.ToLower()));
            }
            catch { }
            return false;
        }

        public void Reset()
        {
        }
    }
}
