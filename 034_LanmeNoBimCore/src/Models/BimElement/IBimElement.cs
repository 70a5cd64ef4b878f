/*
 * A Revit element together with the document (host or link) it was found in.
 */
using Autodesk.Revit.DB;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.ElementExtentions;

namespace LanmeNo.BimCore.Models.BimElement
{
    public interface IBimElement
    {
        string CollectionUid { get; set; }
        DocumentInfo DocInfo { get; set; }
        /// <summary>The link instance the element is seen through; null for a host element.</summary>
        Instance DocInst { get; }
        Element E { get; }
        Document Doc { get; }
        bool IsLinkedElement { get; }
        /// <summary>Link instance unique id and element unique id, joined by a dash.</summary>
        string UID { get; }
        object this[IParamInfo p] { get; set; }
        void SetElement(Element e);
    }
}
