using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// A parsed configuration entry with the offsets of the elements it makes.
    /// </summary>
    public class JoinConfigurationData
    {
        public JoinConfigurationData(JoinConfigurationSubItems item, List<JoinConfigurationSubItemsSubItem> subItems)
        {
            Item = item;
            SubItems = subItems;
        }

        public JoinConfigurationSubItems Item { get; }

        public List<JoinConfigurationSubItemsSubItem> SubItems { get; }
    }
}
