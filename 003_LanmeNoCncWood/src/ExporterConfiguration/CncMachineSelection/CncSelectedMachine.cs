/*
 * Stores the chosen CNC machine type, which starts as CNC_SAW_IQ6_U until set.
 */
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;

namespace LanmeNo.CncWood.ExporterConfiguration.CncMachineSelection
{
    public class CncSelectedMachine
    {
        public CncType CncMachine { get; set; } = CncType.CNC_SAW_IQ6_U;
    }
}
