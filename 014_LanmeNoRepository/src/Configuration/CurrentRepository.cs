using LanmeNo.Utilities;

namespace LanmeNo.Repository.Configuration
{
    public class CurrentRepository : ConfigurationNameAndGuid
    {
        public new string ConfigurationName { get { return base.ConfigurationName; } set { base.ConfigurationName = value; } }
        public new string GUID { get { return base.GUID; } set { base.GUID = value; } }
    }
}
