/*
 * One CNC nailing setting: its value for each sheathing layer, counted from the core outwards
 * (the first value is layer 1's), and what side offsets are measured from.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class CncNailingConfigItem
    {
        public NailingLineOffsetType NailingOffsetType { get; set; }

        public List<double> LayerValues { get; set; } = new List<double>();

        public NailingLinePosition LinePosition { get; set; } = NailingLinePosition.None;

        public CncNailingConfigItem()
        {
        }

        public CncNailingConfigItem(NailingLineOffsetType nailingOffsetType, double defaultValue)
        {
            NailingOffsetType = nailingOffsetType;
            LayerValues.Add(defaultValue);
        }

        /// <summary>
        /// A layer beyond the stored values takes the last one; with no values the result is 0.
        /// </summary>
        public double GetValueForLayer(int layerNumber)
        {
            if (LayerValues == null || LayerValues.Count == 0)
            {
                return 0d;
            }
            if (layerNumber < 1)
            {
                layerNumber = 1;
            }
            return layerNumber <= LayerValues.Count ? LayerValues[layerNumber - 1] : LayerValues.Last();
        }
    }
}
