/*
 * Finds dimension references on the model lines of a framing family instance and of its nested
 * elements, and pairs each reference with a point on its line in model coordinates.
 * GetModelLineReference runs the private Get once for the main element and once per nested
 * element, then joins the results. Get does the geometry work with the view, view plane and
 * section flag held by the base strategy. Every failure is absorbed and turns into null rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;

public class AllLinesPerpendicularToMeasureDirectionExceptPerpendicularToViewAndReferencePlanes : ModelLineMeasurementStrategy
{
    public AllLinesPerpendicularToMeasureDirectionExceptPerpendicularToViewAndReferencePlanes(XYZ measureDirection, XYZ measureOrderDirection, View view = null, bool isMeasuringTotal = false, bool isSectionMeasurement = false) : base(measureDirection, measureOrderDirection, view, isMeasuringTotal, isSectionMeasurement)
    {
    }

    protected override List<Tuple<XYZ, Reference>> GetModelLineReference(ElementMeasure measurable, XYZ measureDirection)
    {
        try
        {
            // The main element's result may be null, either because nothing matched or because of
            // an error, so a new list is created only when nested elements add references.
            var first = Get(measurable, measureDirection, measurable.Element);
                
            if (measurable.NestedElements != null && measurable.NestedElements.Any())
            {
                // Nested elements have their own catch, so a failure there drops only the nested
                // references and the main element's references are still returned.
                try
                {
                    var otherRefs = measurable.NestedElements.Select(x => Get(measurable, measureDirection, x)).Where(x => x != null).SelectMany(x => x).ToList();
                    if (otherRefs.Any())
                    {
                        if (first == null)
                        {
                            first = new List<Tuple<XYZ, Reference>>();
                        }
                        first.AddRange(otherRefs);
                    }
                }
                catch
                { 
                }
            }
            // Null when neither the main element nor any nested element yielded a reference.
            return first;

        }
        catch
        { }
        return null;
    }

    private List<Tuple<XYZ, Reference>> Get(ElementMeasure measurable, XYZ measureDirection, ElementOrLinkedElement element)
    {
        try
        {
            // The cast result is used to classify references below; if the instance is not a
            // FamilyInstance, the filter throws and the catch makes the method return null.
            var fi = element.Instance as FamilyInstance;
            Transform tr;
            var viewDirection = measurable.ViewDirection;
            var includeInvisibleLines = true;
            var linkedTransform = element.GetLinkedTransform();
            // Each tuple holds the family line, the line's transform combined with the link
            // transform, and the transformed line direction projected onto the view plane.
            // Invisible lines are included, and only lines whose reference the instance reports as
            // a model line and not a reference plane are kept.
            var tuples = LineUtils.GetLinesAntTransformsAll(element.Instance, out tr, includeInvisibleLines, _view).Select(tp => Tuple.Create(tp.Item1, new Tuple<Transform, XYZ>(linkedTransform.Multiply(tp.Item2), GetProjectedDirection(linkedTransform.Multiply(tp.Item2).OfVector(tp.Item1.Direction), _viewPlane)))).Where(x => x.Item1.Reference != null).Where(x => fi.GetReferenceType(x.Item1.Reference).IsModelLineInFamilyAndNotReferencePlane()).ToList();
            var linesWithPlanes = new List<Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>>();
            foreach (var tuple in tuples)
            {
                var transformedLine = tuple.Item1.CreateTransformed(tuple.Item2.Item1) as Line;
                // The cross product is zero when the line runs along the view direction, so it
                // would show as a point; such lines are dropped. Example: view direction (0,0,1)
                // and a line along (0,0,1) give (0,0,0).
                var planeNormal = transformedLine.Direction.CrossProduct(viewDirection);
                if (!VectorUtils.IsVectorsEqual(planeNormal, XYZ.Zero))
                {
                    var planeByNormalAndOriginPoint = PlaneUtils.NewPlane(planeNormal, transformedLine.Origin);
                    linesWithPlanes.Add(new Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>>(planeByNormalAndOriginPoint, tuple));
                }
            }
            // Lines whose projected direction is parallel to the measure direction are preferred;
            // if there are none, lines parallel to the view direction are used instead.
            var chosenLines = linesWithPlanes.FindAll((Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>> l) => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
            if (!chosenLines.Any())
            {
                chosenLines = linesWithPlanes.FindAll((Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>> l) => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
            }
            // Section measurements reverse that preference, with view-direction lines first and
            // measure-direction lines as the fallback, and they replace the selection made above.
            if (_isSectionMeasurement)
            {
                chosenLines = linesWithPlanes.FindAll((Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>> l) => viewDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                if (!chosenLines.Any())
                {
                    chosenLines = linesWithPlanes.FindAll((Tuple<Plane, Tuple<Line, Tuple<Transform, XYZ>>> l) => measureDirection.IsParallel(l.Item2.Item2.Item2) && l.Item2.Item1.Reference != null);
                }
            }
            if (chosenLines.Any())
            {
                var referenceConverter = element.GetReferenceConverter();
                // The midpoint is taken in family coordinates and moved by the combined transform;
                // the reference goes through the converter that the element supplies.
                return chosenLines.Select(x => Tuple.Create(x.Item2.Item2.Item1.OfPoint(CurveUtils.GetMiddlePointOfCurve(x.Item2.Item1)), referenceConverter(x.Item2.Item1.Reference))).ToList();
            }
        }
        catch
        {
        }
        return null;
    }
}
