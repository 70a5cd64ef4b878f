/*
 * Bundles an analysed part with its nailing sources, the frame it is nailed to, and the directions
 * and depth used to extrude it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.UnitUtilities;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame
{
    public class PartNailingInfo
    {
        public PartAnalysisInfo PartInfo { get; set; }

        public List<PartNailingSource> PartNailingSources { get; set; }
        public TotalFrame PartNailedToFrame { get; set; }
        public XYZ ExtrusionDir { get; set; }
        public XYZ DirectionFromFrameToSheathing { get; set; }
        /// <summary>
        /// Stays 1.0 unless a caller sets another depth.
        /// </summary>
        public double ExtrusionDepth { get; set; } = 1.0;

        public PartNailingInfo(PartAnalysisInfo partInfo, List<PartNailingSource> partNailingSources)
        {
            PartInfo = partInfo;
            PartNailingSources = partNailingSources;
        }
    }
}
