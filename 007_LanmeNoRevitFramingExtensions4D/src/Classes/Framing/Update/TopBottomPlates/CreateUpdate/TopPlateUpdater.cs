/*
 * Places the plates of one top plate (or top cover) segment the way BottomPlateUpdater places a
 * bottom plate's, mirrored: the insert point is pushed down from the top profile by the frame's top
 * offset, and the rows are laid downwards (BottomPlateUpdater turns the row axis down for top
 * plates and covers).
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class TopPlateUpdater : BottomPlateUpdater
    {
        private TopPlateUpdater(WallFramingManager frameManager, StudType studType, bool isFinalRoundOfUpdate)
            : base(frameManager, studType)
        {
            _isFinalRoundOfUpdate = isFinalRoundOfUpdate;
        }

        public static TopPlateUpdater Create(WallFramingManager frameManager, bool isTopCover, bool isFinalRoundOfUpdate)
        {
            return new TopPlateUpdater(frameManager, isTopCover ? StudType.TopCover : StudType.TopStud, isFinalRoundOfUpdate);
        }

        protected override double GetOffset(ProfileSegment segment)
        {
            return -_frame.GetTopOffset();
        }
    }
}
