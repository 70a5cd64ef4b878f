/*
 * Holds an arch cut operation record and builds it from a parsed ArcCut. CreateOperation copies
 * the cut's reference side, depth, length and distance from the member start into XML attributes,
 * converted to millimetres, and fixes the arch shape and alignment.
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
    public class ArchCut : OperationBaseBvx
    {
        [XmlAttribute()]
        public double X { get; set; }

        [XmlAttribute()]
        public double Y { get; set; }

        [XmlAttribute()]
        public double Z { get; set; }

        [XmlAttribute()]
        public ArchCutArch Arch { get; set; }

        [XmlAttribute()]
        public AlignmentType AlignX { get; set; }

        [XmlAttribute()]
        public double Depth { get; set; }

        [XmlAttribute()]
        public double Length { get; set; }


        /// <summary>
        /// Any exception makes this return null instead of throwing, so callers must check the
        /// result; Y is never set here and serializes as 0.
        /// </summary>
        public static ArchCut CreateOperation(Document doc, IParsedElement parsedElement, ArcCut cI)
        {
            try
            {
                var operationObj = new ArchCut();
                operationObj.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                operationObj.Depth = cI.CutDepth.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                operationObj.Length = cI.CutLenght.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                operationObj.X = cI.DistanceFromStart1.ConvertToMillimetersFromApiWithRoundingSpecified(doc, 9);
                // Z repeats Depth, so both attributes carry the same value: a 25 mm deep cut gives
                // Depth=25 and Z=25.
                operationObj.Z = operationObj.Depth;
                // AlignX and Arch are constants and are not read from cI, so every arch cut built
                // here is centred and convex.
                operationObj.AlignX = AlignmentType.Center;
                operationObj.Arch = ArchCutArch.Convex;
                return operationObj;
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
}
