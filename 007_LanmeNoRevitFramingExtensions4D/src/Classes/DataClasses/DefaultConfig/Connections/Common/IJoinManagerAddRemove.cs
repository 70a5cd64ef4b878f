/*
 * Add and remove handlers, each given the currently selected tab index.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common
{
    public interface IJoinManagerAddRemove
    {
        void AddClicked(int selectedTabIndex);
        void RemoveClicked(int selectedTabIndex);
    }
}
