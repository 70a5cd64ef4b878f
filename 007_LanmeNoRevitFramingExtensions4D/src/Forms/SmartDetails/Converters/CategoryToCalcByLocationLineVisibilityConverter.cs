/*
 * Drives a WPF visibility setting from a category name. A single bound value that names walls,
 * structural framing or line-based generic models shows the element; any other input hides it.
 */
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;

/// <summary>
/// Also a markup extension, so XAML can create it inline without a resource entry.
/// </summary>
public class CategoryToCalcByLocationLineVisibilityConverter : MarkupExtension, IMultiValueConverter {

    public CategoryToCalcByLocationLineVisibilityConverter() { }

    public override object ProvideValue(IServiceProvider serviceProvider) { return this; }

    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
        try {
            // Multi-binding input with any count other than one is treated as unsupported. Errors,
            // such as a null value, are swallowed by the empty catch. Both cases fall through to
            // Hidden, which keeps the element's layout space.
            if (values.Length == 1) {
                var bic = SmartDetailSupportedCategories.GetBuiltInCategoryFromName(values[0].ToString() );
                if (new List<BuiltInCategory>() {
                    BuiltInCategory.OST_Walls,
                    BuiltInCategory.OST_StructuralFraming,
                    BuiltInCategory.OST_GenericModel,
                }.Contains(bic) )
                    return Visibility.Visible;
            }
        } catch { }
        return Visibility.Hidden;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
        throw new System.NotImplementedException();
    }

}
