/*
 * The dialog in which a three-rule filter (its view model as DataContext) is edited. Its XAML view is
 * missing: this is the plainest window the callers can open; ShowDialog gives what the user chose.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    public class ThreeFilterWindow : Window
    {
    }
}
