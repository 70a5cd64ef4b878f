/*
 * Finds placement-grid family instances for the commands in three ways: from the current selection
 * with a prompt as fallback, inside given rooms or spaces, or through the binding stored on a
 * selected element. The spatial searches first narrow candidates with each room's bounding box and
 * a category filter. They then keep only instances whose own room or space has the same unique id,
 * optionally limited to a set of group keys. The binding lookup reads the XML that
 * GroupingSchema.SetSchemaFieldsXY stores in the TypeName field, and group keys come from the
 * GroupID field that VGridSchema writes, so those writers and these readers must agree on field
 * names and formats.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Schemas;
using LanmeNo.Utilities;
using Ac.Mui;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// Holds only static lookups: every method works on the document or elements passed in and
    /// keeps nothing between calls.
    /// </summary>
    public class VirtualGridSubcomponent
    {
        #region GetVGSubComponent

        /// <summary>
        /// Returns one or more VG subcomponents from selection or user prompt.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static List<FamilyInstance> GetVGSubComponentsFromSelectionOrPrompt(Document doc, ISelectionFilter filter)
        {
            // Keeps every selected element that passes the filter and is a family instance, so a
            // multi-selection yields several components; the shared fi variable only holds the
            // latest cast.
            var selectedElements = SelectionUtils.GetElementsSelected(doc);
            var selectedFis = new List<FamilyInstance>();
            FamilyInstance fi = null;

            if (selectedElements != null && selectedElements.Count > 0)
            {
                foreach (var element in selectedElements)
                {
                    if (filter.AllowElement(element))
                    {
                        fi = element as FamilyInstance;
                        if (fi != null)
                        {
                            selectedFis.Add(fi);
                        }
                    }
                }
            }

            // The prompt runs only when the selection contributed nothing, and it returns at most
            // one element. The result therefore holds either all qualifying selected instances or
            // a single picked one, and it is empty, never null, when the user picks nothing.
            if (selectedFis.Count == 0)
            {
                var element = SelectionUtils.PromptUserToSelectInModel(new UIDocument(doc), ObjectType.Element, filter, Localization.GetString("globalCaptionSelectVirtuallGrid"), true);
                if (element != null)
                {
                    fi = element as FamilyInstance;
                    if (fi != null)
                    {
                        selectedFis.Add(fi);
                    }
                }
            }

            return selectedFis;
        }

        #endregion

        /// <summary>
        /// Collects family instances of the given categories that belong to the listed rooms or
        /// spaces and pass the selection filter. When uniqueGroupIds is non-null, an instance is
        /// kept only if its RvtGroup.GetGroupID value is in that list, so an empty list returns
        /// nothing while null applies no group restriction.
        /// </summary>
        public static List<FamilyInstance> GetAllVGSubcomponentsInSpatialElements(List<SpatialElement> foundSpatialElements, List<string> uniqueGroupIds, ICollection<long> categoryIds, ISelectionFilter filter)
        {
            // One category filter per id is combined with OR, so an instance of any listed
            // category passes.
            var catFilter = new LogicalOrFilter(ElementFilterUtils.GetCategoryFilter(categoryIds).ToArray<ElementFilter>());
            var foundFIs = new List<FamilyInstance>();

            foreach (SpatialElement room in foundSpatialElements)
            {
                var spaceId = room.UniqueId;

                // The bounding box only narrows candidates cheaply; an instance inside the box but
                // in a neighbouring room is dropped later by the unique-id comparison, and the 0.1
                // tolerance lets instances just outside the box, in Revit internal units, still be
                // tested.
                var bb = room.get_BoundingBox(null);
                if (bb == null)
                {
                    continue;
                }
                Outline outline = new Outline(bb.Min, bb.Max);
                if (outline == null)
                {
                    return null;
                }

                BoundingBoxIntersectsFilter filterBB = new BoundingBoxIntersectsFilter(outline);
                filterBB.Tolerance = 0.1;

                var collector = new FilteredElementCollector(room.Document);
                collector.WherePasses(filterBB);
                if (collector != null)
                {
                    // Class, non-type and category filters are added to the same collector after
                    // the bounding-box filter, so iteration sees only elements passing all of
                    // them.
                    collector
                        .OfClass(typeof(FamilyInstance))
                        .WhereElementIsNotElementType()
                        .WherePasses(catFilter);

                    foreach (var element in collector)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        if (fi != null)
                        {
                            if (element != null && fi.Category != null)
                            {
                                // Compares unique ids of the room the instance reports for itself,
                                // so an instance whose box overlaps several rooms is accepted only
                                // for its own room; a null result drops instances that lie in no
                                // room or space.
                                var spatialElement = fi.GetSpatialElement(false);
                                if (spatialElement != null)
                                {
                                    if (spatialElement.UniqueId == spaceId)
                                    {
                                        if (uniqueGroupIds == null)
                                        {
                                            if (filter.AllowElement(element))
                                            {
                                                foundFIs.Add(fi);
                                            }
                                        }
                                        else
                                        {
                                            var fiGroupId = RvtGroup.GetGroupID(fi);
                                            if (uniqueGroupIds != null && uniqueGroupIds.Contains(fiGroupId) && filter.AllowElement(element))
                                            {
                                                foundFIs.Add(fi);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return foundFIs;
        }

        /// <summary>
        /// Same room-by-room search as GetAllVGSubcomponentsInSpatialElements, but with no
        /// selection filter and a different group key, so every instance of the categories in those
        /// rooms is a candidate.
        /// </summary>
        public static List<FamilyInstance> GetAllGroupingElementsInSpatialElements(List<SpatialElement> foundSpatialElements, List<string> uniqueGroupIds, ICollection<long> categoryIds)
        {
            var catFilter = new LogicalOrFilter(ElementFilterUtils.GetCategoryFilter(categoryIds).ToArray<ElementFilter>());
            var foundFIs = new List<FamilyInstance>();

            foreach (SpatialElement room in foundSpatialElements)
            {
                var spaceId = room.UniqueId;

                var bb = room.get_BoundingBox(null);
                if (bb == null)
                {
                    continue;
                }
                Outline outline = new Outline(bb.Min, bb.Max);
                if (outline == null)
                {
                    return null;
                }

                BoundingBoxIntersectsFilter filterBB = new BoundingBoxIntersectsFilter(outline);
                filterBB.Tolerance = 0.1;

                var collector = new FilteredElementCollector(room.Document);
                collector.WherePasses(filterBB);
                if (collector != null)
                {
                    collector
                        .OfClass(typeof(FamilyInstance))
                        .WhereElementIsNotElementType()
                        .WherePasses(catFilter);

                    foreach (var element in collector)
                    {
                        FamilyInstance fi = element as FamilyInstance;
                        if (fi != null)
                        {
                            if (element != null && fi.Category != null)
                            {
                                var spatialElement = fi.GetSpatialElement(false);
                                if (spatialElement != null)
                                {
                                    if (spatialElement.UniqueId == spaceId)
                                    {
                                        if (uniqueGroupIds == null)
                                        {
                                            foundFIs.Add(fi);
                                        }
                                        else
                                        {
                                            // The group key is the value from RvtGroup.GetGroup,
                                            // falling back to GetGroupID only when that value is
                                            // one of the two invalid markers, so uniqueGroupIds
                                            // may mix both kinds of key; for example GetGroup
                                            // gives "--INVALID--", GetGroupID gives G7, and the
                                            // instance is kept if G7 is listed.
                                            var fiGroupId = RvtGroup.GetGroup(fi);
                                            if (fiGroupId == "--INVALID--" || fiGroupId == "-INVALID_GROUP-")
                                            {
                                                fiGroupId = RvtGroup.GetGroupID(fi);
                                            }
                                            if (uniqueGroupIds != null && uniqueGroupIds.Contains(fiGroupId))
                                            {
                                                foundFIs.Add(fi);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return foundFIs;
        }


        /// <summary>
        /// Returns vg from selection or prompt.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="vgFilter"></param>
        /// <returns></returns>
        public static FamilyInstance GetVirtualGridFromSelectionOrPrompt(Document doc, ISelectionFilter vgFilter)
        {
            // Check Selection
            var selectedElements = SelectionUtils.GetElementsSelected(doc);
            FamilyInstance fi = null;

            // Returns on the first selected element the filter accepts, so with several accepted
            // elements only the first one in the returned selection is used and no prompt appears.
            if (selectedElements != null && selectedElements.Count > 0)
            {
                foreach (var element in selectedElements)
                {
                    if (vgFilter.AllowElement(element))
                    {
                        fi = element as FamilyInstance;
                        return fi;
                    }
                }
                fi = null;
            }

            // If not present get from user selection
            if (fi == null)
            {
                // Reached only when nothing selected passes the filter; the prompt yields one
                // element, or null when the user picks nothing.
                var element = SelectionUtils.PromptUserToSelectInModel(new UIDocument(doc), ObjectType.Element, vgFilter, Localization.GetString("globalCaptionSelectVirtuallGrid"), true);
                if (element != null)
                {
                    fi = element as FamilyInstance;
                }
            }
            return fi;
        }

        /// <summary>
        /// Get virtual grid subcomponent from selected element. The element must have VGSubcomponent.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="selectedFI"></param>
        /// <returns></returns>
        public static FamilyInstance GetVGSubComponentFromElement(Document doc, FamilyInstance selectedFI)
        {
            // An element outside any room or space gives null at once, because the bound component
            // is searched only inside the same spatial element.
            var spatial = selectedFI.GetSpatialElement(false);
            if (spatial == null)
            {
                return null;
            }

            var schema = GroupingSchema.GetSchema();
            if (schema == null)
            {
                return null;
            }

            var groupEntity = selectedFI.GetEntity(schema);
            if (groupEntity.IsValid())
            {
                // The TypeName field holds the MepSchemaSubclass XML written by
                // GroupingSchema.SetSchemaFieldsXY, not a type name, and its binding names the
                // group this element is bound to.
                var schemaSubclass = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(groupEntity.Get<string>(GroupingSchema.typeName), typeof(MepSchemaSubclass), true) as MepSchemaSubclass;
                if (schemaSubclass != null)
                {
                    var binding = schemaSubclass.binding;
                    if (binding != null)
                    {
                        // Looks up grid components of the bound group inside the element's own
                        // room or space and returns the first; any further matches are ignored,
                        // and a missing binding or no match yields null.
                        var virtualGridInGroups = RvtGroup.GetGroupElementsVG(spatial, binding.BindsToGroup);
                        if (virtualGridInGroups.Count > 0)
                        {
                            return virtualGridInGroups[0];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get unique groups from vgSubcomponents list
        /// </summary>
        /// <param name="vgSubcomponents"></param>
        /// <returns></returns>
        public static List<string> GetUniqueGroupsFromElements(List<FamilyInstance> vgSubcomponents)
        {
            // Reads the GroupID string from each element's placement-grid entity and keeps each
            // non-blank id once, in first-seen order; for example ids A, B, A and a blank give [A,
            // B]. Elements without that entity are skipped, and null input or a missing schema
            // gives an empty list, never null.
            var uniqueGroup = new List<string>();
            if (vgSubcomponents != null)
            {
                var vgSchema = VGridSchema.GetSchema();
                if (vgSchema != null)
                {
                    foreach (var fi in vgSubcomponents)
                    {
                        var vgEntity = fi.GetEntity(vgSchema);
                        if (vgEntity.IsValid())
                        {
                            var groupID = vgEntity.Get<string>(VGridSchema.groupID);
                            if (!string.IsNullOrWhiteSpace(groupID) && !uniqueGroup.Any(x => x == groupID))
                            {
                                uniqueGroup.Add(groupID);
                            }
                        }
                    }
                }
            }
            return uniqueGroup;
        }
    }
}
