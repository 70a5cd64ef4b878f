using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.StorageClasses
{
    /// <summary>
    /// A main element (e.g. a room) with the elements found related to it, and one free object
    /// telling what kind of relation it is (e.g. the category of the related elements).
    /// </summary>
    public class RelatedElementsList
    {
        public Element MainElement { get; }
        public object AdditionalObject { get; set; }
        public List<Element> RelatedElements { get; } = new List<Element>();

        public RelatedElementsList(Element mainElement)
        {
            MainElement = mainElement;
        }

        /// <summary>Adds the element once; a repeated element is not added again.</summary>
        public void AddRelatedElement(Element element)
        {
            if (element != null && !RelatedElements.Contains(element))
                RelatedElements.Add(element);
        }
    }
}
