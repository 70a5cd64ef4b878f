/*
 * Decides whether a wall-exploding menu entry applies to a selection: it applies only when every
 * element is in the active UI document and is a wall whose type is neither curtain nor stacked.
 */
using Autodesk.Revit.UI;
using System.Collections.Generic;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    public class ExplodeWalls
    {
        /// <summary>
        /// Any element outside the active document, any non-Wall, or any curtain or stacked wall
        /// returns false at once. An empty list also returns false, because hostedVisible is set
        /// only by an accepted wall.
        /// </summary>
        public static bool SetExplodeWallsMenu(List<Element> elements, UIApplication uiApp)
        {
            bool hostedVisible = false;
            foreach (Element oElement in elements)
            {
                if (!DocumentUtils.IsActiveUIDocument(uiApp, oElement.Document))
                {
                    return false;
                }
                if (oElement is Wall)
                {
                    Wall oWall = oElement as Wall;
                    if (oWall != null)
                    {
                        if (oWall.WallType.Kind == WallKind.Curtain ||
                            oWall.WallType.Kind == WallKind.Stacked)
                        {
                            return false;
                        }
                        else
                        {
                            hostedVisible = true;
                        }

                    }
                    else
                    {
                        return true;
                    }

                }

                else
                {
                    return false;
                }

            }
            if (hostedVisible)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
