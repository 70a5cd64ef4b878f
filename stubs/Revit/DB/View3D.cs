// Stands in for Revit's Autodesk.Revit.DB.View3D.
namespace Autodesk.Revit.DB
{
    public class View3D : View
    {
        public override ViewType ViewType { get; set; } = ViewType.ThreeD;

        public bool IsPerspective { get; set; }

        private ViewOrientation3D _orientation = new ViewOrientation3D(new XYZ(1, 1, 1), new XYZ(-1, -1, 2).Normalize(), new XYZ(-1, -1, -1).Normalize());

        public ViewOrientation3D GetOrientation() => _orientation;

        public void SetOrientation(ViewOrientation3D newViewOrientation3D) => _orientation = newViewOrientation3D;

        /// <summary>
        /// The id is never checked here, whereas Revit throws unless it names a three-dimensional
        /// view family type.
        /// </summary>
        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            View3D view = new View3D();
            view.ChangeTypeId(viewFamilyTypeId);
            return document.AddElement(view);
        }

    

        private BoundingBoxXYZ _sectionBox = new BoundingBoxXYZ { Enabled = false };

        public BoundingBoxXYZ GetSectionBox() => _sectionBox;

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ) => _sectionBox = boundingBoxXYZ;

        /// <summary>Whether the section box cuts the view.</summary>
        public bool IsSectionBoxActive { get; set; }
    }
}
