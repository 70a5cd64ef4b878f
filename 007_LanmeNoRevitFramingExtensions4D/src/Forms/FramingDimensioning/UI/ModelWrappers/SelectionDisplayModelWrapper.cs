using LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers
{
    /// <summary>
    /// One dimension group of the grouping settings: the display model the user picked for it.
    /// </summary>
    public class SelectionDisplayModelWrapper : Base.ModelWrapper<SelectionDisplayModel>
    {
        public SelectionDisplayModelWrapper(SelectionDisplayModel model) : base(model)
        {
        }

        public LanmeNo.Common.Model.DisplayModel SelectedModel
        {
            get { return GetValue<LanmeNo.Common.Model.DisplayModel>(); }
            set { SetValue(value); }
        }
    }
}
