// Stands in for Revit's Autodesk.Revit.DB.ElementFilter: decides whether an element passes.
namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter : System.IDisposable
    {
        protected ElementFilter(bool inverted = false) { Inverted = inverted; }

        public bool Inverted { get; }

        public void Dispose() { }

        public bool PassesFilter(Element element) => element != null && Passes(element) != Inverted;

        public bool PassesFilter(Document document, ElementId elementId) => PassesFilter(document.GetElement(elementId));

        /// <summary>Stand-in only: the test itself, before inversion.</summary>
        protected abstract bool Passes(Element element);
    }
}
