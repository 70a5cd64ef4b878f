/*
 * Lets the user pick a planar face of an element placed along a straight location line, where the
 * face looks along the given direction (either way): the face of a member parallel to a face picked
 * before. Written from MultiHostAllignService.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Geometry;
using static LanmeNo.ElementUtils.SelectionFilter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class LocationLineBasedElementFaceByDirection : ISelectionFilter
    {
        private readonly PlanarFaceSelectionFilter _faceFilter;
        private readonly XYZ _direction;

        public LocationLineBasedElementFaceByDirection(Document doc, XYZ direction)
        {
            _faceFilter = new PlanarFaceSelectionFilter(doc);
            _direction = direction;
        }

        public bool AllowElement(Element elem)
        {
            return elem?.Location is LocationCurve locationCurve && locationCurve.Curve is Line;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            try
            {
                var normal = _faceFilter.GetFaceFromReference(reference)?.GetNormal();
                return normal != null && _direction != null && normal.IsVectorsEqualAnySide(_direction);
            }
            catch
            {
                return false;
            }
        }
    }
}
