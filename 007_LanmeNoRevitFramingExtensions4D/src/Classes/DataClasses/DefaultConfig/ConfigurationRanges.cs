/*
 * The ranges table of a kind of opening (or of joined openings): which configuration takes which
 * widths. A new table of the frame settings starts with one row of no configuration, from and to
 * zero, so that it always has a row to read.
 */
using LanmeNo.Repository.Configuration;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class ConfigurationRanges : BindableBase
    {
        private ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> _ranges = new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();

        public ConfigurationRanges()
        {
        }

        public ConfigurationRanges(bool addEmptyRange)
        {
            if (addEmptyRange)
                _ranges.Add(new CobnfigurationFromToItem { ConfigurationGUID = new ConfigurationNameAndGuid { GUID = "-1" } });
        }

        public ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> Ranges
        {
            get => _ranges;
            set => SetProperty(ref _ranges, value);
        }

        /// <summary>
        /// The kind of opening (or the kind of joined openings) this table is for, and the walls it serves.
        /// </summary>
        public WallOpeningType OpeningType { get; set; }

        public BearingType BearingType { get; set; }

        public OpeningOpeningJoinType OpeningToOpeningJoinType { get; set; }
    }
}
