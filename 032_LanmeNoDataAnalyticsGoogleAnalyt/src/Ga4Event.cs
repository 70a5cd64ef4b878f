/*
 * Holds one analytics event's descriptive fields, fixed at construction, plus a mutable Value
 * count that starts at 1. Equality and hashing cover every field except Value. Two events that
 * differ only in their count are therefore the same event, which lets a list merge repeats by
 * adding their counts.
 */
namespace LanmeNo.DataAnalytics.GoogleAnalytics
{
    public class Ga4Event
    {
        public Ga4Event(string name, string platformName, string platformVersion, string applicationName, string applicationVersion, int status, string additionalInfo)
        {
            this.Name = name;
            this.PlatformName = platformName;
            this.PlatformVersion = platformVersion;
            this.ApplicationName = applicationName;
            this.ApplicationVersion = applicationVersion;
            this.Status = status;
            this.AdditionalInfo = additionalInfo;
        }

        public int Value { get; set; } = 1;

        public string ApplicationName { get; }

        public string ApplicationVersion { get; }

        public string Name { get; }

        public string PlatformName { get; }

        public string PlatformVersion { get; }

        public string AdditionalInfo { get; }

        public int Status { get; }

        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base
        /// instance. String fields compare by value, with null equal to null.
        /// </summary>
        public override bool Equals(object obj)
        {
            if ((obj == null) || GetType() != obj.GetType())
            {
                return false;
            }

            Ga4Event e = (Ga4Event)obj;
            return Name == e.Name && PlatformName == e.PlatformName && PlatformVersion == e.PlatformVersion &&
                ApplicationName == e.ApplicationName && ApplicationVersion == e.ApplicationVersion &&
                AdditionalInfo == e.AdditionalInfo && Status == e.Status;
        }

        /// <summary>
        /// Hashes the concatenation of the same fields Equals compares, so equal events always give
        /// equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return ($"{this.Name}{this.PlatformName}{this.PlatformVersion}{this.ApplicationName}"+
                $"{this.ApplicationVersion}{this.AdditionalInfo}{this.Status}").GetHashCode();
        }
    }
}
