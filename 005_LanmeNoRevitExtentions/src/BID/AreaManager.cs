using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.Extentions.BID
{
    /// <summary>
    /// Area boundaries at doors: an area plan has no boundary where a wall is cut by a door, so
    /// the areas on both sides run together; a boundary line along the wall across each door's
    /// opening parts them.
    /// </summary>
    public class AreaManager
    {
        private readonly Document _document;

        public AreaManager(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Draws, in the active area plan and the running transaction, a boundary line across the
        /// opening of each door hosted in a straight wall. Failed when the active view is no area
        /// plan or no line could be drawn.
        /// </summary>
        public Result DrawAreaBoundaryCurves(List<Element> elements)
        {
            if (!(_document.ActiveView is ViewPlan areaPlan) || areaPlan.ViewType != ViewType.AreaPlan)
            {
                return Result.Failed;
            }
            int drawn = 0;
            foreach (Element element in elements ?? new List<Element>())
            {
                if (!(element is FamilyInstance door) || !(door.Host is Wall wall) || !(wall.Location is LocationCurve wallLocation)
                    || !(wallLocation.Curve is Line wallLine) || !(door.Location is LocationPoint doorLocation))
                {
                    continue;
                }
                double width = GetWidth(door);
                if (width <= 0)
                {
                    continue;
                }
                XYZ center = wallLine.Project(doorLocation.Point).XYZPoint;
                XYZ half = wallLine.Direction * (width / 2);
                SketchPlane plane = SketchPlane.Create(_document, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, center));
                _document.Create.NewAreaBoundaryLine(plane, Line.CreateBound(center - half, center + half), areaPlan);
                drawn++;
            }
            return drawn > 0 ? Result.Succeeded : Result.Failed;
        }

        /// <summary>The door's width, from the instance or else its type.</summary>
        private static double GetWidth(FamilyInstance door)
        {
            foreach (Element owner in new Element[] { door, door.Symbol })
            {
                Parameter width = owner?.get_Parameter(BuiltInParameter.DOOR_WIDTH) ?? owner?.get_Parameter(BuiltInParameter.FAMILY_WIDTH_PARAM);
                if (width != null && width.HasValue)
                {
                    return width.AsDouble();
                }
            }
            return 0;
        }
    }
}
