/*
 * Builds a per-instance lookup table that maps ThemeResourceKey to boxed WPF values (brushes,
 * doubles, Thickness, CornerRadius, FontFamily, FontWeight), so styles can read sizes and colours
 * from one place. The constructor first loads a XAML resource dictionary and lets a fixed set of
 * keys in it override the compiled-in spacings, widths, border thickness and radii. It then fills
 * the table through the Add* helpers and its own Add calls. The order matters: every Thickness and
 * CornerRadius is computed from the fields at the moment it is added, so an override applied later
 * would not reach entries that are already built. Brushes and several spacings are static, so all
 * instances share the same brush objects, and the last constructor run decides the static spacing
 * values.
 */
using LanmeNo.Wpf.Styles.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace LanmeNo.Wpf.Styles
{
    /// <summary>
    /// Each key can be added only once. Dictionary.Add throws ArgumentException on a duplicate, so
    /// a new entry needs a key that neither the constructor nor any helper already uses.
    /// </summary>
    internal class CommonTheme : IThemeResources
    {
        /// <summary>
        /// These are public, static and writable, but they are read only when the constructor adds
        /// them. A change made after an instance is built does not reach that instance's table.
        /// </summary>
        public static double ScrollBarWidth = 10;
        public static double ScrollBarWidthSmall = 6;

        /// <summary>
        /// Static brushes are created once per type, and the same object is stored under several
        /// keys; the brand purple brush backs four entries. Mutating one such brush would change
        /// every place that uses it.
        /// </summary>
        private static readonly SolidColorBrush _brandPurpleColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(95, 50, 190));
        private static readonly SolidColorBrush _grayColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(113, 113, 122));
        /// <summary>
        /// Stored under ControlDisabledOpacity; 0.3 draws a disabled control at 30 percent opacity.
        /// </summary>
        private readonly double _disabledControlOpacity = 0.3;

        /// <summary>
        /// The progress bar height is fixed at 10 and cannot be overridden from the resource
        /// dictionary. Its bar and background brushes are shared statics.
        /// </summary>
        private readonly double _progressBarHeight = 10;
        private static readonly SolidColorBrush _progressBarColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 120, 215));
        private static readonly SolidColorBrush _progressBarBockgroundColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(229, 241, 251));

        /// <summary>
        /// DefaultSpacing and MainSpacing are static and mutable because the constructor may
        /// overwrite them from the resource dictionary. Their negative twins must be recomputed at
        /// the same time, because the static initializer ran only once with the compiled-in values
        /// (5 gives -5, 10 gives -10).
        /// </summary>
        public static double DefaultSpacing = 5;
        public static double MainSpacing = 10;
        /// <summary>
        /// MediumSpacing, BigSpacing and TinySpacing are static readonly, and the constructor never
        /// touches them, so they stay 15, 24 and 2.
        /// </summary>
        public static readonly double MediumSpacing = 15;
        public static readonly double BigSpacing = 24;
        public static readonly double TinySpacing = 2;
        /// <summary>
        /// This field is readonly but can still be assigned in the constructor. That is how a
        /// SmallSpacing value from the dictionary replaces the compiled 4 and the literal -4 below.
        /// </summary>
        private readonly double _smallSpacing = 4;
        public static double DefaultSpacingNegative = DefaultSpacing * -1;
        public static double MainSpacingNegative = MainSpacing * -1;
        private readonly double _smallSpacingNegative = -4;

        /// <summary>
        /// These heights are in device-independent units. The extra small, small, default and big
        /// values are also the button size presets in AddButtonResources, and the default height is
        /// the minimum button height.
        /// </summary>
        private readonly double _controlExtraSmallHeight = 8;
        private readonly double _controlSmallHeight = 20;
        private readonly double _controlDefaultHeight = 23;
        /// <summary>
        /// ControlBigHeight is public and static, but the constructor never overrides it, so it
        /// stays 27 unless other code writes it before an instance is built.
        /// </summary>
        public static double ControlBigHeight = 27;
        /// <summary>
        /// The widths are plain instance fields; the constructor overwrites each one when the
        /// matching key exists in the resource dictionary.
        /// </summary>
        private double _controlSmallWidth = 75;
        private double _controlMediumWidth = 150;
        private double _controlBigWidth = 300;
        private readonly Thickness _zeroThickness = new Thickness(0, 0, 0, 0);

        /// <summary>
        /// The non-readonly button brushes are the ones MepAndSmartConnectionsTemporaryStyleValues
        /// reassigns. The readonly ones are fixed once type initialisation completes.
        /// </summary>
        private static SolidColorBrush _buttonIsDefaultForeground = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        private static SolidColorBrush _buttonIsCancelForeground = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        private static SolidColorBrush _buttonIsDefaultBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(246, 246, 246));
        private static readonly SolidColorBrush _buttonIsCancelBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(246, 246, 246));
        private static SolidColorBrush _buttonIsDefaultBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(64, 64, 64));
        private static readonly SolidColorBrush _buttonIsCancelBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(64, 64, 64));
        private static SolidColorBrush _buttonIsDefaultHoverBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(229, 241, 251));
        /// <summary>
        /// These aliases copy the reference held by the hover brush during static initialisation,
        /// so the pressed and cancel states share that very brush object. Reassigning the source
        /// field later leaves the aliases on the old brush.
        /// </summary>
        private static readonly SolidColorBrush _buttonIsDefaultPressedBackground = _buttonIsDefaultHoverBackground;
        private static readonly SolidColorBrush _buttonIsCancelHoverBackground = _buttonIsDefaultHoverBackground;
        private static readonly SolidColorBrush _buttonIsCancelPressedBackground = _buttonIsDefaultHoverBackground;
        private static SolidColorBrush _buttonIsDefaultHoverBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 120, 215));
        /// <summary>
        /// The pressed, focus and cancel border brushes all point to the one hover border brush
        /// object, so every such state draws the same border colour.
        /// </summary>
        private static readonly SolidColorBrush _buttonIsDefaultPressedBorderBrush = _buttonIsDefaultHoverBorderBrush;
        private static readonly SolidColorBrush _buttonIsDefaultFocusBorderBrush = _buttonIsDefaultHoverBorderBrush;
        private static readonly SolidColorBrush _buttonIsCancelHoverBorderBrush = _buttonIsDefaultHoverBorderBrush;
        private static readonly SolidColorBrush _buttonIsCancelPressedBorderBrush = _buttonIsDefaultHoverBorderBrush;
        private static readonly SolidColorBrush _buttonIsCancelFocusBorderBrush = _buttonIsDefaultHoverBorderBrush;
        /// <summary>
        /// These radii have no initializer, so they stay 0 (square corners) unless the resource
        /// dictionary supplies BorderRadius or BorderRadiusMid. The button radius follows
        /// BorderRadius only.
        /// </summary>
        private readonly double _borderRadius;
        private readonly double _borderRadiusMid;
        private readonly double _buttonBorderRadius;

        /// <summary>
        /// The toggle checkbox background and the special control border brushes are the brand
        /// purple brush object itself, not copies.
        /// </summary>
        private static readonly SolidColorBrush _toggleCheckboxBackground = _brandPurpleColor;
        private static readonly SolidColorBrush _controlSpecialHoverBorderBrush = _brandPurpleColor;
        private static readonly SolidColorBrush _controlSpecialBorderBrush = _brandPurpleColor;
        private readonly double _borderThinThickness = 1;
        /// <summary>
        /// The constructor fills this table. Values are boxed as object, so consumers must cast to
        /// the exact type stored. Assigning a new dictionary to the property after construction
        /// discards every entry.
        /// </summary>
        public Dictionary<ThemeResourceKey, Object> ThemeResourceValues { get; set; } = new Dictionary<ThemeResourceKey, object>();
        /// <summary>
        /// This is static so other code can read the effective border width. The constructor
        /// overwrites it from DefaultBorderThickness before it builds every
        /// ControlBorderDefaultThickness entry.
        /// </summary>
        public static double BorderDefaultThickness = 1;

        /// <summary>
        /// Font sizes run from 16 for big headers down to 9 for small text. None of them can be
        /// overridden from the resource dictionary.
        /// </summary>
        private readonly double _bigHeaderFontSize = 16d;
        private readonly double _mediumHeaderFontSize = 14d;
        private readonly double _defaultFontSize = 12d;
        private readonly double _mediumFontSize = 11d;
        private readonly double _smallFontSize = 9d;

        /// <summary>
        /// The dictionary is read only inside the constructor; every value used is copied into
        /// fields there.
        /// </summary>
        private readonly ResourceDictionary _commonResouceDic;

        /// <summary>
        /// The constructor loads DimsAndSpacingValues.xaml, applies the overrides, then fills
        /// ThemeResourceValues. Every override block must come before the first Add that reads its
        /// field. For example, AddMarginResources turns _smallSpacing, DefaultSpacing and
        /// MainSpacing into Thickness values the moment it runs.
        /// </summary>
        public CommonTheme()
        {
            string uriPath = "/LanmeNo.Wpf.Styles;component\\Themes\\DimsAndSpacingValues.xaml";

            // Prepending the application pack authority turns the assembly;component path into an
            // absolute pack URI, so UriKind.RelativeOrAbsolute resolves it as absolute.
            uriPath = "pack://application:,,," + uriPath;

            // Assigning Source loads the XAML immediately. A missing or unparsable file therefore
            // makes this constructor throw before any entry is added.
            _commonResouceDic = new ResourceDictionary
            {
              
                Source = new Uri(uriPath, UriKind.RelativeOrAbsolute),
            };

            // Each override is optional, and a missing key keeps the compiled default. A key that
            // is present must hold a double, for example declared as sys:Double in XAML; any other
            // type makes the unboxing cast throw InvalidCastException.
            if (_commonResouceDic.Contains("DefaultBorderThickness"))
            {
                BorderDefaultThickness = (double)_commonResouceDic["DefaultBorderThickness"];
            }
            if (_commonResouceDic.Contains("BorderRadius"))
            {
                _borderRadius = (double)_commonResouceDic["BorderRadius"];
                // The button corner radius copies BorderRadius only inside this branch. Without
                // the key, both radii stay 0.
                _buttonBorderRadius = this._borderRadius;
            }
            if (_commonResouceDic.Contains("BorderRadiusMid"))
            {
                _borderRadiusMid = (double)_commonResouceDic["BorderRadiusMid"];
            }
            if (_commonResouceDic.Contains("SmallSpacing"))
            {
                // The negative twin is derived from the loaded value; for example, SmallSpacing 3
                // gives -3, which feeds SpacingSmallTopNegative.
                _smallSpacing = (double)_commonResouceDic["SmallSpacing"];
                _smallSpacingNegative = _smallSpacing * -1;
            }
            if (_commonResouceDic.Contains("DefaultSpacing"))
            {
                // This writes static fields, so the last instance built sets DefaultSpacing for
                // every reader. For example, a value of 6 yields DefaultSpacingNegative -6 and
                // SpacingDefault (6,6,6,6).
                DefaultSpacing = (double)_commonResouceDic["DefaultSpacing"];
                DefaultSpacingNegative = DefaultSpacing * -1;
            }

            if (_commonResouceDic.Contains("MainSpacing"))
            {
                // MainSpacing follows the same rule. A loaded 12 makes MainSpacingNegative -12 and
                // every SpacingMain entry 12 on its named sides.
                MainSpacing = (double)_commonResouceDic["MainSpacing"];
                MainSpacingNegative = MainSpacing * -1;
            }

            // With no width keys, the widths keep 75, 150 and 300.
            if (_commonResouceDic.Contains("ControlSmallWidth"))
            {
                _controlSmallWidth = (double)_commonResouceDic["ControlSmallWidth"];
            }

            if (_commonResouceDic.Contains("ControlMediumWidth"))
            {
                _controlMediumWidth = (double)_commonResouceDic["ControlMediumWidth"];
            }

            if (_commonResouceDic.Contains("ControlBigWidth"))
            {
                _controlBigWidth = (double)_commonResouceDic["ControlBigWidth"];
            }

            // The brand and gray brushes are the same static objects that back other entries; the
            // table stores references, not copies.
            ThemeResourceValues.Add(ThemeResourceKey.BrandPurpleForeground, _brandPurpleColor);
            ThemeResourceValues.Add(ThemeResourceKey.GrayForeground, _grayColor);

            // These helpers read the overridden fields, so they must run after every override
            // above. Moving them earlier would bake the compiled defaults into the table.
            AddProgressBarResources();
            AddWindowResources();
            AddMarginResources();

            AddButtonResources();

            AddTabControlResources();

            // The scroll bar widths are read from the static fields at this point; unless other
            // code changed them first, they are 10 and 6.
            ThemeResourceValues.Add(ThemeResourceKey.ScrollBarWidth, ScrollBarWidth);
            ThemeResourceValues.Add(ThemeResourceKey.ScrollBarWidthSmall, ScrollBarWidthSmall);

            // The button brushes are read here. Whatever brush each static field holds at this
            // moment is the one the table keeps.
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultForeground, _buttonIsDefaultForeground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelForeground, _buttonIsCancelForeground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultBackground, _buttonIsDefaultBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelBackground, _buttonIsCancelBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultBorderBrush, _buttonIsDefaultBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelBorderBrush, _buttonIsCancelBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultHoverBackground, _buttonIsDefaultHoverBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultPressedBackground, _buttonIsDefaultPressedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelHoverBackground, _buttonIsCancelHoverBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelPressedBackground, _buttonIsCancelPressedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultHoverBorderBrush, _buttonIsDefaultHoverBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultPressedBorderBrush, _buttonIsDefaultPressedBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsDefaultFocusBorderBrush, _buttonIsDefaultFocusBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelHoverBorderBrush, _buttonIsCancelHoverBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelPressedBorderBrush, _buttonIsCancelPressedBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonIsCancelFocusBorderBrush, _buttonIsCancelFocusBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ToggleCheckboxBackground, _toggleCheckboxBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlSpecialHoverBorderBrush, _controlSpecialHoverBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlSpecialBorderBrush, _controlSpecialBorderBrush);
            // Thickness arguments are left, top, right, bottom. With BorderDefaultThickness 1, the
            // Top variant is (0,1,0,0) and LeftBottomRight is (1,0,1,1), so only the named sides
            // are drawn.
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderThinThickness, new Thickness(_borderThinThickness, _borderThinThickness, _borderThinThickness, _borderThinThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThickness, new Thickness(BorderDefaultThickness, BorderDefaultThickness, BorderDefaultThickness, BorderDefaultThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessTop, new Thickness(0, BorderDefaultThickness, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessBottom, new Thickness(0, 0, 0, BorderDefaultThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessTopBottom, new Thickness(0, BorderDefaultThickness, 0, BorderDefaultThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessLeft, new Thickness(BorderDefaultThickness, 0, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessRight, new Thickness(0, 0, BorderDefaultThickness, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessLeftRight, new Thickness(BorderDefaultThickness, 0, BorderDefaultThickness, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessLeftTop, new Thickness(BorderDefaultThickness, BorderDefaultThickness, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessLeftBottom, new Thickness(BorderDefaultThickness, 0, 0, BorderDefaultThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessTopRight, new Thickness(0, BorderDefaultThickness, BorderDefaultThickness, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessBottomRight, new Thickness(0, 0, BorderDefaultThickness, BorderDefaultThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessLeftBottomRight, new Thickness(BorderDefaultThickness, 0, BorderDefaultThickness, BorderDefaultThickness));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderDefaultThicknessLeftTopRight, new Thickness(BorderDefaultThickness, BorderDefaultThickness, BorderDefaultThickness, 0));

            ThemeResourceValues.Add(ThemeResourceKey.ControlDisabledOpacity, _disabledControlOpacity);

            // CornerRadius arguments run top-left, top-right, bottom-right, bottom-left. With
            // BorderRadius 4, Top rounds only the upper corners (4,4,0,0) and Bottom only the
            // lower ones (0,0,4,4); with no dictionary value, all are 0.
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderRadius, new CornerRadius(_borderRadius));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderRadiusMid, new CornerRadius(_borderRadiusMid));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderRadiusTop, new CornerRadius(_borderRadius, _borderRadius, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderRadiusBottom, new CornerRadius(0, 0, _borderRadius, _borderRadius));

            ThemeResourceValues.Add(ThemeResourceKey.ControlSmallHeight, _controlSmallHeight);
            ThemeResourceValues.Add(ThemeResourceKey.ControlDefaultHeight, _controlDefaultHeight);
            ThemeResourceValues.Add(ThemeResourceKey.ControlBigHeight, ControlBigHeight);

            ThemeResourceValues.Add(ThemeResourceKey.ControlSmallWidth, _controlSmallWidth);
            ThemeResourceValues.Add(ThemeResourceKey.ControlMediumWidth, _controlMediumWidth);
            ThemeResourceValues.Add(ThemeResourceKey.ControlBigWidth, _controlBigWidth);

            // These state brushes are created fresh for each instance, unlike the static brushes
            // above, so two instances never share them.
            ThemeResourceValues.Add(ThemeResourceKey.ValueChangedBackgroundBrush, ColorUtils.SolidColorBrushFromColor(Colors.LightSteelBlue));

            ThemeResourceValues.Add(ThemeResourceKey.HasErrorBorderBrush, ColorUtils.SolidColorBrushFromColor(Colors.Red));
            ThemeResourceValues.Add(ThemeResourceKey.HasErrorBackgroundBrush, ColorUtils.SolidColorBrushFromColor(Colors.LightCoral));
            ThemeResourceValues.Add(ThemeResourceKey.HasErrorForeground, ColorUtils.SolidColorBrushFromColor(Colors.White));

            ThemeResourceValues.Add(ThemeResourceKey.ErrorLabelForeground, ColorUtils.SolidColorBrushFromColor(Colors.Red));

            ThemeResourceValues.Add(ThemeResourceKey.DefaultFontFamily, new FontFamily("Segoe UI"));

            ThemeResourceValues.Add(ThemeResourceKey.DefaultFontSize, _defaultFontSize);
            ThemeResourceValues.Add(ThemeResourceKey.MediumFontSize, _mediumFontSize);
            ThemeResourceValues.Add(ThemeResourceKey.SmallFontSize, _smallFontSize);

            ThemeResourceValues.Add(ThemeResourceKey.BigHeaderFontSize, _bigHeaderFontSize);
            ThemeResourceValues.Add(ThemeResourceKey.MediumHeaderFontSize, _mediumHeaderFontSize);
            // HeaderFontSize has no field of its own; it reuses the default font size of 12.
            ThemeResourceValues.Add(ThemeResourceKey.HeaderFontSize, _defaultFontSize);
        }

        /// <summary>
        /// Should be moved to a specific style.
        /// May be up for discussion.
        /// </summary>
        private void MepAndSmartConnectionsTemporaryStyleValues()
        {
            // This reassigns the mutable static button brushes so the default button gets a white
            // foreground on the brand purple. Because the fields are static, the change applies to
            // every instance. It reaches a table only if it runs before the constructor reads
            // these fields at the ButtonIsDefault Adds. The readonly pressed, focus and cancel
            // aliases keep the brushes bound at type initialisation.
            _buttonIsDefaultForeground = ColorUtils.SolidColorBrushFromColor(Colors.White);
            _buttonIsCancelForeground = ColorUtils.SolidColorBrushFromColor(Colors.Black);
            _buttonIsDefaultBackground = _brandPurpleColor;
            _buttonIsDefaultBorderBrush = _brandPurpleColor;
            _buttonIsDefaultHoverBackground = ColorUtils.SolidColorBrushFromHex("#EFEAF8");
            // The hover border reuses the hover background brush object, so on hover the border
            // and the fill have the same colour.
            _buttonIsDefaultHoverBorderBrush = _buttonIsDefaultHoverBackground;
        }

        // Progress Bar
        private void AddProgressBarResources()
        {
            // The progress bar gets no visible border: zero thickness together with a transparent
            // brush, so a template binding either entry draws nothing around the bar.
            ThemeResourceValues.Add(ThemeResourceKey.ProgressBarHeight, _progressBarHeight);
            ThemeResourceValues.Add(ThemeResourceKey.ProgressBarColor, _progressBarColor);
            ThemeResourceValues.Add(ThemeResourceKey.ProgressBarBackgroundColor, _progressBarBockgroundColor);
            ThemeResourceValues.Add(ThemeResourceKey.ProgressBarBorderThickness, _zeroThickness);
            ThemeResourceValues.Add(ThemeResourceKey.ProgressBarBorderBrush, ColorUtils.SolidColorBrushFromColor(Colors.Transparent));
        }

        // Window
        private void AddWindowResources()
        {
            // The window border brushes are parsed from hex strings, so each instance gets new
            // brush objects.
            ThemeResourceValues.Add(ThemeResourceKey.WindowBorder, ColorUtils.SolidColorBrushFromHex("#FFFFFF"));
            ThemeResourceValues.Add(ThemeResourceKey.WindowActiveBorder, ColorUtils.SolidColorBrushFromHex("#DDDDDD"));
        }

        // Margin
        private void AddMarginResources()
        {
            // All margins are Thickness(left, top, right, bottom), built from the spacing fields
            // as they stand after the constructor overrides. With the defaults,
            // SpacingSmallBottomLeft is (4,0,0,4).
            ThemeResourceValues.Add(ThemeResourceKey.ZeroMargin, new Thickness(0, 0, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingTinyLeftRight, new Thickness(TinySpacing, 0, TinySpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmall, new Thickness(_smallSpacing, _smallSpacing, _smallSpacing, _smallSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallLeft, new Thickness(_smallSpacing, 0, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallRight, new Thickness(0, 0, _smallSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallLeftRight, new Thickness(_smallSpacing, 0, _smallSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallBottomTop, new Thickness(0, _smallSpacing, 0, _smallSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallBottom, new Thickness(0, 0, 0, _smallSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallBottomLeft, new Thickness(_smallSpacing, 0, 0, _smallSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallBottomRight, new Thickness(0, 0, _smallSpacing, _smallSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallBottomLeftRight, new Thickness(_smallSpacing, 0, _smallSpacing, _smallSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallTop, new Thickness(0, _smallSpacing, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallTopLeft, new Thickness(_smallSpacing, _smallSpacing, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallTopRight, new Thickness(0, _smallSpacing, _smallSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallTopLeftRight, new Thickness(_smallSpacing, _smallSpacing, _smallSpacing, 0));

            // With DefaultSpacing 5, SpacingDefaultLeftTopBottom is (5,5,0,5), which leaves only
            // the right side open, and SpacingDefaultBottomLeftRight is (5,0,5,5).
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefault, new Thickness(DefaultSpacing, DefaultSpacing, DefaultSpacing, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultLeft, new Thickness(DefaultSpacing, 0, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultLeftRight, new Thickness(DefaultSpacing, 0, DefaultSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultLeftTopBottom, new Thickness(DefaultSpacing, DefaultSpacing, 0, DefaultSpacing));

            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultRight, new Thickness(0, 0, DefaultSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTop, new Thickness(0, DefaultSpacing, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTopLeft, new Thickness(DefaultSpacing, DefaultSpacing, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTopRight, new Thickness(0, DefaultSpacing, DefaultSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTopRightBottom, new Thickness(0, DefaultSpacing, DefaultSpacing, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTopLeftRight, new Thickness(DefaultSpacing, DefaultSpacing, DefaultSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultBottomTop, new Thickness(0, DefaultSpacing, 0, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultBottom, new Thickness(0, 0, 0, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultBottomLeft, new Thickness(DefaultSpacing, 0, 0, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultBottomRight, new Thickness(0, 0, DefaultSpacing, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultBottomLeftRight, new Thickness(DefaultSpacing, 0, DefaultSpacing, DefaultSpacing));

            // The main spacing entries follow the same pattern with MainSpacing, 10 by default.
            // For example, SpacingMainBottomTopLeft is (10,10,0,10).
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMain, new Thickness(MainSpacing, MainSpacing, MainSpacing, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainLeft, new Thickness(MainSpacing, 0, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainRight, new Thickness(0, 0, MainSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainLeftRight, new Thickness(MainSpacing, 0, MainSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainBottomTop, new Thickness(0, MainSpacing, 0, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainBottomTopLeft, new Thickness(MainSpacing, MainSpacing, 0, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainBottom, new Thickness(0, 0, 0, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainBottomLeft, new Thickness(MainSpacing, 0, 0, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainBottomRight, new Thickness(0, 0, MainSpacing, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainBottomLeftRight, new Thickness(MainSpacing, 0, MainSpacing, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTop, new Thickness(0, MainSpacing, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTopLeft, new Thickness(MainSpacing, MainSpacing, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTopRight, new Thickness(0, MainSpacing, MainSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTopLeftRight, new Thickness(MainSpacing, MainSpacing, MainSpacing, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTopRightBottom, new Thickness(0, MainSpacing, MainSpacing, MainSpacing));

            // A negative margin lets an element extend into its neighbour's space. These entries
            // use the twins recomputed in the constructor, so with the defaults they are -4, -5
            // and -10.
            ThemeResourceValues.Add(ThemeResourceKey.SpacingSmallTopNegative, new Thickness(0, _smallSpacingNegative, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTopNegative, new Thickness(0, DefaultSpacingNegative, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTopNegative, new Thickness(0, MainSpacingNegative, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainRightNegative, new Thickness(0, 0, MainSpacingNegative, 0));
            // This entry mixes scales, MainSpacing on the left and DefaultSpacing on top, giving
            // (10,5,0,0) with the defaults.
            ThemeResourceValues.Add(ThemeResourceKey.SpacingDefaultTopMainLeft, new Thickness(MainSpacing, DefaultSpacing, 0, 0));

            // MediumSpacing is never overridden, so with the defaults this gives (15,10,15,10);
            // only the MainSpacing sides move when MainSpacing is loaded from the dictionary.
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMediumLeftRightMainTopBottom,
                new Thickness(MediumSpacing, MainSpacing, MediumSpacing, MainSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMediumLeft,
                new Thickness(MediumSpacing, 0, 0, 0));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMediumLeftDefaultTopRightBottom,
                new Thickness(MediumSpacing, DefaultSpacing, DefaultSpacing, DefaultSpacing));
            ThemeResourceValues.Add(ThemeResourceKey.SpacingMainTopSmallBottom,
                new Thickness(0, MainSpacing, 0, _smallSpacing));

            // BigSpacing is static readonly and never loaded, so this entry is always
            // (24,24,24,24).
            ThemeResourceValues.Add(ThemeResourceKey.SpacingBig, new Thickness(BigSpacing, BigSpacing, BigSpacing, BigSpacing));
        }

        private void AddButtonResources()
        {
            // The literal is written as 12.0 so the boxed value is a double like the other sizes.
            // A plain 12 would box an int, and a cast to double would fail.
            ThemeResourceValues.Add(ThemeResourceKey.Button_CornerIcon, 12.0);
            // The button radius comes from BorderRadius when that key exists; otherwise it is 0,
            // which gives square button corners.
            ThemeResourceValues.Add(ThemeResourceKey.ButtonBorderRadius, new CornerRadius(_buttonBorderRadius));
            ThemeResourceValues.Add(ThemeResourceKey.ButtonMinHeight, _controlDefaultHeight);
            // _minButtonLenght is declared further down, but all instance field initializers run
            // before the constructor body, so it already holds 85 here.
            ThemeResourceValues.Add(ThemeResourceKey.ButtonMinWidth, _minButtonLenght);
            // The padding is horizontal only, DefaultSpacing on the left and right: (5,0,5,0) by
            // default.
            ThemeResourceValues.Add(ThemeResourceKey.ButtonContentPadding, new Thickness(DefaultSpacing, 0, DefaultSpacing, 0));

            // The button size presets reuse the control heights 8, 20, 23 and 27.
            ThemeResourceValues.Add(ThemeResourceKey.Button_ExtraSmall, _controlExtraSmallHeight);
            ThemeResourceValues.Add(ThemeResourceKey.Button_Small, _controlSmallHeight);
            ThemeResourceValues.Add(ThemeResourceKey.Button_Icon, _controlDefaultHeight);
            ThemeResourceValues.Add(ThemeResourceKey.Button_Big, ControlBigHeight);

            // Icon buttons are padded 2 on every side, and 3 for the big variant.
            ThemeResourceValues.Add(ThemeResourceKey.IconButtonSmallContentPadding, new Thickness(2, 2, 2, 2));
            ThemeResourceValues.Add(ThemeResourceKey.IconButtonContentPadding, new Thickness(2, 2, 2, 2));
            ThemeResourceValues.Add(ThemeResourceKey.IconButtonBigContentPadding, new Thickness(3, 3, 3, 3));

            ThemeResourceValues.Add(ThemeResourceKey.OkButtonBorderBrush, ColorUtils.SolidColorBrushFromColor(Colors.Black));

            ThemeResourceValues.Add(ThemeResourceKey.HorizontalIconButtonContentPadding, new Thickness(DefaultSpacing, 2, DefaultSpacing, 2));
        }

        private readonly double _minButtonLenght = 85;

        /// <summary>
        /// This minimum width, 85, applies to both main and secondary tab items.
        /// </summary>
        private readonly double _minTabLenght = 85;

        /// <summary>
        /// Main tab padding is 10 on the left and 20 on the right, with no vertical padding. The
        /// secondary padding (5,4,10,1) adds 4 on top and 1 below.
        /// </summary>
        private readonly Thickness _tabPadding = new Thickness(10, 0, 20, 0);

        private readonly Thickness _tabPaddingSecondary = new Thickness(5, 4, 10, 1);

        private void AddTabControlResources()
        {
            // The main and secondary tab entries read fields declared after this method. Those
            // fields are still initialised before the constructor calls it.
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemHeight, _mainTabHeight);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemMinWidth, _minTabLenght);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemMargin, _mainTabMargin);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemPadding, _tabPadding); 
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemSelectedBorderThickness, _mainTabBorderThicknessSelected);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemNotSelectedBorderThickness, _mainTabBorderThickness);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemFontWeight, FontWeights.Normal);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemMouseOverFontWeight, FontWeights.Normal);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemSelectedOverFontWeight, FontWeights.Normal);

            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemHeight, _secondaryTabHeight);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemMinWidth, _minTabLenght);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemMargin, _secondaryTabMargin);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemPadding, _tabPaddingSecondary);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemSelectedBorderThickness, _secondaryTabBorderThicknessSelected);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemNotSelectedBorderThickness, _secondaryTabBorderThickness);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemFontWeight, FontWeights.Normal);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemMouseOverFontWeight, FontWeights.Normal);
            // Only the selected secondary tab switches to Bold; every main tab weight stays
            // Normal.
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemSelectedOverFontWeight, FontWeights.Bold);
        }

        /// <summary>
        /// Main tab items are 35 high and draw a 3-unit bottom border. The selected and unselected
        /// thickness fields are identical, so these entries alone do not tell the two states apart.
        /// </summary>
        private readonly double _mainTabHeight = 35;
        private readonly Thickness _mainTabMargin = new Thickness(0, 0, 0, 0);
        private readonly Thickness _mainTabBorderThickness = new Thickness(0, 0, 0, 3);
        private readonly Thickness _mainTabBorderThicknessSelected = new Thickness(0, 0, 0, 3);

        /// <summary>
        /// Secondary tabs are 25 high. Their 1-unit border covers the left, top and right sides,
        /// leaves the bottom open, and is the same in both states.
        /// </summary>
        private readonly double _secondaryTabHeight = 25;
        private readonly Thickness _secondaryTabMargin = new Thickness(0, 0, 0, 0);
        private readonly Thickness _secondaryTabBorderThickness = new Thickness(1, 1, 1, 0);
        private readonly Thickness _secondaryTabBorderThicknessSelected = new Thickness(1, 1, 1, 0);
    }
}
