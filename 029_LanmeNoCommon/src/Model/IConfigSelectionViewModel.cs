/*
 * View model exposing the id of the selected configuration as text.
 */
namespace LanmeNo.Common.Model {
    public interface IConfigSelectionViewModel {
        string SelectedId { get; set; }
    }
}
