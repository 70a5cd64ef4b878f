/*
 * The additional opening offsets of one side of a sheathed wall: for each kind of opening (window,
 * door, other opening) the settings of its first and second layer, also read by layer as the
 * settings of each kind of opening.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingLayerOpeningOffsets
    {
        public SheathingLayersSettings<SheathingOpeningLayerSettings> Window { get; set; } = new SheathingLayersSettings<SheathingOpeningLayerSettings>();

        public SheathingLayersSettings<SheathingOpeningLayerSettings> Door { get; set; } = new SheathingLayersSettings<SheathingOpeningLayerSettings>();

        public SheathingLayersSettings<SheathingOpeningLayerSettings> Opening { get; set; } = new SheathingLayersSettings<SheathingOpeningLayerSettings>();

        [XmlIgnore]
        public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> FirstLayerOpenings =>
            new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
            {
                { SheathingOpeningType.Window, Window.FirstLayer },
                { SheathingOpeningType.Door, Door.FirstLayer },
                { SheathingOpeningType.Opening, Opening.FirstLayer }
            };

        [XmlIgnore]
        public Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings> SecondLayerOpenings =>
            new Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>
            {
                { SheathingOpeningType.Window, Window.SecondLayer },
                { SheathingOpeningType.Door, Door.SecondLayer },
                { SheathingOpeningType.Opening, Opening.SecondLayer }
            };
    }
}
