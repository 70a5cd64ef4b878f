using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>Finds the assembly a frame's members were put in, and the frame hosts an assembly's members were framed in.</summary>
    public static class FrameAssemblyUtils
    {
        /// <summary>The assembly the first of the frames' beams that is in an assembly belongs to, or null.</summary>
        public static AssemblyInstance GetAssemblyInstanceFromFrame(List<TotalFrame> frames, Document doc)
        {
            if (frames == null || doc == null)
                return null;
            foreach (TotalFrame frame in frames.Where(x => x != null))
            {
                foreach (FamilyInstance beam in frame.GetAllFrameBeams(doc))
                {
                    if (beam != null && beam.AssemblyInstanceId != ElementId.InvalidElementId &&
                        doc.GetElement(beam.AssemblyInstanceId) is AssemblyInstance assembly)
                        return assembly;
                }
            }

            return null;
        }

        public static List<Element> GetFrameHostFromAssemblyMembers(AssemblyInstance assembly)
        {
            return assembly == null ? new List<Element>() : GetFrameHostFromMembers(assembly.GetMembers());
        }

        /// <summary>The hosts the members' frames were made in, each once, read from the members' stud information.</summary>
        public static List<Element> GetFrameHostFromMembers(List<Element> members)
        {
            if (members == null)
                return new List<Element>();
            return members.Where(x => x != null && !BeamCreator.IsLinkToConnectedWall(x))
                .Select(StudInfo.GetStudInfoFromElement)
                .Where(x => x != null)
                .DistinctByExt(x => x.FrameUID)
                .Select(x => x.GetFrameHost(members.First(m => m != null).Document))
                .Where(x => x?.DirectFrameHost != null)
                .Select(x => x.DirectFrameHost)
                .DistinctByExt(x => x.Id)
                .ToList();
        }
    }
}
