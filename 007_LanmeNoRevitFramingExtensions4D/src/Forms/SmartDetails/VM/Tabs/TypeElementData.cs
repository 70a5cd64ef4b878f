/*
 * Base of the settings blocks of a smart detail rule (connection type, X and Y axis settings).
 * OnPropertyChanged raises PropertyChanged and then runs the instance's own PropertyChangedMY,
 * which the settings classes override to keep their dependent fields in step.
 */
using System.ComponentModel;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    public class TypeElementData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            PropertyChangedMY(this, new PropertyChangedEventArgs(name));
        }

        public virtual void PropertyChangedMY(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
