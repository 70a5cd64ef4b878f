/*
 * Decides how many plates run uncut through an opening for a frame and plate type, and keeps the
 * uncut segment's beam list in step with that count. The count is read from the segment's plate
 * settings. If reading it fails, the count falls back to zero.
 */
using System;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class UncutPlatesThroughOpeningSettings
    {
        private readonly StudType _plateType;
        private readonly TotalFrame _frame;

        public UncutPlatesThroughOpeningSettings(TotalFrame frame, StudType plateType)
        {
            _frame = frame;
            _plateType = plateType;
        }

        /// <summary>
        /// Plate sub-numbers are zero-based. With a count of 2, sub-numbers 0 and 1 are uncut and 2
        /// is not. A segment without an UnCutSegment never has uncut plates.
        /// </summary>
        public bool IsUncutByOpeningPlate(int plateSubNumber, ProfileSegment bottomSegment)
        {
            return bottomSegment.UnCutSegment != null
                   && plateSubNumber < GetCountOfUncutPlatesThroughOpening(bottomSegment);
        }

        private int GetCountOfUncutPlatesThroughOpening(ProfileSegment bottomSegment)
        {
            try
            {
                return PlateSegmentSeparateBlock.GetSegmentPlateSetting(bottomSegment, _frame, _plateType).Settings
                    .CountOfUncutPlatesThroughOpening;
            }
            catch
            {
            }

            // Zero makes IsUncutByOpeningPlate false for every sub-number, and
            // InitializeBottomUncut stops after ensuring one beam.
            return 0;
        }

        public void IfExistsDeleteUncutSegmentSubPlate(ProfileSegment segment, int beamIndex, Document doc)
        {
            try
            {
                if (segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                {
                    // Calls RemoveAll on every beam from the last index down to beamIndex, but
                    // leaves the entries in the list. A beamIndex at or past Count removes
                    // nothing.
                    for (var beamNumber = segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1;
                         beamNumber >= beamIndex;
                         beamNumber--)
                    {
                        segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams[beamNumber].RemoveAll(doc);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The caller must ensure that UnCutSegment and its beam manager are not null, because
        /// nothing here checks them.
        /// </summary>
        public void InitializeBottomUncut(ProfileSegment segment, Document doc)
        {
            // At least one empty beam always exists, even when the configured count is zero.
            if (segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count == 0)
            {
                segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
            }

            // Pads up to the configured count. For example, with an empty list and a count of 3,
            // one beam is added above and two more here.
            while (segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count <
                   GetCountOfUncutPlatesThroughOpening(segment))
            {
                segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
            }
        }
    }
}
