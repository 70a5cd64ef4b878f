/*
 * Holds what is needed to work with one grid annotation in a view: the annotation family instance,
 * the grid plane it belongs to, its line, the owning view and that view's crop box boundary, all
 * set together through the constructor.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using GridUtils = LanmeNo.ElementUtils.GridUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.Views.Annotations
{
    public class GridAnnotationInstanceData
    {
        public FamilyInstance Annotation;
        public GridUtils.GridPlane GridPlane { get; set; }
        public Line AnnotationLine { get; set; }
        public View View { get; set; }
        public LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewDimensionBoundary CropBoxBoundary { get; set; }
        /// <summary>
        /// The constructor assigns each argument as given, with no null checks, so every member may
        /// be null if the caller passes null.
        /// </summary>
        public GridAnnotationInstanceData(GridUtils.GridPlane gridPlane, Line annotationLine, View view, FamilyInstance annotation, LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.ViewDimensionBoundary cropBoxBoundary)
        {
            Annotation = annotation;
            GridPlane = gridPlane;

            AnnotationLine = annotationLine;

            View = view;

            CropBoxBoundary = cropBoxBoundary;
        }
    }
}
