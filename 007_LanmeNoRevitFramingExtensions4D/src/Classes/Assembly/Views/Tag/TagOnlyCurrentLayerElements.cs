/*
 * Places tags on assembly members in one view, limited to elements that pass a per-view layer
 * filter when wall-and-frame host data is given. The constructor picks that filter once.
 * GetFilteredElements applies it together with a non-zero-volume check, and ViewDimensionsUpdater
 * calls it in reverse mode to find members to leave out. CreateTagsByViewConfig runs up to four
 * tagging passes, each with its own template and category, and passes one tag-group persister and
 * one list of tagged outlines through them in a fixed order. A static helper narrows a list to
 * elements that are visible in a view and have non-zero volume.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Dimensions.Tags;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CollectionExtensions;
#endregion
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Tag
{
    public class TagOnlyCurrentLayerElements
    {
        private const long StructuralFramingCategoryId = -2001320;
        private const long ConnectionsCategoryId = -2009030;
        private const long PartsCategoryId = -2000269;

        readonly AssemblyViewConfig _assemblyConfig;
        /// <summary>
        /// The default predicate passes every element, so without host data the layer filter does
        /// nothing.
        /// </summary>
        readonly Predicate<Element> _isCurrentLayerStrFraming = e => true;
        public TagOnlyCurrentLayerElements(List<WallAndFrames> hostWithFrames, AssemblyViewConfig assemblyConfig, View view, bool reverse = false)
        {
            _assemblyConfig = assemblyConfig;

            if (hostWithFrames != null)
            {
                //Filter is only applied when HostWithFrames is supplied
                _isCurrentLayerStrFraming = new FilterOnlyCurrentLayerElementsMultiHost(hostWithFrames, view, reverse).Passes;
            }
        }

        public List<Element> GetFilteredElements(List<Element> allFrameBeams)
        {
            // Volume is checked before the layer predicate, so zero-volume elements never reach
            // the filter; an empty input gives an empty list.
            return allFrameBeams.FindAll(x=> x.IsNonZeroVolume()).Where(x => _isCurrentLayerStrFraming(x)).ToList();
        }
        public void CreateTagsByViewConfig<T>(View view, List<T> allFrameBeams, List<Element> assemblyMembers)where T : Element
        {
            // Duplicate element Ids are dropped so that no element is tagged twice in one call;
            // only the local lists change, not the caller's.
            allFrameBeams = allFrameBeams.DistinctByExt(x => x.Id).ToList();
            assemblyMembers = assemblyMembers.DistinctByExt(x => x.Id).ToList();
            FamilySymbol tagTemplate = null;
            FamilySymbol tagTemplateSecond = null;
            FamilySymbol tagTemplateThird = null;
            bool tagOtherCategories = false;

            // With no configuration for the view, all templates stay null and tagOtherCategories
            // stays false, so no pass runs and nothing is tagged.
            AssemblyViewConfigItem viewParameters = _assemblyConfig.GetViewParameters(view);

            if (viewParameters != null)
            {
                tagOtherCategories = viewParameters.TagOtherCategories;
                // Each template is resolved against the view's document on its own, so any subset
                // of the three may be set.
                if ((viewParameters.TagTemplate != null) || (viewParameters.TagTemplateSecond != null) || (viewParameters.TagTemplateThird != null))
                {
                    if (viewParameters.TagTemplate != null)
                    {
                        tagTemplate = viewParameters.TagTemplate.GetTemplate(view.Document);
                    }
                    if (viewParameters.TagTemplateSecond != null)
                    {
                        tagTemplateSecond = viewParameters.TagTemplateSecond.GetTemplate(view.Document);
                    }
                    if (viewParameters.TagTemplateThird != null)
                    {
                        tagTemplateThird = viewParameters.TagTemplateThird.GetTemplate(view.Document);
                    }
                }
            }
            DoNotTagElementsWitSpecialParameters.GetSkipElementTaggingPredicate();
            // The persister starts with no view and is replaced by each CreateTags result, so
            // later passes see the tag groups made by earlier ones.
            ViewTagGroupsPersister existingGroupIds = new ViewTagGroupsPersister(null, null);
            // Outlines of tags already placed build up here by ref across all passes.
            List<Outline> taggedExtensionOutlines = new List<Outline>();

            // The third template runs first and is the only pass that draws from allFrameBeams; it
            // keeps StructuralFramingCategoryId elements that have volume and pass the layer
            // filter.
            if (tagTemplateThird != null)
            {
                // Each pass has its own try, so a failure in one leaves existingGroupIds at its
                // previous value and the next pass still runs.
                try
                {
                    List<Element> elementsToTag3 = allFrameBeams
                        .FindAll(x => x.IsElementOfCategory((BuiltInCategory)StructuralFramingCategoryId) && x.IsNonZeroVolume())
                        .Where(x => _isCurrentLayerStrFraming(x))
                        .Cast<Element>().ToList();
                    if (GLOBAL_PARAMETERS.IsTruss)
                    {
                         elementsToTag3 = FilterOutInvisibleAndZeroVolumeElementsInView(view, elementsToTag3);
                    }
                    existingGroupIds =
                        AssemblyDimensionManager.CreateTags(view.Document, view, TagMode.TM_ADDBY_CATEGORY,
                            _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal,
                            elementsToTag3.ToList(),
                            false, tagTemplateThird, ref taggedExtensionOutlines, existingGroupIds, false, true, false);
                }
                catch (Exception ex)
                {

                }
            }

            if (tagTemplate != null)
            {
                try
                {
                    // This pass takes the ConnectionsCategoryId members of assemblyMembers and
                    // does not apply the layer filter.
                    List<Element> assemblyMembersWIthoutRebar = assemblyMembers.FindAll(x=> x.IsElementOfCategory((BuiltInCategory)ConnectionsCategoryId)); 

                    if (GLOBAL_PARAMETERS.IsTruss)
                    {
                        assemblyMembersWIthoutRebar = FilterOutInvisibleAndZeroVolumeElementsInView(view, assemblyMembersWIthoutRebar);
                    }
                    existingGroupIds = 
                        AssemblyDimensionManager.CreateTags(view.Document, view, TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders,TagOrientation.Horizontal,
                        assemblyMembersWIthoutRebar,
                        false, tagTemplate, ref taggedExtensionOutlines, existingGroupIds, false, true, false);
                }
                catch (Exception ex)
                {
                }

            }
            
            if (tagTemplateSecond != null)
            {
                try
                {
                    // This pass takes the PartsCategoryId members, again without the layer filter.
                    List<Element> assemblyMembersRebar = assemblyMembers.FindAll(x => x.IsElementOfCategory((BuiltInCategory)PartsCategoryId)); 

                    if (GLOBAL_PARAMETERS.IsTruss)
                    {
                        assemblyMembersRebar = FilterOutInvisibleAndZeroVolumeElementsInView(view, assemblyMembersRebar);
                    }

                    existingGroupIds =
                        AssemblyDimensionManager.CreateTags(view.Document, view, TagMode.TM_ADDBY_CATEGORY,
                            _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal, assemblyMembersRebar,
                            false, tagTemplateSecond, ref taggedExtensionOutlines, existingGroupIds, false, true, false);
                }
                catch (Exception ex)
                {
                }
            }

            // The last pass tags members outside the three category constants, with a null
            // template and without the layer filter.
            if (tagOtherCategories)
            {
                try
                {
                    existingGroupIds = AssemblyDimensionManager.CreateTags(view.Document, view, TagMode.TM_ADDBY_CATEGORY, _assemblyConfig.TagWithLeaders, TagOrientation.Horizontal, assemblyMembers.FindAll(x => x.Category.Id.IntOrLong() != PartsCategoryId && x.Category.Id.IntOrLong() != ConnectionsCategoryId && x.Category.Id.IntOrLong() != StructuralFramingCategoryId),
                        false, null, ref taggedExtensionOutlines, existingGroupIds, false, true, false);
                }
                catch (Exception ex)
                {
                }
            }
        }


        public static List<Element> FilterOutInvisibleAndZeroVolumeElementsInView(View v, List<Element> tagElements)
        {
            // A collector built with the view's id returns the elements visible in that view;
            // element types are excluded.
            ICollection<ElementId> visibleIds = new FilteredElementCollector(v.Document, v.Id).WhereElementIsNotElementType().ToElementIds();
            // Input order is kept; an element is dropped if it is not visible in the view or has
            // zero volume.
            tagElements = tagElements.Where(x => visibleIds.Contains(x.Id)).Where(x => x.IsNonZeroVolume()).ToList();
            return tagElements;
        }
    }
}
