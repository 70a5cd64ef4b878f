/*
 * Wraps a Revit element together with link instance data when the element lives in a linked model,
 * so its geometry and references can be mapped into the host document. The public constructor
 * looks the link instance up for one element. Create streams wrappers for a batch and builds the
 * path-to-link map only once. The other methods give the link transform, points and vectors in
 * host coordinates, a reference converter and an id-plus-document key. For an element that is not
 * linked, each of them falls back to identity or the bare element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    public class ElementOrLinkedElement
    {
        /// <summary>
        /// Element in its own document; for a linked element this is the linked document, so its Id
        /// belongs there.
        /// </summary>
        public Element Instance { get; private set; }

        /// <summary>
        /// Null for elements of the current document, and every method below checks it to choose
        /// between identity and the link transform.
        /// </summary>
        public LinkedElementData LinkedInstance { get; private set; }

        public ElementOrLinkedElement(Element instance, Document curDocument)
        {
            Instance = instance;

            // The link instance is matched by the path of the element's document and the first
            // match wins. A failed match still creates LinkedElementData, holding a null link
            // instance.
            if (DocumentUtils.IsElementLinked(instance, curDocument))
            {
                var linkedInstance = DocumentUtils.GetLinkedDocumentsInstances(curDocument).Cast<RevitLinkInstance>()
                    .FirstOrDefault(x => x.GetLinkDocument()?.PathName == instance.Document.PathName);

                LinkedInstance = new LinkedElementData(instance, linkedInstance);
            }
        }

        private ElementOrLinkedElement(LinkedElementData linkedInstance, Element instance)
        {
            Instance = instance;
            LinkedInstance = linkedInstance;
        }

        /// <summary>
        /// Evaluated lazily, so elements are wrapped only as the result is enumerated. The link map
        /// is built at most once per enumeration, and never when no element is linked.
        /// </summary>
        public static IEnumerable<ElementOrLinkedElement> Create(IEnumerable<Element> elements, Document doc)
        {
            Dictionary<string, RevitLinkInstance> pathNameToLinkedInstancesMap = null;
            foreach (var element in elements)
            {
                if (DocumentUtils.IsElementLinked(element, doc))
                {
                    if (pathNameToLinkedInstancesMap == null)
                    {
                        pathNameToLinkedInstancesMap = GetRevitLinkedDocuments(doc);
                    }

                    // An element whose document path is not in the map gets a null link instance,
                    // because TryGetValue leaves linkedInstance at its default.
                    pathNameToLinkedInstancesMap.TryGetValue(element.Document.PathName, out var linkedInstance);
                    yield return new ElementOrLinkedElement(new LinkedElementData(element, linkedInstance), element);
                }
                else
                {
                    yield return new ElementOrLinkedElement(null, element);
                }
            }
        }

        public static Dictionary<string, RevitLinkInstance>
            GetRevitLinkedDocuments(Document doc)
        {
            var linkedDocumentsInstances =
                DocumentUtils.GetLinkedDocumentsInstances(doc).Cast<RevitLinkInstance>();


            var revitLinkedDocumentsMap = new Dictionary<string, RevitLinkInstance>();

            foreach (var rInstance in linkedDocumentsInstances)
            {
                string path = "";
                if (rInstance != null)
                {
                    // A link whose document is not loaded returns no document, which gives a null
                    // path, so that link is left out of the map.
                    path = rInstance.GetLinkDocument()?.PathName;
                }
                if (!string.IsNullOrEmpty(path) && !revitLinkedDocumentsMap.ContainsKey(path))
                {
                    revitLinkedDocumentsMap.Add(path, rInstance);
                }
            }

            return revitLinkedDocumentsMap;
        }

        public Transform GetLinkedTransform()
        {
            Transform t = Transform.Identity;
            if (LinkedInstance != null)
            {
                t = LinkedInstance.Transform;
            }

            return t;
        }

        /// <summary>
        /// A linked element gets the point in host coordinates. Null input, an unlinked element or
        /// an exception all return the point unchanged.
        /// </summary>
        public XYZ TransformPointFromLinkedIfNeeded(XYZ point)
        {
            try
            {
                if (point != null && LinkedInstance != null)
                {
                    return LinkedInstance.Transform.OfPoint(point);
                }
            }
            catch
            {
            }

            return point;
        }

        /// <summary>
        /// Works like the point version, but OfVector leaves out the transform's translation, so
        /// only the direction is rotated.
        /// </summary>
        public XYZ TransformVectorFromLinkedIfNeeded(XYZ vec)
        {
            try
            {
                if (vec != null && LinkedInstance != null)
                {
                    return LinkedInstance.Transform.OfVector(vec);
                }
            }
            catch
            {
            }

            return vec;
        }


        /// <summary>
        /// Identity for local elements; linked ones route each reference through
        /// ConvertLinkedReferenceToModel of their link data.
        /// </summary>
        public Func<Reference, Reference> GetReferenceConverter()
        {
            Func<Reference, Reference> refconvert = r => r;

            if (LinkedInstance != null)
            {
                refconvert = LinkedInstance.ConvertLinkedReferenceToModel;
            }

            return refconvert;
        }

        /// <summary>
        /// A linked element carries the link document path next to its id, so equal ids from
        /// different models stay distinct.
        /// </summary>
        public ElementInDocument GetElementAndDocument()
        {
            if (LinkedInstance != null)
            {
                return new ElementInDocument(Instance.Id.IntOrLong(),
                    LinkedInstance.RevitLinkInstance?.GetLinkDocument()?.PathName ?? Instance.Document.PathName);
            }
            return new ElementInDocument(Instance.Id.IntOrLong());
        }
    }
}
