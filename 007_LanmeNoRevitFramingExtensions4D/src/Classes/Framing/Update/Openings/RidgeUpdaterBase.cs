/*
 * Brings a stored list of ridge profile nodes in line with a newly computed list and rebuilds
 * ridge studs for every node it keeps. UpdateProfileNodes compares the two counts and takes one of
 * three paths. Lists of equal length are refreshed index by index. A longer needed list is first
 * appended to the current one. A shorter one has its surplus nodes deleted from the Revit
 * document. Every kept node goes through UpdateProfileNode, which builds a RidgeStudUpdater from
 * the manager, opening boxes and ridge-deletion helper held since construction. The current list
 * is edited in place, so the caller sees the result through it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges.DeleteRidge;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

public class RidgeUpdaterBase<T> where T : ProfileNode
{
    protected FramingHost FrameHost;

    protected WallFramingManager FrameManager;

    protected TotalFrame Frame;

    private readonly DeleteRidgeReconnectPlates _deletedRidgeManager;

    /// <summary>
    /// Filled by copying the items of the constructor's list into this list, so later adds or
    /// removes on the caller's list do not reach the stud updaters.
    /// </summary>
    protected List<OrientedXYZBox> OpeningBoxes = new();

    public RidgeUpdaterBase(WallFramingManager wallFramingMngr, List<OrientedXYZBox> openingBoxes,
        DeleteRidgeReconnectPlates deletedRidgeManager)
    {
        _deletedRidgeManager = deletedRidgeManager;
        FrameHost = wallFramingMngr.FrameHost;
        FrameManager = wallFramingMngr;
        Frame = wallFramingMngr.Frame;
        OpeningBoxes.AddRange(openingBoxes);
    }

    /// <summary>
    /// A null needed list leaves everything as it is. An empty one takes the delete path, which
    /// removes every current node from the document and from the list. Exceptions from any path are
    /// caught and not rethrown, so replacements already made stay in place.
    /// </summary>
    public void UpdateProfileNodes(List<T> current, List<T> needed)
    {
        try
        {
            if (needed != null && needed.Count > 0)
            {
                if (needed.Count == current.Count)
                {
                    UpdateEqualCountProfileNodes(current, needed);
                }
                else if (needed.Count > current.Count)
                {
                    UpdateUnEqualCountAddProfileNodes(current, needed);
                }
                else if (needed.Count < current.Count)
                {
                    UpdateUnEqualCountDeleteProfileNodes(current, needed);
                }
            }
            else if (needed != null)
            {
                UpdateUnEqualCountDeleteProfileNodes(current, needed);
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Example: with three current nodes and two needed ones, indexes 0 and 1 are refreshed first.
    /// The node at index 2 is then deleted from the document and removed from the list, which trims
    /// the list to two.
    /// </summary>
    private void UpdateUnEqualCountDeleteProfileNodes(List<T> toUpdateSegmentGroup, List<T> updateFromSegmentGroup)
    {
        try
        {
            UpdateEqualCountOrMoreProfileNodes(toUpdateSegmentGroup, updateFromSegmentGroup);
            if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null && toUpdateSegmentGroup.Count > 0)
            {
                for (var index = toUpdateSegmentGroup.Count - 1; index >= updateFromSegmentGroup.Count; index--)
                {
                    FrameDeleter.Delete(toUpdateSegmentGroup[index], FrameHost.Document);
                    toUpdateSegmentGroup.RemoveAt(index);
                }
            }
        }
        catch
        {
        }
    }

    private void UpdateEqualCountOrMoreProfileNodes(List<T> toUpdateSegmentGroup, List<T> updateFromSegmentGroup)
    {
        try
        {
            for (var i = 0; i < updateFromSegmentGroup.Count; i++)
            {
                toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
                UpdateProfileNode(toUpdateSegmentGroup[i]);
            }
        }
        catch
        {
        }
    }

    private void UpdateEqualCountProfileNodes(List<T> toUpdateSegmentGroup, List<T> updateFromSegmentGroup)
    {
        try
        {
            if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null &&
                toUpdateSegmentGroup.Count == updateFromSegmentGroup.Count)
            {
                UpdateEqualCountOrLessProfileNodes(toUpdateSegmentGroup, updateFromSegmentGroup);
            }
        }
        catch
        {
        }
    }

    private void UpdateEqualCountOrLessProfileNodes(List<T> toUpdateSegmentGroup, List<T> updateFromSegmentGroup)
    {
        try
        {
            for (var i = 0; i < toUpdateSegmentGroup.Count; i++)
            {
                // Each slot is replaced by the object CloneWithUID returns when called on the
                // needed node with the current node, and that new object is what stud updating
                // receives.
                toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
                UpdateProfileNode(toUpdateSegmentGroup[i]);
            }
        }
        catch
        {
        }
    }

    private void UpdateUnEqualCountAddProfileNodes(List<T> toUpdateSegmentGroup, List<T> updateFromSegmentGroup)
    {
        try
        {
            if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
            {
                // Only the nodes past the current count are appended. After this the counts match,
                // so the equal-count pass below refreshes every slot, including the appended ones.
                for (var i = toUpdateSegmentGroup.Count; i < updateFromSegmentGroup.Count; i++)
                {
                    toUpdateSegmentGroup.Add(updateFromSegmentGroup[i]);
                }
            }

            UpdateEqualCountProfileNodes(toUpdateSegmentGroup, updateFromSegmentGroup);
        }
        catch
        {
        }
    }

    private void UpdateProfileNode(T node)
    {
        try
        {
            // Studs are rebuilt only while FramingUpdater.UPDATE_RIDGE_BEAMS is on. Otherwise
            // nodes are still replaced and deleted, but no stud update runs here.
            if (FramingUpdater.UPDATE_RIDGE_BEAMS)
            {
                if (node is BottomProfileNode)
                {
                    var updater = new RidgeStudUpdater(FrameManager, OpeningBoxes, _deletedRidgeManager);
                    updater.CreateUpdateBottomRidgeStuds(node.Ridge, node as BottomProfileNode);
                }
                else
                {
                    // Every node that is not a BottomProfileNode takes the top-stud path and is
                    // passed on cast as TopProfileNode.
                    var updater = new RidgeStudUpdater(FrameManager, OpeningBoxes, _deletedRidgeManager);
                    updater.CreateUpdateTopRidgeStuds(node.Ridge, node as TopProfileNode);
                }
            }
        }
        catch
        {
        }
    }
}
