using System.Windows;
using System.Windows.Controls.Primitives;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.HostLink
{
    /// <summary>
    /// The toggle that shows or hides the host type links panel: IsExpanded follows whether it is pressed.
    /// </summary>
    public class HostLinkButton : ToggleButton
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(HostLinkButton), new PropertyMetadata(false));

        public HostLinkButton()
        {
            Content = FramingLocalizationUtils.GetString("globalCaptionLinkToWallType");
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        protected override void OnChecked(RoutedEventArgs e)
        {
            base.OnChecked(e);
            IsExpanded = true;
        }

        protected override void OnUnchecked(RoutedEventArgs e)
        {
            base.OnUnchecked(e);
            IsExpanded = false;
        }
    }
}
