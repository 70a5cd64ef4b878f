/*
 * Reads the current selection, limited to the tool's built-in categories, and returns only the
 * elements that are Revit walls.
 */
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class WallSelectionManager
    {
        public static List<Wall> GetWallsFromSelection(UIDocument uiDoc)
        {
            var all = SelectionUtils.GetElementsFromSelection(uiDoc, GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false));

            return ElementWallsToWalls(all);
        }

        /// <summary>
        /// Keeps the selection order and drops every element that is not a Wall; an empty input
        /// gives an empty list.
        /// </summary>
        private static List<Wall> ElementWallsToWalls(List<Element> selectedWalls)
        {
            var wallsToReturn = new List<Wall>();

            foreach (var element in selectedWalls)
            {
                if (element is Wall wall)
                {
                    wallsToReturn.Add(wall);
                }
            }

            return wallsToReturn;
        }
    }
}
