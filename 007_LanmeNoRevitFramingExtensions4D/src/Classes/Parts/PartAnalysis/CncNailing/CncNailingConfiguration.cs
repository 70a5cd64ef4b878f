/*
 * The CNC nailing settings of a sheathing configuration: one item for each kind of setting, each
 * with its values per sheathing layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing
{
    public class CncNailingConfiguration
    {
        /// <summary>
        /// Nail spacing a new item of a spacing kind starts with: 150 mm, in feet.
        /// </summary>
        public const double DefaultNailingSpacing = 150d / 304.8;

        public List<CncNailingConfigItem> ConfigItems { get; set; } = new List<CncNailingConfigItem>();

        /// <summary>
        /// A set holding an item for every kind of setting.
        /// </summary>
        public static CncNailingConfiguration InitNew()
        {
            var configuration = new CncNailingConfiguration();
            configuration.AddMissingConfigItems();
            return configuration;
        }

        /// <summary>
        /// Adds an item for every kind of setting the set lacks; spacings start at
        /// DefaultNailingSpacing, everything else at 0.
        /// </summary>
        public void AddMissingConfigItems()
        {
            if (ConfigItems == null)
            {
                ConfigItems = new List<CncNailingConfigItem>();
            }
            foreach (NailingLineOffsetType offsetType in Enum.GetValues(typeof(NailingLineOffsetType)))
            {
                if (!ConfigItems.Any(x => x.NailingOffsetType == offsetType))
                {
                    ConfigItems.Add(new CncNailingConfigItem(offsetType, IsSpacing(offsetType) ? DefaultNailingSpacing : 0d));
                }
            }
        }

        private static bool IsSpacing(NailingLineOffsetType offsetType)
        {
            return offsetType == NailingLineOffsetType.NailingSpacing || offsetType == NailingLineOffsetType.NailingSpacingInterior ||
                offsetType == NailingLineOffsetType.NailingSpacingExterior || offsetType == NailingLineOffsetType.NailingSpacingForA;
        }

        public double GetLayerValue(NailingLineOffsetType offsetType, int layerNumber)
        {
            var item = ConfigItems?.Find(x => x.NailingOffsetType == offsetType);
            return item?.GetValueForLayer(layerNumber) ?? 0d;
        }

        public double GetOffset(NailingLineOffsetType offsetType, int layerNumber)
        {
            return GetLayerValue(offsetType, layerNumber);
        }

        public NailingLinePosition GetNailingLinePosition(NailingLineOffsetType offsetType, int layerNumber)
        {
            var item = ConfigItems?.Find(x => x.NailingOffsetType == offsetType);
            return item?.LinePosition ?? NailingLinePosition.None;
        }
    }
}
