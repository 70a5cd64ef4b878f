/*
 * How the CDT4 header writes its yes/no values (PL, EL): as 0/1 or as false/true.
 */
namespace LanmeNo.CncWood.ExporterConfiguration
{
    public partial class ProjectInfoConfiguration
    {
        public HeaderBooleanValuesType HeaderBooleanValue { get; set; }
    }
}
