// Stands in for Revit's Autodesk.Revit.DB.ViewSection.
namespace Autodesk.Revit.DB
{
    public class ViewSection : View
    {
        public override ViewType ViewType { get; set; } = ViewType.Section;

        /// <summary>A callout of the parent view over the rectangle (two corners in the parent's model space), added to the document.</summary>
        public static View CreateCallout(Document document, ElementId parentViewId, ElementId viewFamilyTypeId, XYZ point1, XYZ point2)
        {
            View parent = document.GetElement(parentViewId) as View;
            ViewSection callout = document.AddElement(new ViewSection { ViewType = parent?.ViewType ?? ViewType.Detail, Scale = parent?.Scale ?? 100 });
            Transform transform = parent?.CropBox?.Transform ?? Transform.Identity;
            callout.CropBox = new BoundingBoxXYZ
            {
                Transform = transform,
                Min = new XYZ(System.Math.Min(point1.X, point2.X), System.Math.Min(point1.Y, point2.Y), System.Math.Min(point1.Z, point2.Z)),
                Max = new XYZ(System.Math.Max(point1.X, point2.X), System.Math.Max(point1.Y, point2.Y), System.Math.Max(point1.Z, point2.Z))
            };
            return callout;
        }

        /// <summary>A detail view cutting the model by the section box, added to the document.</summary>
        public static ViewSection CreateDetail(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox) =>
            document.AddElement(new ViewSection { ViewType = ViewType.Detail, CropBox = sectionBox });
    }
}
