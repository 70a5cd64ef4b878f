using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// The opening settings of an element rule as the view edits them.
    /// </summary>
    public class OpeningSettingsWrapper : Base.ModelWrapper<OpeningSettings>
    {
        public OpeningSettingsWrapper(OpeningSettings model) : base(model)
        {
        }

        public double BaseOffset
        {
            get { return GetValue<double>(); }
            set { SetValue(value); }
        }

        public bool IncludeOpenings
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }
    }
}
