/*
 * A named set of selection-filter rules, saved as one XML file (by its name) in the selection
 * filters folder through ConfigurationFileRepository. Written from ConfigurationsManager.
 */
using System;
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Config;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter
{
    public class SelectionFilterRulesConfiguration : IConfiguration
    {
        public string Name { get; set; } = "";

        public Guid Id { get; set; } = Guid.NewGuid();

        Guid IConfiguration.ID
        {
            get => Id;
            set => Id = value;
        }
    }
}
