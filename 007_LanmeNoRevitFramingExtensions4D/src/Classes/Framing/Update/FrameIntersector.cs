/*
 * Sets again, after the frame's members have moved (headers and sills extended, ridges placed), the
 * start and end data its opening members take from the members they meet: for every opening of the
 * frame the start/end data of its headers, sills and trimmers, and for joined openings the data from
 * their recorded joins. Written from FramingUpdater.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    public class FrameIntersector
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public FrameIntersector(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        /// <param name="extended">Headers or sills were extended: the document is regenerated first,
        /// so the members are met where they now stand.</param>
        public void RecalculateStartEndData(bool extended)
        {
            if (_frame == null || !_frame.HasFrameOpenings()) return;
            if (extended) DocumentRefreshUtils.RegenerateDocument(_doc);

            var setter = new StartEndDataSetter(_frame);
            foreach (var fOpening in _frame.FrameOpenings)
            {
                try
                {
                    if (fOpening.IsJoinedOpening())
                        setter.SetFromJoins(fOpening.JoinedOpening, _doc);
                    else
                        setter.SetStartEndData(fOpening, _doc);
                }
                catch
                {
                }
            }
        }
    }
}
