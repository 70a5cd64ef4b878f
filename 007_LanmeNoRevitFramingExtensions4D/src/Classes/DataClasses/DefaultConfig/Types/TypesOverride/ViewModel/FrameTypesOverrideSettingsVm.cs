/*
 * The view model of the type overrides window: the settings it edits, the document whose levels
 * and types they name, and the event aggregator its parts talk over (a new one when none is
 * given). Also names the kinds of frame members that count as horizontal and as vertical, which a
 * global override (for all members of a group) applies to.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Wpf.Extensions.Model;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.ViewModel
{
    public class FrameTypesOverrideSettingsVm : SimpleModelWrapper<FrameTypesOverrideSettings>
    {
        private readonly Document _doc;
        private readonly IEventAggregator _eventAggregator;

        public FrameTypesOverrideSettingsVm(FrameTypesOverrideSettings model, Document doc, IEventAggregator eventAggregator) : base(model)
        {
            _doc = doc;
            _eventAggregator = eventAggregator ?? new EventAggregator();
        }

        /// <summary>The horizontal members: plates, covers, pads, noggings, headers and sills.</summary>
        public static IEnumerable<StudType> GetHorizontal() => new[]
        {
            StudType.BottomStud, StudType.TopStud, StudType.TopCover, StudType.BottomPad, StudType.NoggingStud,
            StudType.HeaderStud, StudType.SillStud, StudType.TopSupportHeaderStud
        };

        /// <summary>The vertical members: studs, frame end and ridge studs, kings, trimmers and cripples.</summary>
        public static IEnumerable<StudType> GetVertical() => new[]
        {
            StudType.VerticalStud, StudType.WallEndStud, StudType.WallStartSegmentStud, StudType.WallEndSegmentStud, StudType.RidgeStud,
            StudType.KingStud, StudType.TrimmerStud, StudType.TopTrimmerStud, StudType.BottomTrimmerStud, StudType.TopCrippleStud,
            StudType.BottomCripleStud
        };
    }
}
