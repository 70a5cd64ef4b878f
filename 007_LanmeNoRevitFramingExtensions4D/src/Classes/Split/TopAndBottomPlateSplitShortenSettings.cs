/*
 * How the plates of a frame end connection are split and shortened or lengthened at the join:
 * the top plates, bottom plates, top covers and bottom pads, each by item of its plate block;
 * whether the plate ends are cut by the connection's angle; and whether its settings are shown
 * expanded. Belongs to one connection (Owner), which makes it on first use.
 */
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split
{
    public class TopAndBottomPlateSplitShortenSettings
    {
        public TopAndBottomPlateSplitShortenSettings()
        {
        }

        public TopAndBottomPlateSplitShortenSettings(RotatableConnectionBase owner)
        {
            Owner = owner;
        }

        /// <summary>The connection these settings belong to.</summary>
        [XmlIgnore]
        public RotatableConnectionBase Owner { get; set; }

        public PlateSplitShortenSettings TopPlate { get; set; } = new PlateSplitShortenSettings();

        public PlateSplitShortenSettings BottomPlate { get; set; } = new PlateSplitShortenSettings();

        public PlateSplitShortenSettings TopCover { get; set; } = new PlateSplitShortenSettings();

        public PlateSplitShortenSettings BottomPad { get; set; } = new PlateSplitShortenSettings();

        /// <summary>Whether the plate ends are cut by the angle of the connection.</summary>
        public bool CutEndByConnectionAngle { get; set; }

        /// <summary>Whether the settings are shown expanded.</summary>
        [XmlIgnore]
        public bool IsExpanded { get; set; }
    }
}
