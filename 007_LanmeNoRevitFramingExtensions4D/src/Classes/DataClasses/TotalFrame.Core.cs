/*
 * The core piece of TotalFrame: the members its other pieces and callers use that none of the pieces holds.
 * Where the work stands in a helper of a class that is instantiated (so it can take no 'this'), the member hands
 * on to it.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using LanmeNo.Revit.FramingExtensions4D.Classes.Split;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// Whether openings interrupt the frame's studs.
        /// </summary>
        public bool HasInterruptions => HasFrameOpenings();

        public VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(Document doc, string splitedStudBeamUid, out string beamIndex,
            List<VerticalFrameSegment> allVerticalRealBeamLines = null)
        {
            return VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(this, doc, splitedStudBeamUid, out beamIndex, allVerticalRealBeamLines);
        }

        public VerticalFrameSegment GetVerticalOriginalSegmentFromSplitedStudInstaceUid(Document doc, string splitedStudBeamUid)
        {
            return VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(this, doc, splitedStudBeamUid);
        }

        public List<LineBeamAndSegmentUID> GetVerticalSegmentToExtendOpeningsTo(Document doc, bool includeOpenings = true)
        {
            return ExtendOpeningUtils.GetVerticalSegmentToExtendOpeningsTo(this, doc, includeOpenings);
        }

        public bool AllowTJoin(List<SegmentSplitInfo> gapByTJoiner, WallAndInteger wai, WallFramingManager framingManager)
        {
            return FramingUpdater.AllowTJoin(this, gapByTJoiner, wai, framingManager);
        }
    }
}
