/*
 * Pairs one assembly instance with its frame hosts and their frames, and flattens them for callers
 * that need the assembly's beams or hosts.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    //Here we doing some redround because of ::: related / frame/ ::: are below ::: assembly / ::: assembly hosts / :::
    public class AssemblyAndFramesInAssembly
    {
        public AssemblyAndFramesInAssembly(AssemblyInstance assembly,
            List<WallAndFrames> frameHostAndFrames)
        {
            Assembly = assembly;
            FrameHostAndFrames = frameHostAndFrames;
        }

        /// <summary>
        /// Wraps the single entry in a new list, so both constructors leave the same shape.
        /// </summary>
        public AssemblyAndFramesInAssembly(AssemblyInstance assembly, WallAndFrames frameHostAndFrames)
        {
            Assembly = assembly;
            FrameHostAndFrames = new List<WallAndFrames>{frameHostAndFrames};
        } 
        public AssemblyInstance Assembly { get; set; }
        
        //maybe for the further development. 
        public List<WallAndFrames> FrameHostAndFrames { get; set; }


        /// <summary>
        /// Null entries are skipped and a null list gives an empty result, so callers can iterate
        /// the result without checks.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc)
        {
            if (FrameHostAndFrames != null)
            {
                return (from f in FrameHostAndFrames where f != null
                    from fb in f.GetAllFrameBeams(doc) select fb).ToList();
            }

            return new List<FamilyInstance>();
        }

        /// <summary>
        /// Unlike GetAllFrameBeams, this expects FrameHostAndFrames to be non-null.
        /// </summary>
        public List<FramingHost> GetFrameHosts()
        {
            return FrameHostAndFrames.Select(x => x.FrameHost).ToList();
        }
        /// <summary>
        /// Returns the host only when the assembly holds exactly one entry; zero entries or several
        /// entries give null.
        /// </summary>
        public FramingHost GetSingleFrameHost()
        {
            var list = GetFrameHosts();
            if (list.Count == 1)
            {
                return list.FirstOrDefault();
            }

            return null;
        }
    }
}
