/*
 * The secondary framing rules of an advanced configuration, one tab each in the Additional Frames node.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class SecondaryFramingConfiguration
    {
        public List<SecondaryFrameConfiguration> Configurations { get; set; } = new List<SecondaryFrameConfiguration>();

        /// <summary>A new configuration holding one rule.</summary>
        public static SecondaryFramingConfiguration InitNew() => new SecondaryFramingConfiguration
        {
            Configurations = new List<SecondaryFrameConfiguration> { new SecondaryFrameConfiguration() }
        };
    }
}
