/*
 * Keeps the grid components of a bound group in step with the current grid. It reads the grid's
 * points and the bound group's components in the same space, matches those components against the
 * ids stored in project information, then rebuilds them and moves them onto the points. The
 * manager passed in supplies the document, space, binding, coordinates and insert manager, and
 * nothing is cached between calls. Because elements are deleted and moved, callers must have a
 * transaction open.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements.Grouping;
using LanmeNo.Revit.Extentions.InsertElements.HiddenGroup;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid.Binding
{
    public class InversedBindingController : IVirtualGridBindingController
    {
        /// <summary>
        /// Update virtual grid subcomponents coordinates if there is a match between binded groups.
        /// </summary>
        /// <param name="vgManger"></param>
        /// <returns></returns>
        public List<InsertedElement> CheckBinding(IVirtualGridManager vgManger)
        {
            // Any exception in the lookup or update is swallowed and reported as null, the same
            // result as finding no bound components.
            try
            {
                var multivaluedCoords = vgManger.GetCoords();
                var vgInBindedGroup = RvtGroup.GetGroupElementsVG(vgManger.Space, vgManger.Binding.BindsToGroup);

                var groupProjectInfo = new GroupProjectInfoPersistence(vgManger.Doc, true);
                var groupIds = groupProjectInfo.GetGroupIds(vgManger.Binding.BindsToGroup);

                // Drops and deletes components that the project information does not list before
                // positions are computed, so only stored members get moved.
                vgInBindedGroup = SynchronizeBindedGroupElementsFromProjectInfo(vgInBindedGroup, groupIds);

                var neGroupedElements = vgManger.GetGroupElementsXY(vgInBindedGroup);
                if (neGroupedElements.Count > 0)
                {
                    // The first component serves as the reference instance and supplies the level;
                    // UpdateGroupElementsXYAuto takes it by ref and may replace it.
                    var inversedFi = neGroupedElements[0].Fi;
                    var lvl = LevelUtils.GetLevel(inversedFi);

                    // Refresh group
                    neGroupedElements = RvtGroup.UpdateGroupElementsXYAuto(vgManger.InsertManager, ref inversedFi, neGroupedElements, vgManger.RealSubComponentCount, multivaluedCoords, 
                        vgManger.Doc, vgManger.VGridID, lvl, false, false, false, vgManger, refreshXYs: true);

                    // Runs after the rebuild, so the updated element list is what gets moved onto
                    // the grid coordinates.
                    PlacementGridUtilities.MoveXYElementsToPoints(neGroupedElements, multivaluedCoords);
                    // A failure in this final refresh is ignored, so the elements already moved
                    // are still returned.
                    try
                    {
                        // Refresh the binded element - it isnt synchronyzed correctly on load...
                        InsertMehods.UpdateRefreshBeforModifying(vgManger.Doc, neGroupedElements[0].Fi, false);
                    }
                    catch
                    {
                    }
                    return neGroupedElements;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Matches the components found in the model against the ids stored for the bound group.
        /// Found components whose id is not stored are deleted, and stored ids with no found
        /// component have that element deleted by id and are removed from groupIds, which changes
        /// the caller's list. Example: found 10, 11, 12 and stored 10, 12, 15 keeps 10 and 12,
        /// deletes 11 and 15, and leaves groupIds as 10, 12. With no stored ids, the found list is
        /// returned unchanged.
        /// </summary>
        private List<FamilyInstance> SynchronizeBindedGroupElementsFromProjectInfo(List<FamilyInstance> vgGroupElements, List<long> groupIds)
        {
            Document doc = vgGroupElements?.FirstOrDefault(x => x != null)?.Document;

            if (groupIds != null)
            {
                var updateGroupElements = new List<FamilyInstance>();

                #region Sync read data elements with stored elements - remove it if group wasnt stored
                foreach (var fi in vgGroupElements)
                {
                    if (fi != null && groupIds.Any(x => x == fi.Id.IntOrLong()))
                    {
                        updateGroupElements.Add(fi);
                    }
                    else if (fi != null)
                    {
                        doc = fi.Document;
                        DocumentUtils.DeleteElement(doc, fi);
                    }
                }

                // At least one found component is needed to get the document, so with none the
                // stored ids are left as they are.
                if (vgGroupElements.Any(x => x != null))
                {
                    // Walks backwards so RemoveAt does not shift indices still to be visited.
                    for (int i = groupIds.Count - 1; i >= 0; i--)
                    {
                        if (!updateGroupElements.Any(x => x.Id.IntOrLong() == groupIds[i]))
                        {
                            var id = ElementIdWrapper.Create(groupIds[i]);
                            // The invalid id -1 is neither deleted nor removed from the list.
                            if (id.IntOrLong() != -1)
                            {
                                DocumentUtils.DeleteElement(doc, id);
                                groupIds.RemoveAt(i);
                            }
                        }
                    }
                }
                #endregion

                return updateGroupElements;
            }
            return vgGroupElements;
        }
    }
}
