using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.InsertElements.VirtualGrid
{
    /// <summary>
    /// A family instance placed on a virtual grid, with the point it was placed at and its
    /// 1-based column (XIndex) and row (YIndex) in the grid's coordinate array.
    /// </summary>
    public class InsertedElement
    {
        public FamilyInstance Fi { get; set; }

        public XYZ Point { get; set; }

        public int XIndex { get; set; }

        public int YIndex { get; set; }

        public InsertedElement(FamilyInstance fi, XYZ point, int xIndex, int yIndex)
        {
            Fi = fi;
            Point = point;
            XIndex = xIndex;
            YIndex = yIndex;
        }

        public static List<ElementId> ToElementIds(List<InsertedElement> insertedElements)
        {
            return insertedElements.Select(x => x.Fi.Id).ToList();
        }

        public static List<FamilyInstance> ToFamilyInstances(List<InsertedElement> insertedElements)
        {
            return insertedElements.Select(x => x.Fi).ToList();
        }
    }
}
