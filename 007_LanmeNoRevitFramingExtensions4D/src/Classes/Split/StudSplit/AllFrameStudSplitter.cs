/*
 * Splits every stud of a frame with the frame's default stud split settings (as the stud split
 * dialog starts from them): each stud (each beam of a stud segment) long enough for the cut to fall
 * inside it gets its split, in place of the splits it had; then the frame is updated. Written from
 * its caller (StudSplitUiService).
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Split.StudSplit
{
    public class AllFrameStudSplitter
    {
        private readonly TotalFrame _frame;
        private readonly FramingHost _frameHost;
        private readonly bool _startProgress;

        public AllFrameStudSplitter(TotalFrame frame, FramingHost frameHost, bool startProgress)
        {
            _frame = frame;
            _frameHost = frameHost;
            _startProgress = startProgress;
        }

        /// <summary>
        /// Sets the splits and updates the frame; true when the update was cancelled (as
        /// FramingUpdater.UpdateFrame answers). Nothing is updated when no stud was split.
        /// </summary>
        public bool Split()
        {
            var studSplits = _frame?.SplitsOfFrame?.StudSplits;
            if (studSplits == null || _frameHost == null)
                return false;

            var settings = studSplits.DefaultSplitSettings ?? new StudSplitSettings();
            if (settings.Offset <= 0)
                return false;

            var doc = _frameHost.Document;
            var splitter = new StudSplitter(_frame, doc);
            bool anySplit = false;

            foreach (var segment in _frame.GetStudSegments(true).ToList())
            {
                foreach (var stud in segment.GetAllBeams(doc))
                {
                    var curve = (stud.Location as LocationCurve)?.Curve;
                    if (curve == null || curve.Length <= settings.Offset)
                        continue;

                    segment.TMP_TAG2 = _frame.GetBeamNumberInSegment(stud.UniqueId, doc);
                    splitter.AddStudToSplitStuds(segment, settings, stud);
                    anySplit = true;
                }
            }

            if (!anySplit)
                return false;

            return FramingUpdater.GetUpdaterForFrame(_frameHost, _frame).UpdateFrame(_frame, _startProgress);
        }
    }
}
