/*
 * Holds the siding trimming result for one siding layer: one SidingTrimmingCurves per side, plus
 * one nested SidingTrimming per opening profile in Openings. Each side pairs its config item with
 * the cut curves, the plane they lie on and the cut depth.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis
{
    public class SidingTrimming
    {
        public SidingTrimmingCurves Bottom { get; set; }
        public SidingTrimmingCurves Top { get; set; }
        public SidingTrimmingCurves Left { get; set; }
        public SidingTrimmingCurves Right { get; set; }
        /// <summary>
        /// Only the top-level result fills this. The per-profile entries inside it leave Openings
        /// null.
        /// </summary>
        public List<SidingTrimming> Openings { get; set; }
    }

    public class SidingTrimmingCurves
    {
        public SidingTrimmingConfigItem Config { get; set; }
        public List<Curve> Curves { get; set; }
        public Plane TrimmingPlane { get; set; }
        /// <summary>
        /// SidingsTrimmer sets this to the siding layer's thickness.
        /// </summary>
        public double Depth { get; set; }

        public SidingTrimmingCurves(SidingTrimmingConfigItem config, List<Curve> curves, Plane trimmingPlane, double depth)
        {
            Config = config;
            Curves = curves;
            TrimmingPlane = trimmingPlane;
            Depth = depth;
        }
    }
}
