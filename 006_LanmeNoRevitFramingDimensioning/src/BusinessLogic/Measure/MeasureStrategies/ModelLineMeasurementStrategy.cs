/*
 * Turns elements into dimension measurements. Each element is reduced to a point and a Revit
 * Reference along a measure direction, and these are collected into Measurement objects. The
 * public Measure flattens the inputs into their inner measurables and dispatches each one by
 * element type: grids and levels have their own handlers, and everything else goes through
 * analysis of the element's model lines and those of its nested elements. Line directions are
 * compared after projection onto a view plane built once in the constructor. Elements from linked
 * models are mapped into host-model points and references. A null result from any handler means
 * nothing was found, and that element is dropped.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.ReferencePlanesUtilities;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Common.StorageClasses;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;

#endregion

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class ModelLineMeasurementStrategy : IMeasurementStrategy
    {
        /// <summary>
        /// Direction along which distances are measured; every candidate line or grid is tested
        /// against it for parallelism or perpendicularity.
        /// </summary>
        private readonly XYZ _measureDirection;

        /// <summary>
        /// Direction along which the measured points are ordered; it is passed to each Measurement
        /// together with the measure direction.
        /// </summary>
        private readonly XYZ _measureOrderDirection;

        private readonly Transform _transform;

        /// <summary>
        /// Plane through the origin whose normal is the order direction crossed with the measure
        /// direction, so it contains both; line directions are projected onto it before they are
        /// compared.
        /// </summary>
        protected readonly Plane _viewPlane;

        /// <summary>
        /// Used only to detect a zero-length projected direction in GetProjectedDirection.
        /// </summary>
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;

        /// <summary>
        /// Switches the grid and level direction tests between the total-dimension rule and the
        /// per-element rule.
        /// </summary>
        private readonly bool _isMeasuringTotal;

        /// <summary>
        /// Optional view used when extracting element lines and looking up grid lines; when it is
        /// null, the grid handlers use the document's active view.
        /// </summary>
        protected readonly View _view;

        /// <summary>
        /// When set, lines parallel to the view direction are preferred over lines parallel to the
        /// measure direction, which reverses the normal order of preference.
        /// </summary>
        protected readonly bool _isSectionMeasurement;

        public ModelLineMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false)
        {
            _isSectionMeasurement = isSectionMeasurement;
            _isMeasuringTotal = isMeasuringTotal;
            _measureDirection = measureDirection;
            _measureOrderDirection = measureOrderDirection;
            _pointEqualityComparer = new PointEqualityComparer();
            // Example: with measure direction X and order direction Y, the normal is Y × X =
            // (0,0,-1), so the view plane is the XY plane through the origin.
            _viewPlane = PlaneUtils.NewPlane(_measureOrderDirection.CrossProduct(_measureDirection), XYZ.Zero);
            _transform = Transform.Identity;
            _transform.BasisX = _measureOrderDirection;
            _transform.BasisY = _measureDirection;
            _transform.BasisZ = _transform.BasisX.CrossProduct(_transform.BasisZ);
            _view = view;
        }

        /// <summary>
        /// Returns only non-null measurements, so its count can be smaller than the number of inner
        /// measurables; an empty input gives an empty list.
        /// </summary>
        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            var measurements = new List<Measurement>();

            // Each ElementMeasureBase may expand into several ElementMeasure items; each of these
            // is measured separately.
            foreach (var measurable in measurables.SelectMany(eb => eb.GetInnerMeasurables()))
            {
                var measurement = Measure(measurable);
                if (measurement != null)
                {
                    measurements.Add(measurement);
                }
            }

            return measurements;
        }

        /// <summary>
        /// Picks a provider for the element's type and copies every returned point/reference pair
        /// into a new Measurement, in the order the provider gave them.
        /// </summary>
        private Measurement Measure(ElementMeasure measurable)
        {
            //// Get references and points to measure.
            var referencesAndPoints = GetReferenceProvider(measurable.Element.Instance)(measurable, _measureDirection);

            // Null here means the provider found no usable line or reference, or caught an
            // exception.
            if (referencesAndPoints == null)
            {
                return null;
            }

            var measurement = new Measurement(_measureOrderDirection, _measureDirection);
            foreach (var point in referencesAndPoints)
            {
                measurement.Add(point.Item1, point.Item2);
            }

            return measurement;
        }

        /// <summary>
        /// Dispatches on the runtime type of the element: Grid and Level get their own handlers,
        /// and any other element is treated as geometry with model lines.
        /// </summary>
        private Func<ElementMeasure, XYZ, List<Tuple<XYZ, Reference>>> GetReferenceProvider(Element element)
        {
            switch (element)
            {
                case Grid _:
                    return GetGridLineReference;
                case Level _:
                    return GetLevelLineReference;
                default:
                    return GetModelLineReference;
            }
        }

        /// <summary>
        /// Combines the line found on the element with those found on its nested elements. An
        /// exception while handling nested elements discards only the nested results, while an
        /// exception in the main lookup returns null.
        /// </summary>
        protected virtual List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                //// Find reference line for active dimensions.
                var finding = Get(measurable, measureDirection, measurable.Element);

                if (measurable.NestedElements?.Any() == true)
                {
                    try
                    {
                        var nested = measurable.NestedElements
                            .Select(x => Get(measurable, measureDirection, x))
                            .Where(x => x != null)
                            .SelectMany(x => x)
                            .ToList();

                        if (nested.Any())
                        {
                            // The element itself may give nothing while nested elements do, so the
                            // list is created here before the nested results are appended.
                            if (finding == null)
                            {
                                finding = new List<Tuple<XYZ, Reference>>();
                            }
                            finding.AddRange(nested);
                        }
                    }
                    catch
                    {
                    }
                }

                return finding;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Returns at most one point/reference pair for a single element. Point-based family
        /// instances take a separate path that also filters by location plane.
        /// </summary>
        private List<Tuple<XYZ, Reference>> Get(ElementMeasure measurable, XYZ measureDirection, ElementOrLinkedElement element)
        {
            if (element.Instance is FamilyInstance && LocationUtils.IsElementPointBased(element.Instance))
            {
                return GetFamilyInstanceModelLineReference(measurable, measureDirection, element);
            }

            //// Get the transformation and xyz-vectors from the element.
            Transform transform = null;
            var viewDirection = measurable.ViewDirection;

            var projection = true;
            // The linked transform is combined with each line's own transform, so both the line
            // geometry and its projected direction end up in host-model coordinates.
            var linkedTransform = element.GetLinkedTransform();

            // Each item holds the raw line and a pair of values: the combined transform, and the
            // line's direction mapped by that transform and projected onto the view plane.
            var watcher = LineUtils.GetLinesAntTransformsAll(element.Instance, out transform, projection, _view)
                .Select(tp => Tuple.Create(
                        tp.Item1,
                        new Tuple<Transform, XYZ>(
                            linkedTransform.Multiply(tp.Item2),
                            GetProjectedDirection(
                                linkedTransform.Multiply(tp.Item2).OfVector(tp.Item1.Direction),
                                _viewPlane))));

            //// If the measurable element has a direction that is parallel to the line, use the reference.
            var filteredRefs = watcher
                .Where(l => measureDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);

            if (!filteredRefs.Any())
            {
                //// See if the lines is at least perpendicular to the view.
                filteredRefs = watcher
                    .Where(l => viewDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);
            }

            //// For section drawings
            if (_isSectionMeasurement)
            {
                // For sections this overrides the result above: lines parallel to the view
                // direction come first, and the measure direction is only the fallback.
                filteredRefs = watcher
                    .Where(l => viewDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);

                if (!filteredRefs.Any())
                {
                    //// See if the lines is at least perpendicular to the view.
                    filteredRefs = watcher
                        .Where(l => measureDirection.IsParallel(l.Item2.Item2) && l.Item1.Reference != null);
                }
            }

            if (!filteredRefs.Any())
            {
                return null;
            }

            var bestFitting = filteredRefs.FirstOrDefault();
            // With several candidates, the one whose unbounded line passes closest to the
            // element's location middle point wins. Example: parallel lines at 0.1 and 0.4 from
            // that point give the 0.1 line. A failure in this step keeps the first candidate.
            if (filteredRefs.Count() > 1)
            {
                try
                {
                    var locP = element.Instance.GelLocationMiddlePoint();
                    if (locP != null)
                    {
                        if (element.LinkedInstance != null)
                            locP = element.LinkedInstance.TransformPointToCurrentModel(locP);

                        var proj = filteredRefs.Select(pretender => new { pretender, unboundInProject = LineUtils.MakeLineUnbound(pretender.Item1.CreateTransformed(pretender.Item2.Item1) as Line) }).Select(b => new { b, dist = b.unboundInProject.GetPointProjected(locP).DistanceTo(locP) }).OrderBy(b => b.dist).Select(le => le.b.pretender).FirstOrDefault();
                        if (proj != null)
                        {
                            bestFitting = proj;
                        }
                    }
                }
                catch
                {
                }
            }

            // The element supplies a converter that is applied to the chosen reference before it
            // is returned; the point is the line's midpoint mapped through the combined transform.
            var referenceConvertor = element.GetReferenceConverter();
            return new List<Tuple<XYZ, Reference>>
            {
                Tuple.Create(
                    bestFitting.Item2.Item1.OfPoint(
                        bestFitting.Item1.GetMiddlePointOfCurve()),
                    referenceConvertor(bestFitting.Item1.Reference))
            };
        }

        /// <summary>
        /// Point-based family instance variant. It keeps only non-weak references and lines whose
        /// plane contains the instance's location point, then chooses by direction in the same
        /// order as Get. Any exception gives null.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetFamilyInstanceModelLineReference(ElementMeasure measurable, XYZ measureDirection, ElementOrLinkedElement element)
        {
            try
            {
                var fi = element.Instance as FamilyInstance;

                //// Find reference line for active dimensions.
                var listReferences = new List<Reference>();
                foreach (FamilyInstanceReferenceType type in Enum.GetValues(typeof(FamilyInstanceReferenceType)))
                {
                    listReferences.AddRange(fi.GetReferencesFromInstanceByType(type));
                }

                //// Get the transformation and xyz-vectors from the element.
                Transform transform = null;
                var viewDirection = measurable.ViewDirection;

                var projection = true;
                var linkedTransform = element.GetLinkedTransform();

                // Lines without a reference, or whose reference the family instance classes as
                // WeakReference, are dropped before any geometry is checked.
                var elRefs = LineUtils.GetLinesAntTransformsAll(element.Instance, out transform, projection, _view)
                    .Select(tp => Tuple.Create(
                            tp.Item1,
                            new Tuple<Transform, XYZ>(
                                linkedTransform.Multiply(tp.Item2),
                                GetProjectedDirection(
                                    linkedTransform.Multiply(tp.Item2).OfVector(tp.Item1.Direction),
                                    _viewPlane))))
                    .Where(x => x.Item1.Reference != null)
                    .Where(x => fi.GetReferenceType(x.Item1.Reference) != FamilyInstanceReferenceType.WeakReference)
                    .ToList();

                var elements = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
                foreach (var elRef in elRefs)
                {
                    // Only straight lines take part; any other curve type fails the cast and is
                    // skipped.
                    var sLine = elRef.Item1.CreateTransformed(elRef.Item2.Item1) as Line;
                    if (sLine == null)
                    {
                        continue;
                    }

                    // The plane is spanned by the line and the view direction. When the line runs
                    // along the view direction, the cross product is zero, so the measure
                    // direction is used as the plane normal instead.
                    var normDir = sLine.Direction.CrossProduct(viewDirection);
                    if (normDir.IsVectorsEqual(XYZ.Zero))
                    {
                        normDir = measureDirection;
                    }

                    var plane = PlaneUtils.NewPlane(normDir, sLine.Origin);
                    elements.Add(new Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>(plane, elRef));
                }

                //// Точка установки в трансформации
                var locMiddlePoint = element.Instance.GelLocationMiddlePoint();
                // Without a location point there is no plane to test against, so the instance
                // gives no reference.
                if (locMiddlePoint == null)
                {
                    return null;
                }

                // The location point is mapped by the linked transform only, because the line
                // transforms already include it.
                var locForTransformPoint = linkedTransform.OfPoint(locMiddlePoint);
                //// Точки элементов которые находятся на плоскости установки элемента
                var elementsToCheck = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
                foreach (var elLine in elements)
                {
                    if (PlaneUtils.IsPointOnPlane(locForTransformPoint, elLine.Item1))
                    {
                        elementsToCheck.Add(elLine);
                    }
                }

                Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>> bestFitting;
                // Find returns the first match in line order; nothing here breaks ties by distance
                // as Get does.
                bestFitting = elementsToCheck.Find(l => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                if (bestFitting == null)
                {
                    bestFitting = elementsToCheck.Find(l => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                }

                // For sections the choice is made again, with view-parallel lines first and the
                // measure direction as fallback, replacing the choice above.
                if (_isSectionMeasurement)
                {
                    bestFitting = elementsToCheck.Find(l => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);

                    if (bestFitting == null)
                    {
                        bestFitting = elementsToCheck.Find(l => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                    }
                }

                if (bestFitting != null)
                {
                    var referenceConvertor = element.GetReferenceConverter();
                    // Returns the midpoint of the chosen line in host coordinates, paired with its
                    // converted reference.
                    return new List<Tuple<XYZ, Reference>>
                    {
                        Tuple.Create(
                        bestFitting.Item2.Item2.Item1.OfPoint(
                            bestFitting.Item2.Item1.GetMiddlePointOfCurve()),
                            referenceConvertor(bestFitting.Item2.Item1.Reference))
                    };
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Picks the grid strategy by checking whether a view-specific line with a reference can be
        /// obtained for the grid in the chosen view: if it can, the old way is used, otherwise the
        /// new way.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetGridLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            var grid = measurable.Element.Instance as Grid;
            if (grid == null)
            {
                return null;
            }

            var doc = grid.Document;
            var view = doc.ActiveView;
            if (_view != null)
            {
                view = _view;
            }

            var lineWithTransform = DimensionUtilities.GetLineWithReferenceFromGrid(view, grid);

            return lineWithTransform == null ? GetGridLineReferenceNewWay(measurable, measureDirection) : GetGridLineReferenceOldWay(measurable, measureDirection);
        }

        /// <summary>
        /// Takes the point from the start of the grid curve and the reference from the
        /// view-specific grid line. Its direction test is the reverse of the new way's, because it
        /// uses a line direction and not a normal.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetGridLineReferenceOldWay(ElementMeasure measurable, XYZ measureDirection)
        {
            var grid = measurable.Element.Instance as Grid;
            if (grid == null)
            {
                return null;
            }

            var line = grid.Curve as Line;
            if (line == null || line.Reference == null)
            {
                return null;
            }

            // Linked grids have their curve moved into host coordinates, so the returned endpoint
            // is a host-model point.
            if (measurable.Element.LinkedInstance != null)
                line = measurable.Element.LinkedInstance.TransformLineToModel(line);

            //// Collect all grid lines and compare by normals
            var direction = line.Direction;

            var view = grid.Document.ActiveView;
            if (_view != null)
            {
                view = _view;
            }

            var lineWithTransform = DimensionUtilities.GetLineWithReferenceFromGrid(view, grid);
            if (lineWithTransform != null)
            {
                direction = lineWithTransform.GetDirection();

                // The direction from the view-specific line is in the link's space and is turned
                // into a host-model vector before the parallel or perpendicular test.
                if (measurable.Element.LinkedInstance != null)
                    direction = measurable.Element.LinkedInstance.TransformVecToCurrentModel(direction);
            }

            if (_isMeasuringTotal)
            {
                //// Normals must be perpendicular to take grid direction on selected dimension
                if (!VectorUtils.IsVectorsPerpendicular(measureDirection, direction))
                {
                    return null;
                }
            }
            else
            {
                //// Normals must be parallel to take grid direction on selected dimension
                if (!measureDirection.IsParallel(direction))
                {
                    return null;
                }
            }

            // The reference comes from the view-specific line, not from grid.Curve, whose
            // reference was only checked for null above.
            var grRef = lineWithTransform.L.Reference;

            if (measurable.Element.LinkedInstance != null)
                grRef = measurable.Element.LinkedInstance.ConvertLinkedReferenceToModel(grRef);

            if (grRef != null)
            {
                return new List<Tuple<XYZ, Reference>>
                {
                    Tuple.Create(line.GetEndPoint(0), grRef)
                };
            }

            return null;
        }

        /// <summary>
        /// Used when no view-specific grid line is available: the reference is built from the grid
        /// element itself, and the direction test uses the grid's horizontal normal.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetGridLineReferenceNewWay(ElementMeasure measurable, XYZ measureDirection)
        {
            var grid = measurable.Element.Instance as Grid;
            if (grid == null)
            {
                return null;
            }

            var line = grid.Curve as Line;

            if (line != null && measurable.Element.LinkedInstance != null)
                line = measurable.Element.LinkedInstance.TransformLineToModel(line);

            // For linked grids a missing curve reference is accepted, because the reference is
            // rebuilt from the grid and then converted.
            if (line == null || (line.Reference == null && measurable.Element.LinkedInstance == null))
                return null;

            //// Collect all grid lines and compare by normals
            var direction = line.Direction.CrossProduct(XYZ.BasisZ);
            if (_isMeasuringTotal)
            {
                //// Normals must be parallel to take grid direction on selected dimension
                if (!measureDirection.IsParallel(direction))
                {
                    return null;
                }
            }
            else
            {
                //// Normals must be perpendicular to take grid direction on selected dimension
                if (!measureDirection.IsVectorsPerpendicular(direction))
                {
                    return null;
                }
            }

            // The returned point is the start of the grid curve, which is already in host
            // coordinates for linked grids.
            var grRef = new Reference(grid);
            if (measurable.Element.LinkedInstance != null)
                grRef = measurable.Element.LinkedInstance.ConvertLinkedReferenceToModel(grRef);
            if (grRef != null)
            {
                return new List<Tuple<XYZ, Reference>>
                {
                    Tuple.Create(line.GetEndPoint(0), grRef)
                };
            }
            return null;
        }

        /// <summary>
        /// Gives the level's plane reference and a point on the Z axis at the level's elevation;
        /// the direction test depends on whether the total is being measured.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetLevelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            var level = measurable.Element.Instance as Level;
            if (level == null)
            {
                return null;
            }

            if (_isMeasuringTotal)
            {
                //// Normals must be perpendicular to take level direction on selected dimension
                if (!measureDirection.IsVectorsPerpendicular(XYZ.BasisZ))
                {
                    return null;
                }
            }
            else
            {
                //// Measure direction must lie on the Z plane to take level direction on selected dimension
                if (!VectorUtils.IsVectorOnZPlane(measureDirection))
                {
                    return null;
                }
            }

            // Example: a level with elevation 3.0 gives the point (0,0,3.0), before any link
            // transform.
            var lPoint = XYZ.Zero + XYZ.BasisZ * level.Elevation;
            var grRef = level.GetPlaneReference();
            if (measurable.Element.LinkedInstance != null)
            {
                lPoint = measurable.Element.LinkedInstance.TransformPointToCurrentModel(lPoint);
                // For linked levels the point and the plane reference are both moved into the host
                // model.
                grRef = measurable.Element.LinkedInstance.ConvertLinkedReferenceToModel(grRef);
            }

            if (grRef != null)
            {
                return new List<Tuple<XYZ, Reference>>
                {
                    Tuple.Create(lPoint, grRef)
                };
            }

            return null;
        }

        /// <summary>
        /// Projects a direction onto the view plane and normalizes it. Example: with the XY view
        /// plane, (1,0,1) becomes (1,0,0). A direction along the plane normal, such as (0,0,1),
        /// projects to zero and is returned unchanged, not normalized.
        /// </summary>
        protected XYZ GetProjectedDirection(XYZ direction, Plane viewPlane)
        {
            var projectedDirection = viewPlane.Project(direction);
            if (!_pointEqualityComparer.Equals(projectedDirection, XYZ.Zero))
            {
                return projectedDirection.Normalize();
            }

            return direction;
        }
    }
}
