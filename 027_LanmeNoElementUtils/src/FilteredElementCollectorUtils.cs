/*
 * Builds Revit element collectors narrowed by spatial filters (point containment, box intersection
 * around a point, or an outline between two corners), by class or by a given element filter. It
 * also builds a filter covering every model category. Most builders catch exceptions and return
 * null, so callers must null-check the collector. Each returned collector has its filters applied
 * but has not been iterated yet. Most spatial builders also limit results to instances, while the
 * cubic, point, outline and element-filter builders leave element types in.
 */
using System;
using LanmeNo.Utilities;

using Autodesk.Revit.DB;

using LanmeNo.Geometry;

using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils {
    public static class FilteredElementCollectorUtils {

        #region GetFilteredElementCollector

        /// <summary>
        /// Matches instances whose bounding box contains the point, with the filter's default
        /// tolerance. Returns null if building the collector throws.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPointContains(this Document document, XYZ point) {
            try {
                BoundingBoxContainsPointFilter bBoxContainsPointFilter = new BoundingBoxContainsPointFilter(point);
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.WherePasses(bBoxContainsPointFilter).WhereElementIsNotElementType();

                return collector;
            }
            catch (Exception) {
            }

            return null;
        }

        /// <summary>
        /// Finds instances whose bounding boxes intersect a box between two corners, with the top
        /// corner raised by distanceUp. For example, if ArrangePoints4Outline yields (0,0,0) and
        /// (10,5,0), distanceUp 3 gives an outline from (0,0,0) to (10,5,3).
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByOutlinePoints
            (this Document document, XYZ point0, XYZ point1, double distanceUp) {
            try {
                FilteredElementCollector collector = null;
                XYZ bBoxPoint0 = null;
                XYZ bBboxPoint1 = null;
                BoundingBoxUtils.ArrangePoints4Outline(point0, point1, ref bBoxPoint0, ref bBboxPoint1);

                XYZ newZ0 = bBoxPoint0;
                XYZ newZ1 = bBboxPoint1 + XYZ.BasisZ * distanceUp;

                Outline fixOutline = new Outline(newZ0, newZ1);
                BoundingBoxIntersectsFilter bBoxIntersectsFilter = null;
                // If building the intersection filter throws, the method retries once. The retry
                // uses the original points in swapped order, both raised by distanceUp.
                try {
                    bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(fixOutline);
                }
                catch (Exception) {
                    collector = null;
                    try {
                        newZ0 = point1 + XYZ.BasisZ * distanceUp;
                        newZ1 = point0 + XYZ.BasisZ * distanceUp;
                        fixOutline = new Outline(newZ0, newZ1);
                        bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(fixOutline);
                    }
                    catch {
                        collector = null;
                    }
                }
                // When both attempts failed, the filter is still null and the method returns null
                // instead of a collector.
                if (bBoxIntersectsFilter != null) {
                    collector = new FilteredElementCollector(document);
                    collector.WherePasses(bBoxIntersectsFilter).WhereElementIsNotElementType();
                }
                else { return null; }
                return collector;
            }
            catch (Exception) { 
            }

            return null;
        }
        /// <summary>
        /// Works like the previous method but takes the arranged corners as given, with no vertical
        /// raise. The retry uses the original points swapped.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByOutlinePointsVertical
        (this Document document, XYZ point0, XYZ point1) {
            try {
                FilteredElementCollector collector = null;
                XYZ bBoxPoint0 = null;
                XYZ bBboxPoint1 = null;
                BoundingBoxUtils.ArrangePoints4Outline(point0, point1, ref bBoxPoint0, ref bBboxPoint1);
                
                XYZ newZ0 = bBoxPoint0;
                XYZ newZ1 = bBboxPoint1;

                Outline fixOutline = new Outline(newZ0, newZ1);
                BoundingBoxIntersectsFilter bBoxIntersectsFilter = null;
                try {
                    bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(fixOutline);
                }
                catch (Exception) {
                    collector = null;
                    try {
                        newZ0 = point1;
                        newZ1 = point0;
                        fixOutline = new Outline(newZ0, newZ1);
                        bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(fixOutline);
                        
                    }
                    catch {
                        collector = null;
                    }
                }
                if (bBoxIntersectsFilter != null) {
                    collector = new FilteredElementCollector(document);
                    collector.WherePasses(bBoxIntersectsFilter).WhereElementIsNotElementType();
                }
                else { return null; }
                return collector;
            }
            catch (Exception) {
            }

            return null;
        }

        /// <summary>
        /// Uses the element's model bounding box (null view) and searches the element's own
        /// document. Returns null when no outline can be built or any step throws. Element types
        /// are excluded only when justNotElementTypes is true.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ(this Element element, bool justNotElementTypes = false) {
            try {
                Outline outline = BoundingBoxUtils.GetOutline(element.get_BoundingBox(null));
                if (outline == null) { return null; }
                BoundingBoxIntersectsFilter bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(outline);
                FilteredElementCollector collector = new FilteredElementCollector(element.Document);
                collector.WherePasses(bBoxIntersectsFilter);
                if (justNotElementTypes) { collector.WhereElementIsNotElementType(); }
                return collector;
            }
            catch (Exception) {
            }
            return null;
        }

        /// <summary>The other elements whose bounding boxes meet this element's (see above).</summary>
        public static List<Element> GetElementsByBoundingBoxXYZ(this Element element, bool justNotElementTypes = false) {
            return element.GetFilteredElementCollectorByBoundingBoxXYZ(justNotElementTypes)?
                .Where(e => e.Id != element.Id).ToList() ?? new List<Element>();
        }

        /// <summary>The other family instances whose bounding boxes meet this element's.</summary>
        public static List<FamilyInstance> GetFamilyInstancesByBoundingBoxXYZ(this Element element) {
            return element.GetElementsByBoundingBoxXYZ(true).OfType<FamilyInstance>().ToList();
        }


        /// <summary>
        /// Builds a cube centred on the point with half-size distance in internal units. For
        /// example, point (5,5,5) with distance 2 spans (3,3,3) to (7,7,7). Element types are not
        /// excluded.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPointCubic(this Document document, XYZ point, double distance = 2) {
        
                try {
                    XYZ minPoint = new XYZ(point.X - distance, point.Y - distance, point.Z - distance);
                    XYZ maxPoint = new XYZ(point.X + distance, point.Y + distance, point.Z + distance);

                    BoundingBoxIntersectsFilter bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(new Outline(minPoint, maxPoint));
                    FilteredElementCollector collector = new FilteredElementCollector(document);
                    collector.WherePasses(bBoxIntersectsFilter);

                    return collector;
                }
                catch (Exception) {
                }
                return null;
        }
        /// <summary>
        /// Delegates to GetFilteredElementCollectorByOutline with the outline that
        /// BoundingBoxUtils.GetOutline builds from the point and distanceUp. Returns null if no
        /// outline is produced or an exception occurs.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPoint(this Document document, XYZ point, double distanceUp = 2) {
            try {
                Outline outline = BoundingBoxUtils.GetOutline(point, distanceUp);
                if (outline == null) { return null; }
                return GetFilteredElementCollectorByOutline(document, outline);
            }
            catch (Exception) {
            }

            return null;
        }

        /// <summary>
        /// A null outline returns null. This method has no exception handling, so errors from the
        /// filter or collector reach the caller.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByOutline(Document document, Outline bBoxOutline) {
            if (bBoxOutline != null) {
                BoundingBoxIntersectsFilter bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(bBoxOutline);
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.WherePasses(bBoxIntersectsFilter);

                return collector;
            }

            return null;
        }


        /// <summary>
        /// When whereElementIsElementType is true, only element types remain. When it is false,
        /// both types and instances pass.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByElementFilter(this Document document, ElementFilter filter, bool whereElementIsElementType = false) {
            try {
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.WherePasses(filter);
                if (whereElementIsElementType) {
                    collector = collector.WhereElementIsElementType();
                }
                return collector;
            }
            catch (Exception) {
            }
            return null;
        }


        /// <summary>
        /// When searchInElements has entries, only those ids are searched. A null or empty list
        /// searches the whole document. The tolerance widens the containment test, and only
        /// instances are returned.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByPointContains
            (this Document document, XYZ point, double tolerance, System.Collections.Generic.List<ElementId> searchInElements = null) {
            try {
                BoundingBoxContainsPointFilter bBoxContainsPointFilter = new BoundingBoxContainsPointFilter(point, tolerance);
                FilteredElementCollector collector = null;

                if (!CollectionUtils.IsNullOrEmptyIList(searchInElements)) {
                    collector = new FilteredElementCollector(document, searchInElements);
                }
                else { collector = new FilteredElementCollector(document); }

                collector.WherePasses(bBoxContainsPointFilter).WhereElementIsNotElementType();

                return collector;
            }
            catch(Exception) {
            }

            return null;

        }

        /// <summary>
        /// Unlike the element overload, this one has no exception handling. Errors from building
        /// the outline or filter reach the caller, and a null outline returns null.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByBoundingBoxXYZ
            (Document document, XYZ p0, XYZ p1, bool justNotElementTypes = false) {
            Outline outline = BoundingBoxUtils.GetOutline(p0, p1);
            if (outline == null) { return null; }
            BoundingBoxIntersectsFilter bBoxIntersectsFilter = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.WherePasses(bBoxIntersectsFilter);
            if (justNotElementTypes) { collector.WhereElementIsNotElementType(); }
            return collector;
        }
        #endregion

        #region GetFilteredElementCollectorOnClass

        /// <summary>
        /// Keeps only instances of the given class. Returns null if OfClass or the collector
        /// throws.
        /// </summary>
        public static FilteredElementCollector GetFilteredElementCollectorByClass(this Document document, Type type) {
            try {
                FilteredElementCollector collector = new FilteredElementCollector(document);
                collector.OfClass(type).WhereElementIsNotElementType();

                return collector;
            }
            catch (Exception) {
            }

            return null;
        }

        #endregion

        #region FilteredElementCollector.MultiCategoryFilter

        /// <summary>
        /// Gathers every top-level document category of model type. Each category's id value from
        /// IntOrLong is cast to BuiltInCategory, and the result matches any element in those
        /// categories.
        /// </summary>
        public static ElementMulticategoryFilter ModelCategoriesMultiFilter(Document doc) {
            System.Collections.Generic.List<BuiltInCategory> bics = new System.Collections.Generic.List<BuiltInCategory>();
            foreach (Category category in doc.Settings.Categories) {

                if (category.CategoryType == CategoryType.Model) {
                    bics.Add((BuiltInCategory)category.Id.IntOrLong());
                }
            }
            return new ElementMulticategoryFilter(bics);
        }

        #endregion
    }
}
