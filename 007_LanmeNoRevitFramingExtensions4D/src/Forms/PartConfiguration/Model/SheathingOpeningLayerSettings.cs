/*
 * The opening settings of one kind of opening on one sheathing layer, in bands by opening width:
 * each band holds for openings up to its ToWidth.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Utilities;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingOpeningLayerSettings
    {
        public List<OpeningWidthSettings> OpeningLayerSettings { get; set; } = new List<OpeningWidthSettings>();

        /// <summary>
        /// The band of the narrowest ToWidth the opening's width fits under; an opening wider than every band
        /// takes the widest band. Null when there are no bands.
        /// </summary>
        public OpeningWidthSettings GetSettingsByWidth(double openingWidth)
        {
            var bands = OpeningLayerSettings.Where(x => x != null).OrderBy(x => x.ToWidth).ToList();
            return bands.FirstOrDefault(x => DoubleUtilities.IsLessOrEqual(openingWidth, x.ToWidth)) ?? bands.LastOrDefault();
        }

        /// <summary>
        /// Carries the split settings a layer kept before the bands by width into bands, once: a layer that
        /// already has bands keeps them. Openings up to the old minimal width are not split; wider ones are
        /// split as the old split type said (the widest band takes every wider opening, so its ToWidth only
        /// has to pass the minimal width). The bands hold no horizontal split, so that flag is not carried.
        /// </summary>
        public void AddObsoleteOpeningOffsets(double minimalWidthOfOpeningForSplit, bool horizontalSplitOnOpeningSide,
            SplitVerticalyNearOpeningType splitType)
        {
            if (OpeningLayerSettings.Any())
            {
                return;
            }

            if (minimalWidthOfOpeningForSplit > 0)
            {
                OpeningLayerSettings.Add(new OpeningWidthSettings { ToWidth = minimalWidthOfOpeningForSplit, VerticalSplitType = SplitVerticalyNearOpeningType.None });
            }

            OpeningLayerSettings.Add(new OpeningWidthSettings { ToWidth = minimalWidthOfOpeningForSplit + 16.4042, VerticalSplitType = splitType });
        }
    }
}
