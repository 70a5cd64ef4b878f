/*
 * Collects dimension points and references from the named reference planes of a framing element
 * and of its nested elements. Lines are moved into host coordinates and kept when their on-screen
 * direction matches the measure direction, with the view direction as a fallback and the priority
 * reversed in sections. When more than two qualify, they are trimmed to the two outermost. Any
 * failure is caught and gives null.
 */
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class ReferencePlanesMeasurementStrategy : ModelLineMeasurementStrategy
    {
        public ReferencePlanesMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection, 
            View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : 
            base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
        {
        }

        /// <summary>
        /// Main element results come first and nested results are appended after them. A failure
        /// while collecting nested results leaves the main ones intact, and null is returned when
        /// nothing was found at all.
        /// </summary>
        protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                var measurements = Get(measurable, measureDirection, measurable.Element);
                
                if (measurable.NestedElements != null && measurable.NestedElements.Any())
                {
                    try
                    {
                        // Every nested element is measured with the parent's view direction, and
                        // nested elements that return null are skipped.
                        var nestedDimensions = measurable.NestedElements
                                .Select(x => Get(measurable, measureDirection, x))
                                .Where(x => x != null)
                                .SelectMany(x => x)
                                .ToList();

                        if(nestedDimensions.Any())
                        {
                            if(measurements == null)
                            {
                                measurements = new List<Tuple<XYZ, Reference>>();
                            }

                            measurements.AddRange(nestedDimensions);
                        }
                    }
                    catch
                    {
                    }
                }

                return measurements;
            }
            catch
            {
            }

            return null;
        }

        private List<Tuple<XYZ, Reference>> Get(ElementMeasure measurable, XYZ measureDirection, ElementOrLinkedElement element)
        {
            try
            {
                var familyInstance = element.Instance as FamilyInstance;

                Transform transform = null;
                var viewDirection = measurable.ViewDirection;

                var measureStandardPlanes = true;

                var toLink = element.GetLinkedTransform();

                // Each line's transform is left-multiplied by the link transform. The line
                // direction mapped by that product is projected onto the view plane to get the
                // direction it shows on screen. Lines without a reference cannot be dimensioned
                // and are dropped.
                var lines = LineUtils.GetLinesAntTransformsAll(element.Instance, out transform, measureStandardPlanes, _view)
                    .Select(tp => ( tp.Item1, (
                        Transform: toLink.Multiply(tp.Item2),
                        MeasureViewDirection: GetProjectedDirection(toLink.Multiply(tp.Item2).OfVector(tp.Item1.Direction), _viewPlane))))
                    .Where(x => ((Curve)x.Item1).Reference != null);

                var wallLines = GetReferencePlaneLines(lines, familyInstance);

                var planes = new List<(Plane Plane, (Line, (Transform Transform, XYZ MeasureViewDirection)) Refs)>();

                foreach (var l in wallLines)
                {
                    var nl = ((Curve)l.Item1).CreateTransformed(l.Item2.Item1) as Line;
                    
                    // The plane normal is the line direction crossed with the view direction. A
                    // line running along the view direction gives a zero vector, so it has no
                    // plane and is skipped.
                    var vector = nl.Direction.CrossProduct(viewDirection);
                    if(!vector.IsVectorsEqual(XYZ.Zero))
                    {
                        var plane = PlaneUtils.NewPlane(vector, nl.Origin);

                        planes.Add((plane, l));
                    }
                }

                var parallelPlanes = planes;

                // Planes whose on-screen direction is parallel to the measure direction are
                // preferred. If there are none, those parallel to the view direction are used.
                var measurePlanes = parallelPlanes.FindAll(l => measureDirection.IsParallel(l.Refs.Item2.MeasureViewDirection) && ((Curve)l.Refs.Item1).Reference != null);
                
                if ((measurePlanes.Any() == false))
                {
                    measurePlanes = parallelPlanes.FindAll(l => viewDirection.IsParallel(l.Refs.Item2.MeasureViewDirection) && ((Curve)l.Refs.Item1).Reference != null);
                }

                // Section measurements reverse that priority and try the view direction first.
                if(_isSectionMeasurement)
                {
                    measurePlanes = parallelPlanes.FindAll(l => viewDirection.IsParallel(l.Refs.Item2.MeasureViewDirection) && ((Curve)l.Refs.Item1).Reference != null);
                
                    if ((measurePlanes.Any() == false))
                    {
                        measurePlanes = parallelPlanes.FindAll(l => measureDirection.IsParallel(l.Refs.Item2.MeasureViewDirection) && ((Curve)l.Refs.Item1).Reference != null);
                    } 
                }

                if (measurePlanes.Any())
                {
                    // Two or fewer planes are always kept as they are. With more, midpoints are
                    // sorted along the first plane's normal and only the two ends survive; for
                    // example, positions 0, 100, 200 and 300 leave 0 and 300.
                    if(measurePlanes.Count > 2 && MeasureOnlyMostDistantPlanes())
                    {
                        measurePlanes = measurePlanes.OrderBy(x => x.Refs.Item2.Transform.OfPoint(x.Item2.Item1.GetMiddlePointOfCurve()), new XYZ_ByDirectionComparer(measurePlanes.First().Plane.Normal)).ToList();
                        measurePlanes = new List<(Plane Plane, (Line, (Transform Transform, XYZ MeasureViewDirection)) Refs)>() { measurePlanes.First(), measurePlanes.Last() };
                    }

                    var convert = element.GetReferenceConverter();

                    // Each result pairs the line midpoint in host coordinates with its reference
                    // passed through the element's converter.
                    return measurePlanes.Select(x => Tuple.Create(x.Refs.Item2.Transform.OfPoint(x.Item2.Item1.GetMiddlePointOfCurve()), convert(((Curve)x.Refs.Item1).Reference))).ToList();
                }
            }
            catch
            {
            }

            return null; 
        }

        /// <summary>
        /// The base behaviour already trims to the two outermost planes; an override that returns
        /// false keeps every qualifying plane.
        /// </summary>
        protected virtual bool MeasureOnlyMostDistantPlanes()
        {
            return true;
        }

        protected virtual List<(Line, (Transform Transform, XYZ MeasureViewDirection))> GetReferencePlaneLines(
            IEnumerable<(Line, (Transform Transform, XYZ MeasureViewDirection))> lines, FamilyInstance fi)
        {
            return lines.Where(x => fi.GetReferenceType(((Curve)x.Item1).Reference).IsNamedReferencePlane()).ToList();
        }
    }
}
