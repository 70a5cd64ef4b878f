/*
 * One framing member of an EasyFrame .ezf building component: its elevation and plan-view
 * outlines, names, identity and sizes in decimal inches. Written from its callers
 * (BeamAsEasyFramePartProvider fills it, EasyFrameFormat and EasyFrameEzx read it).
 */
using System.Collections.Generic;

namespace EasyFrameEzf.EasyFrameEzf
{
    public class Part
    {
        public List<PlotPoint> ElevationPoints { get; set; }
        public List<PlotPoint> PlanviewPoints { get; set; }
        public string PartUniqueId { get; set; }
        public string Material { get; set; }
        public string PartTypeName { get; set; }
        public int FamilyTypeId { get; set; }
        public string PartId { get; set; }
        public bool CutMe { get; set; }
        public int BundleLayer { get; set; }
        public string SpecialInstructions { get; set; }
        public string SubAssemblyName { get; set; }
        public double SubAssemblyInnerWidth { get; set; }
        public double SubAssemblyStartX { get; set; }
        public double SubAssemblyEndX { get; set; }
        public double SheathingOffsetLeft { get; set; }
        public double SheathingOffsetRight { get; set; }
        public double Thickness { get; set; }
        public double Width { get; set; }
        public double BuildingComponentDepth { get; set; }
        public double ComponentHeight { get; set; }
        public double ComponentLength { get; set; }
    }
}
