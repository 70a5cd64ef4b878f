/*
 * On and off states for a toggle.
 */
namespace LanmeNo.Common.UI.RevitMenuItems {
    public enum ToggleStatus { On, Off }
}
