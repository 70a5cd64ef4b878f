namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
public class MultiHostAssemblyInfo
{
    public string MainFrameHostUid { get; set; }
    public List<string> FrameHosts { get; set; } = new List<string>();

    public MultiHostAssemblyInfo()
    {
    }

    public MultiHostAssemblyInfo(
        string mainFrameHostUid,
        List<string> frameHosts
        )
    {
        MainFrameHostUid = mainFrameHostUid;
        FrameHosts = frameHosts;
    }
}
