// Stands in for Microsoft.Xaml.Behaviors.TriggerBase: a trigger attached to an element; no actions are run (plain stand-in).
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class TriggerBase : DependencyObject
    {
        public DependencyObject AssociatedObject { get; internal set; }
    }
}
