/*
 * Wraps an element that may come from a linked model, together with the link instance that places
 * it in the host document. The link instance is found by matching the element's document path with
 * each loaded link document's path. Its transform then moves points, vectors and references into
 * host coordinates, or leaves them unchanged for host elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementExtentions.StorageClasses
{
    public class ElementOrLinkedElement
    {
        public Element Instance { get; private set; }
        public Document CurrentProjectDocument { get; set; }
        public LinkedElementData LinkedInstance { get; private set; }

        /// <summary>
        /// An element counts as linked when DocumentUtils.IsElementLinked says so. When several
        /// link instances share the path, the first one is taken. When none matches, link is null,
        /// and the LinkedElementData keeps an identity transform.
        /// </summary>
        public ElementOrLinkedElement(Element instance, Document curDocument)
        {
            Instance = instance;
            CurrentProjectDocument = curDocument;

            if (DocumentUtils.IsElementLinked(instance, curDocument))
            {
                var link = DocumentUtils.GetLinkedDocumentsInstances(curDocument)
                    .Cast<RevitLinkInstance>()
                    .FirstOrDefault(x => x.GetLinkDocument()?.PathName == instance.Document.PathName);

                LinkedInstance = new LinkedElementData(instance, link);
            }
        }

        /// <summary>
        /// Used only by Create, which leaves CurrentProjectDocument unset.
        /// </summary>
        private ElementOrLinkedElement(LinkedElementData linkedInstance, Element instance)
        {
            Instance = instance;
            LinkedInstance = linkedInstance;
        }

        /// <summary>
        /// Elements are yielded lazily, so the document is queried only as the sequence is
        /// enumerated. The path-to-link map is built at the first linked element and reused.
        /// When several link instances share a path, the first one is taken. Links whose document
        /// is not loaded are skipped. An element with no matching path gets a null link.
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
                        pathNameToLinkedInstancesMap = DocumentUtils.GetLinkedDocumentsInstances(doc)
                            .Cast<RevitLinkInstance>()
                            .Where(linkInst => linkInst.GetLinkDocument()?.PathName != null)
                            .GroupBy(linkInst => linkInst.GetLinkDocument()?.PathName)
                            .ToDictionary(g => g.Key, g => g.First());
                    }

                    pathNameToLinkedInstancesMap.TryGetValue(element.Document.PathName, out var link);
  
                    yield return new ElementOrLinkedElement(new LinkedElementData(element, link), element);
                }
                else
                {
                    yield return new ElementOrLinkedElement(null, element);
                }
            }
        }

        public bool IsLinked()
        {
            return LinkedInstance != null;
        }

        /// <summary>
        /// Host elements get Transform.Identity, so callers can apply the result without checking
        /// IsLinked.
        /// </summary>
        public Transform GetLinkedTransform()
        {
            var outputTransform = Transform.Identity;

            if (LinkedInstance != null) outputTransform = LinkedInstance.Transform;

            return outputTransform;
        }


        /// <summary>
        /// A null point or any failure returns the input unchanged, as does a host element.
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
        /// For host elements the returned function hands references back unchanged. For linked ones
        /// it converts through LinkedElementData.ConvertLinkedReferenceToModel.
        /// </summary>
        public Func<Reference, Reference> GetReferenceConverter()
        {
            

            Func<Reference, Reference> referenceConverter = (r) => r;


            if (LinkedInstance != null)
            {
                referenceConverter = LinkedInstance.ConvertLinkedReferenceToModel;
            }

            return referenceConverter;
        }

        /// <summary>
        /// Linked elements carry their link document's path as DocumentId, and host elements carry
        /// null. The ElementId is always the element's id in its own document.
        /// </summary>
        public ElementInDocument GetElementAndDocument()
        {
            if (LinkedInstance != null)
                return new ElementInDocument(Instance.Id.IntOrLong() , LinkedInstance.RevitLinkInstance?.GetLinkDocument()?.PathName ?? Instance.Document.PathName);

            return new ElementInDocument(Instance.Id.IntOrLong(), null);
        }
    }
}
