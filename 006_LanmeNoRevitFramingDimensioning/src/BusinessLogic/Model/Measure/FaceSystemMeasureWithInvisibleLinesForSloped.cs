/*
 * Extends the face-based batch with references taken from the measured family instance's geometry
 * lines, including non-visible ones, for sloped elements. The lines load lazily on the first
 * GetLineReference call. Only weak-reference lines are kept, each as a model-space copy used for
 * the geometry tests, paired with the original line whose Reference is returned.
 * GetStartReferenceOfTotalLengthDimension returns the instance's Front reference instead of a face
 * reference.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.ReferencePlanesUtilities;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    /// <summary>
    /// class in desesinged for solid objects by faces
    /// like trusses(headers and parapets) and sheeting
    /// note that here the reference for height and the reference of the overall length are not by faces
    /// </summary>
    public class FaceSystemMeasureWithInvisibleLinesForSloped : FaceSystemMeasure
    {
        #region fields
        /// <summary>
        /// Both InitLines and GetStartReferenceOfTotalLengthDimension cast this element to
        /// FamilyInstance with `as`.
        /// </summary>
        readonly Element _measuredElement;
        private Dictionary<XYZ, Dictionary<XYZ, Line>> _distinctPointToLineWithDirection;
        /// <summary>
        /// Item1 is the line transformed into model coordinates for point tests; Item2 is the
        /// untouched geometry line that supplies the Reference.
        /// </summary>
        private List<System.Tuple<Autodesk.Revit.DB.Line, Autodesk.Revit.DB.Line>> _lineInModelAndLineInGeometry;
        private List<System.Tuple<Autodesk.Revit.DB.Transform, Autodesk.Revit.DB.Line>> _linesAndTransforms;
        #endregion
        public FaceSystemMeasureWithInvisibleLinesForSloped(Element measuredElement,
            IEnumerable<FaceAndTransfom> faces, XYZ viewX, XYZ viewY, View view) : base(faces, viewX, viewY, view)
        {
            _measuredElement = measuredElement;
        }
        private void InitLines()
        {
            var famInst = _measuredElement as Autodesk.Revit.DB.FamilyInstance;

            _distinctPointToLineWithDirection = new Dictionary<XYZ, Dictionary<XYZ, Line>>();
            // Non-visible objects and computed references are requested so that hidden lines come
            // back with References usable for dimensions, taken in the document's active view.
            var options = new Options
            {
                IncludeNonVisibleObjects = true,
                View = _measuredElement.Document.ActiveView,
                ComputeReferences = true
            };
            _linesAndTransforms = LineUtils.GetLinesFromElementGeometry(_measuredElement, options);
            //ref line is on the end of the tuple, in order to take the identity transform (we may have 2 sets of points)
            _linesAndTransforms = _linesAndTransforms.OrderBy(x => x.Item1.IsIdentity).ToList();
            _lineInModelAndLineInGeometry =
                new List<System.Tuple<Autodesk.Revit.DB.Line, Autodesk.Revit.DB.Line>>();
            foreach (var lineInGeometry in _linesAndTransforms)
            {
                var type = famInst.GetReferenceType(lineInGeometry.Item2.Reference);
                var name = famInst.GetReferenceName(lineInGeometry.Item2.Reference);
                // Only weak-reference lines are collected; lines of any other reference type are
                // skipped.
                if (type == FamilyInstanceReferenceType.WeakReference)
                {
                    var lineInModel = lineInGeometry.Item2.CreateTransformed(lineInGeometry.Item1) as Autodesk.Revit.DB.Line;
                    _lineInModelAndLineInGeometry.Add(new System.Tuple<Autodesk.Revit.DB.Line, Autodesk.Revit.DB.Line>(lineInModel, lineInGeometry.Item2));
                }
            }
        }

        /// <summary>
        /// Keeps only lines perpendicular to direction, then returns the reference of the first
        /// line that either contains the point or lies off it along the default vertical axis.
        /// Example: a point 0.5 along that axis from a perpendicular line matches through the
        /// second test. Returns null when nothing matches.
        /// </summary>
        public Reference GetLineReference(XYZ point, XYZ direction)
        {
            if (_lineInModelAndLineInGeometry == null)
                InitLines();
            var linesPerpendicular = _lineInModelAndLineInGeometry.FindAll(x => VectorUtils.IsVectorsPerpendicular(x.Item1.Direction, direction));
            // This is the cross product of the view's right and up directions, the axis normal to
            // that plane.
            var defaultVertiaclDirectionOfMeasure = RightDirection.CrossProduct(UpDirection);
            var lines = new List<Line>();
            foreach (var ll in linesPerpendicular)
            {
                //1. if the point in the line-------------any line reference will be good
                if (LineUtils.IsPointInLine(ll.Item1, point))
                    return ll.Item2.Reference;
                // or (outside but with same vectore as the main direction)
                if (VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVector(ProjectionUtils.GetPointProjected(ll.Item1, point), point), defaultVertiaclDirectionOfMeasure))
                    return ll.Item2.Reference;
            }
            // Callers receive null when no perpendicular line qualifies.
            return null;
        }

        /// <summary>
        /// Uses ReferencePlaneUtils to fetch the instance's Front reference as the start of the
        /// overall length dimension.
        /// </summary>
        public Reference GetStartReferenceOfTotalLengthDimension()
        {
            var famInst = _measuredElement as Autodesk.Revit.DB.FamilyInstance;
            var refPlanesAdsk = ReferencePlaneUtils.GetReferenceFromInstanceByType(famInst, FamilyInstanceReferenceType.Front);
            return refPlanesAdsk;
        }
    }
}
