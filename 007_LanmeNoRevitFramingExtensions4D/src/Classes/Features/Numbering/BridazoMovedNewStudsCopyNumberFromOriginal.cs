/*
 * Keeps copied-and-moved new studs out of the list while it is sorted, then gives each one the
 * number its source stud ended up with. BeforeSort must run before the sort and AfterSort after
 * it, because the removed studs are kept in this instance's list between the two calls. AfterSort
 * passes each number to the caller's setNumber callback.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Features.Numbering
{
    public class BridazoMovedNewStudsCopyNumberFromOriginal
    {
        private readonly TotalFrame _frame;
        /// <summary>
        /// Filled only by BeforeSort. It stays empty when the copy setting is off, so AfterSort
        /// then does nothing.
        /// </summary>
        private List<LineBeamAndSegmentUID> _movedNewStuds = new List<LineBeamAndSegmentUID>();

        public BridazoMovedNewStudsCopyNumberFromOriginal(TotalFrame frame)
        {
            _frame = frame;
        }
        public void BeforeSort(List<LineBeamAndSegmentUID> vertical)
        {
            try
            {
                if (BridazoStudsCalculator.CopyFmNumberSettingActive(_frame))
                {
                    // A stud counts as moved only if its copied-source UID is set and matches the
                    // ComputationalUID of another stud in the same list.
                    _movedNewStuds = vertical.FindAll(
                        v => !string.IsNullOrWhiteSpace(v?.VerticalSegment?.ComputationalUidOfCopiedSource) &&
                            vertical.Any(x => x?.VerticalSegment?.ComputationalUID == v.VerticalSegment.ComputationalUidOfCopiedSource));

                    vertical.RemoveAll(x => _movedNewStuds.Any(m => m.SegmentUID == x.SegmentUID));                   
                }
            }
            catch { }
        }
        public void AfterSort(List<LineBeamAndSegmentUID> vertical, Action<LineBeamAndSegmentUID, int> setNumber)
        {
            try
            {
                foreach (var movedNewStud in _movedNewStuds)
                {
                    var u = vertical.Find(v => !string.IsNullOrWhiteSpace(v?.VerticalSegment?.ComputationalUID)
                                            && v.VerticalSegment.ComputationalUID == movedNewStud.VerticalSegment.ComputationalUidOfCopiedSource);
                    // If the source's Tag does not parse as an integer, the moved stud is left
                    // without a number.
                    if (u != null && int.TryParse(u.Tag, out int number)) { setNumber.Invoke(movedNewStud, number); }
                }
            }
            catch { }
        }
    }
}
