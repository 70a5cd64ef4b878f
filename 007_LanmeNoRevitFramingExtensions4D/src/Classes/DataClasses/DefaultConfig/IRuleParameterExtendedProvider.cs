/*
 * Display metadata for a rule parameter, namely tag, group, name, visibility and stud type, with
 * change notification for bound views.
 */
using System.ComponentModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public interface IRuleParameterExtendedProvider : INotifyPropertyChanged
    {
        string TAG { get; set; }
        string GroupName { get; set; }
        string DisplayName { get; set; }
        bool IsVisible { get; set; }
        StudType StudsType { get; set; }
    }
}
