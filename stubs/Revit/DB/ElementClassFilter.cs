// Stands in for Revit's Autodesk.Revit.DB.ElementClassFilter: passes elements of the given class (or a subclass).
using System;

namespace Autodesk.Revit.DB
{
    public class ElementClassFilter : ElementQuickFilter
    {
        private readonly Type _type;

        public ElementClassFilter(Type type) : this(type, false) { }

        public ElementClassFilter(Type type, bool inverted) : base(inverted) { _type = type; }

        protected override bool Passes(Element element) => _type.IsInstanceOfType(element);
    }
}
