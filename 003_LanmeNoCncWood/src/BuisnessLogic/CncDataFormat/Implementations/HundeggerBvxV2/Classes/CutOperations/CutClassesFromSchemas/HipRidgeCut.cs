/*
 * Maps a RipCut onto a hip/ridge cut record. The reference face comes from the cut's position, the
 * cut angle becomes Angle1 in degrees, and the distances become rounded millimetres.
 */
namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
    using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
    using LanmeNo.Revit.UnitUtilities;
    using Autodesk.Revit.DB;
    using System;
    using System.Xml.Serialization;

    [Serializable]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class HipRidgeCut : OperationBaseBvx
    {
        [XmlAttribute]
        public double X  { get; set; }

        [XmlAttribute]
        public double Y { get; set; }

        [XmlAttribute]
        public HipRidgeCutArea Area { get; set; }

        [XmlAttribute]
        public double Height { get; set; }

        [XmlAttribute]
        public double Angle1 { get; set; }

        [XmlAttribute]
        public double Angle2 { get; set; }

        [XmlAttribute]
        public string DoNotSubtractFromPart { get; set; }

        [XmlAttribute]
        public bool AutomaticOffcut { get; set; }

        /// <summary>
        /// Area is always All and Angle2 is always 0. Height takes the distance from the reference
        /// side, Y takes the cut depth, and X stays 0. CreatedFromCut is not filled in. Returns
        /// null if any step throws, for example when cI is null.
        /// </summary>
        public static object CreateOperation(Document doc, IParsedElement parsedElement, RipCut cI)
        {
            try
            {
                HipRidgeCut HipRidge = new HipRidgeCut();
                HipRidge.FrameId = OperationsBvx.GetRederenceSide(cI.Position);
                HipRidge.Angle1 = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, doc);
                HipRidge.Angle2 = 0;
                HipRidge.Area = HipRidgeCutArea.All;
                HipRidge.Height = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.DistanceFromReferenceSide, doc);
                HipRidge.Y = MyUnit.ConvertToMillimetersFromApiWithRounding(cI.Depth, doc);
                return HipRidge;
            }
            catch
            {
            }

            return null;
        }
    }
}
