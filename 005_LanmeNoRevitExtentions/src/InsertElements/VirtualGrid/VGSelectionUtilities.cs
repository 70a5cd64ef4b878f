using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    public static class VGSelectionUtilities
    {
        /// <summary>
        /// Lets the user pick a point and returns the wall the point lies in (in plan, within half
        /// the wall's width of its location line) that stands at the given height; the nearest
        /// such wall, or null when there is none. Cancelling the pick throws as the pick does.
        /// </summary>
        public static Wall PickWallByPoint(UIDocument uiDoc, double z, string prompt = "") => PickWallByPoint(uiDoc, z, out _, prompt);

        /// <summary>As PickWallByPoint, also giving the picked point.</summary>
        public static Wall PickWallByPoint(UIDocument uiDoc, double z, out XYZ picked, string prompt = "")
        {
            picked = uiDoc.Selection.PickPoint(prompt);
            Document doc = uiDoc.Document;
            Wall nearest = null;
            double nearestDistance = double.MaxValue;
            foreach (Wall wall in new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>())
            {
                if (!(wall.Location is LocationCurve location)) continue;
                BoundingBoxXYZ box = wall.get_BoundingBox(null);
                if (box != null && (z < box.Min.Z || z > box.Max.Z)) continue;
                Curve curve = location.Curve;
                double distance = curve.Distance(new XYZ(picked.X, picked.Y, curve.GetEndPoint(0).Z));
                if (distance <= wall.Width / 2 + 1e-6 && distance < nearestDistance)
                {
                    nearest = wall;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }
    }
}
