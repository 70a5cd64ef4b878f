/*
 * A single-layer wall type smart walls may build from: its name and its thickness in Revit's
 * internal units.
 */
namespace Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes
{
    public class SingleLayerWallInfo
    {
        public string Name { get; set; }

        public double ThicknessApi { get; set; }
    }
}
