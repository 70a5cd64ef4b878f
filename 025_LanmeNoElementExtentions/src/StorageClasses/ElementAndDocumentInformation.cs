/*
 * Pairs an element with a DocumentInfo describing the document it came from, and can wrap a list
 * of elements that all share one DocumentInfo.
 */
using System.Collections.Generic;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class ElementAndDocumentInformation
    {
        public Element oElement { get; set; }
        public DocumentInfo DocInfo { get; set; }


        public ElementAndDocumentInformation()
        {

        }

        public ElementAndDocumentInformation(Element element)
        {
            oElement = element;
        }

        public ElementAndDocumentInformation(Element element, DocumentInfo docInfo)
        {
            oElement = element;
            DocInfo = docInfo;
        }

        /// <summary>
        /// Every wrapper gets the same docInfo instance. When IsNullOrEmptyIList holds for the
        /// input, an empty list is returned. If an exception occurs, the wrappers built so far are
        /// returned.
        /// </summary>
        public static List<ElementAndDocumentInformation> ConvertToList(DocumentInfo docInfo, List<Element> elements)
        {
            var rtrnList = new List<ElementAndDocumentInformation>();

            try
            {
                if (elements.IsNullOrEmptyIList())
                    return rtrnList;

                foreach (var element in elements)
                {
                    var edi = new ElementAndDocumentInformation(element);
                    edi.DocInfo = docInfo;

                    rtrnList.Add(edi);
                }
            }
            catch
            {

            }

            return rtrnList;
        }
    }
}
