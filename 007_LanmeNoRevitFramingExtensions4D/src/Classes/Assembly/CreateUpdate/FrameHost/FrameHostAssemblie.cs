/*
 * Pairs a Revit assembly instance with a framing host built from the first host that
 * FrameAssemblyUtils finds among the assembly's members, and maps a list of assemblies to such
 * pairs one by one.
 */
using Autodesk.Revit.DB;
using LanmeNo.Utilities.Extensions;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.FrameHost;
public class FrameHostAssemblie
{
    public FramingHost FrameHost { get; set; }
    public AssemblyInstance Assembly { get; set; }

    public FrameHostAssemblie()
    {
    }

    public static FrameHostAssemblie FromAssemblie(AssemblyInstance assamblie)
    {
        return new FrameHostAssemblie
        {
            Assembly = assamblie,
            FrameHost = new FramingHost(FrameAssemblyUtils.GetFrameHostFromAssemblyMembers(assamblie).FirstOrDefault())
        };
    }

    public static List<FrameHostAssemblie> FromAssemblies(List<AssemblyInstance> assamblies)
    {
        return assamblies.Select(FromAssemblie).ToList();
    }
}
