/*
 * Pairs one machined frame with its parts, split into those with an analyzer setting keyed by
 * string and those without one, kept as Revit elements.
 */
using LanmeNo.CncWood.ExporterConfiguration;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.LayeredFrame
{
    public class CncFrameWithPartsConfig
    {
        public ICncFrame Frame { get; private set; }
        /// <summary>
        /// Both collections start empty rather than null.
        /// </summary>
        public Dictionary<string, FrameAnalyzerConfiguration> PartsWithConfigs { get; set; } = new Dictionary<string, FrameAnalyzerConfiguration>();
        public List<Element> PartsWithoutConfig = new List<Element>();

        public CncFrameWithPartsConfig(ICncFrame frame)
        {
            Frame = frame;
        }

    }
}
