using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public class ConfigurationGroup
    {
        public List<ConfigurationGroupItem> Groups { get; set; } = new List<ConfigurationGroupItem>();

        public ConfigurationGroup()
        {
        }

        public bool ContainsGroup(ConfigurationGroupItem group, IEnumerable<ConfigurationGroupItem> availableGroups)
        {
            if (group != null && group.Id == "-1") // if this is a group that we have fixed (like the -- no selection group)
            {
                if (Groups == null || !Groups.Any() || Groups.All(g => availableGroups.All(a => !(a.IsEqualTo(g))) ))
                {
                    return true;
                }
            }

            if (group == null || Groups == null)
            {
                return false;
            }

            // If there is a configuration that has a group that we already added, then we want to return false and not add this group again
            return Groups.Any(x => x.IsEqualTo(group));
        }
    }
}
