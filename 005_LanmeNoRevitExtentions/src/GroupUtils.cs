using LanmeNo.Global;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace LanmeNo.Revit.Extentions
{
    /// <summary>
    /// Field-group helpers of the browsers' grouping configuration. (027's LanmeNo.ElementUtils.GroupUtils
    /// handles Revit groups; this one stands in the browsers' own namespace, which their lookups reach first.)
    /// </summary>
    public static class GroupUtils
    {
        /// <summary>
        /// The field groups the selected fields belong to, by the group names each field of the
        /// filter lists ("Costs" is the Cost group); None when no selected field names a group.
        /// </summary>
        public static ElementFieldGroups GetAgregattedGroupsFromFields(ElementFilterSelected filterSelected, ElementFilter filter)
        {
            ElementFieldGroups groups = ElementFieldGroups.None;
            if (filterSelected?.Fields == null || filter?.Fields == null)
            {
                return groups;
            }
            foreach (string fieldName in filterSelected.Fields)
            {
                Field field = filter.GetField(fieldName);
                if (field?.GroupCollection == null)
                {
                    continue;
                }
                foreach (string group in field.GroupCollection)
                {
                    groups |= GetGroup(group);
                }
            }
            return groups;
        }

        private static ElementFieldGroups GetGroup(string name)
        {
            switch (name)
            {
                case "Common": return ElementFieldGroups.Common;
                case "Architectural": return ElementFieldGroups.Architectural;
                case "Mechanical": return ElementFieldGroups.Mechanical;
                case "Host": return ElementFieldGroups.Host;
                case "Cost":
                case "Costs": return ElementFieldGroups.Cost;
                case "Assembly": return ElementFieldGroups.Assembly;
                case "BID": return ElementFieldGroups.BID;
                default: return ElementFieldGroups.None;
            }
        }
    }
}
