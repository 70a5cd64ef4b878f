/*
 * Builds one measurement per wall, pointing either at a finish face or at a core line chosen by
 * the configured MeasureSide. Each measurable is flattened into inner measurables. The host
 * element's references and then those of its nested elements are gathered, and the points and
 * references are added to a Measurement. Core references are built from a stable-representation
 * string made from the wall's UniqueId and an index, then parsed back into a Reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Autodesk.Revit.DB;
using LanmeNo.Geometry.Comparers;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies
{
    public class WallCompoundStructureMeasurementStrategy : IMeasurementStrategy
    {
        private readonly XYZ _measureDirection;
        private readonly XYZ _measureOrderDirection;
        private readonly MeasureSide _measureSide;
        private readonly View _view;
        /// <summary>
        /// A plane through the origin whose normal is measureOrderDirection crossed with
        /// measureDirection. It is used only to project line directions.
        /// </summary>
        private readonly Plane _viewPlane;
        /// <summary>
        /// Detects when a projected direction collapses to zero.
        /// </summary>
        private readonly IEqualityComparer<XYZ> _pointEqualityComparer;



        public WallCompoundStructureMeasurementStrategy(XYZ measureDirection, XYZ measureOrderDirection,
            View view, MeasureSide measureSide)
        {
            _measureDirection = measureDirection;
            _measureOrderDirection = measureOrderDirection;
            _measureSide = measureSide;
            _view = view;
            _viewPlane = PlaneUtils.NewPlane(_measureOrderDirection.CrossProduct(_measureDirection), XYZ.Zero);
            _pointEqualityComparer = new PointEqualityComparer();
        }

        /// <summary>
        /// Each inner measurable yields at most one Measurement. Failures are skipped, so the
        /// result may be shorter than the input.
        /// </summary>
        public IList<Measurement> Measure(IEnumerable<ElementMeasureBase> measurables)
        {
            var measurements = new List<Measurement>();
            foreach (var measurable in measurables.SelectMany(eb => eb.GetInnerMeasurables()))
            {
                var measurement = Measure(measurable);
                // Only null is skipped. An empty reference list still produces a Measurement with
                // no points.
                if (measurement is null) continue;
                measurements.Add(measurement);
            }

            return measurements;
        }

        private Measurement Measure(ElementMeasure measurable)
        {
            var references = GetCompoundStructureReferences(measurable, _measureDirection);
            if (references == null) return null;

            var measurement = new Measurement(_measureOrderDirection, _measureDirection);
            foreach (var reference in references)
            {
                measurement.Add(reference.Item1, reference.Item2);
            }

            return measurement;
        }



        /// <summary>
        /// The outer catch turns any failure on the host element into null. The inner catch
        /// discards only the nested results, so the host's references survive a failing nested
        /// element.
        /// </summary>
        protected virtual List<Tuple<XYZ, Reference>> GetCompoundStructureReferences(ElementMeasure measurable, XYZ measureDirection)
        {
            try
            {
                var res = GetCompoundStructureReferences(measurable, measureDirection, measurable.Element);
                if (measurable.NestedElements?.Any() == true) 
                {
                    try
                    {
                        var nestedRes = measurable.NestedElements
                            .Select(x => GetCompoundStructureReferences(measurable, measureDirection, x))
                            .Where(x => x != null)
                            .SelectMany(x => x)
                            .ToList();

                        if (nestedRes.Any())
                        {
                            // Nested references are appended after the host's, which keeps the
                            // host first in the list.
                            res ??= new List<Tuple<XYZ, Reference>>();
                            res.AddRange(nestedRes);
                        }
                    }
                    catch
                    {

                    }
                }

                return res;
            }
            catch
            {

            }

            return null;
        }

        /// <summary>
        /// Returns at most one pair and never null, and an empty list when nothing matches. If the
        /// element is not a Wall, the finish branch throws and the caller returns null, while the
        /// core branches get a null reference from CreateReferenceFromLineId.
        /// </summary>
        private List<Tuple<XYZ, Reference>> GetCompoundStructureReferences(ElementMeasure measurable, XYZ measureDirection, ElementOrLinkedElement element)
        {
            var wall = element.Instance as Wall;
            XYZ point = XYZ.Zero;
            var trf = element.GetLinkedTransform();
            if (_measureSide == MeasureSide.WallFinishExterior || _measureSide == MeasureSide.WallFinishInterior)
            {
                var shellLayerType = _measureSide == MeasureSide.WallFinishInterior ? ShellLayerType.Interior : ShellLayerType.Exterior;

                // Takes only the first side face of that shell layer. With none, control falls
                // through to the empty list.
                var sideFace = HostObjectUtils.GetSideFaces(wall, shellLayerType).FirstOrDefault();

                if (sideFace != null)
                {
                    if (wall.GetGeometryObjectFromReference(sideFace) is PlanarFace face)
                    {
                        // A non-planar face keeps XYZ.Zero as the point.
                        point = face.Origin;
                    }

                    return new List<Tuple<XYZ, Reference>>()
                    {
                        new Tuple<XYZ, Reference>(point, sideFace)
                    };
                }
            }
            else if (_measureSide == MeasureSide.WallCoreCenterline)
            {
                // Takes the first line whose Id is not 1. Its transform is combined with the link
                // transform trf.
                var lineId = element.Instance.GetLinesAntTransformsAll(out _, true, _view)
                    .Select(tp => new
                    {
                        line = tp.Item1,
                        trsfAndVec = new Tuple<Transform, XYZ>(trf.Multiply(tp.Item2),
                            GetProjectedDirection(trf.Multiply(tp.Item2).OfVector(tp.Item1.Direction), _viewPlane))
                    })
                    .FirstOrDefault(l => l.line.Id != 1);
                if (lineId != null)
                {
                    // The line's Id is used directly as the stable reference index.
                    var reference = CreateReferenceFromLineId(wall, lineId.line.Id);

                    if (reference != null)
                    {
                        return new List<Tuple<XYZ, Reference>>()
                        {
                            new Tuple<XYZ, Reference>(lineId.trsfAndVec.Item1.Inverse.OfPoint(lineId.line.Origin), reference)
                        };
                    }
                }
                else
                {
                    // With no usable line, index 4 is tried instead, placed at the location's
                    // middle point mapped back through the link transform.
                    var reference = CreateReferenceFromLineId(wall, 4);
                    if (reference != null)
                    {
                        return new List<Tuple<XYZ, Reference>>()
                        {
                            new Tuple<XYZ, Reference>(trf.Inverse.OfPoint(element.Instance.GelLocationMiddlePoint()),
                                reference)
                        };
                    }
                }
            }
            else if (_measureSide == MeasureSide.WallCoreInterior)
            {
                var lineId = element.Instance.GetLinesAntTransformsAll(out _, true, _view)
                    .Select(tp => new
                    {
                        line = tp.Item1,
                        trsfAndVec = new Tuple<Transform, XYZ>(trf.Multiply(tp.Item2),
                            GetProjectedDirection(trf.Multiply(tp.Item2).OfVector(tp.Item1.Direction), _viewPlane))
                    })
                    .FirstOrDefault(l =>l.line.Id != 1);
                if (lineId != null)
                {
                    // The index is Id-1, or 4 when Id≥6, or 5 when Id≥9. The later check overrides
                    // the earlier one. Id 3 gives 2, Id 7 gives 4, and Id 10 gives 5.
                    var idLine = lineId.line.Id - 1;
                    if (lineId.line.Id >= 6)
                        idLine = 4;
                    if (lineId.line.Id >= 9)
                        idLine = 5;
                    var reference = CreateReferenceFromLineId(wall, idLine);

                    if (reference != null)
                    {
                        return new List<Tuple<XYZ, Reference>>()
                        {
                            new Tuple<XYZ, Reference>(trf.Inverse.OfPoint(element.Instance.GelLocationMiddlePoint()),
                                reference)
                        };
                    }
                }
            }
            else if (_measureSide == MeasureSide.WallCoreExterior)
            {
                var lineId = element.Instance.GetLinesAntTransformsAll(out _, true, _view)
                    .Select(tp => new
                    {
                        line = tp.Item1,
                        trsfAndVec = new Tuple<Transform, XYZ>(trf.Multiply(tp.Item2), 
                            GetProjectedDirection(trf.Multiply(tp.Item2).OfVector(tp.Item1.Direction), _viewPlane))
                    })
                    .FirstOrDefault(l => l.line.Id != 1);
                if (lineId != null)
                {
                    // The index is Id-2, or 3 when Id≥6, or 4 when Id≥9. Id 5 gives 3, Id 7 gives
                    // 3, and Id 9 gives 4.
                    var idLine = lineId.line.Id - 2;
                    if (lineId.line.Id >= 6)
                        idLine = 3;
                     if (lineId.line.Id >= 9)
                        idLine = 4;
                    var reference = CreateReferenceFromLineId(wall, idLine);

                    if (reference != null)
                    {
                        return new List<Tuple<XYZ, Reference>>()
                        {
                            new Tuple<XYZ, Reference>(trf.Inverse.OfPoint(element.Instance.GelLocationMiddlePoint()),
                                reference)
                        };
                    }
                }
            }

            return new List<Tuple<XYZ, Reference>>();
        }

        /// <summary>
        /// Returns the normalized projection of direction onto viewPlane. If the projection equals
        /// zero under the point comparer, meaning the direction is along the plane normal, the
        /// original direction is returned unnormalized.
        /// </summary>
        protected XYZ GetProjectedDirection(XYZ direction, Plane viewPlane)
        {
            var projectedDirection = viewPlane.Project(direction);
            return _pointEqualityComparer.Equals(projectedDirection, XYZ.Zero) is false
                ? projectedDirection.Normalize()
                : direction;
        }

        /// <summary>
        /// Any failure to build or parse the reference, such as an index the element does not have,
        /// yields null instead of an exception.
        /// </summary>
        private Reference CreateReferenceFromLineId(Element element, int id)
        {
            try
            {
                var idReference = CreateStableRepresentation(element, id);
                return Reference.ParseFromStableRepresentation(element.Document, idReference);
            }
            catch
            {
                
            }

            return null;
        }

        /// <summary>
        /// The format is "&lt;UniqueId&gt;:-9999:&lt;index&gt;", so index 4 gives
        /// "&lt;UniqueId&gt;:-9999:4".
        /// </summary>
        internal static string CreateStableRepresentation(Element element, int stRefIndex)
        {
            string uniqueId = element.UniqueId;
            return $"{uniqueId}:-9999:{stRefIndex}";
        }
    }
}
