/*
 * A templated options menu that takes a popup and a toggle check box from its template and keeps
 * its open state in IsOpen. Clicking any MoreOptionsMenuItem sets IsOpen to false. The popup
 * closing does the same, unless the mouse is over the toggle at that moment.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Menus
{
    [TemplatePart(Name = PART_POPUP_NAME, Type = typeof(Popup))]
    [TemplatePart(Name = PART_TOGGLE_NAME, Type = typeof(CheckBox))]
    public class MoreOptionsMenuMain : ItemsControl
    {
        private const string PART_POPUP_NAME = "PART_Popup";
        private const string PART_TOGGLE_NAME = "PART_Toggle";
        /// <summary>
        /// Found by name in OnApplyTemplate; it stays null until a template is applied.
        /// </summary>
        public CheckBox? Toggle { get; set; }
        private Popup? _popup;

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool),
            typeof(MoreOptionsMenuMain), new PropertyMetadata(false));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        static MoreOptionsMenuMain()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MoreOptionsMenuMain), new FrameworkPropertyMetadata(typeof(MoreOptionsMenuMain)));

        }

        public override void OnApplyTemplate()
        {
            _popup = Template.FindName(PART_POPUP_NAME, this) as Popup;
            if (_popup != null)
            {
                _popup.Closed += Popup_Closed;
            }
            Toggle = Template.FindName(PART_TOGGLE_NAME, this) as CheckBox;

            // Subscribes only the items present at this point; items added later get no
            // close-on-click handler.
            SetClickEventForItems();

            base.OnApplyTemplate();
        }

        private void SetClickEventForItems()
        {
            try
            {
                foreach (var item in Items)
                {
                    // Items of other types are skipped and never close the menu.
                    if (item is MoreOptionsMenuItem menuItem)
                    {
                        menuItem.Click += MenuItem_Click;
                    }
                }
            }
            catch (System.Exception)
            {
                // ignored
            }
            
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
        }

        private void Popup_Closed(object sender, System.EventArgs e)
        {
            // When the pointer is over the toggle, IsOpen is left unchanged here.
            if (!Toggle!.IsMouseOver) IsOpen = false;
        }
    }

    public class MoreOptionsMenuItem : Button
    {
        static MoreOptionsMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MoreOptionsMenuItem), new FrameworkPropertyMetadata(typeof(MoreOptionsMenuItem)));
        }

        /// <summary>
        /// Returns the content's text, or null when Content is null.
        /// </summary>
        public override string? ToString()
        {
            return Content?.ToString();
        }
    }

}
