using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Trimming operations of siding and other layers. <br />
    /// Have to be an Bottom and Top operations<br />
    /// Also have an link to <see cref="SidingTrimmingConfigItem"/> item.
    /// </summary>
    public class SidingTrimingOperations
    {
        public TrimOperationsWithConfig Bottom { get; set; }
        public TrimOperationsWithConfig Top { get; set; }

        public List<TrimOperationsWithConfig> TrimmingOperations
        {
            get
            {
                List<TrimOperationsWithConfig> list = new List<TrimOperationsWithConfig>();
                if (Bottom != null)
                {
                    list.Add(Bottom);
                }
                if (Top != null)
                {
                    list.Add(Top);
                }
                return list;
            }
        }
    }

    /// <summary>
    /// Trimming operations of siding and other layers. <br />
    /// Also have an link to Config in <see cref="SidingTrimmingConfigItem"/> type.
    /// </summary>
    public class TrimOperationsWithConfig
    {
        public SidingTrimmingConfigItem Config { get; set; }
        public List<ComponentOperation> Operations { get; set; } = new List<ComponentOperation>();

        public TrimOperationsWithConfig(SidingTrimmingConfigItem config, List<ComponentOperation> operations)
        {
            this.Config = config;
            this.Operations = operations;
        }
    }
}
