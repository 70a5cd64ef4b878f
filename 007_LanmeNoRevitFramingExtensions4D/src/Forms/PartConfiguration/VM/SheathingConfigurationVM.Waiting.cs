/*
 * The part of SheathingConfigurationVM that names the modified part's layer (PartLayerMetadata): the window's
 * Visibility and how it is set for an opening modification.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Modify;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public partial class SheathingConfigurationVM
    {
        [System.Xml.Serialization.XmlIgnore]
        public VisibilitySettings Visibility { get; set; }

        /// <summary>
        /// Prepares the configuration for modifying the split of one layer around its openings: the
        /// window shows the settings of the layer the openings' part belongs to.
        /// </summary>
        public void UpdateForOpeningModification(ModifyOpeningPartLayerMetadata partLayerMetadata)
        {
            Visibility = new VisibilitySettings(partLayerMetadata);
        }

        /// <summary>
        /// The layer a modified part belongs to: which side of the wall it is on, whether it is the first
        /// layer and how the wall is joined at its ends.
        /// </summary>
        public class VisibilitySettings
        {
            public VisibilitySettings(PartLayerMetadata partLayerMetadata)
            {
                PartLayerMetadata = partLayerMetadata;
            }

            public PartLayerMetadata PartLayerMetadata { get; }
        }
    }
}
