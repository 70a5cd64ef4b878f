/*
 * Describes one entry of the rules menu: its display name, image resource, visibility and layout,
 * plus the rule parameter providers shown for it. Name, IsVisible and ImageResourceName raise
 * PropertyChanged through OnPropertyChanged, so bound views refresh when they change. The layout
 * and visibility auto-properties raise no notification. The full constructor chains to the
 * name-only one, which creates an empty collection that the full constructor then replaces with
 * the one passed in.
 */
using System.ComponentModel;
using System.Windows;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Wpf.Extensions.ObservableCollections;

namespace LanmeNo.Revit.FramingExtensions4D.Forms;
public class NameIRuleParameterProviderExtended : INotifyPropertyChanged
{
  /// <summary>
  /// A free-form tag set only by the full constructor, where it defaults to an empty string.
  /// </summary>
  public string TAG;
  #region Boundings
  private string _name;

  private string _imageResourceName;

  private ObservableCollectionEx<IRuleParameterExtendedProvider> _ruleParamProvider;

  public Visibility VisibilityHorizontalMenu { get; set; }

  public HorizontalAlignment ListViewTreeHorizontalAlignment { get; set; }

  public HorizontalAlignment ListViewTreeHorizontalAlignmentContent { get; set; }

  /// <summary>
  /// Switches the entry to the vertical menu layout: it shows the vertical menu, collapses the
  /// horizontal one, stretches the tree item and centres its content. None of these setters raise
  /// PropertyChanged, so bindings see the change only if they read the values after the call.
  /// </summary>
  public void SetVerticalListViewItems()
  {
    VisibilityVerticalMenu = Visibility.Visible;
    VisibilityHorizontalMenu = Visibility.Collapsed;
    ListViewTreeHorizontalAlignment = HorizontalAlignment.Stretch;
    ListViewTreeHorizontalAlignmentContent = HorizontalAlignment.Center;
  }

  private bool _isVisible = true;

  /// <summary>
  /// Наименование элемента в левом меню
  /// </summary>
  public string Name
  {
    get => _name;
    set
    {
      _name = value;
      OnPropertyChanged(nameof(Name));
    }
  }

    public bool IsVisible
    {
        get => _isVisible;
        set
        {
            _isVisible = value;
            OnPropertyChanged(nameof(IsVisible));
        }
    }



    /// <summary>
    /// Наименование ресурса изображений по конкретному правилу для отображения
    /// </summary>
    public string ImageResourceName
    {
        get => _imageResourceName;
        set
        {
            _imageResourceName = value;
            OnPropertyChanged(nameof(ImageResourceName));
        }
    }

  /// <summary>
  /// Both start collapsed, and VisibilityVerticalMenu becomes Visible only through
  /// SetVerticalListViewItems.
  /// </summary>
  public Visibility ObsoleteVisibility { get; set; } = Visibility.Collapsed;

  public Visibility VisibilityVerticalMenu { get; set; } = Visibility.Collapsed;

  /// <summary>
  ///   Коллекция правил (либо подправил)
  /// </summary>
  public ObservableCollectionEx<IRuleParameterExtendedProvider> RuleParamProvider
    {
        get => _ruleParamProvider;
        set => _ruleParamProvider = value;
    }


  #endregion
  public NameIRuleParameterProviderExtended(string name,
    ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParamProvider, string tag = "",
    Visibility obsoleteTextVisibility = Visibility.Collapsed)
    : this(name)
  {
    TAG = tag;

    // Replaces the empty collection made by the name-only constructor, so a null argument leaves
    // RuleParamProvider null.
    _ruleParamProvider = ruleParamProvider;
    ObsoleteVisibility = obsoleteTextVisibility;
  }

  public NameIRuleParameterProviderExtended(string name)
  {
    _name = name;
    _ruleParamProvider = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
  }

  public event PropertyChangedEventHandler PropertyChanged;

  /// <summary>
  /// Вспомогаетлоьный метод, исполняемый при изменении состояния объекта
  /// </summary>
  /// <param name="name">Имя свойства</param>
  public void OnPropertyChanged(string name)
  {
    // Copying the handler to a local first means an unsubscribe between the null check and Invoke
    // cannot cause a null call.
    PropertyChangedEventHandler handler = PropertyChanged;
    handler?.Invoke(this, new PropertyChangedEventArgs(name));
  }
}
