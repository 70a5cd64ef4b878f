/*
 * Declares a SpacingColumn subclass whose static constructor sets DefaultWidthValue to a one-star
 * GridLength.
 */
using System.Windows;

namespace LanmeNo.Wpf.Styles.CustomTemplates.LayoutTemplate;

public class ColumnDefinitionExtended : SpacingColumn
{
    static ColumnDefinitionExtended()
    {
        DefaultWidthValue =
            new GridLength(1d, GridUnitType.Star);
    }
}
