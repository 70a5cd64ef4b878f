using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// How reinforcement of a rule's elements is shown in the view, as the view edits it.
    /// </summary>
    public class RebarCommonMeasureSettingsWrapper : Base.ModelWrapper<RebarCommonMeasureSettings>
    {
        public RebarCommonMeasureSettingsWrapper(RebarCommonMeasureSettings model) : base(model)
        {
        }

        public bool SetSolidInView
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool SetUnobscuredInView
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        public bool HideInView
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
    }
}
