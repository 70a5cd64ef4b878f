/*
 * Finds the family instances and other elements that belong to rooms or spaces. Each search
 * collects elements inside the spatial element's bounding box, narrows them by class and category,
 * and then asks ElementInfoCS.GetSpatialElement which spatial element each candidate belongs to. A
 * candidate is kept only when that spatial element's UniqueId matches the one being searched. The
 * bounding box is a cheap first pass that also picks up elements of neighbouring rooms, and the
 * UniqueId check removes those.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.MepUtils;
using LanmeNo.Utilities.Extensions;
using System.Collections.Generic;

namespace LanmeNo.ElementExtentions
{
    public static class SpatialElementExt
    {
        /// <summary>
        /// The category filter is built once and shared by every spatial element in the list. If
        /// the same spatial element appears twice in the list, its instances are returned twice.
        /// </summary>
        public static List<FamilyInstance> GetAllFamilyInstancesInSpatialElements(List<SpatialElement> foundSpatialElements, ICollection<long> categoryIds)
        {
            var fullElementCatFilter = ElementFilterUtils.GetCategoriesFilter(categoryIds);

            var returnInstances = new List<FamilyInstance>();
            foreach (var spElement in foundSpatialElements)
            {
                var element = spElement as Element;
                var spElRoomUniqueId = element.UniqueId;
                var allElementsInBBox = element.GetFilteredElementCollectorByBoundingBoxXYZ(false);

                // A spatial element that yields no collector contributes nothing, and the loop
                // moves on to the next one.
                if (allElementsInBBox == null) continue;

                // The collector's filter methods narrow the collector itself, so the returned
                // value need not be kept; the loop below enumerates the filtered collector.
                allElementsInBBox.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType().WherePasses(fullElementCatFilter);

                foreach (var e in allElementsInBBox)
                {
                    var nfi = e as FamilyInstance;
                    if (nfi == null) continue;

                    var se = ElementInfoCS.GetSpatialElement(nfi, false);
                    if (se != null && se.UniqueId == spElRoomUniqueId)
                    {
                        returnInstances.Add(nfi);
                    }
                }
            }

            return returnInstances;
        }

        /// <summary>
        /// Each item pairs an inserted instance with the spatial element it relates to. The result
        /// is the instances of the inserted element's category found in that spatial element. With
        /// neither flag set, every such instance is kept. With familyFilter, only instances of the
        /// same family are kept, and with typeFilter only those of the same type. A type belongs to
        /// its family, so with both flags set a same-type instance passes both tests and is added
        /// twice.
        /// </summary>
        public static List<FamilyInstance> GetAllFamilyInstancesInSpatialElements(InsertedElementData elementData, bool familyFilter, bool typeFilter)
        {
            var outputList = new List<FamilyInstance>();

            foreach (var item in elementData.Items)
            {
                // The filter is rebuilt for every item because the category comes from that item's
                // own inserted element.
                var fullElementCatFilter = ElementFilterUtils.GetCategoriesFilter(

                    new List<long>() {
                        ElementIdExtensions.IntOrLong( item.InsertedElement.Category.Id )
                    }

                    );

                var se = item.RelatedElement as SpatialElement;
                // e is read only when a family or type flag is set.
                var e = item.InsertedElement as FamilyInstance;

                // Items whose related element is not a spatial element are skipped.
                if (se == null)
                    continue;

                var spElRoomUniqueId = ((Element)se).UniqueId;

                var allElementsInBBox = se.GetFilteredElementCollectorByBoundingBoxXYZ(false);

                if (allElementsInBBox == null)
                    continue;

                allElementsInBBox.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType().WherePasses(fullElementCatFilter);

                foreach (var ele in allElementsInBBox)
                {
                    var nfi = ele as FamilyInstance;
                    if (nfi == null) continue;

                    var sper = ElementInfoCS.GetSpatialElement(nfi, false);

                    if (sper == null || sper.UniqueId != spElRoomUniqueId) continue;

                    if (!familyFilter && !typeFilter)
                    {
                        outputList.Add(nfi);
                    }

                    if (familyFilter && nfi.Symbol.Family.UniqueId == e.Symbol.Family.UniqueId)
                    {
                        outputList.Add(nfi);
                    }

                    if (typeFilter && nfi.Symbol.UniqueId == e.Symbol.UniqueId)
                    {
                        outputList.Add(nfi);
                    }
                }
            }

            return outputList;
        }

        /// <summary>
        /// With searchOnlyForInstance false, this returns every non-type element of the categories
        /// that lies in the bounding box and has a category, without any room-membership check.
        /// With it true, only family instances whose spatial element matches by UniqueId are
        /// returned. An exception on one element skips that element only.
        /// </summary>
        public static List<Element> GetAllElementsInSpatialElements(this SpatialElement spatialElement, ICollection<long> categoryIds, bool searchOnlyForInstance = false)
        {
            var fullElementCatFilter = ElementFilterUtils.GetCategoriesFilter(categoryIds);

            var returnElements = new List<Element>();

            var spElRoomUniqueId = spatialElement.UniqueId;
            var allElementsInBBox = spatialElement.GetFilteredElementCollectorByBoundingBoxXYZ(false);

            if (allElementsInBBox == null)
                return returnElements;

            if (searchOnlyForInstance)
                allElementsInBBox.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType().WherePasses(fullElementCatFilter);
            else
                allElementsInBBox.WhereElementIsNotElementType().WherePasses(fullElementCatFilter);

            foreach (var el in allElementsInBBox)
            {
                if (el == null) continue;

                if (searchOnlyForInstance && !(el is FamilyInstance))
                    continue;

                if (searchOnlyForInstance)
                {
                    try
                    {
                        var se = ElementInfoCS.GetSpatialElement(el, false);


                        if (se != null && se.Id != null && !string.IsNullOrEmpty(se.UniqueId) && se.UniqueId.Equals(spElRoomUniqueId))
                        {
                            returnElements.Add(el);
                        }
                        // This continue keeps instance candidates, whether they match or not, from
                        // reaching the unconditional add below.
                        continue;
                    }
                    catch
                    {
                        continue;
                    }
                }

                try
                {
                    if (el != null && el.Category != null && el.Category.Id != null)
                    {
                        returnElements.Add(el);
                    }
                }
                catch
                {
                    // if it fails, at least continue on
                }
            }

            return returnElements;
        }


        /// <summary>
        /// No category filter is used here, so instances of any category can be returned. The
        /// result is null when the box holds no family instance. The list is created at the first
        /// instance found, so it can come back empty when instances exist but none belongs to this
        /// spatial element. If an exception occurs, whatever was gathered so far is returned.
        /// </summary>
        public static List<FamilyInstance> GetAllFamilyInstanceElementsInSpatialElement(SpatialElement spatialElement)
        {
            List<FamilyInstance> foundInSpatialElements = null;
            try
            {
                var parentSpElement = spatialElement;
                var spElRoomUniqueId = ((Element)parentSpElement).UniqueId;

                var allElementsInBBox = parentSpElement.GetFilteredElementCollectorByBoundingBoxXYZ(false);
                allElementsInBBox.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType();
                foreach (var el in allElementsInBBox)
                {
                    if (el != null && el is FamilyInstance)
                    {
                        if (foundInSpatialElements == null)
                            foundInSpatialElements = new List<FamilyInstance>();

                        var se = ElementInfoCS.GetSpatialElement(el, false);

                        if (se != null && se.Id != null && !string.IsNullOrEmpty(se.UniqueId) && se.UniqueId.Equals(spElRoomUniqueId))
                        {

                            foundInSpatialElements.Add(el as FamilyInstance);
                        }
                    }
                }
            }
            catch
            {
                // if it fails, at least continue on
            }
            return foundInSpatialElements;
        }

        /// <summary>The room or space the element lies in (ElementInfoCS.GetSpatialElement).</summary>
        public static SpatialElement GetSpatialElement(this Element element, bool roomFirst) =>
            ElementInfoCS.GetSpatialElement(element, roomFirst);

        /// <summary>The ends of the boundary curves of the room or space (PolygonXYZManager).</summary>
        public static List<XYZ> GetBoundryPoints(this SpatialElement spatialElement) =>
            LanmeNo.Geometry.Polygons.Polygons.PolygonXYZManager.GetBoundryPoints(spatialElement);
    }
}
