/*
 * Wraps one framing element, possibly placed in a linked model, as a measurable whose geometry
 * comes from a face-based measure. The first constructor builds a FaceSystemMeasure from faces
 * that a callback supplies, using the view's X axis and the element's up direction, and then calls
 * Initialize. The third takes a ready face system, and the second sets none. Vertex, reference and
 * farthest-point queries all delegate to FacesMeasure, so it must be set before they are used. The
 * length, width and height curves drive the dimension vertexes, the drawing helpers, the oriented
 * box and the lookup by direction.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Factories.Helpers;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Base;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Measure
{
    public class ElementWithFaceMeasure : ElementMeasure
    {
        public SectionElementRotatedStatus SectionElementRotatedStatus;
        /// <summary>
        /// When init is false nothing is built here and FacesMeasure stays unset, so the caller
        /// must assign it before any query. Faces are read from instance.Instance through
        /// facesProvider, and the base class's UpDirection orients the face system.
        /// </summary>
        public ElementWithFaceMeasure(ElementOrLinkedElement instance, Func<Element, ICollection<FaceAndTransfom>> facesProvider, XYZ viewX, XYZ viewY, View view, bool init = true, List<ElementOrLinkedElement> nestedElements = null) : base(instance, viewX, viewY, nestedElements)
        {
            if (init)
            {
                ICollection<FaceAndTransfom> faces = facesProvider(instance.Instance);

                if(instance == null)
                {
                    throw new ArgumentNullException(nameof(instance), "FamilyInstance cannot be null");
                }

                FacesMeasure = new FaceSystemMeasure(faces, viewX, this.UpDirection, view);
                Initialize();
            }
        }

        /// <summary>
        /// Leaves FacesMeasure null and skips Initialize, so a subclass must fill it through the
        /// protected setter before face-based calls.
        /// </summary>
        public ElementWithFaceMeasure(ElementOrLinkedElement instance, XYZ viewX, XYZ viewY) : base(instance, viewX, viewY, null)
        {
        }

        /// <summary>
        /// Uses a face system built elsewhere, then runs Initialize once it is in place.
        /// </summary>
        public ElementWithFaceMeasure(ElementOrLinkedElement instance, XYZ viewX, XYZ viewY, FaceSystemMeasure faceSystemMeasure) : base(instance, viewX, viewY, null)
        {
            FacesMeasure = faceSystemMeasure;
            Initialize();
        }

        public FaceMeasureBase FacesMeasure { get; protected set; }


        /// <summary>
        /// A face-based element has no inner parts, so it yields only itself.
        /// </summary>
        public override IEnumerable<ElementMeasure> GetInnerMeasurables()
        {
            yield return this;
        }

        /// <summary>
        /// The location curve is read in the element's own document; for an element inside a link
        /// it is mapped into the host model's coordinates so that it lines up with other measures.
        /// </summary>
        public override Curve GetLocationCurve()
        {
            Curve curve = LocationUtils.GetLocationCurveCurve(Element.Instance);
            if (Element.LinkedInstance != null)
            {
                curve = Element.LinkedInstance.TransformCurveToModel(curve);
            }
            return curve;
        }

        /// <summary>
        /// A single element is its own farthest side in every direction.
        /// </summary>
        public override ElementWithFaceMeasure GetFarestSide(XYZ direction)
        {
            return this;
        }

        public override XYZ GetFarestPoint(XYZ direction)
        {
            return FacesMeasure.GetFarestSide(direction);
        }

        /// <summary>
        /// The vertexes are the keys of the point-to-reference map of FacesMeasure, so each vertex
        /// has exactly one reference.
        /// </summary>
        public override IEnumerable<XYZ> GetAllVertexes()
        {
            return FacesMeasure.AllReferences.Keys;
        }

        public override IReadOnlyDictionary<XYZ, Reference> GetAllReferences()
        {
            return FacesMeasure.AllReferences;
        }

        /// <summary>
        /// With a dimension line only its two end points count, e.g. a length curve from (0,0,0) to
        /// (3,0,0) yields just those two points; without a line every face vertex is returned.
        /// </summary>
        protected IEnumerable<XYZ> GetDimensionVertexes(Line dimensionLine)
        {
            if (dimensionLine == null)
            {
                foreach (var vertex in GetAllVertexes())
                {
                    yield return vertex;
                }
                yield break;
            }
            yield return dimensionLine.GetEndPoint(0);
            yield return dimensionLine.GetEndPoint(1);
        }

        protected override IEnumerable<XYZ> GetHeightVertexes()
        {
            return GetDimensionVertexes(HeightCurve);
        }

        protected override IEnumerable<XYZ> GetLengthVertexes()
        {
            return GetDimensionVertexes(LengthCurve);
        }

        protected override IEnumerable<XYZ> GetWidthVertexes()
        {
            return GetDimensionVertexes(WidthCurve);
        }

        public void DrawDimensionLines()
        {
            this.Element.Instance.Document.DrawLine(this.LengthCurve);
            this.Element.Instance.Document.DrawLine(this.WidthCurve);
            this.Element.Instance.Document.DrawLine(this.HeightCurve);
        }

        /// <summary>
        /// Marks the four extreme points of the face system with markers of size 0.05 in the
        /// element's document.
        /// </summary>
        public void DrawDimensionPoints()
        {
            this.Element.Instance.Document.DrawPoint(this.FacesMeasure.Left, 0.05);
            this.Element.Instance.Document.DrawPoint(this.FacesMeasure.Right, 0.05);
            this.Element.Instance.Document.DrawPoint(this.FacesMeasure.Top, 0.05);
            this.Element.Instance.Document.DrawPoint(this.FacesMeasure.Bottom, 0.05);
        }

        /// <summary>
        /// Boxes the four end points of the length and width curves, aligned to the element's right
        /// and up directions; HeightCurve is not used, and the result is null when either curve is
        /// missing.
        /// </summary>
        public Geometry.DataClasses.OrientedOutlineBox GetBox()
        {
            if (LengthCurve != null && WidthCurve != null)
            {
                List<XYZ> orientationPoints = new List<XYZ> { LengthCurve.GetEndPoint(0), LengthCurve.GetEndPoint(1), WidthCurve.GetEndPoint(0), WidthCurve.GetEndPoint(1) };
                Geometry.DataClasses.OrientedOutlineBox box = new Geometry.DataClasses.OrientedOutlineBox(orientationPoints, this.RightDirection, this.UpDirection);
                return box;
            }
            return null;
        }

        /// <summary>
        /// Tries length, then width, then height, and returns the first curve parallel to direction
        /// in either sense, so a reversed vector also matches; null when none matches.
        /// </summary>
        public Line PickCurveByDirection(XYZ direction)
        {
            if (LengthCurve != null)
            {
                if (VectorUtils.IsVectorsEqualAnySide(LengthCurve.Direction, direction))
                {
                    return LengthCurve;
                }
            }
            if (WidthCurve != null)
            {
                if (VectorUtils.IsVectorsEqualAnySide(WidthCurve.Direction, direction))
                {
                    return WidthCurve;
                }
            }
            if (HeightCurve != null)
            {
                if (VectorUtils.IsVectorsEqualAnySide(HeightCurve.Direction, direction))
                {
                    return HeightCurve;
                }
            }
            return null;
        }

    }

}
