/*
 * What the framing commands set and ask of the global state about frame hosts: the host kind of
 * the frame a command works on, the framed hosts among elements, and the callback that makes the
 * framing assemblies. Written from their callers (alignment, splitting, group copying, frame copy).
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Classes;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D
{
    public static partial class GLOBAL_STATE
    {
        /// <summary>Set at start-up by the assembly part: makes the framing assemblies of the given frames.</summary>
        public static Func<List<WallAndFrames>, Result> CreateAssemblyCalback;

        /// <summary>The command works on frames of this frame's host kind from now on.</summary>
        public static void SetFrameHostType(TotalFrame frame)
        {
            if (frame?.CommonWallFrameInfo != null)
                FRAME_HOST_TYPE = frame.CommonWallFrameInfo.FrameHostType;
        }

        public static void SetFrameHostType(WallAndFrames wallAndFrames)
        {
            SetFrameHostType(wallAndFrames?.Frames?.FirstOrDefault());
        }

        /// <summary>
        /// The host objects (walls, floors, ceilings, roofs) among the elements, in their order; with
        /// onlyFramed only those that hold a frame.
        /// </summary>
        public static List<Element> GetFrameHostFromElements(this IEnumerable<Element> elements, bool onlyFramed = true)
        {
            var filter = new FramedHostObjectSelectionFilter(!onlyFramed);
            return elements?.Where(x => x != null && filter.AllowElement(x)).ToList() ?? new List<Element>();
        }

        /// <summary>The one framed host among the elements (an assembly's members); null when there is none or more than one.</summary>
        public static Element GetSingleFrameHostFromElements(IEnumerable<Element> elements)
        {
            var hosts = GetFrameHostFromElements(elements);
            return hosts.Count == 1 ? hosts[0] : null;
        }
    }
}
