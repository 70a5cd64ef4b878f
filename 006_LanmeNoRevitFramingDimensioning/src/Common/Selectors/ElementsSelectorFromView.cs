/*
 * Collects the elements visible in a view as ElementOrLinkedElement, from the host document and
 * optionally from linked models. The selector is set up fluently with categories and documents
 * before Provide is called. Provide takes host elements from a view-scoped collector. It appends
 * linked ones gathered by running a custom export of the active view through
 * VisibleElementContext. Linked results are then filtered by category and made unique by element
 * id plus document path.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Utilities.AppDomainUtils;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementUtils;
using ApplicationServices = Autodesk.Revit.ApplicationServices;
using Application = Autodesk.Revit.ApplicationServices.Application;
using PartUtilities = LanmeNo.ElementUtils.PartUtilities.PartUtilities;

namespace LanmeNo.Revit.FramingDimensioning.Common.Selectors
{
    public class ElementsSelectorFromView : IValueProvider<bool, IEnumerable<ElementOrLinkedElement>>
    {
        private readonly IProvider<View> _viewProvider;
        /// <summary>
        /// Used only for linked elements; host elements from Get are not narrowed by it, and null
        /// means no category filter.
        /// </summary>
        private List<BuiltInCategory> _filterCategories;


        private bool _includeCurrentDoc;
        /// <summary>
        /// Passed to the linked collector as given; an empty list turns linked collection off in
        /// Provide, while null leaves it on.
        /// </summary>
        private List<string> _linkedFilesPaths;

        public ElementsSelectorFromView(IProvider<View> viewProvider)
        {
            _viewProvider = viewProvider;
            _includeCurrentDoc = true;
        }

        public ElementsSelectorFromView SetFilterCategories(List<BuiltInCategory> configCategories)
        {
            _filterCategories = configCategories;
            return this;
        }

        private IEnumerable<ElementOrLinkedElement> Get()
        {
            var view = _viewProvider.Provide();


            // Scoping the collector to the view keeps only elements visible there; element types
            // and category-less elements are dropped.
            var elements = new FilteredElementCollector(view.Document, view.Id)
                .WhereElementIsNotElementType()
                .Where(e => e.Category != null);

            // When the app-domain setting "IsTrussTool" is "true" (default "false"), only elements
            // passing IsNonZeroVolume and failing IsElementPartAndIsPartSplitted are kept.
            if (ConfigAppDomain.GetValue("IsTrussTool", "false") == "true")
            {
                elements = elements.Where(x => x.IsNonZeroVolume() && !x.IsElementPartAndIsPartSplitted());
            }

            return elements.Select(x => new ElementOrLinkedElement(x, view.Document));
        }

        public ElementsSelectorFromView SetDocumentsToFilter(bool includeCurrentDoc, List<string> linkedFilePaths)
        {
            _includeCurrentDoc = includeCurrentDoc;
            _linkedFilesPaths = linkedFilePaths;
            return this;
        }

        public IEnumerable<ElementOrLinkedElement> Provide(bool includeFromLinkedModels)
        {
            // Get returns a lazy query, so host elements are collected only when the result is
            // enumerated.
            var result = _includeCurrentDoc ? Get() : new List<ElementOrLinkedElement>();
            if (_linkedFilesPaths != null && _linkedFilesPaths.Count() == 0)
            {
                includeFromLinkedModels = false;
            }
            if (includeFromLinkedModels)
            {
                // Any exception while collecting linked elements is swallowed, so the caller still
                // gets the host elements.
                try
                {
                    var view = _viewProvider.Provide();

                    // The collector exports the document's active view, which matches the provided
                    // view only when that view is active.
                    var linked = new LinkedElementsInViewCollector(new UIDocument(view.Document))
                        .GetVisibleElements(_filterCategories, _linkedFilesPaths);

                    result = result.Concat(linked);
                }
                catch { }
            }

            return result;
        }
    }

    public class LinkedElementsInViewCollector
    {
        private readonly UIDocument _uiDocument;

        private readonly Application _app;

        private readonly Document _parentDocument;

        private readonly View _activeView;

        /// <summary>
        /// The active view is captured here, at construction, and reused by every export.
        /// </summary>
        internal LinkedElementsInViewCollector(UIDocument uidoc)
        {
            _uiDocument = uidoc;
            _app = uidoc.Application.Application;
            _parentDocument = uidoc.Document;
            _activeView = _parentDocument.ActiveView;
        }

        public IEnumerable<ElementOrLinkedElement> GetVisibleElements(List<BuiltInCategory> filterCategories = null, List<string> linkedDocPaths = null)
        {
            var context = new VisibleElementContext(_parentDocument, linkedDocPaths);

            var exporter = new CustomExporter(_parentDocument, context);

            // Asks the export to include 2D and annotation objects as well.
            exporter.Export2DIncludingAnnotationObjects = true;

            // Export runs over the active view and fills context.Elements, which is read right
            // after.
            exporter.Export(new List<ElementId>() { _activeView.Id });

            return ElementOrLinkedElement.Create(context.Elements
                .Where((e) => 
                {
                    var baseCheck = e.Category != null;
                    if(baseCheck && filterCategories != null)
                    {
                        // Category ids are cast to BuiltInCategory, so an element passes only when
                        // its category id equals one of the listed built-in values.
                        return filterCategories.Contains((BuiltInCategory)e.Category.Id.IntOrLong());
                    }
                    return baseCheck;
                })
                .DistinctByExt(x => x.Id.ToString() + x.Document.PathName), _parentDocument);
                
        }
    }
}
