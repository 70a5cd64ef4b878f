/*
 * Describes one selectable naming part, identified by a GUID string and holding a prefix, suffix
 * and display name, that reads its value from a Revit element and notifies bound views when
 * properties change.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{

    public interface INamingItem :  INotifyPropertyChanged
    {
        string GUID { get; set; }
        string Prefix { get; set; }
        string Suffix { get; set; }
        string DisplayName { get; set; }
        string ActualDisplayName { get; }
        bool IsSelected { get; set; }
        bool IsSelectedSelected { get; set; }

        string GetValue(Element element);
        bool IsValueEmpty(Element element);
    }
}
