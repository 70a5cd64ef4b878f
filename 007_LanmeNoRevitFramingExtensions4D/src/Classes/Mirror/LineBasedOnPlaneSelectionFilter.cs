/*
 * Lets a user pick only elements whose location is a straight line lying in a plane with the given
 * normal.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mirror
{
    public class LineBasedOnPlaneSelectionFilter : ISelectionFilter
    {
        private XYZ _planeNormal;

        public LineBasedOnPlaneSelectionFilter(XYZ planeNormal)
        {
            _planeNormal = planeNormal;
        }

        public bool AllowElement(Element elem)
        {
            var elemLine=elem.GetLocationCurveLine();
            if (elemLine == null)
                return false;

            // Anchoring the plane at the line's own start point means only the line's direction
            // counts, never its offset.
            var plane = Plane.CreateByNormalAndOrigin(_planeNormal, elemLine.GetEndPoint(0));
            return PlaneUtils.IsCurveOnPlane(plane, elemLine, 0.017);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Sub-element references are always rejected.
            return false;
        }
    }
}
