/*
 * Registers WPF attached properties whose defaults window, icon, border and data-grid templates
 * read, and which any element can override in markup or code. It also declares the enum of theme
 * resource keys, the light/dark selector, and an interface that maps each key to a value. Several
 * defaults come from Theme, CommonTheme and LightTheme. They are read once, when the static fields
 * of AdditionalProperties initialise in textual order on first use of that class, so the values in
 * force at that moment become the registered defaults. The icon-with-label interface lets
 * templates treat icon controls uniformly.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LanmeNo.Wpf.Styles.AttachedProperties
{
    /// <summary>
    /// Each entry pairs a static DependencyProperty field with a Get and Set method. XAML resolves
    /// an attached property such as AdditionalProperties.ImageWidth by matching those method names
    /// to the registered name, so renaming one side without the other breaks markup. If any
    /// initialiser here throws, the whole class fails to initialise and every property in it
    /// becomes unusable.
    /// </summary>
    public static class AdditionalProperties
    {
        /// <summary>
        /// The default is written as 30.0 and not 30 because WPF rejects a default whose runtime
        /// type differs from the registered type. A boxed int would make registration throw.
        /// </summary>
        public static readonly DependencyProperty WindowHeaderHeightProperty =
            DependencyProperty.RegisterAttached(
                "WindowHeaderHeight",
                typeof(double),
                typeof(AdditionalProperties),
                new FrameworkPropertyMetadata(
                    30.0
                    )
            );

        /// <summary>
        /// WPF checks the value type on SetValue, so the unboxing cast here only ever receives a
        /// double.
        /// </summary>
        public static double GetWindowHeaderHeight(DependencyObject obj) => (double)obj.GetValue(WindowHeaderHeightProperty);
        public static void SetWindowHeaderHeight(DependencyObject obj, double value) => obj.SetValue(WindowHeaderHeightProperty, value);

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the element's layout space. A template bound to this
        /// property reserves room for the element until it is set to Visible.
        /// </summary>
        public static readonly DependencyProperty VisibilityAttachedProperty =
           DependencyProperty.RegisterAttached(
               "VisibilityAttached",
               typeof(Visibility),
               typeof(AdditionalProperties),
               new FrameworkPropertyMetadata(
                   Visibility.Hidden
                   )
           );

        public static Visibility GetVisibilityAttached(DependencyObject obj) => (Visibility)obj.GetValue(VisibilityAttachedProperty);
        public static void SetVisibilityAttached(DependencyObject obj, Visibility value) => obj.SetValue(VisibilityAttachedProperty, value);

        /// <summary>
        /// Passing a null PropertyChangedCallback selects the callback-only metadata constructor,
        /// so no handler runs on change and the default value is null. Templates bound to it show
        /// nothing until a template is assigned.
        /// </summary>
        public static readonly DependencyProperty XamlImageTemplateProperty =
          DependencyProperty.RegisterAttached(
              "XamlImageTemplate",
              typeof(ControlTemplate),
              typeof(AdditionalProperties),
              new FrameworkPropertyMetadata(
                  default(PropertyChangedCallback)
                  )
          );

        public static ControlTemplate GetXamlImageTemplate(DependencyObject obj) => (ControlTemplate)obj.GetValue(XamlImageTemplateProperty);
        public static void SetXamlImageTemplate(DependencyObject obj, ControlTemplate value) => obj.SetValue(XamlImageTemplateProperty, value);

        /// <summary>
        /// The property is typed as SolidColorBrush, not Brush, so assigning a gradient or image
        /// brush throws instead of being stored. Like the template property above, it defaults to
        /// null with no change handler.
        /// </summary>
        public static readonly DependencyProperty ForegroundSolidColorBrushProperty =
         DependencyProperty.RegisterAttached(
             "ForegroundSolidColorBrush",
             typeof(SolidColorBrush),
             typeof(AdditionalProperties),
             new FrameworkPropertyMetadata(
                 default(PropertyChangedCallback)
                 )
         );

        public static SolidColorBrush GetForegroundSolidColorBrush(DependencyObject obj) => (SolidColorBrush)obj.GetValue(ForegroundSolidColorBrushProperty);
        public static void SetForegroundSolidColorBrush(DependencyObject obj, SolidColorBrush value) => obj.SetValue(ForegroundSolidColorBrushProperty, value);

        /// <summary>
        /// This is the hover counterpart of the foreground brush above, with the same null default.
        /// A template that swaps between the two sees null for whichever one an element has not
        /// set.
        /// </summary>
        public static readonly DependencyProperty ForegroundHoverSolidColorBrushProperty =
          DependencyProperty.RegisterAttached(
              "ForegroundHoverSolidColorBrush",
              typeof(SolidColorBrush),
              typeof(AdditionalProperties),
              new FrameworkPropertyMetadata(
                  default(PropertyChangedCallback)
                  )
          );

        public static SolidColorBrush GetForegroundHoverSolidColorBrush(DependencyObject obj) => (SolidColorBrush)obj.GetValue(ForegroundHoverSolidColorBrushProperty);
        public static void SetForegroundHoverSolidColorBrush(DependencyObject obj, SolidColorBrush value) => obj.SetValue(ForegroundHoverSolidColorBrushProperty, value);

        /// <summary>
        /// The default is fetched from Theme when the class initialises and is kept as that one
        /// object. Switching themes later does not re-run this call, so elements without a local
        /// value keep the brush that was current at that moment.
        /// </summary>
        public static readonly DependencyProperty ContentPresenterForegroundProperty =
           DependencyProperty.RegisterAttached(
               "ContentPresenterForeground",
               typeof(SolidColorBrush),
               typeof(AdditionalProperties),
               new FrameworkPropertyMetadata(
                   Theme.GetResource(ThemeResourceKey.ControlForeground)
                   )
           );

        public static SolidColorBrush GetContentPresenterForeground(DependencyObject obj) => (SolidColorBrush)obj.GetValue(ContentPresenterForegroundProperty);
        public static void SetContentPresenterForeground(DependencyObject obj, SolidColorBrush value) => obj.SetValue(ContentPresenterForegroundProperty, value);

        /// <summary>
        /// Unlike the other visibility properties here, this one defaults to Visible, so content
        /// shows unless it is explicitly hidden.
        /// </summary>
        public static readonly DependencyProperty ContentPresenterVisibilityProperty =
         DependencyProperty.RegisterAttached(
             "ContentPresenterVisibility",
             typeof(Visibility),
             typeof(AdditionalProperties),
             new FrameworkPropertyMetadata(
                 Visibility.Visible
                 )
         );

        public static Visibility GetContentPresenterVisibility(DependencyObject obj) => (Visibility)obj.GetValue(ContentPresenterVisibilityProperty);
        public static void SetContentPresenterVisibility(DependencyObject obj, Visibility value) => obj.SetValue(ContentPresenterVisibilityProperty, value);

        /// <summary>
        /// The field is named CornerRadiusProperty but registered as RoundedCornerRadius. XAML and
        /// the accessors use the registered name, so markup writes
        /// AdditionalProperties.RoundedCornerRadius. It is a single double applied as one number,
        /// and 0.0 means square corners.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached(
                "RoundedCornerRadius",
                typeof(double),
                typeof(AdditionalProperties),
                new FrameworkPropertyMetadata(
                    0.0
                    )
            );

        /// <summary>
        /// The Get and Set names must stay RoundedCornerRadius to match the registration, even
        /// though they differ from the field name.
        /// </summary>
        public static double GetRoundedCornerRadius(DependencyObject obj) => (double)obj.GetValue(CornerRadiusProperty);
        public static void SetRoundedCornerRadius(DependencyObject obj, double value) => obj.SetValue(CornerRadiusProperty, value);

        /// <summary>
        /// Width and height both default to 16.0, so an icon renders as a 16 by 16 square until
        /// either is set. They are independent, so setting only the width to 24 gives a 24 by 16
        /// box.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.RegisterAttached(
                "ImageWidth",
                typeof(double),
                typeof(AdditionalProperties),
                new FrameworkPropertyMetadata(
                    16.0
                    )
            );

        public static double GetImageWidth(DependencyObject obj) => (double)obj.GetValue(ImageWidthProperty);
        public static void SetImageWidth(DependencyObject obj, double value) => obj.SetValue(ImageWidthProperty, value);

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.RegisterAttached(
                "ImageHeight",
                typeof(double),
                typeof(AdditionalProperties),
                new FrameworkPropertyMetadata(
                    16.0
                    )
            );

        public static double GetImageHeight(DependencyObject obj) => (double)obj.GetValue(ImageHeightProperty);
        public static void SetImageHeight(DependencyObject obj, double value) => obj.SetValue(ImageHeightProperty, value);

        /// <summary>
        /// The single-argument Thickness constructor copies the value to all four sides, so a
        /// default thickness b becomes b on left, top, right and bottom.
        /// CommonTheme.BorderDefaultThickness is read once here, and Thickness is a struct, so
        /// later changes to that source do not alter the registered default.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessAttachedProperty =
           DependencyProperty.RegisterAttached(
               "BorderThicknessAttached",
               typeof(Thickness),
               typeof(AdditionalProperties),
               new FrameworkPropertyMetadata(
                   new Thickness(
                       CommonTheme.BorderDefaultThickness
                       )
                   )
           );

        public static Thickness GetBorderThicknessAttached(DependencyObject obj) => (Thickness)obj.GetValue(BorderThicknessAttachedProperty);
        public static void SetBorderThicknessAttached(DependencyObject obj, Thickness value) => obj.SetValue(BorderThicknessAttachedProperty, value);

        /// <summary>
        /// The default brush object comes from LightTheme when the class initialises and is shared
        /// by every element that has no local value. An element shown under the dark theme keeps
        /// this light value unless a style or setter assigns one.
        /// </summary>
        public static readonly DependencyProperty DataGridScrollBarHeaderBorderBrushProperty =
            DependencyProperty.RegisterAttached(
                "DataGridScrollBarHeaderBorderBrush",
                typeof(SolidColorBrush),
                typeof(AdditionalProperties),
                new FrameworkPropertyMetadata(
                    LightTheme.ControlGridBorderBrush
                    )
            );

        public static SolidColorBrush GetDataGridScrollBarHeaderBorderBrush(DependencyObject obj) => (SolidColorBrush)obj.GetValue(DataGridScrollBarHeaderBorderBrushProperty);
        public static void SetDataGridScrollBarHeaderBorderBrush(DependencyObject obj, SolidColorBrush value) => obj.SetValue(DataGridScrollBarHeaderBorderBrushProperty, value);

        /// <summary>
        /// The four-argument Thickness order is left, top, right, bottom. With a default thickness
        /// b this gives (0, 0, 0, b): only a bottom line under the scroll-bar header.
        /// </summary>
        public static readonly DependencyProperty DataGridScrollBarHeaderBorderThicknessProperty =
      DependencyProperty.RegisterAttached(
          "DataGridScrollBarHeaderBorderThickness",
          typeof(Thickness),
          typeof(AdditionalProperties),
          new FrameworkPropertyMetadata(
              new Thickness(0.0, 0.0, 0.0, CommonTheme.BorderDefaultThickness)
              )
      );

        public static Thickness GetDataGridScrollBarHeaderBorderThickness(DependencyObject obj) => (Thickness)obj.GetValue(DataGridScrollBarHeaderBorderThicknessProperty);
        public static void SetDataGridScrollBarHeaderBorderThickness(DependencyObject obj, Thickness value) => obj.SetValue(DataGridScrollBarHeaderBorderThicknessProperty, value);

        /// <summary>
        /// Like the border brush above, this is the light theme's hover background, read once. It
        /// is shared by all elements that do not set their own.
        /// </summary>
        public static readonly DependencyProperty DataGridScrollBarHeaderBackgroundProperty =
          DependencyProperty.RegisterAttached(
              "DataGridScrollBarHeaderBackground",
              typeof(SolidColorBrush),
              typeof(AdditionalProperties),
              new FrameworkPropertyMetadata(
                  LightTheme.ControlHoverBackground
                  )
          );

        public static SolidColorBrush GetDataGridScrollBarHeaderBackground(DependencyObject obj) => (SolidColorBrush)obj.GetValue(DataGridScrollBarHeaderBackgroundProperty);
        public static void SetDataGridScrollBarHeaderBackground(DependencyObject obj, SolidColorBrush value) => obj.SetValue(DataGridScrollBarHeaderBackgroundProperty, value);

        /// <summary>
        /// The default is Hidden, so add and remove controls keep their layout space but stay
        /// invisible until an element sets this to Visible.
        /// </summary>
        public static readonly DependencyProperty AddRemoveVisibleProperty =
          DependencyProperty.RegisterAttached(
              "AddRemoveVisible",
              typeof(Visibility),
              typeof(AdditionalProperties),
              new FrameworkPropertyMetadata(
                  Visibility.Hidden
                  )
          );

        public static Visibility GetAddRemoveVisible(DependencyObject obj) => (Visibility)obj.GetValue(AddRemoveVisibleProperty);
        public static void SetAddRemoveVisible(DependencyObject obj, Visibility value) => obj.SetValue(AddRemoveVisibleProperty, value);
    }
}

namespace LanmeNo.Wpf.Styles
{
    /// <summary>
    /// Each key names one value that a theme supplies. Spacing and border keys spell out the sides
    /// they cover, for example SpacingDefaultTopLeft. Members get integer values in declaration
    /// order, so inserting or reordering a member changes the number of every later one, and
    /// anything holding these keys as numbers sees that shift.
    /// </summary>
    public enum ThemeResourceKey
    {
        WindowBorder,
        WindowActiveBorder,
        WindowControlMouseOverBackground,
        WindowHeaderBackground,
        WindowHeaderForeground,
        ContentBackground,
        ContentOuterBackground,
        ContentForeground,
        ContentControlMargin,
        /// <summary>
        /// The border-thickness keys list the sides they set. A name with a single side is that
        /// edge only, and LeftTopRight leaves only the bottom edge at zero.
        /// </summary>
        ControlBorderThinThickness,
        ControlBorderDefaultThickness,
        ControlBorderDefaultThicknessTop,
        ControlBorderDefaultThicknessBottom,
        ControlBorderDefaultThicknessTopBottom,
        ControlBorderDefaultThicknessLeft,
        ControlBorderDefaultThicknessRight,
        ControlBorderDefaultThicknessLeftRight,
        ControlBorderDefaultThicknessLeftTop,
        ControlBorderDefaultThicknessLeftBottom,
        ControlBorderDefaultThicknessTopRight,
        ControlBorderDefaultThicknessBottomRight,
        ControlBorderDefaultThicknessLeftTopRight,
        ControlBorderDefaultThicknessLeftBottomRight,
        ControlForeground,
        ControlInactiveForeground,
        ControlInactiveSharperForeground,
        ControlBackground,
        ControlContentBackground,
        ControlHighlightBackground,
        ControlHoverBackground,
        ControlIsSelectedHoverBackground,
        ControlPressedBackground,
        ControlIsSelectedBackground,
        ControlBorderBrush,
        ControlBorderBrushLight,
        ControlMainBorderBrush,
        ControlGridBorderBrush,
        ControlIsDefaultBorderBrush,
        ControlHoverBorderBrush,
        ControlFocusBorderBrush,
        ControlPressedBorderBrush,
        ControlIsSelectedBorderBrush,
        ControlSpecialBorderBrush,
        ControlSpecialHoverBorderBrush,
        ScrollBarColor,
        ScrollBarHoverColor,
        ScrollBarWidth,
        ScrollBarWidthSmall,
        ControlBorderRadius,
        ControlBorderRadiusMid,
        ControlBorderRadiusTop,
        ControlBorderRadiusBottom,
        ControlDisabledOpacity,
        ControlSmallHeight,
        ControlDefaultHeight,
        ControlBigHeight,
        ControlSmallWidth,
        ControlMediumWidth,
        ControlBigWidth,
        ZeroMargin,
        SpacingMain,
        SpacingMainLeft,
        SpacingMainLeftRight,
        SpacingMainRight,
        SpacingMainTop,
        SpacingMainTopLeft,
        SpacingMainTopRight,
        SpacingMainTopLeftRight,
        SpacingMainTopRightBottom,
        SpacingMainBottom,
        SpacingMainBottomLeft,
        SpacingMainBottomTop,
        SpacingMainBottomTopLeft,
        SpacingMainBottomRight,
        SpacingMainBottomLeftRight,
        SpacingDefault,
        SpacingDefaultLeft,
        SpacingDefaultLeftRight,
        SpacingDefaultLeftTopBottom,
        SpacingDefaultTop,
        SpacingDefaultTopLeft,
        SpacingDefaultTopRight,
        SpacingDefaultTopRightBottom,
        SpacingDefaultTopLeftRight,
        SpacingDefaultRight,
        SpacingDefaultBottom,
        SpacingDefaultBottomTop,
        SpacingDefaultBottomLeft,
        SpacingDefaultBottomRight,
        SpacingDefaultBottomLeftRight,
        SpacingSmall,
        SpacingSmallLeft,
        SpacingSmallRight,
        SpacingSmallLeftRight,
        SpacingSmallBottomTop,
        SpacingSmallBottom,
        SpacingSmallBottomLeft,
        SpacingSmallBottomRight,
        SpacingSmallBottomLeftRight,
        SpacingSmallTop,
        SpacingSmallTopLeft,
        SpacingSmallTopRight,
        SpacingSmallTopLeftRight,
        SpacingTinyLeftRight,
        /// <summary>
        /// The Negative variants pull an element back by the named spacing on that side instead of
        /// pushing it away.
        /// </summary>
        SpacingSmallTopNegative,
        SpacingDefaultTopNegative,
        SpacingMainTopNegative,
        SpacingMainRightNegative,
        SpacingDefaultTopMainLeft,
        SpacingMediumLeftRightMainTopBottom,
        SpacingMediumLeft,
        SpacingMediumLeftDefaultTopRightBottom,
        SpacingMainTopSmallBottom,
        SpacingBig,
        LayoutExpanderBackground,
        LayoutExpanderBorderBrush,
        GroupBoxHeaderBorder,
        GroupBoxHeaderForeground,
        ListItemBackground,
        ListItemHoverBackground,
        ListItemSelectedBackground,
        ListItemBorderBrush,
        ListItemHoverBorderBrush,
        ListItemSelectedBorderBrush,
        ButtonForeground,
        ButtonIsDefaultForeground,
        ButtonIsCancelForeground,
        ButtonIsDefaultBackground,
        ButtonIsCancelBackground,
        ButtonIsDefaultBorderBrush,
        ButtonIsCancelBorderBrush,
        ButtonIsDefaultHoverBackground,
        ButtonIsDefaultPressedBackground,
        ButtonIsCancelHoverBackground,
        ButtonIsCancelPressedBackground,
        ButtonIsDefaultHoverBorderBrush,
        ButtonIsDefaultPressedBorderBrush,
        ButtonIsDefaultFocusBorderBrush,
        ButtonIsCancelHoverBorderBrush,
        ButtonIsCancelPressedBorderBrush,
        ButtonIsCancelFocusBorderBrush,
        ButtonBackground,
        ButtonHoverBackground,
        ButtonPressedBackground,
        ButtonBorderBrush,
        ButtonHoverBorderBrush,
        ButtonPressedBorderBrush,
        ButtonFocusBorderBrush,
        ButtonBorderRadius,
        ButtonMinHeight,
        ButtonMinWidth,
        ButtonContentPadding,
        OkButtonBorderBrush,
        Button_Icon,
        Button_ExtraSmall,
        Button_Small,
        Button_Big,
        Button_CornerIcon,
        IconButtonSmallContentPadding,
        IconButtonContentPadding,
        IconButtonBigContentPadding,
        HorizontalIconButtonContentPadding,
        ToggleCheckboxBackground,
        GlyphForeground,
        BrandPurpleForeground,
        GrayForeground,
        ValidLabelForeground,
        WarningLabelForeground,
        ValueChangedBackgroundBrush,
        HasErrorBorderBrush,
        HasErrorBackgroundBrush,
        HasErrorForeground,
        ErrorLabelForeground,
        WarningContentBackground,
        MainTabItemHeight,
        MainTabItemMinWidth,
        MainTabItemMargin,
        MainTabItemPadding,
        MainTabItemSelectedBorderThickness,
        MainTabItemNotSelectedBorderThickness,
        MainTabItemBackground,
        MainTabItemForeground,
        MainTabItemContentBackground,
        MainTabItemBorderBrush,
        MainTabItemMouseOverBorderBrush,
        MainTabItemSelectedBorderBrush,
        MainTabItemMouseOverBackground,
        MainTabItemSelectedBackground,
        MainTabItemFontWeight,
        MainTabItemMouseOverFontWeight,
        MainTabItemSelectedOverFontWeight,
        TabItemErrorForeground,
        /// <summary>Text that reports an error outside a tab header, such as a window's warning label.</summary>
        RegularErrorText,
        TabItemWarningForeground,
        TabItemNewItemForeground,
        TabItemOkForeground,
        SecondaryTabItemHeight,
        SecondaryTabItemMinWidth,
        SecondaryTabItemMargin,
        SecondaryTabItemPadding,
        SecondaryTabItemSelectedBorderThickness,
        SecondaryTabItemNotSelectedBorderThickness,
        SecondaryTabItemBackground,
        SecondaryTabItemForeground,
        SecondaryTabItemContentBackground,
        SecondaryTabItemBorderBrush,
        SecondaryTabItemMouseOverBorderBrush,
        SecondaryTabItemSelectedBorderBrush,
        SecondaryTabItemMouseOverBackground,
        SecondaryTabItemSelectedBackground,
        SecondaryTabItemFontWeight,
        SecondaryTabItemMouseOverFontWeight,
        SecondaryTabItemSelectedOverFontWeight,
        DefaultFontFamily,
        BigHeaderFontSize,
        MediumHeaderFontSize,
        HeaderFontSize,
        DefaultFontSize,
        MediumFontSize,
        SmallFontSize,
        DefaultTextBoxBorderBrush,
        HelperTextForeground,
        WarningTextForeground,
        ControlBorderColor,
        ControlDisabledForegroundColor,
        ProgressSpinnerColor,
        ProgressBarColor,
        ProgressBarBackgroundColor,
        ProgressBarHeight,
        ProgressBarBorderThickness,
        ProgressBarBorderBrush,

        /// <summary>
        /// These keys hold colours for parameter states and parameter kinds. Their
        /// underscore-and-camel spelling is part of the member name, so any XAML or string lookup
        /// by name must match it exactly.
        /// </summary>
        Color_newSharedParameter,
        Color_newParameter,
        Color_missingParameter,
        Color_changedInstanceType,
        Color_changedGroup,
        Color_changedParameterType,
        Color_changedBuiltInParameter,
        Color_changedIsShared,
        Color_changedValue,
        Color_readOnlyValue,
        Color_modifiedParameter,
        Color_definedByFormula,
        Color_CreateSubCategories,
        Color_Calculated,
        Color_CalculatedInstance,
        Color_GroupingParameter,
        Color_NoParameter,
        Color_InstanceParameter,
        Color_InstanceReadOnlyParameter,
        Color_TypeParameter,
        Color_SharedParameter,
        Color_TypeSharedParameter,
        Color_FamilyParameter,
        Color_FamilySharedParameter,

        /// <summary>
        /// The trailing comma is legal in C#. Appending new keys after this member keeps every
        /// existing key's number unchanged.
        /// </summary>
        DataGridRowHighlight,
    }

    /// <summary>
    /// Light is declared first and so has the value 0, which is default(ThemeType). An unassigned
    /// field of this type therefore means Light.
    /// </summary>
    public enum ThemeType
    {
        Light,
        Dark
    }

    /// <summary>
    /// With no access modifier this interface is internal, so only this assembly can implement it.
    /// Keying the dictionary by ThemeResourceKey gives each key at most one value per theme, and
    /// the setter lets an implementation replace the whole map at once.
    /// </summary>
    interface IThemeResources
    {
        Dictionary<ThemeResourceKey, object> ThemeResourceValues { get; set; }
    }
}

namespace LanmeNo.Wpf.Styles.AttachedProperties
{
    /// <summary>
    /// Visibility switches for window chrome, registered with this class as owner, so markup writes
    /// WindowButtonProperties.MinimizeVisible.
    /// </summary>
    public static class WindowButtonProperties
    {
        /// <summary>
        /// The default is Visible, so the minimise button shows unless a window opts out.
        /// </summary>
        public static readonly DependencyProperty MinimizeVisibleProperty =
            DependencyProperty.RegisterAttached(
                "MinimizeVisible",
                typeof(Visibility),
                typeof(WindowButtonProperties),
                new FrameworkPropertyMetadata(
                    Visibility.Visible
                    )
            );

        public static Visibility GetMinimizeVisible(DependencyObject obj) => (Visibility)obj.GetValue(MinimizeVisibleProperty);
        /// <summary>
        /// The setter takes a Visibility, matching the registered type. WPF would throw on SetValue
        /// for any other type.
        /// </summary>
        public static void SetMinimizeVisible(DependencyObject obj, Visibility value) => obj.SetValue(MinimizeVisibleProperty, value);

        /// <summary>
        /// The maximise button is also shown by default, and each window can hide it independently
        /// of minimise.
        /// </summary>
        public static readonly DependencyProperty MaximizeVisibleProperty =
            DependencyProperty.RegisterAttached(
                "MaximizeVisible",
                typeof(Visibility),
                typeof(WindowButtonProperties),
                new FrameworkPropertyMetadata(
                    Visibility.Visible
                    )
            );

        public static Visibility GetMaximizeVisible(DependencyObject obj) => (Visibility)obj.GetValue(MaximizeVisibleProperty);
        public static void SetMaximizeVisible(DependencyObject obj, Visibility value) => obj.SetValue(MaximizeVisibleProperty, value);

        /// <summary>
        /// The default is Hidden, so the XAML-image window icon stays invisible but keeps its space
        /// until a window sets this to Visible.
        /// </summary>
        public static readonly DependencyProperty WindowIconAsXamlImageVisibleProperty =
            DependencyProperty.RegisterAttached(
                "WindowIconAsXamlImageVisible",
                typeof(Visibility),
                typeof(WindowButtonProperties),
                new FrameworkPropertyMetadata(
                    Visibility.Hidden
                    )
            );

        public static Visibility GetWindowIconAsXamlImageVisible(DependencyObject obj) => (Visibility)obj.GetValue(WindowIconAsXamlImageVisibleProperty);
        public static void SetWindowIconAsXamlImageVisible(DependencyObject obj, Visibility value) => obj.SetValue(WindowIconAsXamlImageVisibleProperty, value);
    }
}

namespace LanmeNo.Wpf.Styles.CustomTemplates.IconButtons
{
    /// <summary>
    /// Contract for controls that show an icon drawn from a ControlTemplate next to a text label.
    /// Templates can bind to these three members without knowing the concrete control type.
    /// </summary>
    public interface IIconWithLabel
    {
        ControlTemplate IconTemplate { get; set; }

        string LabelContent { get; set; }

        /// <summary>
        /// Separating label visibility from the label text lets a control hide the label while
        /// keeping both the icon and the text value.
        /// </summary>
        Visibility LabelVisibility { get; set; }
    }
}
