/*
 * Bundles the beam, the cut being parsed and eight beam planes into one argument object for slot
 * bounding calculations. EndCutPosition can be set only from inside its own assembly.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Geometry;
using Enums = LanmeNo.GeometryAnalyzer.Enums;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.FrontSlotCuts
{
    public class SlotBoundingProviderArgs
    {
        public IParsedElement BeamM { get; set; }
        public CutInfo Cut { get; set; }
        
        public Plane CPP { get; set; }
        public Plane OCPP { get; set; }
        public Plane LSP { get; set; }
        public Plane RSP { get; set; }
        public Plane ESP { get; set; }
        public Plane CFP { get; set; }
        public Plane LSFP { get; set; }
        public Plane RSFP { get; set; }
        
        public Enums.CutPosition EndCutPosition { get; internal set; }
    }
    
}
