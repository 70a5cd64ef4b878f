/*
 * Selects the family instances that share the room or space of a hidden-group instance. The
 * command takes a hidden-group instance from the current selection or a prompt and resolves its
 * spatial element. It then collects instances of the same category whose bounding boxes meet that
 * element's box and whose own spatial element is the same one. Unless all groups are requested,
 * each candidate must also carry one of the starting instance's group IDs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.Extentions.InsertElements.VirtualGrid;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Utilities;
using Ac.Mui;
using System.Windows.Forms;

namespace LanmeNo.Revit.Extentions.InsertElements.HiddenGroup  {
    public class HidenGroupSelection  {
        /// <summary>
        /// When no hidden-group instance is obtained, nothing is cleared or selected and the result
        /// is still Succeeded. Setting sellectAllGroups to true skips group-ID matching.
        /// </summary>
        public static Result SelectElementsWithSameHiddenGroup( UIDocument uiDocument,
            bool sellectAllGroups = false ) {
            var document = uiDocument.Document;
            var _hiddenGroup = HiddenGroupUtilities.GetHiddenGroupElementFromSelectionOrPrompt(
                document, new HiddenGroupElementSelectionFilter() );
            if ( _hiddenGroup != null ) {
                List<FamilyInstance> hiddenGroups = new List<FamilyInstance>();
                hiddenGroups.Add(_hiddenGroup);
                var foundSpatialElements = GetSpatialElementsInElements( document,hiddenGroups );
                // The selection is cleared before the result is checked, so the no-room case ends
                // with an empty selection and Cancelled.
                SelectionUtils.ClearSelection( uiDocument );
                if ( foundSpatialElements.Count > 0 ) {
                    List<string> uniqueGroupIds = null;
                    if ( !sellectAllGroups ) {
                        // When uniqueGroupIds stays null, GetAllHiddenGroupInSpatialElements
                        // accepts instances from any group.
                        uniqueGroupIds = VirtualGridSubcomponent.GetUniqueGroupsFromElements( hiddenGroups );
                    }
                    var hiddenGroupsInSpatial = GetAllHiddenGroupInSpatialElements(foundSpatialElements,uniqueGroupIds, 
                        new List<long> { _hiddenGroup.Category.Id.IntOrLong() });
                    SelectionUtils.SelectElements( uiDocument, hiddenGroupsInSpatial, true );
                }
                else {
                    MessageBoxUtilities.ShowMessage1( Localization.GetString( "messageNoSpaceOrRoomFound" ),
                        MessageBoxIcon.Warning, true, false );
                    return Result.Cancelled;
                }
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Each spatial element's model bounding box is used as a coarse spatial query over the
        /// element's document. Spatial elements without a box are skipped. The optional filter is
        /// applied last, in both the all-groups and matching-groups branches.
        /// </summary>
        public static List<FamilyInstance> GetAllHiddenGroupInSpatialElements( List<SpatialElement> foundSpatialElements,
        List<string> uniqueGroupIds,
        ICollection<long> categoryIds,
        ISelectionFilter filter = null ) {
            bool isPhase = false;
            // The per-category filters are joined with OR, so an instance passes if it belongs to
            // any of the given categories.
            ElementFilter categoryFilter = new LogicalOrFilter( ElementFilterUtils.GetCategoryFilter( categoryIds ) );
            var elements = new List<FamilyInstance>();
            foreach ( var spatialElement in foundSpatialElements ) {
                var uniqueId = spatialElement.UniqueId;
                var boundingBox = spatialElement.get_BoundingBox( null );
                if ( boundingBox == null ) {
                    continue;
                }
                Outline boundingBoxOutline = new Outline( boundingBox.Min, boundingBox.Max );
                if ( boundingBoxOutline == null ) {
                    return null;
                }

                BoundingBoxIntersectsFilter boundingBoxFilterIntersects = new BoundingBoxIntersectsFilter( boundingBoxOutline );
                // A positive tolerance lets outlines that are up to 0.1 internal units apart still
                // count as intersecting.
                boundingBoxFilterIntersects.Tolerance = 0.1;

                FilteredElementCollector collector = new FilteredElementCollector( spatialElement.Document );
                collector.WherePasses( boundingBoxFilterIntersects );
                if ( collector != null ) {

                    collector.OfClass(typeof(FamilyInstance)).WhereElementIsNotElementType().WherePasses( categoryFilter );
                    foreach ( var element in collector ) {
                        FamilyInstance fi = element as FamilyInstance;
                        if ( fi != null && element != null && element.Category != null) {
                            // Overlapping boxes alone would also catch instances in neighbouring
                            // rooms, so an instance is kept only if its own spatial element has
                            // the same UniqueId as the current one.
                            var roomEl = fi.GetSpatialElement(isPhase);
                            if ( roomEl != null && roomEl.UniqueId == uniqueId) {
                                if ( uniqueGroupIds == null ) {
                                    if ( filter != null ) {
                                        if ( filter.AllowElement( element ) ) {
                                            elements.Add( fi );
                                        }
                                    }
                                    else {
                                        elements.Add( fi );
                                    }
                                }
                                else {
                                    // The group ID must match an entry of uniqueGroupIds exactly
                                    // as a string.
                                    var groupId = RvtGroup.GetGroupID( fi );
                                    if ( uniqueGroupIds != null && uniqueGroupIds.Contains( groupId ) ) {
                                        if ( filter != null ) {
                                            if ( filter.AllowElement( element ) ) {
                                                elements.Add( fi );
                                            }
                                        }
                                        else {
                                            elements.Add( fi );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return elements;
        }
        
        public static List<SpatialElement> GetSpatialElementsInElements(Document doc,List<FamilyInstance> elements){
            // Each instance is mapped to its spatial element, and instances without one are
            // dropped. The rest are deduplicated by UniqueId, looked up again in doc, and any
            // result that is not a SpatialElement is dropped. For example, three instances where
            // two share room A and one is in room B yield [A, B].
            List<SpatialElement> uniqueElements = elements.Select((item) => new { item, roomEl = item.GetSpatialElement( false ) })
                .Where( a => a.roomEl != null )
                .Select( a => new { a, uid = a.roomEl.UniqueId } )
                .Select( a => a.uid ).Distinct()
                .Select( uid => CollectorUtils.GetElement( doc, uid ) as SpatialElement ).Where(a=>a!= null).ToList();
            return uniqueElements;
        }
        
    }
    
}
