using System.Windows;
using System.Windows.Controls;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

public partial class BeamsMarkingConfigView : UserControl
{
    public static readonly DependencyProperty BeamTypeSingularProperty =
        DependencyProperty.Register(
             "BeamTypeSingular",
             typeof(string),
             typeof(BeamsMarkingConfigView),
             new PropertyMetadata("Plate")
            );

    public static readonly DependencyProperty BeamTypePluralProperty =
        DependencyProperty.Register(
            "BeamTypePlural",
            typeof(string),
            typeof(BeamsMarkingConfigView),
            new PropertyMetadata("Plates")
            );

    public string BeamTypeSingular
    {
        get => (string)GetValue(BeamTypeSingularProperty);
        set => SetValue(BeamTypeSingularProperty, value);
    }

    public string BeamTypePlural
    {
        get => (string)GetValue(BeamTypePluralProperty);
        set => SetValue(BeamTypePluralProperty, value);
    }

    public BeamsMarkingConfigView()
    {
        InitializeComponent();
    }
}
