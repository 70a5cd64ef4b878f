/*
 * One row of a ranges table: openings (or gaps between joined openings) whose width lies from From
 * (inclusive) to To (exclusive) take the configuration of ConfigurationGUID, framed preassembled
 * or not. A GUID of "-1" means no configuration. Widths in internal units.
 */
using LanmeNo.Repository.Configuration;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public partial class CobnfigurationFromToItem : BindableBase
    {
        private double _from;
        private double _to;
        private ConfigurationNameAndGuid _configurationGUID;
        private bool _isPreassembled;
        private bool _isOpeningElementPreassembled;

        public double From { get => _from; set => SetProperty(ref _from, value); }

        public double To { get => _to; set => SetProperty(ref _to, value); }

        public ConfigurationNameAndGuid ConfigurationGUID { get => _configurationGUID; set => SetProperty(ref _configurationGUID, value); }

        /// <summary>Whether the opening's frame is assembled in advance.</summary>
        public bool IsPreassembled { get => _isPreassembled; set => SetProperty(ref _isPreassembled, value); }

        /// <summary>Whether the opening's element (window or door) comes preassembled in the frame.</summary>
        public bool IsOpeningElementPreassembled { get => _isOpeningElementPreassembled; set => SetProperty(ref _isOpeningElementPreassembled, value); }
    }
}
