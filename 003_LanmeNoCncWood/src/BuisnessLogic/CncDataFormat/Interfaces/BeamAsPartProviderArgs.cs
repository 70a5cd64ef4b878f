/*
 * Carries a parsed host frame, one of its layers and one beam with its cuts as a single argument
 * object. All three properties remain settable after construction.
 */
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces {
    public class BeamAsPartProviderArgs {
        public IParsedHost Frame { get; set; }
        public IParsedLayer Layer { get; set; }
        public IParsedBeamWithCuts Beam { get; set; }
        public BeamAsPartProviderArgs(IParsedHost frame, IParsedLayer layer, IParsedBeamWithCuts beam) {
            this.Frame = frame;
            this.Layer = layer;
            this.Beam = beam;
        }
    }
}
