/*
 * Extends CheckBox with dependency properties for the template to bind: two icon templates, a text
 * label and its visibility, and normal and hover glyph brushes. Subclasses only swap the default
 * style key and share these properties and defaults. The brush defaults come from the theme once,
 * when the type is first initialized.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LanmeNo.Wpf.Styles.CustomTemplates.IconButtons;

namespace LanmeNo.Wpf.Styles.CustomTemplates.Checkbox
{
    public class IconCheckBoxWithText : CheckBox, IIconWithLabel
    {
        /// <summary>
        /// Both template properties default to null, so an icon shows only when a template is set
        /// on the instance or by a style.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty =
            DependencyProperty.Register(nameof(IconTemplate), typeof(ControlTemplate), typeof(IconCheckBoxWithText),
                new PropertyMetadata(default));

        public static readonly DependencyProperty IsCheckedIconTemplateProperty =
            DependencyProperty.Register(nameof(IsCheckedIconTemplate), typeof(ControlTemplate), typeof(IconCheckBoxWithText),
                new PropertyMetadata(default));


        /// <summary>
        /// Defaults to an empty string rather than null, and the label is Visible by default.
        /// </summary>
        public static readonly DependencyProperty LabelContentProperty =
            DependencyProperty.Register(nameof(LabelContent), typeof(string), typeof(IconCheckBoxWithText),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty LabelVisibilityProperty =
            DependencyProperty.Register(nameof(LabelVisibility), typeof(Visibility), typeof(IconCheckBoxWithText),
                new FrameworkPropertyMetadata(Visibility.Visible));
        
        /// <summary>
        /// Theme.GetResource runs once, during type initialization, and the object it returns
        /// becomes the shared default for every instance; it is not looked up again. If that object
        /// is not a SolidColorBrush, Register rejects the default value and type initialization
        /// fails.
        /// </summary>
        public static readonly DependencyProperty IconGlyphColorProperty =
            DependencyProperty.Register(nameof(IconGlyphColor), typeof(SolidColorBrush), typeof(IconCheckBoxWithText),
                new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.GlyphForeground)));
        
        /// <summary>
        /// The same one-time lookup applies here, with the theme's ControlHoverBorderBrush as the
        /// default.
        /// </summary>
        public static readonly DependencyProperty IconHoverGlyphColorProperty =
            DependencyProperty.Register(nameof(IconHoverGlyphColor), typeof(SolidColorBrush), typeof(IconCheckBoxWithText),
                new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.ControlHoverBorderBrush)));

        public ControlTemplate IconTemplate
        {
            get { return (ControlTemplate)GetValue(IconTemplateProperty); }
            set { SetValue(IconTemplateProperty, value); }
        }

        public ControlTemplate IsCheckedIconTemplate
        {
            get { return (ControlTemplate)GetValue(IsCheckedIconTemplateProperty); }
            set { SetValue(IsCheckedIconTemplateProperty, value); }
        }

        public string LabelContent
        {
            get { return (string)GetValue(LabelContentProperty); }
            set { SetValue(LabelContentProperty, value); }
        }

        public Visibility LabelVisibility
        {
            get { return (Visibility)GetValue(LabelVisibilityProperty); }
            set { SetValue(LabelVisibilityProperty, value); }
        }

        public SolidColorBrush IconGlyphColor
        {
            get { return (SolidColorBrush)GetValue(IconGlyphColorProperty); }
            set { SetValue(IconGlyphColorProperty, value); }
        }
        
        public SolidColorBrush IconHoverGlyphColor
        {
            get { return (SolidColorBrush)GetValue(IconHoverGlyphColorProperty); }
            set { SetValue(IconHoverGlyphColorProperty, value); }
        }


        /// <summary>
        /// Static field initializers, including both theme lookups above, run before this body
        /// executes.
        /// </summary>
        static IconCheckBoxWithText()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconCheckBoxWithText),
                new FrameworkPropertyMetadata(typeof(IconCheckBoxWithText)));
        }
    }
}
