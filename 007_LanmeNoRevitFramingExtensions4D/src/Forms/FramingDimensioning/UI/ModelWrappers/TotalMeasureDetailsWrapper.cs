/*
 * Exposes a configuration's three overall-total switches (vertical, horizontal and diagonal) to
 * the view; each property reads and writes the wrapped TotalMeasureDetails through the base
 * wrapper's GetValue and SetValue.
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The total (overall) dimensions of a configuration as the view edits them.
    /// </summary>
    public class TotalMeasureDetailsWrapper : Base.ModelWrapper<TotalMeasureDetails>
    {
        public TotalMeasureDetailsWrapper(TotalMeasureDetails model) : base(model)
        {
        }

        /// <summary>
        /// The three switches are independent: each setter stores only its own value and leaves the
        /// others unchanged.
        /// </summary>
        public bool MeasureVerticalTotal
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool MeasureHorizontalTotal
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool MeasureDiagonalTotal
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
    }
}
