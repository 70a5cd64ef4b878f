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
    }
}
