/*
 * An observable collection of notifying items that passes on their property changes as well as its
 * own additions and removals (through the base's ItemPropertyChanged).
 */
using System.ComponentModel;

namespace LanmeNo.Wpf.Extensions.ObservableCollections
{
    public class TrulyObservableCollection<T> : ObservableCollectionWithItemChangeEvent<T> where T : INotifyPropertyChanged
    {
    }
}
