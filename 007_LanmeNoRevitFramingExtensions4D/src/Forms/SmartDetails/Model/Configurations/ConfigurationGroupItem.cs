/*
 * Models a selectable configuration group with a "-1" placeholder meaning no assignment; Equals
 * and hashing go by Id, while IsEqualTo goes by display name.
 */
using Ac.Mui;
using LanmeNo.Common.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations
{
    public class ConfigurationGroupItem : DisplayModel
    {
        #region Constructors

        public ConfigurationGroupItem()
        {
        }

        public ConfigurationGroupItem(string id, string name) : base(id, name)
        {
        }

        #endregion

        #region Comparer Logic

        public bool IsEqualTo(ConfigurationGroupItem other)
        {
            return base.Name == other.Name;
        }

        public static ConfigurationGroupItem GetNotAssignedItem()
        {
            return new ConfigurationGroupItem("-1", Localization.GetString("labelNotAssigned"));
        }

        public bool IsValidConfigurationGroup()
        {
            // Matching is by name, so any group named like the localized not-assigned label counts
            // as invalid, whatever its Id.
            return !this.IsEqualTo(GetNotAssignedItem());
        }

        public override bool Equals(object obj)
        {
            ConfigurationGroupItem item = obj as ConfigurationGroupItem;
            if (item == null)
            {
                return false;
            }

            // Items with the same Id are equal even if their names differ, matching GetHashCode so
            // hash-based collections stay consistent.
            return base.Id == item.Id;
        }

        public override int GetHashCode()
        {
            return base.Id.GetHashCode();
        }

        #endregion
    }
}
