/*
 * Nested implementations of Revit's ISelectionFilter that a pick operation asks, element by
 * element and reference by reference, whether a candidate may be selected. Some filters test a
 * single trait, such as category, runtime type, location curve, rebar host data or a fixed id
 * list. Others wrap filters passed in: NestedSelectionFilter forwards, the logical filters
 * combine, InverseSelectionFilter negates, and DistinctElementFiler adds an exclusion list on top
 * of an optional inner filter. Several element checks guard against null elements or categories
 * and turn exceptions into a rejection. Reference checks mostly return a fixed value;
 * ElementCategoryFilter and PlanarFaceSelectionFilter inspect the reference through a Document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Structure.StructuralSections;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;

#pragma warning disable 1591

// ReSharper disable once CheckNamespace
namespace LanmeNo.ElementUtils
{
    public class SelectionFilter
    {
        /// <summary>
        /// Class that allows the selection only of the elements that are not in the exclude list and in selectionFilter
        /// </summary>
        public class DistinctElementFiler : ISelectionFilter
        {
            /// <summary>
            /// Optional inner filter; when null, only the exclusion list decides.
            /// </summary>
            private ISelectionFilter _selectionFilter;
            /// <summary>
            /// Unique ids to exclude; the constructor can replace this default empty list with the
            /// caller's list object, so later changes the caller makes to that list affect the
            /// filter.
            /// </summary>
            public List<string> UniqueIds = new List<string>();

            public DistinctElementFiler(List<string> exludeIds, ISelectionFilter selectionFilter)
            {
                // A null exclusion list keeps the empty default, so nothing is excluded by id.
                if (exludeIds != null) UniqueIds = exludeIds;

                _selectionFilter = selectionFilter;
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                // The inner filter runs first, so an element it rejects is rejected even if its id
                // is not excluded; any exception in either step ends in the final rejection.
                try
                {
                    if (_selectionFilter != null)
                        if (!_selectionFilter.AllowElement(elem))
                            return false;

                    const bool containsResult = true;

                    // Accepts only when no excluded id matches, compared case-insensitively: with
                    // exclusions ["ABC-1"] and UniqueId "abc-1", Any gives true, true != true is
                    // false, and the method falls through to return false.
                    if (UniqueIds.Any(guid => guid.ToLower() == elem.UniqueId.ToLower()) != containsResult)
                        return true;
                }
                catch
                {
                }

                return false;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }

        /// <summary>
        /// Accepts any element that has a category, which leaves out category-less elements; every
        /// reference is allowed.
        /// </summary>
        public class ElementFiler : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                try
                {
                    if (elem?.Category != null)
                        return true;
                }
                catch
                {
                }

                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }

        /// <summary>
        /// Nested filter
        /// </summary>
        public class NestedSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Filter
            /// </summary>
            protected ISelectionFilter Filter;

            /// <summary>
            /// Nested filter
            /// </summary>
            /// <param name="filter"></param>
            public NestedSelectionFilter(ISelectionFilter filter)
            {
                // With the parameterless constructor Filter stays null, so both methods end in
                // their catch blocks and return false unless a subclass assigns Filter.
                Filter = filter;
            }

            /// <summary>
            /// Nested filter
            /// </summary>
            public NestedSelectionFilter()
            {
                // ignored
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                try
                {
                    // A null element is rejected here and never reaches the wrapped filter.
                    if (elem != null)
                        return Filter.AllowElement(elem);
                }
                catch
                {
                }

                return false;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                try
                {
                    // References are forwarded without a null check; an exception from the wrapped
                    // filter becomes a rejection.
                    return Filter.AllowReference(reference, position);
                }
                catch
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Predicate Selection Filter
        /// </summary>
        public class PredicateSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Element predicate, required; an exception from it or a null predicate makes
            /// AllowElement return false.
            /// </summary>
            private readonly Predicate<Element> _filter;
            /// <summary>
            /// Optional; when null every reference passes.
            /// </summary>
            private readonly Func<Reference, XYZ, bool> _referenceFilter;

            public PredicateSelectionFilter(Predicate<Element> predicate)
            {
                _filter = predicate;
            }

            public PredicateSelectionFilter(Predicate<Element> predicate, Func<Reference, XYZ, bool> referenceFilter) :
                this(predicate)
            {
                _referenceFilter = referenceFilter;
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                try
                {
                    if (elem != null)
                        return _filter(elem);
                }
                catch
                {
                }

                return false;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                return _referenceFilter == null || _referenceFilter(reference, position);
            }
        }

        /// <summary>
        /// Predicates Selection Filter
        /// </summary>
        public class PredicatesSelectionFilter : ISelectionFilter
        {
            private readonly IEnumerable<Predicate<Element>> _predicates;

            /// <summary>
            /// All predicates must hold; an empty sequence accepts every non-null element, since
            /// All over nothing is true.
            /// </summary>
            public PredicatesSelectionFilter(IEnumerable<Predicate<Element>> predicates)
            {
                _predicates = predicates;
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                try
                {
                    if (elem != null)
                        return _predicates.All(predicate => predicate(elem));
                }
                catch
                {
                    // ignored
                }

                return false;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                return true;
            }
        }

        public class SelectionFilterWithNeededCategories : ISelectionFilter
        {
            /// <summary>
            /// Must be assigned before picking; each entry is compared with the element's category
            /// id in the form returned by IntOrLong.
            /// </summary>
            public List<long> NeededCatIds;

            public bool AllowElement(Element element)
            {
                // Elements without a category are rejected; references are never selectable with
                // this filter.
                if (element?.Category != null)
                    if (NeededCatIds.Contains(element.Category.Id.IntOrLong()))
                        return true;

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Filter that allows Elements that pass any of the Filters in the Collection Filters
        /// </summary>
        public class LogicalOrSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Candidate filters; the element passes as soon as one of them accepts it.
            /// </summary>
            private readonly List<ISelectionFilter> _filters;

            public LogicalOrSelectionFilter(List<ISelectionFilter> filters)
            {
                _filters = filters;
            }

            public LogicalOrSelectionFilter(params ISelectionFilter[] filters)
            {
                _filters = filters.ToList();
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                // Any stops at the first accepting filter, so later filters are skipped; an empty
                // list rejects everything.
                return _filters.Any(x => x.AllowElement(elem));
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                return _filters.Any(x => x.AllowReference(reference, position));
            }
        }

        /// <summary>
        /// Filter that allows Elements that pass all Filters in the Collection Filters
        /// </summary>
        public class LogicalAndSelectionFilter : ISelectionFilter
        {
            /// <summary>
            /// Every filter must accept; evaluation stops at the first rejection.
            /// </summary>
            private readonly List<ISelectionFilter> _filters;

            public LogicalAndSelectionFilter(List<ISelectionFilter> filters)
            {
                _filters = filters;
            }

            public LogicalAndSelectionFilter(params ISelectionFilter[] filters)
            {
                _filters = filters.ToList();
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                // An empty list accepts every element and reference, since All over nothing is
                // true.
                return _filters.All(x => x.AllowElement(elem));
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                return _filters.All(x => x.AllowReference(reference, position));
            }
        }

        public class PredefinedElementFilter : ISelectionFilter
        {
            /// <summary>
            /// Set only by the first constructor; when present it takes priority over the id list.
            /// </summary>
            private readonly List<Element> _allowedElements;
            /// <summary>
            /// Set only by the second constructor.
            /// </summary>
            private readonly List<ElementId> _allowedElementsIds;

            public PredefinedElementFilter(List<Element> allowedElements)
            {
                _allowedElements = allowedElements;
            }

            public PredefinedElementFilter(List<ElementId> allowedElementsIds)
            {
                _allowedElementsIds = allowedElementsIds;
            }


            public bool AllowElement(Element element)
            {
                // An element without a category is rejected before its id is looked up.
                if (element?.Category != null)
                    if (IsElementAllowed(element))
                        return true;

                return false;
            }

            private bool IsElementAllowed(Element element)
            {
                // Matches by ElementId, not by object identity, so a different Element instance
                // for the same id still passes.
                if (_allowedElements != null)
                    return _allowedElements.Any(x => x.Id == element.Id);

                if (_allowedElementsIds != null)
                    return _allowedElementsIds.Any(x => x == element.Id);

                // Reached only when the constructor was given null, in which case nothing is
                // allowed.
                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts only FamilyInstance elements that have a category; system elements such as walls
        /// are rejected.
        /// </summary>
        public class FamilyInstanceFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element?.Category != null)
                    if (IsElementAllowed(element))
                        return true;

                return false;
            }

            private bool IsElementAllowed(Element element)
            {
                if (element is FamilyInstance)
                    return true;

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts only elements whose category id, converted with IntOrLong, equals the numeric
        /// value of OST_PipeCurves.
        /// </summary>
        public class PipeFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element != null)
                {
                    if (element.Category == null)
                        return false;

                    if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_PipeCurves)
                        return true;
                }

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Category-based filter with optional link support, an instance-only mode and an extra
        /// predicate.
        /// </summary>
        public class ElementCategoryFilter : ISelectionFilter
        {
            /// <summary>
            /// List of BuiltInCategories allowed for selection
            /// </summary>
            protected BuiltInCategory[] AllowedCategories;

            /// <summary>
            /// Flag that indicated that Element should be not ElementType (default: false)
            /// </summary>
            protected bool CheckIfElementIsInstance;

            /// <summary>
            /// Flag that indicated that filter should be check linked elements also (default: false)
            /// </summary>
            protected bool AllowLinkedElements;

            /// <summary>
            /// Additional predicate for element
            /// </summary>
            protected Func<Element, bool> AdditionalElementCheck;

            /// <summary>
            /// Current document context
            /// </summary>
            private readonly Document _doc;

            /// <summary>
            /// Generates element filter
            /// </summary>
            /// <param name="bic">BuiltIn category to filter</param>
            /// <param name="doc">Current document</param>
            /// <param name="allowLinkedElements">Flag that indicated that filter should be check linked elements also (default: false)</param>
            public ElementCategoryFilter(BuiltInCategory bic, Document doc = null, bool allowLinkedElements = false)
            {
                // The single-category constructor is the only one that stores a document and the
                // link flag, so only it can enable linked-element picking.
                AllowedCategories = new[] { bic };
                AllowLinkedElements = allowLinkedElements;
                _doc = doc;
            }

            /// <summary>
            /// Generates element filter
            /// </summary>
            /// <param name="allowedCategories">BuildIn categories to filter</param>
            /// <param name="chekForInstance">Flag that indicated that Element should be not ElementType</param>
            /// <param name="additionalElementCheck">Additional predicate for element</param>
            public ElementCategoryFilter(BuiltInCategory[] allowedCategories, bool chekForInstance = false,
                Func<Element, bool> additionalElementCheck = null)
            {
                // This constructor leaves _doc null and AllowLinkedElements false, so
                // AllowReference always returns false for filters built with it.
                AllowedCategories = allowedCategories;
                CheckIfElementIsInstance = chekForInstance;
                AdditionalElementCheck = additionalElementCheck;
            }

            /// <inheritdoc />
            public virtual bool AllowElement(Element element)
            {
                // Link instances are accepted when linking is enabled, which lets the pick reach
                // the link so that AllowReference can judge the element inside it.
                if (AllowLinkedElements &&
                    element.IsElementOfCategory(BuiltInCategory.OST_RvtLinks))
                    return true;

                if (element != null)
                {
                    // Element types are always rejected, whatever their category.
                    if (element is ElementType)
                        return false;

                    if (element.Category != null)
                        foreach (var bic in AllowedCategories)
                            if ((long)bic == element.Category.Id.IntOrLong())
                            {
                                var result = false;

                                // In instance mode only FamilyInstance elements of an allowed
                                // category pass; otherwise the category match alone is enough.
                                if (!CheckIfElementIsInstance)
                                    result = true;
                                else if (CheckIfElementIsInstance && element is FamilyInstance)
                                    result = true;

                                // The extra predicate is consulted only after the category and
                                // instance checks have passed and can still reject.
                                if (result && AdditionalElementCheck != null)
                                    result = AdditionalElementCheck(element);

                                return result;
                            }
                }

                return false;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference refer, XYZ point)
            {
                // References are judged only when linked elements are allowed; otherwise none
                // pass.
                return AllowLinkedElements && AllowReferenceLinked(refer, point);
            }

            /// <summary>
            /// Checks that Reference is allowed
            /// </summary>
            /// <param name="r"></param>
            /// <param name="p"></param>
            /// <returns></returns>
            public bool AllowReferenceLinked(Reference r, XYZ p)
            {
                // Without a document the reference cannot be resolved, so it is rejected.
                if (_doc != null)
                {
                    var ele = _doc.GetElement(r);
                    // For a link instance the element is looked up in the link's own document by
                    // LinkedElementId; for a wall picked inside a link with bic OST_Walls, the
                    // linked wall is found and its category matches.
                    if (ele is RevitLinkInstance)
                        ele = (ele as RevitLinkInstance).GetLinkDocument().GetElement(r.LinkedElementId);

                    // The resolved element goes through the same category rules; a link instance
                    // that still reaches this call passes through the linking branch of
                    // AllowElement.
                    return AllowElement(ele);
                }

                return false;
            }
        }

        public class CurveDrivenElementsFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element?.Category != null)
                    if (IsElementAllowed(element))
                        return true;

                return false;
            }

            /// <summary>
            /// Accepts elements whose location curve is a straight Line, so arcs and other curves
            /// are excluded, plus grids, reference planes and levels; every candidate must also
            /// have a category.
            /// </summary>
            private bool IsElementAllowed(Element element)
            {
                if ((element.Location as LocationCurve)?.Curve is Line)
                    return true;

                if (element is Grid)
                    return true;
                
                if (element is ReferencePlane)
                    return true;
                
                if (element is Level)
                    return true;

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts ModelLine elements only; references are never selectable.
        /// </summary>
        public class ModelLineFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element?.Category != null)
                    if (element is ModelLine)
                        return true;

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts any ModelCurve, which includes model lines as well as arcs and other model curve
        /// kinds.
        /// </summary>
        public class ModelCurveFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                if (element?.Category != null)
                    if (element is ModelCurve)
                        return true;

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Класс для переопределения выбора элементов (выбор только окон и дверей, для выбранной категории в окне)
        /// </summary>
        public class LinkedFileDoorWindowSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element elem)
            {
                if (elem?.Category != null)
                {
                    // Link instances are accepted alongside windows and doors, so the pick can
                    // reach elements inside a linked file; AllowReference returns false, so
                    // references are not selectable with this filter.
                    if (elem.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_RvtLinks ||
                        elem.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Windows ||
                        elem.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Doors)
                        return true;
                }

                return false;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
            
            /// <summary>
            /// Not read by either method of this filter.
            /// </summary>
            public int BuiltinCategory { get; set; }
        }

        public class LocationLineBasedElementSelectionFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                try
                {
                    // Accepts an element when the GetLocationCurve extension returns a curve; any
                    // exception from that lookup counts as a rejection.
                    if (element.GetLocationCurve() != null)
                        return true;
                }
                catch
                {
                }

                return false;
            }

            public bool AllowReference(Reference refer, XYZ point)
            {
                return false;
            }
        }

        /// <summary>
        /// Selection filter by category
        /// </summary>
        public class SelectionFilterByCategory : ISelectionFilter
        {
            /// <summary>
            /// Category ids compared with the element's category id as returned by IntOrLong.
            /// </summary>
            private List<long> _categories;
            /// <summary>
            /// When true the list names excluded categories instead of allowed ones.
            /// </summary>
            private bool _inverse;
            /// <summary>
            /// Returned unchanged from AllowReference.
            /// </summary>
            private bool _allowReference;

            /// <summary>
            /// Selection filter by category
            /// </summary>
            /// <param name="categories">List of category Id</param>
            /// <param name="inverse">Inverse filter</param>
            /// <param name="allowReference">Allow reference</param>
            public SelectionFilterByCategory(List<long> categories, bool inverse = false, bool allowReference = false)
            {
                _categories = categories;
                _inverse = inverse;
                _allowReference = allowReference;
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                try
                {
                    // Elements without a category or with an invalid category id are rejected in
                    // both modes.
                    if (elem?.Category != null && elem.Category.Id != ElementId.InvalidElementId)
                        if (!_inverse && _categories.Any(id => id == elem.Category.Id.IntOrLong()) ||
                            _inverse && _categories.All(id => id != elem.Category.Id.IntOrLong()))
                            return true;
                }
                catch
                {
                }

                return false;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                return _allowReference;
            }
        }

        /// <summary>
        /// Selection filter by planar face
        /// </summary>
        public class PlanarFaceSelectionFilter : ISelectionFilter
        {
            private readonly Document _doc;

            /// <summary>
            /// Selection filter by planar face
            /// </summary>
            /// <param name="doc">Document</param>
            public PlanarFaceSelectionFilter(Document doc)
            {
                _doc = doc;
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                // Every element passes, so the pick always reaches the reference check, where the
                // face is tested.
                return true;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                // A reference is accepted only when FaceUtils can resolve it to a face in _doc.
                return GetFaceFromReference(reference) != null;
            }
            
            /// <summary>
            /// Получение грани из ссылки
            /// </summary>
            /// <param name="r">Ссылка на грань</param>
            /// <returns>Грань</returns>
            public FaceAndTransfom GetFaceFromReference(Reference r)
            {
                // Returns the face together with a transform, as resolved by FaceUtils; a null
                // result means the reference is not accepted.
                return FaceUtils.GetFaceFromReference(r, _doc);
            }
        }

        /// <summary>
        /// Inverse filter
        /// </summary>
        public class InverseSelectionFilter : ISelectionFilter
        {
            private readonly ISelectionFilter _filter;

            /// <summary>
            /// Inverse filter
            /// </summary>
            /// <param name="filter">Filter to inverse</param>
            public InverseSelectionFilter(ISelectionFilter filter)
            {
                // The wrapped filter must not be null; both methods call it without a check.
                _filter = filter;
            }

            /// <inheritdoc />
            public bool AllowElement(Element elem)
            {
                return !_filter.AllowElement(elem);
            }

            /// <inheritdoc />
            public bool AllowReference(Reference reference, XYZ position)
            {
                // Negation applies to references too, so wrapping a filter whose AllowReference
                // always returns false yields one that allows every reference.
                return !_filter.AllowReference(reference, position);
            }
        }

        public class RebarHostSelectionFilter : ISelectionFilter
        {
            /// <inheritdoc />
            public bool AllowElement(Element e)
            {
                bool result = false;
                // Accepts an element only when rebar host data exists for it and reports a valid
                // host; references are never selectable.
                RebarHostData rebarHost = RebarHostData.GetRebarHostData(e);

                if (rebarHost != null)
                    if (rebarHost.IsValidHost())
                        result = true;

                return result;
            }

            /// <inheritdoc />
            public bool AllowReference(Reference r, XYZ p)
            {
                return false;
            }
        }
    }
}
