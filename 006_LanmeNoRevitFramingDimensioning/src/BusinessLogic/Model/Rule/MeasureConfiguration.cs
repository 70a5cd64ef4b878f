using System;
using System.Collections.Generic;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Config;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    /// <summary>
    /// A named dimensioning configuration: its rules, applied in their order, and the settings
    /// shared by them.
    /// </summary>
    public partial class MeasureConfiguration : IConfiguration
    {
        public MeasureConfiguration()
        {
            ID = Guid.NewGuid();
        }

        public Guid ID { get; set; }

        public string Name { get; set; }

        public List<MeasureRule> Rules { get; set; } = new List<MeasureRule>();

        public MeasureConfigurationSettings Settings { get; set; } = new MeasureConfigurationSettings();

        public IReadOnlyList<MeasureRule> GetRules() => Rules;
    }
}
