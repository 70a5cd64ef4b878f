/*
 * The elements hosted by an element, read from the element.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions
{
    public static class HostedElementsExtensions
    {
        public static List<Element> GetHostedElements(this Element hostElement, bool excludeModelLines = false) => ElementInfoCS.GetHostedElements(hostElement, excludeModelLines);

        public static Element GetHostElement(this Element element) => ElementInfoCS.GetHostElement(element);
    }
}
