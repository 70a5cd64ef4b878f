/*
 * Builds elements whose only geometry is one line referencing the element itself. The test passes
 * a nested point-based family instance beside the outer element and expects its reference in the
 * single measurement the model line strategy returns.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.MeasureStrategies;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure;
using Xunit;

namespace LanmeNo.Tests.FramingDimensioning
{
    /// <summary>
    /// What the model line strategy measures along X in a plan: the line of each element that runs
    /// along X, its middle point and its reference.
    /// </summary>
    public class ModelLineMeasurementStrategyTests
    {
        private readonly Document _doc = new Document();

        /// <summary>
        /// The element is added to the document while the reference is built, and the line's
        /// reference points back to it. The element is returned for chaining.
        /// </summary>
        private T WithLine<T>(T element, XYZ start, XYZ end) where T : Element
        {
            var line = Line.CreateBound(start, end);
            line.Reference = new Reference(_doc.AddElement(element));
            element.Geometry = new GeometryElement(new GeometryObject[] { line });
            return element;
        }

        [Fact]
        public void A_nested_point_based_family_instance_adds_its_own_line_reference()
        {
            var outer = WithLine(new Element(), XYZ.Zero, new XYZ(2, 0, 0));
            // The nested instance's line runs from x 4 to 6 at y 2, so its middle matches its
            // location point (5,2,0).
            var nested = WithLine(new FamilyInstance { Location = new LocationPoint(new XYZ(5, 2, 0)) }, new XYZ(4, 2, 0), new XYZ(6, 2, 0));
            var measurable = new ElementWithFaceMeasure(new ElementOrLinkedElement(outer, _doc), null, XYZ.BasisX, XYZ.BasisY, null, false,
                new List<ElementOrLinkedElement> { new ElementOrLinkedElement(nested, _doc) });

            // The outer and nested lines end up in one measurement.
            var measurement = Assert.Single(new ModelLineMeasurementStrategy(XYZ.BasisX, XYZ.BasisY).Measure(new[] { measurable }));

            Assert.Contains(measurement.References.Cast<Reference>(), r => r.ElementId == nested.Id);
        }
    }
}
