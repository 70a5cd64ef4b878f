/*
 * The version of the format a dimensioning configuration was saved in; a copy of a configuration
 * keeps the version of the one it was copied from.
 */
namespace LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule
{
    public partial class MeasureConfiguration
    {
        public int Version { get; set; }
    }
}
