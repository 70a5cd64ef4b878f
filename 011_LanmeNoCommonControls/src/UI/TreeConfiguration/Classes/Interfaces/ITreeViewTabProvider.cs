/*
 * One tab of a node in the tree configuration window: its caption, the images drawn beside the
 * settings, whether it is shown, the TAG that names the data template its content is drawn with,
 * and the Data that template binds to.
 */
namespace LanmeNo.CommonControls.UI.TreeConfiguration.Classes.Interfaces
{
    public interface ITreeViewTabProvider
    {
        object Data { get; set; }
        string DisplayName { get; set; }
        bool IsVisible { get; set; }
        string TabInnerImage { get; set; }
        string TabOutterImage { get; set; }
        string TAG { get; set; }
        bool ShowNotificationCircle { get; set; }
    }
}
