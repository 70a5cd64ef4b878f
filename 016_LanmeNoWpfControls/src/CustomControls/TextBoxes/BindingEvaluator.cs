/*
 * Evaluates a binding against any object by making that object the DataContext of an element whose
 * Value property is bound.
 */
using System.Windows;
using System.Windows.Data;

namespace LanmeNo.Wpf.Controls.CustomControls.TextBoxes
{
    public class BindingEvaluator : FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(BindingEvaluator), new FrameworkPropertyMetadata(string.Empty));

        public BindingEvaluator(Binding binding)
        {
            ValueBinding = binding;
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Binding ValueBinding { get; set; }

        /// <summary>
        /// Each call resets the DataContext and binds again, so one evaluator can serve many items:
        /// with Path Name and an item whose Name is "Red", it returns "Red".
        /// </summary>
        public string Evaluate(object dataItem)
        {
            DataContext = dataItem;
            SetBinding(ValueProperty, ValueBinding);
            return Value;
        }
    }
}
