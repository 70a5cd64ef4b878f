// Stands in for Microsoft.Xaml.Behaviors.TriggerCollection: the triggers of one element, each told the element it belongs to.
using System.Collections.ObjectModel;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public class TriggerCollection : Collection<TriggerBase>
    {
        private readonly DependencyObject _associatedObject;

        public TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
        }

        protected override void InsertItem(int index, TriggerBase item)
        {
            item.AssociatedObject = _associatedObject;
            base.InsertItem(index, item);
        }
    }
}
