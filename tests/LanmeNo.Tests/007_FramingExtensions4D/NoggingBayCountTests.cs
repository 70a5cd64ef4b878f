/*
 * Checks BayCountManager.CheckBayCount for bay indexes 0 to 3, with one bay counted from each end
 * of the row.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Which bays of a row get a nogging when the bay settings limit them to the wall ends.</summary>
    public class NoggingBayCountTests
    {
        [Fact]
        public void Both_sides_keeps_or_drops_the_first_and_last_bays()
        {
            var info = new NoggingInfo { ForFirstAndLast = true, NumberOfBays = 1, BayPossition = BaysPossitionType.BothSides };
            // The manager keeps a reference to info, so changing info later changes its answers
            // without building a new manager.
            var bays = new BayCountManager(null, info, 5);

            Assert.Equal(new[] { true, false, false, true }, new[] { bays.CheckBayCount(0), bays.CheckBayCount(1), bays.CheckBayCount(2), bays.CheckBayCount(3) });

            info.ForFirstAndLast = false;
            info.ExceptFirstAndLast = true;
            // With ExceptFirstAndLast the answers flip: the end bays are dropped and the middle
            // two are kept.
            Assert.Equal(new[] { false, true, true, false }, new[] { bays.CheckBayCount(0), bays.CheckBayCount(1), bays.CheckBayCount(2), bays.CheckBayCount(3) });
        }
    }
}
