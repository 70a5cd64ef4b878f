using LanmeNo.Utilities;

namespace LanmeNo.Repository.Configuration
{
    public class CurrentRepository : ConfigurationNameAndGuid
    {
        public string ConfigurationName { get; set; }
        public string GUID { get; set; }
    }
}
