/*
 * Holds a birdsmouth operation as XML attributes and builds it from a parsed BirdMouthSimple cut.
 * CreateOperation reads the reference side, roof pitch, purlin width, start distance, depth and
 * orientation from the cut, converting lengths to millimetres and the pitch to degrees, and fixes
 * the other values. The drilling attributes follow the XmlSerializer Specified pattern, so most of
 * them reach the XML only when their flag is set.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable()]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class BirdsMouth : OperationBaseBvx
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public Position Position { get; set; }

        [XmlAttribute()]
        public double RoofPitch { get; set; }

        [XmlAttribute()]
        public double BaseAngleRight { get; set; }

        [XmlAttribute()]
        public DepthType BirdsMouthDepthType { get; set; }

        [XmlAttribute()]
        public double BirdsMouthDepthValue { get; set; }

        /// <summary>
        /// CreateOperation leaves this string null, and XmlSerializer omits an attribute whose
        /// value is null.
        /// </summary>
        [XmlAttribute()]
        public string PurlinWidthInfinite { get; set; }

        [XmlAttribute()]
        public double PurlinWidth { get; set; }

        [XmlAttribute()]
        public BirdsMouthDrillingParameterUse DrillingParameterUse { get; set; }

        [XmlAttribute()]
        public int DrillingCount { get; set; }

        [XmlAttribute()]
        public double DrillingTranslationX { get; set; }

        /// <summary>
        /// Each XxxSpecified flag is not itself written but tells XmlSerializer whether to write
        /// the matching Xxx attribute. These flags default to false, so the drilling values below
        /// stay out of the XML unless a caller sets both the value and its flag.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool DrillingTranslationXSpecified { get; set; }

        [XmlAttribute()]
        public double DrillingDiameter { get; set; }

        [XmlIgnoreAttribute()]
        public bool DrillingDiameterSpecified { get; set; }

        [XmlAttribute()]
        public double DrillingMinDiameter { get; set; }

        [XmlIgnoreAttribute()]
        public bool DrillingMinDiameterSpecified { get; set; }

        [XmlAttribute()]
        public double DrillingMaxDiameter { get; set; }

        [XmlIgnoreAttribute()]
        public bool DrillingMaxDiameterSpecified { get; set; }

        [XmlAttribute()]
        public double DrillingMinTranslationX { get; set; }

        [XmlIgnoreAttribute()]
        public bool DrillingMinTranslationXSpecified { get; set; }

        [XmlAttribute()]
        public double DrillingMaxTranslationX { get; set; }

        [XmlIgnoreAttribute()]
        public bool DrillingMaxTranslationXSpecified { get; set; }

        [XmlAttribute()]
        public double DoubleHoleDimension { get; set; }

        [XmlIgnoreAttribute()]
        public bool DoubleHoleDimensionSpecified { get; set; }

        [XmlAttribute()]
        public BirdsMouthDrillingPosition DrillingPosition { get; set; }

        [XmlIgnoreAttribute()]
        public bool DrillingPositionSpecified { get; set; }

        [XmlAttribute()]
        public bool DoNotSubtractFromPart { get; set; }

        [XmlAttribute()]
        public bool AutomaticOffcut { get; set; }

        /// <summary>
        /// Defaults to true, unlike the other flags, so DrillingParameterUse is always written;
        /// CreateOperation sets it to ManualInput.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool DrillingParameterUseSpecified { get; set; } = true;


        /// <summary>
        /// Any exception is swallowed and null returned, so callers must check the result; Y and
        /// DrillingCount keep their default of 0.
        /// </summary>
        public static BirdsMouth CreateOperation(Document doc, IParsedElement parsedElement, BirdMouthSimple cI)
        {
            try
            {
                var operationObj = new BirdsMouth();
                operationObj.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                // Inclination1 becomes RoofPitch in degrees with 2 as the rounding argument, while
                // the lengths here use 9.
                operationObj.RoofPitch = cI.Inclination1.ConvertToDecimalDegreesFromApiWithRoundingSpecified(doc, 2);
                operationObj.PurlinWidth = cI.CutWidth.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                operationObj.X = cI.DistanceFromStart1.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                operationObj.BirdsMouthDepthType = DepthType.Depth;
                // BaseAngleRight is always 90, whatever the cut's geometry.
                operationObj.BaseAngleRight = 90;
                operationObj.DrillingParameterUse = BirdsMouthDrillingParameterUse.ManualInput;
                // Only a Positive orientation gives Right; Negative or any other value gives Left.
                operationObj.Position = cI.Orientation == LanmeNo.Geometry.VectorDirection.Positive
                    ? Position.Right
                    : Position.Left;
                operationObj.BirdsMouthDepthValue =
                    cI.DepthOfConnectionEdgeToCutPositionSide.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                return operationObj;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
