using System;
using System.Xml.Serialization;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using Autodesk.Revit.DB;
using LanmeNo.Revit.UnitUtilities;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.HundeggerBvxV2.Classes.CutOperations.CutClassesFromSchemas
{
    [Serializable]
    [System.Xml.Serialization.XmlRoot(Namespace = "", IsNullable = false)]
    public class SawCut211 : OperationBaseBvx
    {
        [System.Xml.Serialization.XmlAttribute()]
        public string Description { get; set; }

        /// <summary>
        /// Рухливість на осі Х
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public double X { get; set; }

        /// <summary>
        /// Задає положення ручки на осі Y вкінці пропилу
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public double Y { get; set; }

        /// <summary>
        /// Задає переміщення ручки на осі Z на кінці пропилу
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public double Z { get; set; }

        /// <summary>
        /// Задає кут повороту ручки навколо осі X для кінцевої точки пропилу
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public double Rotation { get; set; }

        /// <summary>
        /// Задає кут нахилу ручки навколо осі Y на кінці пропилу
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public double Bevel { get; set; }

        /// <summary>
        /// Задає кут повороту ручки навколо осі Z на кінці пропилу
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        public double Angle { get; set; }


        [System.Xml.Serialization.XmlAnyAttribute()]
        public System.Xml.XmlAttribute[] AnyAttr { get; set; }

        public SawCut211()
        {
            Version = "2.1.1";
        }

    }

}
