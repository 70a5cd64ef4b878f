/*
 * Binding converter that tells whether a named measurement detail applies to an element view type.
 * The view type is the bound value and the detail name is the converter parameter. Horizontal,
 * Vertical and Section views allow "vertical" and "horizontal", and Diagonal views also allow
 * "length".
 */
using LanmeNo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace LanmeNo.Revit.FramingDimensioning.UI.Converter
{
    public class MeasurementDetailsVisibility : IValueConverter
    {
        private const string vertical = nameof(vertical);
        private const string horizontal = nameof(horizontal);
        private const string length = nameof(length);
        private IDictionary<ElementViewType, HashSet<string>> _visibilityMap;

        public MeasurementDetailsVisibility()
        {
            // The Horizontal, Vertical and Section entries all point to the same set object.
            var HorizontalAndVertical = new HashSet<string> { vertical, horizontal };
            var HorizontalVerticalAndLength = new HashSet<string> { vertical, horizontal, length };

            _visibilityMap = new Dictionary<ElementViewType, HashSet<string>>
            {
                {ElementViewType.Horizontal, HorizontalAndVertical },
                {ElementViewType.Vertical, HorizontalAndVertical },
                {ElementViewType.Section, HorizontalAndVertical },
                {ElementViewType.Diagonal, HorizontalVerticalAndLength },
            };
        }

        /// <summary>
        /// Returns a bool, not a Visibility. The parameter must match the lowercase names exactly,
        /// because the sets use the default case-sensitive comparison. A view type with no entry in
        /// the map throws KeyNotFoundException. A null parameter throws when ToString is called on
        /// it.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _visibilityMap[(ElementViewType)value].Contains(parameter.ToString());
        }

        /// <summary>
        /// Only one-way bindings are supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
