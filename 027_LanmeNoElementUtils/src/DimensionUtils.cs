/*
 * Measures, moves, rebuilds and inspects Revit dimensions.
 * ChangeDimensionOffsetFromAnotherDimension relies on GetRealOffset, which combines
 * GetDimensionSnapDistance, GetDimensionStartPoint and GetDimensionDirectionVec. Together they
 * work out how far one dimension line must move so that it sits one snap distance, scaled by the
 * view, from another dimension. GetReferencesAndPoints pairs each reference with a model point on
 * the dimension line, and GetDimensionEndpoints keeps the outer two of those points. The remaining
 * helpers convert and reverse reference arrays, flip a dimension by recreating it, and filter
 * dimension types by style and parameter. Most methods swallow exceptions and return zero, false,
 * empty or null.
 */
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Holds one dimension reference together with the model point that GetReferencesAndPoints
    /// places for it on the dimension line.
    /// </summary>
    public class ReferenceAndPointInDimension
    {
        public ReferenceAndPointInDimension(Reference reference, XYZ point)
        {
            Reference = reference;
            Point = point;
        }
        public Reference Reference { get; set; }
        public XYZ Point { get; set; }
    }
    public static class DimensionUtils
    {
        /// <summary>
        /// Both ids are cast to BuiltInParameter to read parameters of dimension types.
        /// LinearDimensionParameterId serves twice: its presence in a type's parameter set selects
        /// types, and its integer value is tested in IsDimensionOrdinate.
        /// </summary>
        private const long DimensionSnapDistanceParameterId = -1006446;
        private const long LinearDimensionParameterId = -1006467;

        /// <summary>
        /// Moves the dimension once by the computed vector, and a second time by the same vector
        /// when count is above 1. It then regenerates so later geometry reads see the new position.
        /// The moves need an open transaction. The one-step vector is returned, or XYZ.Zero on
        /// failure; a move already made before a later exception stays in place.
        /// </summary>
        public static XYZ ChangeDimensionOffsetFromAnotherDimension(Dimension dimensionToShift, Dimension dimensionToShiftTo, XYZ defaultPush, int count, int viewScale, XYZ viewDirection)
        {
            try
            {
                var res = GetRealOffset(dimensionToShift, dimensionToShiftTo, defaultPush, viewDirection, viewScale);

                ElementTransformUtils.MoveElement(dimensionToShift.Document, dimensionToShift.Id, res._shiftVec);

                if (count > 1)
                {
                    ElementTransformUtils.MoveElement(dimensionToShift.Document, dimensionToShift.Id, res._shiftVec);
                }

                DocumentRefreshUtils.RegenerateDocument(dimensionToShift.Document);

                return res._shiftVec;
            }
            catch
            {
            }
            return XYZ.Zero;
        }
        /// <summary>
        /// A dimension without a Location gets a newly constructed item whose fields are not set
        /// here. viewScale multiplies the snap distance, turning a paper distance into a model
        /// distance.
        /// </summary>
        private static ShiftDimensionLineItem GetRealOffset(Dimension dimensionToShift, Dimension dimensionToShiftTo, XYZ defaultPush, XYZ viewDirection, int viewScale = 20)
        {
            if (dimensionToShift.Location != null)
            {
                // The snap distance is taken from the target dimension's type, not from the
                // dimension being moved.
                double dimensionToShiftToDimensionOffset = GetDimensionSnapDistance(dimensionToShiftTo);
                XYZ dimensionToShiftToStartPoint = DimensionUtils.GetDimensionStartPoint(dimensionToShiftTo);
                List<double> dimensionOffsets = new List<double>();

                //the direction of the dimension to shift
                XYZ dimensionToShiftDirectionVec = DimensionUtils.GetDimensionDirectionVec(dimensionToShift);

                //the view direction is used as the normal of the dimension's plane
                XYZ basePlaneNormal = XYZ.BasisZ;
                // The plane built next has as its normal the cross product of the dimension
                // direction and the view direction, and passes through the moved dimension's
                // parameter-0 point. It therefore contains both the dimension line and the view
                // direction. The distance from the other dimension's start point to this plane is
                // the gap between the two dimensions as seen in the view.
                basePlaneNormal = viewDirection;

                //creating distance calculation plane from the dimensionToShift
                Plane dimPlane = PlaneUtils.NewPlane(dimensionToShiftDirectionVec.CrossProduct(basePlaneNormal), dimensionToShift.Curve.Evaluate(0, false));

                //projecting dimensionToShiftToStartPoint onto the plane, to find distance
                XYZ projection = ProjectionUtils.PointProjectionOnPlane(dimPlane.Normal, dimPlane.Origin, dimensionToShiftToStartPoint);

                // Only one distance is added, so the Min taken below is that single value.
                dimensionOffsets.Add(dimensionToShiftToStartPoint.DistanceTo(projection));

                // _elementToDimVec points from the other dimension's start point toward its
                // projection, that is, toward the moved dimension's line. It is zero when the
                // point already lies on the plane.
                ShiftDimensionLineItem obj = new ShiftDimensionLineItem
                {
                    _dimPlane = dimPlane,
                    _realOffset = dimensionOffsets.Min(),
                    _elementToDimVec = projection.Subtract(dimensionToShiftToStartPoint).Normalize(),
                    _neededOffset = dimensionToShiftToDimensionOffset
                };

                //the distance needed to shift
                obj._distanceToShift = obj._realOffset - (obj._neededOffset * viewScale);

                // When the start point lies on the plane there is no direction to use, so the
                // caller's defaultPush supplies one.
                if (obj._elementToDimVec.IsAlmostEqualTo(XYZ.Zero))
                {
                    obj._elementToDimVec = defaultPush;
                }

                // If the direction differs from defaultPush, the needed offset is added rather
                // than subtracted. Take a real offset of 2.0, a snap of 0.03 and a scale of 20:
                // matching directions give 2.0 − 0.6 = 1.4, otherwise 2.0 + 0.6 = 2.6.
                if (!obj._elementToDimVec.IsAlmostEqualTo(defaultPush))
                {
                    obj._distanceToShift = obj._realOffset + (obj._neededOffset * viewScale);
                }

                // A positive distance moves the dimension back toward the other one by that
                // amount. A negative one, for example 0.4 − 0.6 = −0.2, moves it 0.2 away along
                // _elementToDimVec.
                if (obj._distanceToShift > 0)
                {
                    obj._shiftVec = obj._elementToDimVec.Negate() * obj._distanceToShift;
                }
                else
                {
                    obj._shiftVec = obj._elementToDimVec * Math.Abs(obj._distanceToShift);
                }

                return obj;
            }

            return new ShiftDimensionLineItem();
        }

        /// <summary>
        /// The point at parameter 0.5 is subtracted from the point at parameter 0, so the vector
        /// points against the curve's own direction. The parameters are raw rather than normalized,
        /// so unbound lines work as well.
        /// </summary>
        public static XYZ GetDimensionDirectionVec(Dimension dimension)
        {
            return dimension.Curve.Evaluate(0, false).Subtract(dimension.Curve.Evaluate(0.5, false)).Normalize();
        }
        /// <summary>
        /// Returns 0 for a null dimension or when the type's parameter cannot be read.
        /// </summary>
        public static double GetDimensionSnapDistance(Dimension? dimension)
        {
            try
            {
                if (dimension != null)
                {
                    return DimensionUtils.GetDimensionSnapDistance(dimension.DimensionType);
                }

            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Any failure, including a null type or a missing parameter, gives 0. The value is the raw
        /// AsDouble, in internal units and unscaled by any view.
        /// </summary>
        public static double GetDimensionSnapDistance(this DimensionType? dt)
        {
            try
            {
                return ParameterUtilsAc.GetParameter(dt, (BuiltInParameter)DimensionSnapDistanceParameterId).AsDouble();
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Bound curves use their first endpoint. Unbound ones fall back to the point at raw
        /// parameter 0.
        /// </summary>
        public static XYZ GetDimensionStartPoint(Dimension dimension)
        {
            if (dimension.Curve.IsBound)
            {
                return CurveUtils.GetEndPoint(dimension.Curve, 0);
            }

            return dimension.Curve.Evaluate(0, false);
        }

        /// <summary>
        /// Returns an empty list when the project has no dimension types or when the cast fails.
        /// </summary>
        public static List<DimensionType> GetLinearDimensionTypesInProject(this Document doc)
        {
            List<Element> elems = CollectorUtils.GetElementTypesOfClass(doc, typeof(DimensionType));
            List<DimensionType> dimensiontypes = new List<DimensionType>() { };
            if (elems != null && elems.Count > 0)
            {
                try
                {
                    dimensiontypes = elems.Cast<DimensionType>().ToList();
                    // Keeps linear and diameter styles and drops spot dimension types, which can
                    // report either of those styles too.
                    dimensiontypes = dimensiontypes.FindAll(x => x != null && (x.StyleType == DimensionStyleType.Linear || x.StyleType == DimensionStyleType.Diameter) && !(x is SpotDimensionType)).ToList();
                    // A type survives only if its parameter set contains the parameter checked by
                    // HasLinearParameterVisible. If this step throws, the list from the previous
                    // step is kept.
                    dimensiontypes = dimensiontypes.FindAll(x => HasLinearParameterVisible(ParameterUtilsAc.ParametersSet(x))).ToList();
                }
                catch
                {
                }
            }
            return dimensiontypes;
        }

        /// <summary>
        /// Only internal (built-in) definitions are compared, so shared or project parameters are
        /// skipped. It returns at the first match.
        /// </summary>
        public static bool HasLinearParameterVisible(ParameterSet ps)
        {
            try
            {
                foreach (Parameter p in ps)
                {
                    if (p.Definition is Autodesk.Revit.DB.InternalDefinition && (long)(p.Definition as Autodesk.Revit.DB.InternalDefinition).BuiltInParameter == LinearDimensionParameterId)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Returns null for a null document or when no default linear type is set. The as-cast also
        /// yields null if the id resolves to some other element.
        /// </summary>
        public static DimensionType GetDefaultLinearDimensionType(Document doc)
        {
            if (doc != null)
            {
                ElementId id = doc.GetDefaultElementTypeId(ElementTypeGroup.LinearDimensionType);
                if (id != ElementId.InvalidElementId)
                {
                    return CollectorUtils.GetElement(doc, id) as DimensionType;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the type's snap distance to model length by multiplying it by the view scale.
        /// For example, 0.03 × 50 = 1.5. Without an explicit type, the document's default linear
        /// dimension type is used.
        /// </summary>
        public static double GetSnapDistanceInView(View? v, DimensionType? dt = null)
        {
            try
            {
                if (v != null)
                {
                    if (dt == null)
                    {
                        dt = DimensionUtils.GetDefaultLinearDimensionType((v as Element).Document);
                    }

                    if (dt != null)
                    {
                        return DimensionUtils.GetDimensionSnapDistance(dt) * v.Scale;
                    }
                }

            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// References into a linked model are resolved to the element inside the link document
        /// rather than the link instance. A reference that throws is skipped, and a failure outside
        /// the loop returns null instead of a list.
        /// </summary>
        public static List<Element> GetElements(Dimension dimension)
        {
            try
            {
                Document doc = dimension.Document;
                List<Element> elements = new List<Element>();

                foreach (Reference reference in dimension.References)
                {
                    try
                    {
                        Element element = CollectorUtils.GetElement(doc, reference.ElementId);

                        if (element is RevitLinkInstance rlink && reference.LinkedElementId != ElementId.InvalidElementId)
                        {
                            element = CollectorUtils.GetElement(rlink.GetLinkDocument(), reference.LinkedElementId);
                        }


                        elements.Add(element);
                    }
                    catch
                    {
                    }


                }
                return elements;
            }
            catch (Exception)
            {

            }
            return null;
        }
        /// <summary>
        /// Returns true at the first segment whose value is negative. A null dimension, no
        /// segments, or an exception all give false.
        /// </summary>
        public static bool HasMinusSegments(Dimension? dimension)
        {
            try
            {
                if (dimension != null && dimension.Segments != null)
                {
                    foreach (DimensionSegment dimensionSegment in dimension.Segments)
                    {
                        if (DoubleUtilities.IsNegative(dimensionSegment.Value.Value))
                        {
                            return true;
                        }
                    }
                }
            }
            catch
            {
            }

            return false;
        }
        /// <summary>
        /// An unbound dimension line is turned into a bound line that starts at its origin and runs
        /// along its direction for the measured length. Multi-segment dimensions have a null Value,
        /// so their segment values are summed instead; for example, segments of 1.0 and 2.5 give an
        /// end at origin + direction × 3.5. Lines that are already bound are returned unchanged.
        /// </summary>
        public static Line GetBoundDimensionLine(Dimension dim)
        {
            Line? dimLine = LocationUtils.GetLocationCurveLine(dim);

            if (dimLine != null && !dimLine.IsBound)
            {
                XYZ start = dimLine.Origin;
                XYZ end = dimLine.Origin;

                if (dim.Segments != null && dim.Value == null)
                {
                    foreach (DimensionSegment segment in dim.Segments)
                    {
                        if (segment.Value != null)
                        {
                            end += (dimLine.Direction * (segment.Value.Value));
                        }
                    }
                }
                else
                {
                    end += (dimLine.Direction * (dim.Value.Value));
                }

                dimLine = LineUtils.NewLineBound(start, end);
            }
            return dimLine;
        }
        /// <summary>
        /// The reversed dimension is created before the original is deleted, so a failed creation
        /// leaves the original in place and returns it.
        /// </summary>
        public static Dimension? FlipDimension(Dimension dim)
        {
            try
            {

                Dimension? newDim = dim.Document?.Create.NewDimension(dim.View, LineUtils.ReverseLine(dim.Curve as Line), DimensionUtils.Reverse(dim.References), dim.DimensionType);

                if( newDim != null)
                {
                    DocumentUtils.DeleteElement(dim);
                    return newDim;
                }

            }
            catch
            {
            }
            return dim;
        }

        /// <summary>
        /// Null or empty input gives a new empty array; otherwise references are appended in list
        /// order.
        /// </summary>
        public static ReferenceArray ToReferenceArray(List<Reference> referenceList)
        {
            if (referenceList != null && referenceList.Any())
            {
                ReferenceArray ra = new ReferenceArray();
                for (int i = 0; i < referenceList.Count; i++)
                {
                    ra.Append(referenceList[i]);
                }
                return ra;
            }
            return new ReferenceArray();
        }

        /// <summary>
        /// Null or empty arrays give an empty list, never null.
        /// </summary>
        public static List<Reference> ReferenceArrayToList(ReferenceArray? ra)
        {
            List<Reference> references = new List<Reference>();

            if (ra != null && ra.Size > 0)
            {
                foreach (Reference reference in ra)
                {

                    references.Add(reference);

                }
            }
            return references;
        }

        /// <summary>
        /// Copies from the last index down to 0. A null or empty input gives an empty array.
        /// </summary>
        public static ReferenceArray Reverse(ReferenceArray? ra)
        {

            ReferenceArray ra2 = new ReferenceArray();
            if (ra != null && ra.Size > 0)
            {
                for (int i = ra.Size - 1; i >= 0; i--)
                {

                    ra2.Append(ra[i]);

                }
            }
            return ra2;

        }
        /// <summary>
        /// Takes the first and last points of each dimension, which are the outer ends of a
        /// multi-segment chain. Dimensions yielding fewer than two points add nothing. Because the
        /// no-segment option is off, single-segment dimensions are among them.
        /// </summary>
        public static List<XYZ> GetDimensionEndpoints(IEnumerable<Dimension> dimensions)
        {

            List<XYZ> points = new List<XYZ>();
            if (dimensions != null)
            {
                foreach (var dimension in dimensions)
                {
                    var refsAndPoints = GetReferencesAndPoints(dimension, false);
                    if (refsAndPoints.Count >= 2)
                    {
                        points.Add(refsAndPoints.FirstOrDefault().Point);
                        points.Add(refsAndPoints.LastOrDefault().Point);
                    }
                }
            }
            return points;
        }
        /// <summary>
        /// Each segment i produces two entries: reference i at half its value before the segment
        /// origin, and reference i+1 at half its value after it. Interior references therefore
        /// appear twice. For example, origin (5,0,0), direction X and value 4 give (3,0,0) and
        /// (7,0,0). MoveElementToRefresh runs before any segment origin is read.
        /// </summary>
        public static List<ReferenceAndPointInDimension> GetReferencesAndPoints(Dimension dimension, bool includeStartEndPointsWhenNoSegments = false)
        {

            List<ReferenceAndPointInDimension> list = new List<ReferenceAndPointInDimension>();

            try
            {
                if (dimension?.Segments != null)
                {
                    if (dimension.NumberOfSegments > 0)
                    {

                        TransformationUtils.MoveElementToRefresh(dimension);

                        Line line = dimension.Curve as Line;

                        if (line != null)
                        {
                            bool isOrdinate = IsDimensionOrdinate(dimension);

                            XYZ dimensionDirection = line.Direction;

                            for (int i = 0; i < dimension.Segments.Size; i++)
                            {
                                DimensionSegment segment = dimension.Segments[i];
                                try
                                {
                                    if (segment.Value != null)
                                    {
                                        XYZ midPoint = segment.Origin;

                                        XYZ preHalfPoint = midPoint + dimensionDirection.Negate() * segment.Value.Value / 2.0;

                                        XYZ postHalfPoint = midPoint + dimensionDirection * segment.Value.Value / 2.0;

                                        // In the ordinate case, the segment origin is taken as the
                                        // end point and the start lies one full value before it.
                                        // With the numbers above, that is (1,0,0) and (5,0,0).
                                        if (isOrdinate)
                                        {
                                            postHalfPoint = segment.Origin;
                                            preHalfPoint = postHalfPoint + dimensionDirection.Negate() * segment.Value.Value;
                                        }

                                        ReferenceAndPointInDimension firstRefAndPoint = new ReferenceAndPointInDimension(dimension.References[i], preHalfPoint);
                                        ReferenceAndPointInDimension lastRefAndPoint = new ReferenceAndPointInDimension(dimension.References[i + 1], postHalfPoint);

                                        list.Add(firstRefAndPoint);
                                        list.Add(lastRefAndPoint);

                                    }
                                }
                                catch { }

                            }
                        }
                    }
                    else if (includeStartEndPointsWhenNoSegments)
                    {
                        // With no segments, two points one unit either side of the dimension
                        // origin, along the curve vector, are paired with the first two
                        // references.
                        if(dimension.References.Size >= 2)
                        {
                            ReferenceAndPointInDimension p1 = new ReferenceAndPointInDimension(dimension.References[0], dimension.Origin + VectorUtils.GetVectorOfCurve(dimension.Curve).Negate() * 1.0);
                            ReferenceAndPointInDimension p2 = new ReferenceAndPointInDimension(dimension.References[1], dimension.Origin + VectorUtils.GetVectorOfCurve(dimension.Curve) * 1.0);

                            list.Add(p1);
                            list.Add(p2);
                        }
                    }
                }
            }
            catch { }

            return list;
        }
        /// <summary>
        /// Returns true when the integer read from the type's parameter equals 3. A null dimension,
        /// a missing value (the default is −1) or an exception leaves false.
        /// </summary>
        public static bool IsDimensionOrdinate(Dimension dim)
        {
            bool bRet = false;

            try
            {
                if (dim != null)
                {
                    bRet = ParameterUtilsAc.GetParameterValueAsInteger(dim.DimensionType, (BuiltInParameter)LinearDimensionParameterId, -1) == 3;
                }
            }
            catch
            {
            }

            return bRet;

        }
    }
}
