/*
 * Extends an assembly-and-frames record with stored multi-host info, used to tell which framing
 * host is the main one. Static factories build instances from an assembly's members, from an
 * assembly by frame assembly type, or from a wall-and-frames entry through the assembly that holds
 * its frames.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.MultiHostAssembly.Persistance;
public class MultiHostAssemblyInstanceInfo : AssemblyAndFramesInAssembly
{
    private readonly MultiHostAssemblyInfo _multiHostInfo;
    public MultiHostAssemblyInstanceInfo(
        AssemblyInstance assembly,
        List<WallAndFrames> frameHostAndFrames
        ) : base(assembly, frameHostAndFrames)
    {
        // When no info is supplied, it is read from the assembly's stored data.
        _multiHostInfo = new MultiHostAssemblyInfoProvider().Provide(assembly);
    }

    public MultiHostAssemblyInstanceInfo(
        AssemblyInstance assembly,
        List<WallAndFrames> frameHostAndFrames,
        MultiHostAssemblyInfo multiHostInfo
    ) : base(assembly, frameHostAndFrames)
    {
        _multiHostInfo = multiHostInfo;
    }

    public FramingHost GetMainFramingHost()
    {
        try
        {
            // Picks the host whose direct host unique id equals the stored main uid. A lookup that
            // finds no match returns null; only a thrown exception, for instance on null stored
            // info, leads to the first-host fallback below.
            return GetFrameHosts().FirstOrDefault(x => x.DirectFrameHost?.UniqueId == _multiHostInfo.MainFrameHostUid);
        }
        catch
        {
        }
        return GetFrameHosts().FirstOrDefault();
    }

    public static MultiHostAssemblyInstanceInfo GetFromMembers(AssemblyInstance assemblie)
    {
        // Each host found among the members is wrapped in a FramingHost and expanded into its
        // frames.
        var wallAndFrams = FrameAssemblyUtils.GetFrameHostFromAssemblyMembers(assemblie);
        return new MultiHostAssemblyInstanceInfo(
            assemblie,
            wallAndFrams.Select(x => WallAndFrames.Get(new FramingHost(x))).ToList()
        );
    }

    public static MultiHostAssemblyInstanceInfo GetFromAssembly(AssemblyInstance assemblie, FrameAssemblyType frameAssemblyType)
    {
        var wallAndFrams = ExtractFrameRelatedDataFromElement.GetFrameHostFromAssemblie(assemblie, frameAssemblyType);
        return new MultiHostAssemblyInstanceInfo(
            assemblie,
            wallAndFrams.Select(WallAndFrames.Get).ToList()
        );
    }

    public static MultiHostAssemblyInstanceInfo GetFromWallAndFrame(WallAndFrames wallAndFrames, FrameAssemblyType frameAssemblyType)
    {
        // Finds the assembly that holds the given frames in the host's document, then builds the
        // info from that assembly.
        return GetFromAssembly(FrameAssemblyUtils.GetAssemblyInstanceFromFrame(wallAndFrames.Frames, wallAndFrames.FrameHost.DirectFrameHost.Document), frameAssemblyType);
    }
}
