/*
 * Holds one Prism EventAggregator that is shared by every MainWindow instance and by any code that
 * reaches it through the class, so publishers and subscribers meet on a single event hub.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Prism.Events;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using DataFormats = System.Windows.DataFormats;
using DataGridBoundColumn = System.Windows.Controls.DataGridBoundColumn;
using DataGridTemplateColumn = System.Windows.Controls.DataGridTemplateColumn;
using DragDropEffects = System.Windows.DragDropEffects;
using DragEventArgs = System.Windows.DragEventArgs;
using Point = System.Windows.Point;
using TreeView = System.Windows.Controls.TreeView;
using TreeViewItem = System.Windows.Controls.TreeViewItem;

namespace LanmeNo.Revit.FramingExtensions4D.Forms
{
  public partial class MainWindow : Window, INotifyPropertyChanged, IBindCondigurationToFramingWindow
  {
    #region Boundings

    /// <summary>
    /// Because the field is static, it is created once when the type is first used, and every
    /// window publishes and subscribes on this same instance, so events can pass between windows.
    /// </summary>
    public static readonly EventAggregator
        EventAggregator = new EventAggregator();

    #endregion
  }
}
