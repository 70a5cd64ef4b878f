/*
 * Holds the selected display model, starting with a fresh DisplayModel so SelectedModel is not
 * null before anything is chosen.
 */
using LanmeNo.Common.Model;

namespace LanmeNo.Revit.FramingDimensioning.Common.Model.DTOs.DisplayModels
{
    public class SelectionDisplayModel
    {
        public SelectionDisplayModel()
        {
            SelectedModel = new DisplayModel();
        }
        public LanmeNo.Common.Model.DisplayModel SelectedModel { get; set; }
    }
}
