/*
 * Measures a void element from its geometry lines. Construction collects the element's lines that
 * carry a Reference into _modelLines before Initialize runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using Autodesk.Revit.DB;



namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class VoidMeasure : ElementMeasure
    {
        /// <summary>
        /// Each tuple pairs a line with a transform; only lines whose Reference is non-null are
        /// stored.
        /// </summary>
        private ICollection<Tuple<Line, Transform>> _modelLines;

        /// <summary>
        /// The lines are gathered before Initialize so they are in place when it runs.
        /// </summary>
        public VoidMeasure(ElementOrLinkedElement element, XYZ viewX, XYZ viewY) : base(element, viewX, viewY, null)
        {
            SetModelLines(element);
            Initialize();
        }
        
        public override IEnumerable<XYZ> GetAllVertexes()
        {
            throw new NotImplementedException();
        }

        public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
        {
            throw new NotImplementedException();
        }

        public override XYZ GetFarestPoint(XYZ direction)
        {
            throw new NotImplementedException();
        }

        public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
        {
            throw new NotImplementedException();
        }

        public override IEnumerable<ElementMeasure> GetInnerMeasurables()
        {
            throw new NotImplementedException();
        }

        public override Autodesk.Revit.DB.Curve GetLocationCurve()
        {
            throw new NotImplementedException();
        }

        public override Measurement GetOpeningMeasurements()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<XYZ> GetHeightVertexes()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<XYZ> GetLengthVertexes()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<XYZ> GetWidthVertexes()
        {
            throw new NotImplementedException();
        }

        private void SetModelLines(ElementOrLinkedElement element)
        {
            Transform transform = Transform.Identity;

            // Lines without a Reference are dropped, and the remaining tuples are materialized
            // into a list.
            _modelLines = LineUtils.
                GetLinesAntTransformsAll(element.Instance,
                    out transform).Where(l => l.Item1.Reference != null).ToList();
        }
    }
}
