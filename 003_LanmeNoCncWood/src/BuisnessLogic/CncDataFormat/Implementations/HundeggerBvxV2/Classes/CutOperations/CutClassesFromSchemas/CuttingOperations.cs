/*
 * Turns parsed cut features of a Revit element into operation objects that XmlSerializer writes as
 * XML attributes. Each operation class pairs XmlAttribute properties with static CreateOperation
 * factories. A factory reads distances, dimensions and angles from the cut, converts lengths to
 * millimetres and angles to decimal degrees through MyUnit, and takes the frame from
 * OperationsBvx.GetRederenceSide or from a fixed value. When depth or rotation depends on the
 * whole piece, the factories also query planes and normals through parsedElement.BP. The factories
 * differ on failure: some wrap exceptions in InvalidOperationException, others catch everything
 * and return null, and several return null when a needed input is null.
 */
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.Geometry;

using System;
using System.Xml.Serialization;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    /// <summary>
    /// Rectangular pocket record. The three factories below fill it from housing, rectangular-hole
    /// and mortise cuts, and each one centres both axes.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Pocket : OperationBaseBvx
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        [XmlAttribute()]
        public double ShearAngleXY { get; set; }

        [XmlAttribute()]
        public double ShearAngleYX { get; set; }

        [XmlAttribute()]
        public double DimensionX { get; set; }

        [XmlAttribute()]
        public double DimensionY { get; set; }

        /// <summary>
        /// Center by default, while AlignY has no initializer and so holds the enum's zero value
        /// until a factory assigns it.
        /// </summary>
        [XmlAttribute()]
        public AlignmentType AlignX { get; set; } = AlignmentType.Center;

        [XmlAttribute()]
        public AlignmentType AlignY { get; set; }

        /// <summary>
        /// The housing and mortise factories set this from the depth test below; the
        /// rectangular-hole factory fixes it to false.
        /// </summary>
        [XmlAttribute()]
        public bool Infinite { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        /// <summary>
        /// XmlSerializer writes no attribute for a null string, so PlungeType appears in the output
        /// only after something assigns it.
        /// </summary>
        [XmlAttribute()]
        public string PlungeType { get; set; }


        /// <summary>
        /// Every Pocket gets this Version, including those built by the factories, because an
        /// object initializer runs after the constructor.
        /// </summary>
        public Pocket()
        {
            this.Version = "2.1.0";
        }

        /// <summary>
        /// Builds a pocket from a housing cut. Position and size come straight from the cut, in
        /// millimetres rounded to 2 decimals, while the infinite flag and the rotations also depend
        /// on the element's planes. Returns null when the cut or its CutPositionPlane is null, and
        /// rethrows any other failure wrapped in InvalidOperationException.
        /// </summary>
        public static Pocket CreateOperation(Document doc, IParsedElement parsedElement, HousingCut ci, bool makeInfinite)
        {
            try
            {
                if (ci != null && ci.CutPositionPlane != null)
                {
                    var o = new Pocket
                    {
                        CreatedFromCut = ci,
                        FrameId = OperationsBvx.GetRederenceSide(ci.Position),
                        X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromStart1, doc, 2),
                        Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide, doc, 2),
                        DimensionX = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutLenght, doc, 2),
                        AlignX = AlignmentType.Center,
                        DimensionY = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutWidth, doc, 2),
                        AlignY = AlignmentType.Center,
                        Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutDepth, doc, 2),
                    };
                    // The plane returned for the cut's Position and the plane found by its negated
                    // normal are measured against each other. Their distance, maxPossibleDist, is
                    // the depth limit used for the infinite test.
                    var cPlane = parsedElement.BP.GetBoundingPlaneByPosition(ci.Position);
                    var oppositePlane = parsedElement.BP.FindPlaneByNormal(cPlane.Normal.Negate());

                    double maxPossibleDist = cPlane.DistanceTo(oppositePlane);
                    // The comparison uses raw API units, before any millimetre conversion. Zero
                    // depth counts as infinite even when makeInfinite is false; otherwise the
                    // depth must reach maxPossibleDist. Example: makeInfinite true, CutDepth 0.5
                    // and distance 0.4 give true; makeInfinite false with CutDepth 0.5 gives
                    // false; CutDepth 0 gives true either way.
                    o.Infinite = (makeInfinite && DoubleUtilities.IsMoreOrEqual(ci.CutDepth, maxPossibleDist)) || DoubleUtilities.IsDoublesEqual(ci.CutDepth, 0);

                    // ci.Angle is only the fallback. When AngleDir exists, the angle is instead
                    // measured on CutPositionPlane relative to BP.Right.Normal, and the stored
                    // Angle is ignored.
                    double angle = ci.Angle;
                    if (ci.AngleDir != null)
                    {
                        angle = ci.AngleDir.GetAngleOnPlane(parsedElement.BP.Right.Normal, ci.CutPositionPlane);
                    }
                    o.RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(angle, doc, 2);
                    // Bevel feeds RotationY and RotationAngle feeds RotationX, each converted to
                    // degrees with 2 decimals.
                    o.RotationY = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(ci.Bevel, doc, 2);
                    o.RotationX = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(ci.RotationAngle, doc, 2);


                    return o;
                }
            }
            catch (Exception ex)
            {
                // The caught exception becomes InnerException, so callers see an
                // InvalidOperationException here instead of a null result.
                throw new InvalidOperationException("Failed to create pocket operation from housing cut.", ex);
            }
            // Reached only when ci or its CutPositionPlane is null.
            return null;
        }

        /// <summary>
        /// Rectangular-hole variant with the same position and size mapping. Infinite is always
        /// false, only RotationZ is derived, and the X and Y rotations are zero. Any exception is
        /// swallowed and yields null, unlike the housing and mortise overloads.
        /// </summary>
        public static Pocket CreateOperation(Document doc, IParsedElement parsedElement, RectHoleCut ci)
        {
            try
            {
                if (ci != null && ci.CutPositionPlane != null)
                {
                    var o = new Pocket
                    {
                        CreatedFromCut = ci,
                        FrameId = OperationsBvx.GetRederenceSide(ci.Position),
                        X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromStart1, doc, 2),
                        Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide, doc, 2),
                        DimensionX = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutLenght, doc, 2),
                        AlignX = AlignmentType.Center,
                        DimensionY = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutWidth, doc, 2),
                        AlignY = AlignmentType.Center,
                        Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutDepth, doc, 2),
                        Infinite = false
                    };

                    double angle = ci.Angle;
                    if (ci.AngleDir != null)
                    {
                        angle = ci.AngleDir.GetAngleOnPlane(parsedElement.BP.Right.Normal, ci.CutPositionPlane);
                    }
                    o.RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(angle, doc, 2);
                    o.RotationY = 0;
                    o.RotationX = 0;

                    return o;
                }
            }
            catch
            {

            }
            // Returned both for a null cut or plane and after any caught exception, so callers
            // cannot tell the two cases apart.
            return null;
        }

        /// <summary>
        /// Mortise variant. It also requires AngleDir, because RotationZ is always measured from it
        /// with no fallback to ci.Angle. Infinite follows the same rule as the housing overload,
        /// and the tilt rotations are zero.
        /// </summary>
        public static Pocket CreateOperation(Document doc, IParsedElement parsedElement, MortiseCut ci, bool makeInfinite)
        {
            try
            {
                if (ci != null && ci.CutPositionPlane != null && ci.AngleDir != null)
                {
                    var o = new Pocket
                    {
                        CreatedFromCut = ci,
                        FrameId = OperationsBvx.GetRederenceSide(ci.Position),
                        X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromStart1, doc, 2),
                        Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide, doc, 2),
                        DimensionX = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutLenght, doc, 2),
                        AlignX = AlignmentType.Center,
                        DimensionY = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutWidth, doc, 2),
                        AlignY = AlignmentType.Center,
                        Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutDepth, doc, 2)
                    };

                    var cPlane = parsedElement.BP.GetBoundingPlaneByPosition(ci.Position);
                    var oppositePlane = parsedElement.BP.FindPlaneByNormal(cPlane.Normal.Negate());

                    double maxPossibleDist = cPlane.DistanceTo(oppositePlane);
                    o.Infinite = (makeInfinite && DoubleUtilities.IsMoreOrEqual(ci.CutDepth, maxPossibleDist)) || DoubleUtilities.IsDoublesEqual(ci.CutDepth, 0);

                    double angle = ci.AngleDir.GetAngleOnPlane(parsedElement.BP.Right.Normal, ci.CutPositionPlane);
                    o.RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(angle, doc, 2);
                    o.RotationY = 0;
                    o.RotationX = 0;

                    return o;
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Failed to create pocket operation from mortise cut.", ex);
            }
            return null;
        }
    }

    /// <summary>
    /// Pocket with rounded corners, built from a mortise cut. It adds CornerRadius and names its
    /// infinite flag DepthInfinite.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class RoundedPocket : OperationBaseBvx
    {

        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        [XmlAttribute()]
        public double DimensionX { get; set; }

        [XmlAttribute()]
        public double DimensionY { get; set; }

        [XmlAttribute()]
        public AlignmentType AlignX { get; set; } = AlignmentType.Center;

        [XmlAttribute()]
        public AlignmentType AlignY { get; set; } = AlignmentType.Center;

        [XmlAttribute()]
        public bool DepthInfinite { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public double CornerRadius { get; set; }

        [XmlAttribute()]
        public double ShearAngleXY { get; set; }

        [XmlAttribute()]
        public double ShearAngleYX { get; set; }

        /// <summary>
        /// Unlike the Pocket overloads, nothing is checked for null here. A null cut throws at the
        /// first property read inside the try and ends as a null result.
        /// </summary>
        public static RoundedPocket CreateOperation(Document doc, IParsedElement parsedElement, MortiseCut cI, bool makeInfinite)
        {
            try
            {
                var o = new RoundedPocket
                {
                    CreatedFromCut = cI,
                    FrameId = OperationsBvx.GetRederenceSide(cI.Position),
                    X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, doc, 2),
                    Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, doc, 2),
                    CornerRadius = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CornerRadius, doc, 2),
                    DimensionX = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutLenght, doc, 2),
                    DimensionY = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutWidth, doc, 2),
                    Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, doc, 2)
                };

                var cPlane = parsedElement.BP.GetBoundingPlaneByPosition(cI.Position);
                var oppositePlane = parsedElement.BP.FindPlaneByNormal(cPlane.Normal.Negate());

                double maxPossibleDist = cPlane.DistanceTo(oppositePlane);
                // Same depth test as Pocket, written with extension methods: the flag is set for
                // zero depth, or for a depth of at least the plane distance when makeInfinite is
                // set.
                o.DepthInfinite = (makeInfinite && cI.CutDepth.IsMoreOrEqual(maxPossibleDist)) || cI.CutDepth.IsDoubleEqual(0);

                // Repeats the property initializers, so both axes are centred here regardless of
                // those defaults.
                o.AlignX = AlignmentType.Center;
                o.AlignY = AlignmentType.Center;

                // RotationZ is the only rotation set; RotationX and RotationY keep their default
                // of zero.
                double angle = cI.AngleDir.GetAngleOnPlane(parsedElement.BP.Right.Normal, cI.CutPositionPlane);
                o.RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(angle, doc, 2);

                return o;
            }
            catch
            {

            }
            // Reached only after an exception inside the try.
            return null;
        }
    }

    /// <summary>
    /// Saw cut record with its own Version. The factory accepts a MachineOperation and reads only
    /// its distance, angle and bevel.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SawCut212 : OperationBaseBvx
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        /// <summary>
        /// Neither string is assigned here, and XmlSerializer leaves null strings out of the
        /// output.
        /// </summary>
        [XmlAttribute()]
        public string DoNotSubtractFromPart { get; set; }

        [XmlAttribute()]
        public string AutomaticOffcut { get; set; }


        public SawCut212()
        {
            this.Version = "2.1.2";
        }

        public static SawCut212 CreateOperation(Document doc, MachineOperation cI)
        {
            try
            {
                // The frame is fixed at 3 instead of derived from the cut's Position, and Y and Z
                // are zero, so only X and the two angles vary between cuts.
                return new SawCut212
                {
                    CreatedFromCut = cI,
                    FrameId = 3,
                    X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, doc, 2),
                    Y = 0,
                    Z = 0,
                    RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, doc, 2),
                    RotationY = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel, doc, 2)
                };
            }
            catch
            {

            }
            // Reached only after an exception, such as a null cI.
            return null;
        }
    }

    /// <summary>
    /// Slot record: a length, a depth and a position with three rotations, but no width property.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class Slot : OperationBaseBvx
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        [XmlAttribute()]
        public double DimensionX { get; set; }

        [XmlAttribute()]
        public AlignmentType AlignX { get; set; } = AlignmentType.Center;

        [XmlAttribute()]
        public bool Infinite { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }


        public Slot()
        {
            this.Version = "2.1.0";
        }

        /// <summary>
        /// Builds a slot from a seat cut. It needs InsertionPoint, AngleDir, CutPositionPlane and
        /// both side planes; if any is missing, or on any exception including a null ci, it returns
        /// null. It also changes ci.AngleDir as a side effect.
        /// </summary>
        public static Slot CreateOperation(Document doc, IParsedElement parsedElement, SeatCut ci)
        {
            try
            {
                if (ci.InsertionPoint != null && ci.AngleDir != null && ci.CutPositionPlane != null && ci.LeftSidePlane != null && ci.RightSidePlane != null)
                {
                    var o = new Slot();
                    o.CreatedFromCut = ci;
                    o.Infinite = false;
                    o.FrameId = OperationsBvx.GetRederenceSide(ci.Position);
                    o.DimensionX = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutLenght, doc, 2);
                    o.Depth = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.CutDepth, doc, 2);

                    // X is rounded to 1 decimal, not 2 like the other lengths. DistanceFromStart1
                    // is the fallback, replaced below when a projected insertion point exists.
                    o.X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromStart1, doc, 1);

                    if(ci.InsertionPointOnPositionPlane != null)
                    {
                        // Measures the distance afresh from InsertionPointOnPositionPlane to
                        // BP.StartPlaneForDistance through
                        // CutParsingHelperUtils.DistanceFromStart, so the cut's DistanceFromStart1
                        // is ignored in that case.
                        o.X = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(CutParsingHelperUtils.DistanceFromStart(ci.InsertionPointOnPositionPlane, parsedElement.BP.StartPlaneForDistance), doc, 1);
                    }

                    
                    o.Y = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(ci.DistanceFromReferenceSide, doc, 2);
                    o.Z = 0;
                    // Here Bevel drives RotationX and RotationAngle drives RotationY.
                    o.RotationX = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(ci.Bevel, doc, 2);
                    o.RotationY = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(ci.RotationAngle, doc, 2);

                    // A point 1000000 units along AngleDir from InsertionPoint is tested against
                    // LeftSidePlane. If that point is not in front of the plane by its normal, the
                    // direction is reversed before the angle is measured. The large factor makes
                    // the test depend on the direction rather than on how far the insertion point
                    // itself sits from the plane.
                    if (!PlaneUtils.IsPointInFrontOfPlaneByNormal(ci.InsertionPoint + ci.AngleDir * 1000000, ci.LeftSidePlane))
                    {
                        // This writes back to the SeatCut. Any later reader of ci.AngleDir,
                        // including another operation built from the same cut, sees the flipped
                        // vector.
                        ci.AngleDir = ci.AngleDir.Negate();
                    }

                    // Measured on CutPositionPlane relative to the left side plane's normal, not
                    // to BP.Right.Normal as in Pocket.
                    double a = ci.AngleDir.GetAngleOnPlane(ci.LeftSidePlane.Normal, ci.CutPositionPlane);
                    // Values above 4.71238898038469 are lowered by 6.283185307179586 before the
                    // degree conversion. Example: a = 5.5 becomes about -0.7832, while a = 3.0 is
                    // left as is.
                    if (a > 4.71238898038469)
                    {
                        a -= 6.283185307179586;
                    }

                    o.RotationZ = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(a, doc, 2);
                    return o;
                }
            }
            catch
            {

            }

            // Reached when a required geometry value is null or after a swallowed exception.
            return null;
        }

    }

    /// <summary>
    /// Tenon record whose optional attributes follow XmlSerializer's Specified pattern.
    /// </summary>
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class TenonBvx : OperationBaseBvx
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public double RotationX { get; set; }

        [XmlAttribute()]
        public double RotationY { get; set; }

        [XmlAttribute()]
        public double RotationZ { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double Width { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public AlignmentType AlignLength { get; set; }

        [XmlAttribute()]
        public double Offset { get; set; }

        [XmlAttribute()]
        public double RotationAngle { get; set; }

        [XmlAttribute()]
        public ShapeType Shape { get; set; }

        /// <summary>
        /// XmlSerializer writes Shape only while ShapeSpecified is true, and XmlIgnore keeps the
        /// flag itself out of the XML. CornerRadius, ChamferDepth, ChamferOffset, LengthCorrection
        /// and WidthCorrection are paired the same way. These flags start false, so those values
        /// are left out until a flag is set, while Chamfer has no flag and is always written.
        /// </summary>
        [XmlIgnore()]
        public bool ShapeSpecified { get; set; }

        [XmlAttribute()]
        public double CornerRadius { get; set; }

        [XmlIgnore()]
        public bool CornerRadiusSpecified { get; set; }

        // Corner chamfer
        [XmlAttribute()]
        public bool Chamfer { get; set; }

        [XmlAttribute()]
        public double ChamferDepth { get; set; }

        [XmlIgnore()]
        public bool ChamferDepthSpecified { get; set; }

        [XmlAttribute()]
        public double ChamferOffset { get; set; }

        [XmlIgnore()]
        public bool ChamferOffsetSpecified { get; set; }

        [XmlAttribute()]
        public double LengthCorrection { get; set; }

        [XmlIgnore()]
        public bool LengthCorrectionSpecified { get; set; }

        [XmlAttribute()]
        public double WidthCorrection { get; set; }

        [XmlIgnore()]
        public bool WidthCorrectionSpecified { get; set; }

        public static TenonBvx CreateOperation(Document doc, IParsedElement parsedElement, Tenon cI)
        {
            
            return null;
        }

        /// <summary>
        /// Maps the parsed tenon shape to the output enum: CornerRadius becomes Radius, and Square
        /// becomes Square.
        /// </summary>
        private static ShapeType ConvertToTenonShape(TenonShape cIShape)
        {
            
            switch (cIShape)
            {
                case TenonShape.CornerRadius:
                    return ShapeType.Radius;

                case TenonShape.Square:
                    return ShapeType.Square;


                // Any other TenonShape value falls through to Round.
                default:
                    return ShapeType.Round;
            }
        }
    }
}
