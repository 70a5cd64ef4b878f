using System;

namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Config
{
    /// <summary>
    /// A stored configuration: identified by its ID and saved under its name.
    /// </summary>
    public interface IConfiguration
    {
        Guid ID { get; set; }

        string Name { get; set; }
    }
}
