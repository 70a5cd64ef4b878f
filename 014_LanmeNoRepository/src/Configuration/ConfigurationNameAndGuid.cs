/*
 * Holds a configuration's name and GUID and defines equality on the GUID alone, so two instances
 * with different names but the same GUID are equal and share a hash code.
 */
using LanmeNo.Repository.Configuration.Interfaces;
using LanmeNo.Utilities;

namespace LanmeNo.Repository.Configuration 
{
    public class ConfigurationNameAndGuid : IConfiguration
    {
        public ConfigurationNameAndGuid()
        {

        }

        public ConfigurationNameAndGuid(IXmlConfiguration config)
        {
            // A null config leaves both properties null.
            ConfigurationName = config?.ConfigurationName;
            GUID = config?.GUID;
        }

        public string ConfigurationName { get; set; }
        public string GUID { get; set; }

        public override bool Equals(object obj)
        {
            var otherObject = obj as ConfigurationNameAndGuid;
            if (otherObject == null)
                return false;

            return GUID == otherObject.GUID;
        }

        public override int GetHashCode()
        {
            // Matches Equals: two null GUIDs compare equal and both hash to 0.
            if(GUID != null)
            {
                return GUID.GetHashCode();
            }

            return 0;
        }

        public static ConfigurationNameAndGuid GetNone(string noneString)
        {
            // Every result of GetNone equals every other, whatever noneString is, since they share
            // GUID "-1".
            return new ConfigurationNameAndGuid() { ConfigurationName = noneString , GUID = "-1"};
        }
    }
}
