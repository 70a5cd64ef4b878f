/*
 * Holds a dovetail mortise operation as XML attributes and builds it from a parsed DovetailMortise
 * cut. CreateOperationAlongSideByDetail picks the reference side from the cut's orientation. It
 * copies position, length, depth and width in millimetres and rotation and flank angle in degrees,
 * and fixes Cone and RoundEnd. When the cut carries no flank angle, it derives one from the
 * cutting element's "CNC Width" parameter and the cut depth.
 */
using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.ElementUtils;
using LanmeNo.Utilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.Geometry;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable()]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class DovetailMortiseBvx:OperationBaseBvx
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
        public bool MortiseLengthInfinite { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }

        [XmlAttribute()]
        public double Width { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public double MiddlePlane { get; set; }

        [XmlAttribute()]
        public double FlankAngle { get; set; }

        [XmlAttribute()]
        public double Cone { get; set; }

        [XmlAttribute()]
        public double Offset { get; set; }

        [XmlAttribute()]
        public double RotationAngle { get; set; }

        [XmlAttribute()]
        public bool RoundEnd { get; set; }

        [XmlAttribute()]
        public double WidthCorrection { get; set; }

        [XmlIgnoreAttribute()]
        public bool WidthCorrectionSpecified { get; set; }

        [XmlAttribute()]
        public double OffsetCorrection { get; set; }

        [XmlIgnoreAttribute()]
        public bool OffsetCorrectionSpecified { get; set; }

        [XmlAttribute()]
        public bool DoNotSubtractFromPart { get; set; }

        [XmlAttribute()]
        public bool AutomaticOffcut { get; set; }

        public DovetailMortiseBvx()
        {
            // Stamps this record's own Version on every instance, a value that differs from the
            // one the contour classes use.
            Version = "2.1.0";
        }

        /// <summary>
        /// Returns null when cI is null; otherwise CreatedFromCut keeps the source cut on the
        /// result.
        /// </summary>
        public static DovetailMortiseBvx CreateOperationAlongSideByDetail(Document doc, IParsedElement parsedElement,
            DovetailMortise cI)
        {
            DovetailMortiseBvx operationObj = null;

            try
            {
                if (cI != null)
                {
                    operationObj = new DovetailMortiseBvx();
                    operationObj.CreatedFromCut = cI;
                    // получаем обозначение ориентации детали
                    operationObj.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                    // The side chosen from Position just above stands only when Orientation is
                    // neither Positive nor Negative; otherwise the orientation picks the side.
                    if (cI.Orientation == VectorDirection.Positive)
                    {
                        operationObj.FrameId = OperationsBvx.GetRederenceSide(CutPosition.Positive);
                    }
                    else if (cI.Orientation == VectorDirection.Negative)
                    {
                        operationObj.FrameId = OperationsBvx.GetRederenceSide(CutPosition.Negative);
                    }

                    operationObj.X = cI.DistanceFromStart1.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                    operationObj.Y = cI.CrossMeas.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                    operationObj.Length = cI.CutLength.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                    operationObj.Depth = cI.CutDepth.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                    operationObj.Width = cI.CutWidth.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                    operationObj.RotationZ = cI.Angle.ConvertToDecimalDegreesFromApiWithRoundingSpecified(doc, 2);
                    // For the DovetailWith45Rotation type, RotationZ is written as 0, whatever
                    // cI.Angle holds.
                    if (cI.Type == CutType.DovetailWith45Rotation)
                    {
                        operationObj.RotationZ = 0;
                    }

                    operationObj.Cone = 0;
                    operationObj.FlankAngle = cI.FlankAngle.ConvertToDecimalDegreesFromApiWithRoundingSpecified(doc, 2);
                    // A flank angle equal to 0 is treated as unknown. A replacement is computed
                    // only when a cutting element exists, has no "CNC Flank Angle" parameter, and
                    // has a "CNC Width" that is non-zero and wider than the cut; otherwise
                    // FlankAngle stays 0.
                    if (cI.FlankAngle.IsDoublesEqual(0))
                    {
                        // если не возможно вычислить -расчитать угол скоса стенок (боков) при запиле ласточкиного хвоста
                        // и в текущем элементе не хранится заранее рассичтанное значение угла
                        // попробуем рассчитать его принудительно
                        var cuttingElement = cI.CutData?.CuttingElement;
                        if (cuttingElement != null && cuttingElement.GetParameter_InstanceOrType("CNC Flank Angle") == null)
                        {
                            {
                                var cncWidth =
                                    cuttingElement.GetParameter_InstanceOrType("CNC Width")
                                        .GetParameterValueAsDoubleNotNullable();

                                if (!cncWidth.IsDoublesEqual(0) && cncWidth > cI.CutWidth)
                                {
                                    // при условии что cncWidth заполнен и cncWidth>0
                                    // рассчитаем угол по нашей формуле
                                    var delta = (cncWidth - cI.CutWidth) / 2;
                                    var radians = cI.CutDepth / delta;
                                    operationObj.FlankAngle = 90 - System.Math.Atan(radians).ConvertToDecimalDegreesFromApiWithRoundingSpecified(doc, 2);
                                }
                            }
                        }
                    }

                    // RoundEnd is always false, while Offset, MiddlePlane, MortiseLengthInfinite
                    // and the correction values stay at their defaults.
                    operationObj.RoundEnd = false;
                    return operationObj;
                }
            }
            catch
            {
            }

            // Exceptions are swallowed. Because operationObj is assigned early, a failure after
            // construction returns the object filled up to that point rather than null.
            return operationObj;
        }
    }
}
