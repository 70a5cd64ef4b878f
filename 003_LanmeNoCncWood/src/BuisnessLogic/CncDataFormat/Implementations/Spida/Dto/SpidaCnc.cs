/*
 * Holds Spida saw-file header record templates, each a record tag, a comma and a value, some with
 * a {0} format slot. It also carries the parsed frame, which XML serialization skips.
 */
using System.Xml.Serialization;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Spida.Dto
{
    public class SpidaCnc
    {
        public string APP { get; set; } = "APP,{0}";
        public string DTE { get; set; } = "DTE,{0}";
        public string COM { get; set; } = "COM,Spida Saw Format file";
        public string VER { get; set; } = "VER,2.0";
        public string UNT { get; set; } = "UNT,MM";
        public string JOB { get; set; } = "JOB,{0}";
        [XmlIgnore]
        public IParsedHost ParsedFrame { get; set; }
    }
}
