/*
 * Decides how a MortiseCut is written. The cut's shape, or its type when no shape is known,
 * selects a mortise shape. Radius and Square shapes are handed to RoundedPocket or Pocket, which
 * build their own records. Only the remaining shape fills a MortiseBvx with position, size, depth
 * mode and a Z rotation measured on the cut's plane. Sizes become rounded millimetres and angles
 * become degrees, and any exception yields null.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
    using LanmeNo.Revit.UnitUtilities;
    using LanmeNo.Utilities;
    using Autodesk.Revit.DB;
    using System;
    using System.Xml.Serialization;
    using LanmeNo.Geometry.Extensions;

    [Serializable]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class MortiseBvx : OperationBaseBvx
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
        public double Length { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public bool DepthInfinite { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }

        [XmlAttribute]
        public AlignmentType AlignWidth { get; set; } = AlignmentType.Center;

        [XmlAttribute]
        public MortiseShape Shape { get; set; } = MortiseShape.Radius;

        [XmlAttribute]
        public double Offset { get; set; }

        [XmlAttribute]
        public bool Chamfer { get; set; }

        [XmlAttribute]
        public double ChamferDepth { get; set; }

        /// <summary>
        /// The Specified flags follow the XmlSerializer convention: while a flag is false,
        /// ChamferDepth, ChamferOffset, Shape or CornerRadius is omitted from the output. Only
        /// ShapeSpecified is set here; the other attributes stay out unless a caller sets them.
        /// </summary>
        [XmlIgnore]
        public bool ChamferDepthSpecified { get; set; }

        [XmlAttribute]
        public double ChamferOffset { get; set; }

        [XmlIgnore]
        public bool ChamferOffsetSpecified { get; set; }

        [XmlIgnore]
        public bool ShapeSpecified { get; set; }

        [XmlAttribute]
        public double CornerRadius { get; set; }

        [XmlIgnore]
        public bool CornerRadiusSpecified { get; set; }

        [XmlAttribute]
        public bool DoNotSubtractFromPart { get; set; }

        [XmlAttribute]
        public string AutomaticOffcut { get; set; }

        public MortiseBvx()
        {
            // Every MortiseBvx carries this schema version in the inherited Version attribute.
            Version = "2.1.0";
        }

        public static OperationBaseBvx CreateOperation(Document doc, IParsedElement parsedElement, MortiseCut ci, bool makeInfinite)
        {
            try
            {
                MortiseBvx mortiseBvx = new MortiseBvx();
                // When the shape is undefined, a MortiseRadius cut maps to Radius and any other type maps
                // to Square. This branch therefore always ends in one of the two early returns
                // below.
                if (ci.Shape != TenonShape.Undifiend)
                    mortiseBvx.Shape = ConvertToTenonShape(ci.Shape);
                else
                    mortiseBvx.Shape = ci.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.MortiseRadius
                        ? MortiseShape.Radius
                        : MortiseShape.Square;
                // The returned object is the RoundedPocket or Pocket result, not mortiseBvx, which
                // is discarded.
                if (mortiseBvx.Shape == MortiseShape.Radius)
                {
                    return RoundedPocket.CreateOperation(doc, parsedElement, ci, makeInfinite);
                }

                if (mortiseBvx.Shape == MortiseShape.Square)
                {
                    return Pocket.CreateOperation(doc, parsedElement, ci, makeInfinite);
                }

                // Reached only when ci.Shape is defined and ConvertToTenonShape gave Round, that
                // is, for shapes other than Rectangle and Oval.
                mortiseBvx.CreatedFromCut = ci;
                mortiseBvx.FrameId = OperationsBvx.GetRederenceSide(ci.Position);
                mortiseBvx.X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromStart1, doc);
                mortiseBvx.Y =
                    MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide, doc);
                mortiseBvx.CornerRadius =
                    MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CornerRadius, doc);
                mortiseBvx.Length = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutLenght, doc);
                mortiseBvx.Width = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutWidth, doc);
                mortiseBvx.Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutDepth, doc);
                var boundPlane = parsedElement.BP.GetBoundingPlaneByPosition(ci.Position);
                var oppositeBoundPlane = parsedElement.BP.FindPlaneByNormal(boundPlane.Normal.Negate());
                var distance = boundPlane.DistanceTo(oppositeBoundPlane);
                // Same depth rule as the other operations, stored here as a bool. It is true when
                // makeInfinite is set and CutDepth reaches the thickness between the cut's face
                // and the opposite face, or whenever CutDepth is zero.
                mortiseBvx.DepthInfinite = makeInfinite && DoubleUtilities.IsMoreOrEqual(ci.CutDepth, distance) ||
                                           DoubleUtilities.IsDoublesEqual(ci.CutDepth, 0);
                mortiseBvx.AlignWidth = AlignmentType.Center;
                mortiseBvx.ShapeSpecified = true;
                // The angle of the cut's AngleDir, measured on CutPositionPlane from the normal of
                // the member's right bounding plane, converted to degrees for RotationZ.
                var rot = ci.AngleDir.GetAngleOnPlane(parsedElement.BP.Right.Normal, ci.CutPositionPlane);
                mortiseBvx.RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(rot, doc);
                return mortiseBvx;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Rectangle gives Radius and Oval gives Square; every other value, including Undefined,
        /// gives Round. CreateOperation only calls it for defined shapes.
        /// </summary>
        public static MortiseShape ConvertToTenonShape(TenonShape cIShape)
        {
            switch (cIShape)
            {
                case TenonShape.Rectangle:
                    return MortiseShape.Radius;
                case TenonShape.Oval:
                    return MortiseShape.Square;
                default:
                    return MortiseShape.Round;
            }
        }
    }
}
