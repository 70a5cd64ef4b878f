/*
 * What the sheathing at one side of one kind of wall join does, per layer: the first and the second
 * layer each have their settings for an L (mitre-like, overlapping) connection and for a butt
 * connection, where the wall ends against the other (the F-prefixed join types).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingLayersConnectionSettings
    {
        public PartConnectionSettings LConnectionFirstLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings LConnectionSecondLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings ButtConnectionFirstLayerSettings { get; set; } = new PartConnectionSettings();

        public PartConnectionSettings ButtConnectionSecondLayerSettings { get; set; } = new PartConnectionSettings();

        /// <summary>The settings of the part's layer (first or second), for a butt connection or an L connection.</summary>
        public PartConnectionSettings GetSettings(PartJoinInfo partJoinInfo, bool isButtConnection = false)
        {
            if (isButtConnection)
            {
                return partJoinInfo.IsFirst ? ButtConnectionFirstLayerSettings : ButtConnectionSecondLayerSettings;
            }

            return partJoinInfo.IsFirst ? LConnectionFirstLayerSettings : LConnectionSecondLayerSettings;
        }
    }
}
