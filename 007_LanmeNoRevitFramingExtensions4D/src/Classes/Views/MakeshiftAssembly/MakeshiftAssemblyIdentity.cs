using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>
    /// Links a free detail (makeshift assembly) view to the element it was made for, by the element's
    /// unique id kept in the view's AssemblyViewInfo, so the link holds when the host's parameters change.
    /// </summary>
    public class MakeshiftAssemblyIdentity
    {
        public MakeshiftAssemblyIdentity(string hostUniqueId)
        {
            HostUniqueId = hostUniqueId;
        }

        public string HostUniqueId { get; }

        public void PersistOn(View view)
        {
            if (view == null)
                return;
            AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view) ?? new AssemblyViewInfo();
            info.IsMakeshiftAssemblyView = true;
            info.HostUniqueId = HostUniqueId;
            info.Persist(view);
        }

        /// <summary>The unique id of the element the view was made for, or null when it is no free detail view.</summary>
        public static string GetHostUniqueId(View view)
        {
            AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view);
            return info != null && info.IsMakeshiftAssemblyView ? info.HostUniqueId : null;
        }
    }
}
