/*
 * Measures a single Revit face by turning its edges, mapped through FaceTransform, into point and
 * reference pairs that the base class uses for length and height measurements. The length
 * measurement pairs the extreme Left and Right points with their references, and join rules are
 * ignored. Subclasses can change which edges are used by overriding GetEdgesWithTransform, or
 * which points each edge gives by overriding GetPointReferences. Passing false for initalize skips
 * Initialize so that it can run later.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class FaceMeasure: FaceMeasureBase
    {
        public Face Face { get; set; }
        public Transform FaceTransform { get; protected set; }

        /// <summary>
        /// transform must not be null, because every edge point is mapped through it.
        /// </summary>
        public FaceMeasure(Face face, Transform transform, XYZ xView, XYZ yView, bool initalize = true): base(xView, yView)
        {
           
            if (transform == null)
            {
                throw new ArgumentNullException(nameof(transform), "transform cannot be null");
            }
            this.Face = face;
            this.FaceTransform = transform;

            if (initalize)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Only the two extreme points Left and Right are measured, each paired with the reference
        /// that GetPointReference finds for it.
        /// </summary>
        public override Measurement GetLengthMeasurement()
        {
            Measurement measurement = new Measurement(base.RightDirection, -ViewDirection);
            measurement.Add(base.Left, GetPointReference(base.Left));
            measurement.Add(base.Right, GetPointReference(base.Right));
            return measurement;
        }

        /// <summary>
        /// A single face gives one measurement, so joinRule is not consulted.
        /// </summary>
        public override IEnumerable<Measurement> GetJoinedLengthMeasurement(IMeasureJoinRule joinRule)
        {
            yield return GetLengthMeasurement();
        }

        /// <summary>
        /// Length and height draw on the same set of edge point references.
        /// </summary>
        protected override IEnumerable<Tuple<XYZ, Reference>> GetLengthPointReferences()
        {
            return GetAllReferences();
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetHeightPointReferences()
        {
            return GetAllReferences();
        }

        protected override IEnumerable<Tuple<XYZ, Reference>> GetAllReferences()
        {
            foreach (EdgeWithTransform edge in GetEdgesWithTransform())
            {
                // Pairs without a reference cannot anchor a dimension, so they are dropped; each
                // edge's list is built in full before its items are yielded.
                List<Tuple<XYZ, Reference>> pointReferencesr = GetPointReferences(edge.Edge).Where((t) => t.Item2 != null).ToList();
                foreach (Tuple<XYZ, Reference> item in pointReferencesr)
                {
                    yield return item;
                }
            }
        }

        public override IEnumerable<EdgeWithTransform> GetEdgesWithTransform()
        {
            return Face.GetEdges().Select((Edge e) => new EdgeWithTransform(e, FaceTransform));
        }


        /// <summary>
        /// For a non-planar face a point at parameter 0.5 is added between the two end points and
        /// paired with the edge's own reference rather than an end point reference.
        /// </summary>
        protected virtual IEnumerable<Tuple<XYZ, Reference>> GetPointReferences(EdgeOrVirtualEdge edge)
        {
            Curve curve = edge.AsCurve();
            bool isPlanarFace = Face is PlanarFace;
            yield return GetEndPointReference(edge, curve, 0);
            if (!isPlanarFace)
            {
                yield return GetMidPointReference(edge, curve, 0.5);
            }
            yield return GetEndPointReference(edge, curve, 1);
        }

        protected Tuple<XYZ, Reference> GetEndPointReference(EdgeOrVirtualEdge edge, Curve curve, int index)
        {
            Reference reference = edge.GetEndPointReference(index);
            // The end point is read in the face's local coordinates and mapped into model space
            // with FaceTransform.
            return Tuple.Create(FaceTransform.OfPoint(curve.GetEndPoint(index)), reference);
        }

        protected Tuple<XYZ, Reference> GetMidPointReference(EdgeOrVirtualEdge edge, Curve curve, double parameter)
        {
            Reference reference = edge.Reference;
            // Evaluate with normalized set to true, so 0.5 is the middle of the parameter range
            // whatever the curve's raw parameters are.
            return Tuple.Create(FaceTransform.OfPoint(curve.Evaluate(parameter, true)), reference);
        }



    }
}
