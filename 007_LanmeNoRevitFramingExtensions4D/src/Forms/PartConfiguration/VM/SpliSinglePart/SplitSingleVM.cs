/*
 * The small modeless window shown while single parts are split one by one: it tells from which end
 * of its host whole sheets are laid. While it is open the split command keeps asking for parts, and
 * the split takes the direction last picked in it; closing it ends the command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Wpf.Extensions.Base;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SpliSinglePart
{
    public class SplitSingleVM : BindableBase
    {
        private static Window _window;

        public static HorizontalSheathingDirection LastPickedHorizontalSheatingPlacementDirection { get; set; } = HorizontalSheathingDirection.FromStart;

        public HorizontalSheathingDirection HorizontalSheatingPlacementDirection
        {
            get => LastPickedHorizontalSheatingPlacementDirection;
            set
            {
                LastPickedHorizontalSheatingPlacementDirection = value;
                OnPropertyChanged(nameof(HorizontalSheatingPlacementDirection));
            }
        }

        public static bool IsFormShowing()
        {
            return _window != null && _window.IsVisible;
        }

        public void Close()
        {
            _window?.Close();
        }

        /// <summary>Shows the window (modeless); false when it could not be shown.</summary>
        public bool ShowSpliPartForm()
        {
            try
            {
                _window?.Close();
                var directions = new ComboBox { ItemsSource = Enum.GetValues(typeof(HorizontalSheathingDirection)), Margin = new Thickness(8) };
                directions.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty, nameof(HorizontalSheatingPlacementDirection));
                _window = new Window
                {
                    Title = Localization.GetString("globalMessageSelectPartToSplit"),
                    Content = directions,
                    DataContext = this,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    Topmost = true,
                    ResizeMode = ResizeMode.NoResize
                };
                _window.Closed += (s, e) => _window = null;
                _window.Show();
                return true;
            }
            catch
            {
                _window = null;
                return false;
            }
        }
    }
}
