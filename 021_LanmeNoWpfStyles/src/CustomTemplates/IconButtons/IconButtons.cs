/*
 * Declares button controls whose look comes entirely from a style looked up by each control's own
 * type. Each static constructor overrides DefaultStyleKey, so every variant (plain, transparent,
 * browse, labelled, image-template) picks up its own style and not Button's. The labelled buttons
 * and the image button add dependency properties carrying an icon template, label text and brushes
 * for their templates to bind to; the brush defaults are read from the theme once, when each type
 * is first initialised. PopupIconButton looks up two named template parts when its template is
 * applied, and clears IsOpen when its popup closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    #region Buttons
    /// <summary>
    /// Adds no behaviour of its own; the static constructor only redirects default style lookup to
    /// the style keyed by IconButton.
    /// </summary>
    public class IconButton : Button
    {
        static IconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButton), new FrameworkPropertyMetadata(typeof(IconButton)));
        }
    }

    /// <summary>
    /// Size variant that differs from IconButton only in the style key it resolves.
    /// </summary>
    public class IconButtonSmall : Button
    {
        static IconButtonSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonSmall), new FrameworkPropertyMetadata(typeof(IconButtonSmall)));
        }
    }

    /// <summary>
    /// Size variant resolved to the style keyed by IconButtonBig.
    /// </summary>
    public class IconButtonBig : Button
    {
        static IconButtonBig()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonBig), new FrameworkPropertyMetadata(typeof(IconButtonBig)));
        }
    }
    #endregion

    #region Transparent Buttons
    /// <summary>
    /// Transparent variants. Like the plain buttons, each class exists so that a distinct default
    /// style can be found by its type.
    /// </summary>
    public class IconButtonTransparent : Button
    {
        static IconButtonTransparent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonTransparent), new FrameworkPropertyMetadata(typeof(IconButtonTransparent)));
        }
    }

    public class IconButtonSmallTransparent : Button
    {
        static IconButtonSmallTransparent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonSmallTransparent), new FrameworkPropertyMetadata(typeof(IconButtonSmallTransparent)));
        }
    }

    /// <summary>
    /// Extra-small transparent variant, with its own style key.
    /// </summary>
    public class IconButtonExtraSmallTransparent : Button
    {
        static IconButtonExtraSmallTransparent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonExtraSmallTransparent), new FrameworkPropertyMetadata(typeof(IconButtonExtraSmallTransparent)));
        }
    }

    public class IconButtonBigTransparent : Button
    {
        static IconButtonBigTransparent()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonBigTransparent), new FrameworkPropertyMetadata(typeof(IconButtonBigTransparent)));
        }
    }
    #endregion

    #region BrowseButtons


    /// <summary>
    /// Browse variants in three sizes, each mapped to its own default style.
    /// </summary>
    public class BrowseIconButton : Button
    {
        static BrowseIconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BrowseIconButton), new FrameworkPropertyMetadata(typeof(BrowseIconButton)));
        }
    }

    public class BrowseIconButtonSmall : Button
    {
        static BrowseIconButtonSmall()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BrowseIconButtonSmall), new FrameworkPropertyMetadata(typeof(BrowseIconButtonSmall)));
        }
    }

    public class BrowseIconButtonBig : Button
    {
        static BrowseIconButtonBig()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BrowseIconButtonBig), new FrameworkPropertyMetadata(typeof(BrowseIconButtonBig)));
        }
    }
    #endregion

    #region GleamButton
#if false // duplicate: the IIconWithLabel built is the one in AttachedProperties/LanmeNo.Wpf.Styles.cs
    /// <summary>
    /// Read-only view of the properties a labelled icon button exposes, so that code can read icon,
    /// label and colours without knowing the concrete button type.
    /// </summary>
    public interface IIconWithLabel
    {
        public ControlTemplate IconTemplate { get; }

        public string LabelContent { get; }

        public Visibility LabelVisibility { get; }

        public SolidColorBrush LabelForeground { get; }

        public SolidColorBrush IconGlyphColor { get; }
    }
#endif
    /// <summary>
    /// Labelled icon button. Derived classes inherit these dependency properties but override the
    /// style key, so each one shows the same data through a different template.
    /// </summary>
    public class IconButtonWithText : Button, IIconWithLabel
    {
        /// <summary>
        /// Defaults to null; a template bound to it has no icon to show until one is assigned.
        /// </summary>
        public static readonly DependencyProperty IconTemplateProperty
            = DependencyProperty.Register("IconTemplate", typeof(ControlTemplate), typeof(IconButtonWithText), new PropertyMetadata(null));

        /// <summary>
        /// Defaults to an empty string, never null, unless a caller sets null explicitly.
        /// </summary>
        public static readonly DependencyProperty LabelContentProperty
            = DependencyProperty.Register("LabelContent", typeof(string), typeof(IconButtonWithText), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Lets a template hide the label while keeping the icon.
        /// </summary>
        public static readonly DependencyProperty LabelVisibilityProperty
            = DependencyProperty.Register("LabelVisibility", typeof(Visibility), typeof(IconButtonWithText), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// The default brush is fetched from the theme once, when the type is first initialised,
        /// and that one brush object is the default for every instance.
        /// </summary>
        public static readonly DependencyProperty LabelForegroundProperty
           = DependencyProperty.Register("LabelForeground", typeof(SolidColorBrush), typeof(IconButtonWithText), new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.ButtonForeground)));

        /// <summary>
        /// Glyph colour default is taken from the theme's glyph foreground in the same one-time
        /// way.
        /// </summary>
        public static readonly DependencyProperty IconGlyphColorProperty
            = DependencyProperty.Register("IconGlyphColor", typeof(SolidColorBrush), typeof(IconButtonWithText), new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.GlyphForeground)));

        /// <summary>
        /// Redirects style lookup so that the labelled layout is used, not the plain Button style.
        /// </summary>
        static IconButtonWithText()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IconButtonWithText), new FrameworkPropertyMetadata(typeof(IconButtonWithText)));
        }

        public ControlTemplate IconTemplate
        {
            get => (ControlTemplate)GetValue(IconTemplateProperty);
            set => SetValue(IconTemplateProperty, value);
        }

        public string LabelContent
        {
            get => (string)GetValue(LabelContentProperty);
            set => SetValue(LabelContentProperty, value);
        }

        public Visibility LabelVisibility
        {
            get => (Visibility)GetValue(LabelVisibilityProperty);
            set => SetValue(LabelVisibilityProperty, value);
        }

        public SolidColorBrush LabelForeground
        {
            get => (SolidColorBrush)GetValue(LabelForegroundProperty);
            set => SetValue(LabelForegroundProperty, value);
        }

        public SolidColorBrush IconGlyphColor
        {
            get => (SolidColorBrush)GetValue(IconGlyphColorProperty);
            set => SetValue(IconGlyphColorProperty, value);
        }
    }

    /// <summary>
    /// Horizontal grey layout; only the style key differs from its base.
    /// </summary>
    public class HorizontalGrayIconButton : IconButtonWithText
    {
        static HorizontalGrayIconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HorizontalGrayIconButton), new FrameworkPropertyMetadata(typeof(HorizontalGrayIconButton)));
        }
    }
    /// <summary>
    /// Horizontal transparent rectangular layout, selected by its style key.
    /// </summary>
    public class HorizontalTransparentIconButtonRect : IconButtonWithText
    {
        static HorizontalTransparentIconButtonRect()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(HorizontalTransparentIconButtonRect), new FrameworkPropertyMetadata(typeof(HorizontalTransparentIconButtonRect)));
        }
    }

    /// <summary>
    /// Vertical grey layout of the labelled button.
    /// </summary>
    public class VerticalGrayIconButton : IconButtonWithText
    {
        static VerticalGrayIconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalGrayIconButton), new FrameworkPropertyMetadata(typeof(VerticalGrayIconButton)));
        }
    }

    /// <summary>
    /// Vertical transparent layout; also the base of the purple variant.
    /// </summary>
    public class VerticalTransparentIconButton : IconButtonWithText
    {
        static VerticalTransparentIconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalTransparentIconButton), new FrameworkPropertyMetadata(typeof(VerticalTransparentIconButton)));
        }
    }

    /// <summary>
    /// Derives from VerticalTransparentIconButton but overrides the key again, so it uses its own
    /// style and not its parent's.
    /// </summary>
    public class VerticalPurpleTransparentIconButton : VerticalTransparentIconButton
    {
        static VerticalPurpleTransparentIconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalPurpleTransparentIconButton), new FrameworkPropertyMetadata(typeof(VerticalPurpleTransparentIconButton)));
        }
    }


    #endregion

    #region PopupIconButton
    /// <summary>
    /// Declares the named parts OnApplyTemplate looks for; a template missing them still applies,
    /// but the matching field stays null.
    /// </summary>
    [TemplatePart(Name = PART_POPUP_NAME, Type = typeof(System.Windows.Controls.Primitives.Popup))]
    [TemplatePart(Name = PART_TOGGLE_NAME, Type = typeof(CheckBox))]
    public class PopupIconButton : ContentControl
    {
        private const string PART_POPUP_NAME = "PART_Popup";
        private const string PART_TOGGLE_NAME = "PART_Toggle";

        /// <summary>
        /// Set from the applied template; null when the template has no Popup named PART_Popup.
        /// </summary>
        private global::System.Windows.Controls.Primitives.Popup _popup;
        private CheckBox _toggle;

        /// <summary>
        /// Open state of the popup, false by default; Popup_Closed resets it.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty
            = DependencyProperty.Register("IsOpen", typeof(bool), typeof(PopupIconButton), new PropertyMetadata(false));

        /// <summary>
        /// Icon template used for the button face; null by default.
        /// </summary>
        public static readonly DependencyProperty PopupIconTemplateProperty
            = DependencyProperty.Register("PopupIconTemplate", typeof(ControlTemplate), typeof(PopupIconButton), new PropertyMetadata(null));

        public static readonly DependencyProperty IconGlyphColorProperty 
            = DependencyProperty.Register("IconGlyphColor",
                typeof(SolidColorBrush),
                typeof(PopupIconButton),
                new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.GlyphForeground)));

        /// <summary>
        /// Hover colour default comes from the theme's control hover border brush and is shared by
        /// all instances.
        /// </summary>
        public static readonly DependencyProperty IconHoverGlyphColorProperty 
            = DependencyProperty.Register("IconHoverGlyphColor",
                typeof(SolidColorBrush),
                typeof(PopupIconButton),
                new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.ControlHoverBorderBrush)));

        /// <summary>
        /// Resolves the default style keyed by PopupIconButton, which is expected to supply the
        /// popup and toggle parts.
        /// </summary>
        static PopupIconButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupIconButton), new FrameworkPropertyMetadata(typeof(PopupIconButton)));
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public ControlTemplate PopupIconTemplate
        {
            get => (ControlTemplate)GetValue(PopupIconTemplateProperty);
            set => SetValue(PopupIconTemplateProperty, value);
        }

        public SolidColorBrush IconGlyphColor
        {
            get => (SolidColorBrush)GetValue(IconGlyphColorProperty);
            set => SetValue(IconGlyphColorProperty, value);
        }

        public SolidColorBrush IconHoverGlyphColor
        {
            get => (SolidColorBrush)GetValue(IconHoverGlyphColorProperty);
            set => SetValue(IconHoverGlyphColorProperty, value);
        }

        /// <summary>
        /// Looks up the template parts by name on every template application. The "as" casts give
        /// null when a part is absent or of another type.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _popup = Template.FindName(PART_POPUP_NAME, this) as System.Windows.Controls.Primitives.Popup;
            // The Closed handler is attached only when a popup part was found.
            if (_popup != null)
            {
                _popup.Closed += Popup_Closed;
            }
            // The toggle is stored so that Popup_Closed can check whether the pointer is over it.
            _toggle = Template.FindName(PART_TOGGLE_NAME, this) as CheckBox;

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Clears IsOpen when the popup closes, except while the pointer is over the toggle; in
        /// that case IsOpen keeps its value, and the state is left to whatever the same click does
        /// on the toggle.
        /// </summary>
        private void Popup_Closed(object sender, EventArgs e)
        {
            if (_toggle == null || !_toggle.IsMouseOver)
                IsOpen = false;
        }
    }
    #endregion

    #region XamlImageButton
    /// <summary>
    /// Button whose face is drawn from a supplied control template, with separate normal and hover
    /// brushes for the template to use.
    /// </summary>
    public class XamlImageButton : Button
    {
         public static readonly DependencyProperty IconTemplateProperty
            = DependencyProperty.Register("IconTemplate", typeof(ControlTemplate), typeof(XamlImageButton), new PropertyMetadata(null));

        /// <summary>
        /// Normal icon brush, defaulting to the theme's glyph foreground, read once per type.
        /// </summary>
        public static readonly DependencyProperty IconColorProperty
            = DependencyProperty.Register("IconColor",
                typeof(SolidColorBrush),
                typeof(XamlImageButton),
                new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.GlyphForeground)));

        /// <summary>
        /// Hover icon brush, defaulting to the theme's control hover border brush.
        /// </summary>
        public static readonly DependencyProperty IconHoverColorProperty
            = DependencyProperty.Register("IconHoverColor",
                typeof(SolidColorBrush),
                typeof(XamlImageButton),
                new FrameworkPropertyMetadata(Theme.GetResource(ThemeResourceKey.ControlHoverBorderBrush)));

        public ControlTemplate IconTemplate
        {
            get => (ControlTemplate)GetValue(IconTemplateProperty);
            set => SetValue(IconTemplateProperty, value);
        }

        public SolidColorBrush IconColor
        {
            get => (SolidColorBrush)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public SolidColorBrush IconHoverColor
        {
            get => (SolidColorBrush)GetValue(IconHoverColorProperty);
            set => SetValue(IconHoverColorProperty, value);
        }
        /// <summary>
        /// Points default style lookup at the style keyed by XamlImageButton.
        /// </summary>
        static XamlImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(XamlImageButton), new FrameworkPropertyMetadata(typeof(XamlImageButton)));
        }
    }
    #endregion
}
