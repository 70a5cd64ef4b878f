/*
 * Numbers a frame's openings from 1, in the order they stand along the frame from left to right
 * (by the outline points of each opening); an opening without an outline keeps its place in the
 * frame's list after the placed ones. Module marks carry the number. Written from
 * FrameModulesExporter and OpeningsFmModuleWriter.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public class FrameOpeningsNumberer
    {
        private readonly List<FrameOpening> _ordered;

        private FrameOpeningsNumberer(List<FrameOpening> ordered)
        {
            _ordered = ordered;
        }

        public static FrameOpeningsNumberer Get(TotalFrame frame)
        {
            var openings = frame?.FrameOpenings ?? new List<FrameOpening>();
            var leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            var placed = openings.Where(x => leftToRight != null && x?.OpeningOutline?.PointsInOutline?.Any() == true)
                .OrderBy(x => x.OpeningOutline.PointsInOutline.Min(p => p.GetXYZ().DotProduct(leftToRight))).ToList();
            return new FrameOpeningsNumberer(placed.Concat(openings.Where(x => x != null && !placed.Contains(x))).ToList());
        }

        /// <summary>
        /// The opening's number (1 for the leftmost), or 0 for an opening not in the frame.
        /// </summary>
        public int GetOpeningNumber(FrameOpening opening)
        {
            return _ordered.IndexOf(opening) + 1;
        }
    }
}
