/*
 * The dialog in which a host filter (a FilterSetViewModel in a one-item list as its DataContext) is
 * edited. Its XAML view is missing: this is the plainest window the callers can open; ShowDialog
 * gives what the user chose.
 */
using System.Windows;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    public class NestedFilterWindow : Window
    {
    }
}
