/*
 * Reads a curtain wall's grid into a CurtainGridObject: its U and V grid lines, the mullions on
 * them, the mullions on the wall's border (frame mullions) and its panels.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel
{
    public class CurtainWallAnalyzer
    {
        /// <summary>
        /// This is the largest distance, in Revit's internal length units, at which a mullion end
        /// still counts as lying on a grid line.
        /// </summary>
        private const double Tolerance = 0.0001;
        private readonly UIApplication _uiApp;

        public CurtainWallAnalyzer(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        /// <summary>
        /// Anything that isn't a wall, including null, gives false. A wall counts when it has a
        /// curtain grid or when HostObjectUtilities reports it as a curtain wall.
        /// </summary>
        public static bool IsCurtainWall(Element element)
        {
            return element is Wall wall && (wall.CurtainGrid != null || HostObjectUtilities.IsCurtainWall(wall));
        }

        /// <summary>
        /// A null host or a host without a parent element gives false.
        /// </summary>
        public static bool IsCurtainWall(FramingHost framingHost)
        {
            return IsCurtainWall(framingHost?.ParentHost);
        }

        /// <summary>The wall's grid read into a CurtainGridObject; null when the wall has no curtain grid.</summary>
        public CurtainGridObject AnalizeCurtainWall(Wall wall)
        {
            var grid = wall?.CurtainGrid;
            if (grid == null)
            {
                return null;
            }

            var doc = wall.Document;
            // The UI application is handed on to the result.
            var result = new CurtainGridObject(wall) { uiApp = _uiApp };
            result.GridLinesCollectionU = GetGridLines(doc, grid.GetUGridLineIds());
            result.GridLinesCollectionV = GetGridLines(doc, grid.GetVGridLineIds());

            // U and V lines are pooled, so a mullion on either kind counts as a grid mullion.
            var allGridLines = result.GridLinesCollectionU.Concat(result.GridLinesCollectionV).ToList();
            var mullions = new List<MullionObject>();
            var frameMullions = new List<MullionObject>();
            // Ids are resolved in the wall's document, and anything that doesn't resolve to a
            // Mullion is dropped.
            foreach (var mullion in grid.GetMullionIds().Select(doc.GetElement).OfType<Mullion>())
            {
                var mullionObject = new MullionObject(mullion);
                // A mullion along the wall's edge has no grid line under it, so it goes to the
                // frame mullions. So does a mullion whose location curve is null.
                if (IsOnAnyGridLine(mullion.LocationCurve, allGridLines))
                {
                    mullions.Add(mullionObject);
                }
                else
                {
                    frameMullions.Add(mullionObject);
                }
            }

            // Both calls get both lists, with the order swapped between them.
            result.AddMullionsAndDefineTypeFamily(mullions, frameMullions);
            result.AddFrameMullionsAndDefineTypeFamily(frameMullions, mullions);
            // Panel ids that resolve to no element are skipped, and each panel keeps a link back
            // to this grid object.
            result.AddPanels(grid.GetPanelIds().Select(doc.GetElement).Where(x => x != null)
                .Select(x => new PanelObject { PanelGeneratingElement = x, PanelGeneratingCurtainGridObject = result }).ToList());
            return result;
        }

        private static List<GridLinesObject> GetGridLines(Document doc, ICollection<ElementId> ids)
        {
            // Ids that don't resolve to a CurtainGridLine are dropped. FullCurve is the grid
            // line's whole length, so the mullion test is not limited to its segments.
            return ids.Select(doc.GetElement).OfType<CurtainGridLine>()
                .Select(x => new GridLinesObject(x, x.Id, x.FullCurve)).ToList();
        }

        // A mullion stands on a grid line when both its ends lie on the line.
        private static bool IsOnAnyGridLine(Curve mullionCurve, List<GridLinesObject> gridLines)
        {
            if (mullionCurve == null)
            {
                return false;
            }

            // For a grid line along X at y = 0, a mullion from (1,0,0) to (2,0,0) lies on it. One
            // from (1,0,0) to (1,3,0) has an end 3 away, so it does not.
            return gridLines.Any(g => g.Curve != null
                                      && g.Curve.Distance(mullionCurve.GetEndPoint(0)) < Tolerance
                                      && g.Curve.Distance(mullionCurve.GetEndPoint(1)) < Tolerance);
        }
    }
}
