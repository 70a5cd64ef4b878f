using System;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Application
{
    /// <summary>
    /// What the dimensioning remembers between uses: the configuration used last, by ID and name.
    /// </summary>
    public class AppSettings
    {
        public Guid LastUsedConfiguration { get; set; }

        public string LastUsedConfigurationName { get; set; }
    }
}
