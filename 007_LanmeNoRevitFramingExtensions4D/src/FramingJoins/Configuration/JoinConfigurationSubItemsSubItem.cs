using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.FramingJoins.Configuration
{
    /// <summary>
    /// One element of a configuration entry: its offset from the join's point.
    /// </summary>
    public class JoinConfigurationSubItemsSubItem
    {
        public JoinConfigurationSubItemsSubItem(XYZ offset)
        {
            Offset = offset;
        }

        public XYZ Offset { get; }
    }
}
