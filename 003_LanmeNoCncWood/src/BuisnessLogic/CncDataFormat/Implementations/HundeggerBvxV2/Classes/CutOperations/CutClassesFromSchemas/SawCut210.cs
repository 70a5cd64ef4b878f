/*
 * Builds a version 2.1.0 saw-cut operation and serializes it as XML attributes for the BVX output.
 * CreateOperation reads a MachineOperation and converts its Revit angles and distance through
 * MyUnit, using the given Document. It then fills the attribute properties. Any exception inside
 * it is swallowed and null is returned, so callers must expect null. Attributes that match no
 * property are kept in AnyAttr across a read and write.
 */
using LanmeNo.GeometryAnalyzer.Enums;
using System;
using System.Xml.Serialization;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.UnitUtilities;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class SawCut210 : OperationBaseBvx
    {
        /// <summary>
        /// Sets only ReferenceSide, FrameId, Orientation, Angle, Bevel and LengthMeas. CrossMeas1
        /// and CrossMeas2 stay 0 and are still written as 0. Description stays null, so it is left
        /// out.
        /// </summary>
        public static SawCut210 CreateOperation(Document doc, MachineOperation cI)
        {
            try
            {
                var op = new SawCut210();

                op.ReferenceSide = 3; // 1,2,3 - прямокутник основи 3 сторона
                op.FrameId = 3; //за замовчуванням
                op.Orientation = CutSideId(cI);
                op.Angle = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, doc, 2);
                op.Bevel = MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel, doc, 2);
                // DistanceFromStart1 becomes LengthMeas in millimetres, with 2 passed as the
                // rounding argument, the same as for the two angles above.
                op.LengthMeas = MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, doc, 2);


                return op;

            }
            catch
            {
                // ignore 
            }
            return null;
        }

        /// <summary>
        /// Any position other than CutPosition.Left maps to SawCutOrientation.Right, not only an
        /// explicit Right.
        /// </summary>
        private static SawCutOrientation CutSideId(MachineOperation cI)
        {
            return cI.Position == CutPosition.Left ? SawCutOrientation.Left : SawCutOrientation.Right;
        }


        [XmlAttribute()]
        public SawCutOrientation Orientation { get; set; }

        /// <summary>
        /// Cut angle
        /// </summary>
        [XmlAttribute()]
        public double Angle { get; set; }

        /// <summary>
        /// Miter angle
        /// </summary>
        [XmlAttribute()]
        public double Bevel { get; set; }

        /// <summary>
        /// Distance from reference point
        /// </summary>
        [XmlAttribute()]
        public double LengthMeas { get; set; }

        [XmlAttribute()]
        public double CrossMeas1 { get; set; }

        [XmlAttribute()]
        public double CrossMeas2 { get; set; }

        [XmlAttribute()]
        public string Description { get; set; }

        /// <summary>
        /// Special Attribute
        /// Auxiliary side
        /// </summary>
        [XmlAttribute()]
        public int ReferenceSide { get; set; } = 3;
        
        [XmlAnyAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr { get; set; }

        /// <summary>
        /// The ReferenceSide initializer runs before this body, so a default-constructed instance
        /// already has ReferenceSide 3 and the inherited Version "2.1.0".
        /// </summary>
        public SawCut210()
        {
            Version = "2.1.0";
        }
    }
}
