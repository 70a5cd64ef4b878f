/*
 * Pairs a host element, possibly from a linked model, with the info record stored on it and the
 * open project document; Persist writes HostInfo to the host and Refresh replaces it with the
 * stored copy, discarding unsaved changes.
 */
using LanmeNo.ElementExtentions.StorageClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model
{
    public class SmartDetailHost
    {
        public LanmeNo.ElementExtentions.StorageClasses.ElementOrLinkedElement Host;
        public IHInfo HostInfo;
        public Autodesk.Revit.DB.Document CurrentProjectDocument;

        public SmartDetailHost(
            LanmeNo.ElementExtentions.StorageClasses.ElementOrLinkedElement host,
            IHInfo hostInfo,
            Autodesk.Revit.DB.Document currentProjectDocument)
        {
            CurrentProjectDocument = currentProjectDocument;
            Host = host;
            HostInfo = hostInfo;
}

        public bool IsHostInfoIdEqualToHostElementId()
        {
            // If HostInfo and the host instance are both missing, both sides are null and the
            // result is true.
            return HostInfo?.HostInfo.UId == Host?.Instance?.UniqueId;
        }

        public void Persist()
        {
            HostInfo?.PersistOn(Host);
        }

        public void Refresh()
        {
            HostInfo = IHInfo.GetPersisted(Host);
        }
    }
}
