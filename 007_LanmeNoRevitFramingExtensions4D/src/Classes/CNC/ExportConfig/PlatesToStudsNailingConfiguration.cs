/*
 * Plates-to-studs nailing settings that add a filter for choosing studs. The getter never returns
 * null, because it creates an empty filter when the field has been set to null.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public class PlatesToStudsNailingConfiguration : NailingSettingsXAxis
    {
        public MembersFilter StudsFilter
        {
            get
            {
                if (_studsFilter == null)
                {
                    _studsFilter = new MembersFilter();
                }
                return _studsFilter;
            }
            set
            {
                _studsFilter = value;
            }
        }
        private MembersFilter _studsFilter = new MembersFilter();
    }
}
