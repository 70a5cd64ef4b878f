/*
 * Keeps a configuration's fixed old name beside an editable new name and overwrite flag, and
 * raises a change notification through the base class whenever either editable value is set.
 */
using Autodesk.Revit.DB;
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class ConfigurationNaming : Forms.SmartAssemblies.BaseUI.ObservableObject
    {
        bool? _oldConfigExist = null;

        bool _overwriteExisting = false;

        string _newName;

        /// <summary>
        /// Leaves NewName null until a value is assigned.
        /// </summary>
        public ConfigurationNaming(string oldName) : this(oldName, null) { }

        public ConfigurationNaming(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        /// <summary>
        /// Only set in the constructor, so it never raises a change notification.
        /// </summary>
        public string OldName { get; private set; }

        public string NewName
        {
            get => _newName;
            set
            {
                _newName = value;
                // Fires on every assignment, even when the value is unchanged.
                OnPropertyChanged("NewName");
            }
        }

        public bool OverwriteExisting
        {
            get => _overwriteExisting;
            set
            {
                _overwriteExisting = value;
                OnPropertyChanged("OverwriteExisting");
            }
        }
    }
}
