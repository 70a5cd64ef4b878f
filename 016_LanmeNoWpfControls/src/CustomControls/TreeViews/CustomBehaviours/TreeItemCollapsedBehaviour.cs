/*
 * Lets XAML attach a command to a TreeViewItem that runs when that item collapses. Setting the
 * attached property calls OnCollapsedBehaviourChanged, which subscribes a handler to Collapsed.
 * The handler passes the event arguments to the command and then marks the event handled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanmeNo.Wpf.Controls.CustomControls.TreeViews.CustomBehaviours
{
    public static class TreeItemCollapsedBehaviour
    {

        public static void SetCollapsedBehaviour(DependencyObject o, ICommand value)
        {
            o.SetValue(CollapsedBehaviourProperty, value);
        }

        public static ICommand GetCollapsedBehaviour(DependencyObject o)
        {
            return (ICommand)o.GetValue(CollapsedBehaviourProperty);
        }

        public static readonly DependencyProperty CollapsedBehaviourProperty =
            DependencyProperty.RegisterAttached("CollapsedBehaviour",
                typeof(ICommand), typeof(TreeItemCollapsedBehaviour),
                new PropertyMetadata(OnCollapsedBehaviourChanged));


        /// <summary>
        /// Targets that are not TreeViewItems, and values that are not commands, including null,
        /// add no handler.
        /// </summary>
        private static void OnCollapsedBehaviourChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TreeViewItem item)
            {
                item.Collapsed -= OnItemCollapsed;
                if (e.NewValue is ICommand)
                {
                    item.Collapsed += OnItemCollapsed;
                }
            }
        }

        private static void OnItemCollapsed(object s, RoutedEventArgs args)
        {
            ICommand command = GetCollapsedBehaviour((DependencyObject)s);
            if (command != null && command.CanExecute(args))
            {
                command.Execute(args);
            }

            // Marking the event handled stops the bubbling Collapsed event before it
            // reaches enclosing TreeViewItems, so their commands do not run when a
            // child collapses.
            args.Handled = true;
        }
    }
}
