/*
 * The base of the smart assemblies' view objects: raises a change notification for a named property.
 */
using System.ComponentModel;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
