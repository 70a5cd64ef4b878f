/*
 * Bundles what measuring one element needs: the wrapped element, a face provider, the view's X and
 * Y directions, the view and, for a linked element, its link data. The second constructor takes
 * nested-element data and builds from its top-most parent while also keeping the nested elements.
 * The first constructor leaves NestedElements null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers
{
    public class ElementMeasureFactoryHelper
    {
        public ElementOrLinkedElement ElementOrLinkedElement;

        public List<ElementOrLinkedElement> NestedElements;
        
        public ElementMeasureFactoryHelper(ElementOrLinkedElement instance,
            Func<Element, ICollection<FaceAndTransfom>> facesProvider, XYZ viewX, XYZ viewY,
            Document curDocument, View view)
        {
            ElementOrLinkedElement = instance;
            Instance = instance.Instance;
            FacesProvider = facesProvider;
            ViewX = viewX;
            ViewY = viewY;
            // Link data is computed here again by matching document paths, in the same way
            // ElementOrLinkedElement's constructor does it, rather than read from the wrapper.
            if (DocumentUtils.IsElementLinked(instance.Instance, curDocument))
            {
                var linkedInstance = DocumentUtils.GetLinkedDocumentsInstances(curDocument).Cast<RevitLinkInstance>()
                    .FirstOrDefault(x => x.GetLinkDocument()?.PathName == instance.Instance.Document.PathName);

                LinkedInstance = new LinkedElementData(instance.Instance, linkedInstance);
            }

            View = view;
        }

        /// <summary>
        /// Chains to the first constructor with MostParentElement, so Instance and LinkedInstance
        /// describe the parent while NestedElements holds the nested ones.
        /// </summary>
        public ElementMeasureFactoryHelper(SystemMeasurementInfoFactoryByConfiguration.NestedElementData nested,
            Func<Element, ICollection<FaceAndTransfom>> facesProvider, XYZ viewX, XYZ viewY,
            Document curDocument,
            View view)
            :
            this(nested?.MostParentElement, facesProvider, viewX, viewY, curDocument, view)
        {
            NestedElements = nested?.NestedElements;
        }

        public Element Instance { get; private set; }

        public LinkedElementData LinkedInstance { get; private set; }
        public Func<Element, ICollection<FaceAndTransfom>> FacesProvider { get; private set; }
        public XYZ ViewX { get; private set; }
        public XYZ ViewY { get; private set; }
        public View View { get; private set; }
    }
}
