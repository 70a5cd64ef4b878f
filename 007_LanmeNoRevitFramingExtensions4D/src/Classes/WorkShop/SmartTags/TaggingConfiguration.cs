using System;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    /// <summary>The tagging configuration a group of tags was placed by, named in the persisted tag group.</summary>
    public class TaggingConfiguration
    {
        public Guid ID { get; set; } = Guid.Empty;

        public string Name { get; set; } = "";
    }
}
