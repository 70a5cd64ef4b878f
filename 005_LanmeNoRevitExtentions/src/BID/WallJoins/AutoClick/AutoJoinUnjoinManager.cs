/*
 * Each Start method passes a per-click action to PickWallEnds. The gap is read from the saved
 * configuration once, before picking begins. PickWallEnds builds one WallJoinsManager for the
 * whole session and keeps asking for points on walls. Each pick is handed to the action with the
 * wall end nearest the click, until the user cancels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.WallUtils;
using LanmeNo.Revit.Extentions.BID.WallJoins.Configuration;

namespace LanmeNo.Revit.Extentions.BID.WallJoins.AutoClick
{
    /// <summary>
    /// Lets the user click wall ends, one after another until the pick is cancelled, and shortens,
    /// lengthens or reverses the joint at each clicked end (through WallJoinsManager). With walls
    /// given, only they can be clicked.
    /// </summary>
    public class AutoJoinUnjoinManager
    {
        private readonly UIApplication _uiApp;
        private readonly List<Wall> _selectedWalls;

        public AutoJoinUnjoinManager(UIApplication uiApp, List<Wall> selectedWalls)
        {
            _uiApp = uiApp;
            // Null is stored as an empty list, which the filter reads as any wall may be picked.
            _selectedWalls = selectedWalls ?? new List<Wall>();
        }

        public void StartShorten()
        {
            // Settings saved while picking goes on do not reach this session.
            double gap = WallJoinsConfiguration.GetConfiguration().GapDistanceInFeet;
            PickWallEnds((manager, wall, endType) => manager.ClickOnWallShorthen(wall, endType, gap));
        }

        public void StartLengthen()
        {
            double gap = WallJoinsConfiguration.GetConfiguration().GapDistanceInFeet;
            PickWallEnds((manager, wall, endType) => manager.ClickOnWallLengthen(wall, endType, gap));
        }

        public void StartReverse()
        {
            // Reversing a joint takes no gap.
            PickWallEnds((manager, wall, endType) => manager.ClickOnWallReverse(wall, endType));
        }

        private void PickWallEnds(Action<WallJoinsManager, Wall, WallEndType> onWallEnd)
        {
            WallJoinsManager manager = new WallJoinsManager(_uiApp);
            UIDocument uiDoc = _uiApp.ActiveUIDocument;
            // Walls only; with walls given, a wall passes only when its id matches one of them.
            ISelectionFilter filter = new SelectionFilter.PredicateSelectionFilter(e =>
                e is Wall && (_selectedWalls.Count == 0 || _selectedWalls.Any(w => w.Id == e.Id)));
            while (true)
            {
                Reference reference;
                try
                {
                    // PointOnElement gives the clicked GlobalPoint, which decides which end of the
                    // wall is meant.
                    reference = uiDoc.Selection.PickObject(ObjectType.PointOnElement, filter);
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // Cancelling the pick is the normal way out of the loop.
                    return;
                }
                if (uiDoc.Document.GetElement(reference) is Wall wall)
                {
                    // The clicked point is turned into the wall end the action works on.
                    onWallEnd(manager, wall, WallUtilities.GetWallEndFromClickedPoint(wall, reference.GlobalPoint));
                }
            }
        }
    }
}
