/*
 * View model for the rule detail pane. It holds the currently selected rule wrapper and offers
 * fixed lists of side options to pick from.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using LanmeNo.Revit.FramingDimensioning.UI.Base;
using LanmeNo.Revit.FramingDimensioning.UI.ModelWrappers;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingDimensioning.UI.ViewModel
{
    public class MeasureRuleDetailsViewModel : ViewModelBase
    {
        public MeasureRuleWrapper _rule;

        public MeasureRuleDetailsViewModel()
        {
            Initialize();
        }

        /// <summary>
        /// Raises a change on every set, even when the same wrapper is assigned again.
        /// </summary>
        public MeasureRuleWrapper Rule
        {
            get { return _rule; }
            set
            {
                _rule = value;
                OnPropertyChanged(nameof(Rule));
            }
        }

        /// <summary>
        /// Set once in the constructor to two values each, left/right and bottom/top. No change
        /// notification is raised for them.
        /// </summary>
        public IReadOnlyCollection<HorizontalDirection> TotalHorizontalSides { get; private set; }
        public IReadOnlyCollection<VerticalDirection> TotalVerticalSides { get; private set; }

        /// <summary>
        /// Replaces the shown rule and raises the Rule change through the property setter.
        /// </summary>
        public void ChangeRule(MeasureRuleWrapper rule)
        {
            Rule = rule;
        }

        private void Initialize()
        {
            InitializeSources();
        }

        private void InitializeSources()
        {
            TotalHorizontalSides = [HorizontalDirection.Left, HorizontalDirection.Right,];
            TotalVerticalSides = [VerticalDirection.Bottom, VerticalDirection.Top,];
        }
    }
}
