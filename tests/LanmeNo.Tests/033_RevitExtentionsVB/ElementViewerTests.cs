/*
 * Checks that IsOldVersion flags only settings stamped below the current version, including a
 * newer stamp that is ahead only in its second or third part.
 */
using LanmeNo.Revit.Extentions.VB.PelreLiaSerialization;
using Xunit;

namespace LanmeNo.Tests.RevitExtentionsVB
{
    public class ElementViewerTests
    {
        [Fact]
        public void Settings_saved_by_a_newer_release_are_not_taken_for_old_ones()
        {
            // The current stamp is 0.0.0.8.
            Assert.False(new zaltezaElementViewer { Version = new Version(0, 1, 0, 0) }.IsOldVersion());
            Assert.False(new zaltezaElementViewer { Version = new Version(0, 0, 1, 2) }.IsOldVersion());
            Assert.True(new zaltezaElementViewer { Version = new Version(0, 0, 0, 7) }.IsOldVersion());
        }
    }
}
