/*
 * Stored on a frame host that others were mirrored from: the unique ids of the hosts mirrored from it (each
 * mirrored host names its original in MirroredFrameHostInfo). Adding another record takes over the hosts it
 * names that this one lacks. Written from MirrorHostInfoProvider.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mirror.Persistance
{
    public class MirrorHostInfo
    {
        public List<string> MirroredHosts = new List<string>();

        public MirrorHostInfo()
        {
        }

        public MirrorHostInfo(string mirroredHost)
        {
            MirroredHosts.Add(mirroredHost);
        }

        public void Add(MirrorHostInfo other)
        {
            if (other?.MirroredHosts == null) return;
            foreach (var host in other.MirroredHosts)
            {
                if (!string.IsNullOrEmpty(host) && !MirroredHosts.Contains(host)) MirroredHosts.Add(host);
            }
        }
    }
}
