/*
 * Turns a FreeContourCut into a free-contour record. CreateOperationByDetail fills in the
 * reference face, the cut depth and the depth mode. CreateContour then walks the cut's loop of
 * Revit curves and emits a start point followed by line and arc segments. Every emitted coordinate
 * passes through OperationsBuilder.RecalculatePointByMemberBoundings against the member's bounding
 * planes. Segments are chained end to start, and a curve whose stored direction runs against the
 * walk is reversed. Any failure while building the whole operation yields null.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    using LanmeNo.Geometry;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
    using LanmeNo.Revit.UnitUtilities;
    using LanmeNo.Utilities;
    using Autodesk.Revit.DB;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using LanmeNo.Geometry.Extensions;
    using LanmeNo.GeometryAnalyzer.Enums;
    using LanmeNo.GeometryAnalyzer.ValueObjects;

    [Serializable]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class Freeform : OperationBaseBvx
    {
        [XmlAttribute]
        public double X { get; set; }

        [XmlAttribute]
        public double Y { get; set; }

        [XmlAttribute]
        public double Z { get; set; }

        [XmlAttribute]
        public double RotationX { get; set; }

        [XmlAttribute]
        public double RotationY { get; set; }

        [XmlAttribute]
        public double RotationZ { get; set; }

        [XmlAttribute]
        public FreeformDepthUsing DepthUsing { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }

        [XmlAttribute]
        public FreeformToolUsage ToolUsage { get; set; }

        [XmlAttribute]
        public AlignmentType Align { get; set; }

        [XmlAttribute]
        public string Tool { get; set; }

        [XmlAttribute]
        public string DoNotSubtractFromPart { get; set; }

        [XmlAttribute]
        public string AutomaticOffcut { get; set; }

        /// <summary>
        /// Holds the contour in drawing order. XmlSerializer writes each entry as a ContourPoint,
        /// ContourLine or ContourArc element according to its runtime type, and an entry of any
        /// other type makes serialization fail.
        /// </summary>
        [XmlElement("ContourPoint", typeof(ContourPoint))]
        [XmlElement("ContourLine", typeof(ContourLine))]
        [XmlElement("ContourArc", typeof(ContourArc))]
        public List<object> Items { get; set; }

        /// <summary>
        /// Every Freeform carries this schema version in the inherited Version attribute.
        /// </summary>
        public Freeform()
        {
            Version = "2.1.1";
        }

        /// <summary>
        /// Returns null on any exception, including an empty contour loop, which makes
        /// CreateContour fail on its first index. X, Y, Z, the rotations, ToolUsage, Align and Tool
        /// are left at their defaults.
        /// </summary>
        public static Freeform CreateOperationByDetail(Document doc, IParsedElement parsedSheat, FreeContourCut cI, bool makeInfinite)
        {
            try
            {
                Freeform spot = new Freeform()
                {
                    CreatedFromCut = cI,
                    FrameId = OperationsBvx.GetRederenceSide(cI.Position),
                    Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, doc, 9)
                };
                var boundPlane = parsedSheat.BP.GetBoundingPlaneByPosition(cI.Position);
                var oppositeBoundPlane = parsedSheat.BP.FindPlaneByNormal(boundPlane.Normal.Negate());
                var distance = boundPlane.DistanceTo(oppositeBoundPlane);
                // Same rule as for drilling: && binds before ||. The contour is Infinite when
                // makeInfinite is set and CutDepth reaches the thickness between the chosen face
                // and its opposite, or whenever CutDepth is zero.
                spot.DepthUsing = makeInfinite && DoubleUtilities.IsMoreOrEqual(cI.CutDepth, distance) || DoubleUtilities.IsDoublesEqual(cI.CutDepth, 0) ? FreeformDepthUsing.Infinite : FreeformDepthUsing.Value;

                var center = cI.ProfileContour.ContourLoop.GetCenter();
                OperationsBuilder.RecalculatePointByMemberBoundings(doc, parsedSheat.BP, center);
                // closeLoop is passed as false, so the contour is left open and no closing
                // ContourPoint is appended.
                spot.Items = CreateContour(doc, parsedSheat.BP, cI.ProfileContour.ContourLoop, false);
                return spot;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// contourCurves must hold at least one curve, because the start of the first curve becomes
        /// the contour's start. Each curve should touch the previous one, since orientation only
        /// checks whether a curve's end matches the last point and otherwise uses the curve as
        /// stored. Lines give one item and arcs give two, so n lines and m arcs yield 1 + n + 2m
        /// items, plus one when closeLoop is set.
        /// </summary>
        public static List<object> CreateContour(Document doc, BoundingPlanes parsedElementBp, List<Curve> contourCurves, bool closeLoop = false)
        {
            List<object> items = new List<object>();
            //recalc start
            XYZ recalcMyStartPoint =
                OperationsBuilder.RecalculatePointByMemberBoundings(doc, parsedElementBp, contourCurves[0].EndPoint(0));
            var contourPoint = new ContourPoint
            {
                X = recalcMyStartPoint.X,
                Y = recalcMyStartPoint.Y,
                CuttingCreationState = CuttingCreationState.Automatic
            };
            items.Add(contourPoint);
            // Tracks the unconverted model point where the walk currently stands; the next curve's
            // end is compared with it to orient that curve.
            XYZ lastCurvePoint = contourCurves[0].EndPoint(0);

            for (int i = 0; i < contourCurves.Count; i++)
            {
                var currentCurve = contourCurves[i];
                // A curve stored end-to-start is reversed so that it runs onward from
                // lastCurvePoint. Example: after A→B, a line stored as C→B has its end B equal to
                // the last point, so it is reversed to B→C and C is emitted.
                if (currentCurve.EndPoint(1).AreEqual(lastCurvePoint))
                    currentCurve = currentCurve.CreateReversed();
                lastCurvePoint = currentCurve.EndPoint(1);

                // arc is bound after any reversal, so its middle and end points follow the walking
                // direction.
                if (currentCurve is Arc arc)
                {
                    var arcDir = arc.Direction();
                    // The IsOnLeft test of the centre-to-middle vector against the arc's
                    // direction, with the member's top side as reference, chooses the direction:
                    // true gives Clockwise. Both items emitted for this arc share that direction.
                    ContourArcDirection direction =
                        arc.Center.GetVector(arc.MiddlePoint()).IsOnLeft(arcDir, parsedElementBp.TopSide)
                            ? ContourArcDirection.CW
                            : ContourArcDirection.CCW;
                    // An arc is written as two ContourArc entries, one through its middle point
                    // and one at its end. Both carry the radius in rounded millimetres.
                    XYZ recalcMiddlePoint =
                        OperationsBuilder.RecalculatePointByMemberBoundings(doc, parsedElementBp, arc.MiddlePoint());
                    //recalc middle point of arc
                    var item0 = new ContourArc();
                    item0.Direction = direction;
                    item0.Radius = MyUnit.ConvertToMillimetersFromApiWithRounding(arc.Radius, doc);
                    item0.X = recalcMiddlePoint.X;
                    item0.Y = recalcMiddlePoint.Y;
                    item0.CuttingCreationState = CuttingCreationState.Automatic;
                    items.Add(item0);
                    //recalc end of arc
                    var item1 = new ContourArc();
                    item1.Direction = direction;
                    item1.Radius = MyUnit.ConvertToMillimetersFromApiWithRounding(arc.Radius, doc);
                    XYZ recalcEndPoint =
                        OperationsBuilder.RecalculatePointByMemberBoundings(doc, parsedElementBp, arc.EndPoint(1));
                    item1.X = recalcEndPoint.X;
                    item1.Y = recalcEndPoint.Y;
                    item1.CuttingCreationState = CuttingCreationState.Automatic;
                    items.Add(item1);
                }
                else
                {
                    XYZ recalcEndPoint =
                        OperationsBuilder.RecalculatePointByMemberBoundings(doc, parsedElementBp,
                            currentCurve.EndPoint(1));
                    var cti0 = new ContourLine
                    {
                        X = recalcEndPoint.X,
                        Y = recalcEndPoint.Y,
                        CuttingCreationState = CuttingCreationState.Automatic
                    };
                    items.Add(cti0);
                }
            }

            // Appends the same ContourPoint instance again, so the serialized loop ends exactly on
            // its recalculated start.
            if (closeLoop)
                items.Add(contourPoint);
            return items;
        }
    }
}
