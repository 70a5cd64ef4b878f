/*
 * Groups ElementGroupingModel items by a group id. A model keeps its GroupId when that id is one
 * of the available categories; otherwise the id is recomputed from the element's kind. Kinds are
 * tested by static predicates for a column category, a curve location, a work-plane-based or
 * hosted instance, and a point location. Each predicate is mapped to a fixed numeric key, and 0 is
 * used when none of them match. Both Equals and GetHashCode go through GetAvailableCategory, so
 * either call can overwrite a model's GroupId.
 */
using System;
using System.Collections.Generic;
using LanmeNo.CollectionExtensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ElementGroupingByMeasureConfig : IEqualityComparer<ElementGroupingModel>
    {
        /// <summary>
        /// GetGroupId returns the key of the first predicate, in enumeration order, that accepts
        /// the element. An element that matches several predicates, such as a column with a curve
        /// location, therefore gets only one key.
        /// </summary>
        private static readonly IDictionary<int, Func<Element, bool>> _dictionary = new
            Dictionary<int, Func<Element, bool>>()
            {
                { 4, IsColumn },
                { 6, IsLineBasedElement },
                { 1, IsFaceBasedElement },
                { 2, IsPointBasedElement },
            };

        private readonly HashSet<long> _availableCategories;

        public ElementGroupingByMeasureConfig(IEnumerable<long> availableCategories)
        {
            if (availableCategories == null)
            {
                throw new ArgumentNullException(nameof(availableCategories));
            }

            // A HashSet argument is used as it is, so later changes to that set show up here. Any
            // other sequence is turned into a set by ToHashSetExt.
            _availableCategories = availableCategories is HashSet<long>
                ? (HashSet<long>)availableCategories
                : availableCategories.ToHashSetExt();
        }


        public bool Equals(ElementGroupingModel groupingModel1, ElementGroupingModel groupingModel2)
        {
            var firstGroupId = GetAvailableCategory(groupingModel1);
            var seaconGroupId = GetAvailableCategory(groupingModel2);
            return firstGroupId == seaconGroupId;
        }

        public int GetHashCode(ElementGroupingModel element)
        {
            return GetAvailableCategory(element).GetHashCode();
        }

        private long GetAvailableCategory(ElementGroupingModel groupingModel)
        {
            // Work-plane-based point details are always recomputed, even when their GroupId is
            // available. An id missing from the available set is replaced, while an available id
            // on any other element is kept.
            if (!_availableCategories.Contains(groupingModel.GroupId) ||
                IsPointFaceBasedDetail(groupingModel.Element.Instance))
            {
                groupingModel.GroupId = GetGroupId(groupingModel.Element.Instance);
            }

            return groupingModel.GroupId;
        }

        /// <summary>
        /// Returns 0 when nothing matches, for example for an element that is neither a column nor
        /// a family instance and has neither a point nor a curve location.
        /// </summary>
        public static int GetGroupId(Element element)
        {
            foreach (var keyValuePair in _dictionary)
            {
                if (keyValuePair.Value.Invoke(element))
                {
                    return keyValuePair.Key;
                }
            }

            return 0;
        }

        public static bool IsPointBasedElement(Element element)
        {
            return element.Location is LocationPoint;
        }

        public static bool IsFaceBasedElement(Element element)
        {
            // Together the two checks accept any work-plane-based point instance and any hosted
            // family instance.
            return IsPointFaceBasedDetail(element) || IsHostedForSmartDimensions(element);
        }

        public static bool IsPointFaceBasedDetail(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return false;
            }

            var familyInstance = (FamilyInstance)element;

            // Needs both a point location and a work-plane-based family.
            return element.Location is LocationPoint && familyInstance.Symbol.Family.FamilyPlacementType ==
                FamilyPlacementType.WorkPlaneBased;
        }

        public static bool IsHostedForSmartDimensions(Element element)
        {
            return IsHosted(element) && !IsPointFaceBasedDetail(element);
        }

        public static bool IsHosted(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return false;
            }

            var familyInstance = (FamilyInstance)element;

            return familyInstance.Host != null;
        }

        /// <summary>
        /// True only for family instances that have a host; every other element returns false.
        /// </summary>
        public static bool IsHostedOnCustomCategories(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return false;
            }

            var familyInstance = (FamilyInstance)element;

            if (familyInstance.Host != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only for family instances whose family is curve based.
        /// </summary>
        public static bool IsFamilyCurveBased(Element el)
        {
            if (!(el is FamilyInstance))
            {
                return false;
            }

            var fi = el as FamilyInstance;
            return fi.Symbol.Family.FamilyPlacementType == FamilyPlacementType.CurveBased;
        }

        /// <summary>
        /// Matches the category id against two fixed ids, and a null element returns false.
        /// </summary>
        public static bool IsColumn(Element element)
        {
            if (element != null)
            {
                var catId = element.Category.Id.IntOrLong();
                bool isColumn = catId == -2000100 || catId == -2001330;
                return isColumn;
            }

            return false;
        }

        /// <summary>
        /// True for any element whose location is a curve, whatever its category.
        /// </summary>
        public static bool IsLineBasedElement(Element element)
        {
            return element.Location is LocationCurve;
        }
    }
}
