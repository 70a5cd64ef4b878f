/*
 * Checks that SheathingOpeningLayerSettings.AddObsoleteOpeningOffsets turns an old minimal width
 * and split type into width bands, read through GetSettingsByWidth. It also checks that a layer
 * which already has bands is left as it was.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Sheathing split settings saved before the opening bands by width are carried into bands.</summary>
    public class SheathingOpeningMigrationTests
    {
        [Fact]
        public void Openings_up_to_the_old_minimal_width_stay_unsplit_and_wider_ones_split_as_the_old_type_said()
        {
            var layer = new SheathingOpeningLayerSettings();

            layer.AddObsoleteOpeningOffsets(3.0, false, SplitVerticalyNearOpeningType.OnNearestKing);

            // With a minimal width of 3.0, a 2.5-wide opening needs no split, while widths 4.0 and
            // 40.0 both get OnNearestKing. So the band above 3.0 reaches at least 40.0.
            Assert.False(layer.GetSettingsByWidth(2.5).VerticalSplitType.IsSplitRequired());
            Assert.Equal(SplitVerticalyNearOpeningType.OnNearestKing, layer.GetSettingsByWidth(4.0).VerticalSplitType);
            Assert.Equal(SplitVerticalyNearOpeningType.OnNearestKing, layer.GetSettingsByWidth(40.0).VerticalSplitType);
        }

        [Fact]
        public void A_layer_that_already_has_bands_keeps_them()
        {
            var layer = new SheathingOpeningLayerSettings();
            layer.OpeningLayerSettings.Add(new OpeningWidthSettings { ToWidth = 10, VerticalSplitType = SplitVerticalyNearOpeningType.OnOpeningSide });

            layer.AddObsoleteOpeningOffsets(3.0, true, SplitVerticalyNearOpeningType.None);

            Assert.Single(layer.OpeningLayerSettings);
            // The existing band up to width 10 still answers for width 2.0, and no band for the
            // old None type is added.
            Assert.Equal(SplitVerticalyNearOpeningType.OnOpeningSide, layer.GetSettingsByWidth(2.0).VerticalSplitType);
        }
    }
}
