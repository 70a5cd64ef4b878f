/*
 * Contract for an item moved between an available list and a selected list, with a prefix, a
 * suffix and a display name.
 */
namespace LanmeNo.CommonControls.Interfaces.Dimensions
{
    public interface ISelectableItemBetweenAvailableAndSelected
    {
        bool IsSelected { get; set; }
        bool IsSelectedSelected { get; set; }
        string Prefix { get; set; }
        string Suffix { get; set; }
        string DisplayName { get; }
    }
}
