/*
 * One secondary framing rule of an advanced configuration: the filter of the secondary frames and
 * the filter of their studs, each rule told apart by its Guid (its tab can be reordered by drag and drop).
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public partial class SecondaryFrameConfiguration
    {
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();

        public MembersFilter FrameFilter { get; set; } = new MembersFilter();

        public MembersFilter StudsFilter { get; set; } = new MembersFilter();
    }
}
