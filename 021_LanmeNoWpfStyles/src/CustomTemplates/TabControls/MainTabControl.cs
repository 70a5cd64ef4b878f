/*
 * A tab control whose template may hold add and remove buttons. Their clicks are raised again from
 * the control itself as AddTabClick and RemoveTabClick routed events, so handlers attach to the
 * tab control rather than to template parts. The tooltip texts and their enable flags are
 * dependency properties that a template can bind. When the control loads, it selects the first
 * visible TabItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Wpf.Styles.CustomTemplates.TabControls
{
    public class MainTabControl : TabControl
    {
        /// <summary>
        /// The event bubbles, so a parent of the tab control can handle it too.
        /// </summary>
        public static readonly RoutedEvent AddTabClickEvent = EventManager.RegisterRoutedEvent("AddTabClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainTabControl));

        public event RoutedEventHandler AddTabClick
        {
            add { AddHandler(AddTabClickEvent, value); }
            remove { RemoveHandler(AddTabClickEvent, value); }
        }

        public static readonly RoutedEvent RemoveTabClickEvent = EventManager.RegisterRoutedEvent("RemoveTabClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainTabControl));

        public event RoutedEventHandler RemoveTabClick
        {
            add { AddHandler(RemoveTabClickEvent, value); }
            remove { RemoveHandler(RemoveTabClickEvent, value); }
        }

        /// <summary>
        /// Defaults to an empty string; the flag properties below default to false.
        /// </summary>
        public static readonly DependencyProperty AddTabToolTipProperty = DependencyProperty.Register("AddTabToolTip", typeof(string), typeof(MainTabControl), new PropertyMetadata(string.Empty));

        public string AddTabToolTip
        {
            get { return (string)this.GetValue(AddTabToolTipProperty); }
            set { this.SetValue(AddTabToolTipProperty, value); }
        }

        public static readonly DependencyProperty RemoveTabToolTipProperty = DependencyProperty.Register("RemoveTabToolTip", typeof(string), typeof(MainTabControl), new PropertyMetadata(string.Empty));

        public string RemoveTabToolTip
        {
            get { return (string)this.GetValue(RemoveTabToolTipProperty); }
            set { this.SetValue(RemoveTabToolTipProperty, value); }
        }

        public static readonly DependencyProperty AddTabToolTipEnabledProperty = DependencyProperty.Register("AddTabToolTipEnabled", typeof(bool), typeof(MainTabControl), new PropertyMetadata(false));

        public bool AddTabToolTipEnabled
        {
            get { return (bool)this.GetValue(AddTabToolTipEnabledProperty); }
            set { this.SetValue(AddTabToolTipEnabledProperty, value); }
        }

        public static readonly DependencyProperty RemoveTabToolTipEnabledProperty = DependencyProperty.Register("RemoveTabToolTipEnabled", typeof(bool), typeof(MainTabControl), new PropertyMetadata(false));

        public bool RemoveTabToolTipEnabled
        {
            get { return (bool)this.GetValue(RemoveTabToolTipEnabledProperty); }
            set { this.SetValue(RemoveTabToolTipEnabledProperty, value); }
        }

        /// <summary>
        /// Each field holds a template button, or null when the applied template has no part of
        /// that name and type.
        /// </summary>
        private Button? _addTabButton;
        private Button? _removeTabButton;
        private bool _loadedHandlerAdded;

        static MainTabControl()
        {
            // Makes a theme style keyed by this type supply the default template that carries the
            // button parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MainTabControl), new FrameworkPropertyMetadata(typeof(MainTabControl)));

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The as-cast gives null for a missing or non-button part, so either button may be
            // left out of the template.
            _addTabButton = GetTemplateChild("PART_AddTabButton") as Button;
            _removeTabButton = GetTemplateChild("PART_RemoveTabButton") as Button;

            if (_addTabButton != null)
                _addTabButton.Click += AddTabClicked;

            if (_removeTabButton != null)
                _removeTabButton.Click += RemoveTabClicked;

            // Items that are not TabItem are skipped, and with no visible TabItem the selection is
            // left alone. For example, items that are collapsed, visible and visible give
            // SelectedIndex 1.
            if (_loadedHandlerAdded)
                return;
            _loadedHandlerAdded = true;
            Loaded += (sender, args) =>
            {
                if (sender is TabControl tabControl)
                {
                    for (var i = 0; i < tabControl.Items.Count; i++)
                    {
                        if (tabControl.Items[i] is TabItem tabItem &&
                            tabItem.Visibility == Visibility.Visible)
                        {
                            tabControl.SelectedIndex = i;
                            break;
                        }
                    }
                }
            };
        }

        private void AddTabClicked(object sender, RoutedEventArgs e)
        {
            // RaiseEvent sets this control as the source; the button's own Click keeps bubbling
            // separately.
            RaiseEvent(new RoutedEventArgs(AddTabClickEvent));
        }

        private void RemoveTabClicked(object sender, RoutedEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(RemoveTabClickEvent));
        }
    }
}
