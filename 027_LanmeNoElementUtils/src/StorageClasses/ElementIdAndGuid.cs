/*
 * Stores an element's numeric id and UniqueId in XML-serializable form so the element can be found
 * again later. It can also delete stored elements that belong to a given view. Create and
 * ConvertList turn live elements into entries and skip nulls and invalid ids.
 * DeleteElementsByOwnerView resolves each entry back to an element, keeps those owned by the view
 * and deletes them in one call.
 */
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.ElementUtils.StorageClasses
{
    /// <summary>
    /// Хранение ID и GUID
    /// </summary>
    public class ElementIdAndGuid
    {
        /// <summary>
        /// Just ID
        /// </summary>
        [XmlAttribute]
        public long ID { get { return _id; } set { _id = value; } }

        /// <summary>
        /// -1 is the value of an ID that was never set.
        /// </summary>
        private long _id = -1;

        /// <summary>
        /// UID of element
        /// </summary>
        [XmlAttribute]
        public string GUID { get; set; }

        public ElementIdAndGuid()
        {

        }

        public static ElementIdAndGuid Create(Element e)
        {
            try
            {
                // A null element or an invalid id yields null. Any exception thrown while reading
                // the element also yields null.
                if (e != null && e.Id != ElementId.InvalidElementId)
                {
                    var r = new ElementIdAndGuid();
                    r.ID = e.Id.IntOrLong();
                    r.GUID = e.UniqueId;

                    // The entry is returned when either identifier is usable.
                    if(r.ID != ElementId.InvalidElementId.IntOrLong() || !string.IsNullOrWhiteSpace(r.GUID))
                    return r;
                }
            }
            catch
            {
                //ignore
            }
            return null;
        }

        public static List<ElementIdAndGuid> ConvertList(List<Element> elements)
        {
            List<ElementIdAndGuid> r = new List<ElementIdAndGuid>();
            // A null or empty input gives an empty list, never null. Elements that Create rejects
            // are dropped, so the output can be shorter than the input.
            if (!elements.IsNullOrEmptyIList())
            {
                foreach (var item in elements)
                {
                    var n = ElementIdAndGuid.Create(item);
                    if (n != null)
                        r.Add(n);
                }
            }
            return r;
        }

        /// <summary>
        /// Удаление элементов из вида.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="viewId"></param>
        /// <param name="elementsIds"></param>
        /// <returns></returns>
        public static bool DeleteElementsByOwnerView(Document document, ElementId viewId, List<ElementIdAndGuid> elementsIds)
        {
            try
            {
                // A null document or an empty entry list skips all work and returns false.
                if (document != null && !elementsIds.IsNullOrEmptyIList())
                {
                    List<ElementId> elementIds = new List<ElementId>();
                    foreach (var item in elementsIds)
                    {
                        // A failing lookup skips only that entry; the remaining entries are still
                        // processed.
                        try
                        {
                            Element e = null;

                            // The UniqueId lookup comes first. The numeric id is used only when
                            // the GUID is blank or does not resolve to an element.
                            if (!string.IsNullOrWhiteSpace(item.GUID))
                            {
                                e = CollectorUtils.GetElement(document, item.GUID);
                            }

                            if (e == null && item.ID != ElementId.InvalidElementId.IntOrLong())
                            {
                                e = CollectorUtils.GetElement(document, item.ID);
                            }
                            // Elements owned by any view other than viewId are skipped and left in
                            // the document.
                            if (e != null && e.OwnerViewId == viewId)
                            {
                                elementIds.Add(e.Id);
                            }
                        }
                        catch
                        {

                        }
                    }
                    // Returns true only when at least one element was collected and DeleteElement
                    // returned a non-empty result; any exception ends in false.
                    if (!elementIds.IsNullOrEmptyIList() && !DocumentUtils.DeleteElement(document, elementIds).IsNullOrEmpty())
                    {
                        return true;
                    }
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
