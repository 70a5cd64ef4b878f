/*
 * Builds one light palette as a lookup from ThemeResourceKey to a brush or colour. Static fields
 * are initialized once for the type, in declaration order, and hold the shared brushes. Many of
 * these fields are aliases that point at the same brush object as an earlier field. Each
 * constructor run fills a fresh ThemeResourceValues dictionary: it calls one Add method per
 * control group, then adds the remaining layout, scrollbar, text and warning entries itself. Every
 * key may be added only once across all these methods, because Dictionary.Add throws on a
 * duplicate key.
 */
using LanmeNo.Wpf.Styles.Utilities;
using System.Collections.Generic;
using System.Windows.Media;

namespace LanmeNo.Wpf.Styles
{
    /// <summary>
    /// Brushes live in static fields, so every instance hands out the same brush objects for
    /// field-backed keys. Only the dictionary itself belongs to each instance.
    /// </summary>
    internal class LightTheme : IThemeResources
    {
        // Control
        public static Color _controlBorderColor = Color.FromRgb(108, 108, 108);
        /// <summary>
        /// The button foreground, main tab foreground and group box header foreground all reuse
        /// this brush object rather than making their own.
        /// </summary>
        private static readonly SolidColorBrush _controlForeground = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        private static readonly SolidColorBrush _controlInactiveForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
        private static readonly SolidColorBrush _controlInactiveSharperForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(40, 40, 40));
        private static readonly SolidColorBrush _controlContentBackground = ColorUtils.SolidColorBrushFromColor(Colors.White);
        /// <summary>
        /// Backs both the ControlHighlightBackground key and the secondary tab mouse-over
        /// background.
        /// </summary>
        private static readonly SolidColorBrush _controlHighlightContentBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(190, 230, 253));
        private static readonly SolidColorBrush _controlBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(240, 240, 240));
        /// <summary>
        /// Public, so it can be read without going through the dictionary. The control and button
        /// pressed backgrounds are this same object, so hover and pressed paint one brush.
        /// </summary>
        public static readonly SolidColorBrush ControlHoverBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(246, 246, 246));
        private static readonly SolidColorBrush _controlIsSelectedHoverBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(229, 243, 250));
        /// <summary>
        /// Static initializers run in textual order. This alias gets its brush only because
        /// ControlHoverBackground is declared above it; a field declared further down would still
        /// be null here.
        /// </summary>
        private static readonly SolidColorBrush _controlPressedBackground = ControlHoverBackground;
        private static readonly SolidColorBrush _controlIsSelectedBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(203, 232, 246));
        /// <summary>
        /// Built from _controlBorderColor, which must stay declared above this field for the same
        /// initialization-order reason.
        /// </summary>
        public static readonly SolidColorBrush ControlBorderBrush = ColorUtils.SolidColorBrushFromColor(_controlBorderColor);
        private static readonly SolidColorBrush _controlBorderBrushLight = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(228, 228, 231));
        private static readonly SolidColorBrush _controlMainBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
        public static readonly SolidColorBrush ControlGridBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(203, 213, 225));
        private static readonly SolidColorBrush _controlIsDefaultBorderBrush = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        /// <summary>
        /// One brush object backs the hover, focus, pressed and selected borders for controls.
        /// Through further aliases it also backs the button hover, pressed and focus borders, the
        /// list item selected and hover borders, and the main tab mouse-over border, so all these
        /// states share one colour.
        /// </summary>
        private static readonly SolidColorBrush _controlHoverBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 143, 204));
        private static readonly SolidColorBrush _controlFocusBorderBrush = _controlHoverBorderBrush;
        private static readonly SolidColorBrush _controlPressedBorderBrush = _controlHoverBorderBrush;
        private static readonly SolidColorBrush _controlIsSelectedBorderBrush = _controlHoverBorderBrush;

        // Scrollbar
        private static readonly SolidColorBrush _scrollBarColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
        /// <summary>
        /// The scrollbar hover brush differs from the base scrollbar brush by 10 in each channel.
        /// </summary>
        private static readonly SolidColorBrush _scrollBarHoverColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(182, 182, 182));

        // Button   
        private static readonly SolidColorBrush _buttonForeground = _controlForeground;
        private static readonly SolidColorBrush _buttonBackground = _controlBackground;
        /// <summary>
        /// Not readonly, so MepAndSmartConnectionsTemporaryStyleValues can reassign it. The
        /// constructor reads the field when it runs, so a reassignment reaches only instances built
        /// afterwards.
        /// </summary>
        private static SolidColorBrush _buttonHoverBackground = ColorUtils.SolidColorBrushFromHex("#EFEAF8");
        private static readonly SolidColorBrush _buttonPressedBackground = ControlHoverBackground;
        private static readonly SolidColorBrush _buttonBorderBrush = ControlBorderBrush;
        private static readonly SolidColorBrush _buttonHoverBorderBrush = _controlHoverBorderBrush;
        private static readonly SolidColorBrush _buttonPressedBorderBrush = _controlPressedBorderBrush;
        /// <summary>
        /// Declared as a nullable reference, but set to the same object as
        /// _controlFocusBorderBrush, which is itself the hover border brush.
        /// </summary>
        private static readonly SolidColorBrush? _buttonFocusBorderBrush = _controlFocusBorderBrush;

        // ListView
        private static readonly SolidColorBrush _listItemBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
        private static readonly SolidColorBrush _listItemHoverBackground = ControlHoverBackground;
        /// <summary>
        /// Selected list items reuse the control selected background object and the shared
        /// hover-border object.
        /// </summary>
        private static readonly SolidColorBrush _listItemSelectedBackground = _controlIsSelectedBackground;
        private static readonly SolidColorBrush _listItemBorder = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
        private static readonly SolidColorBrush _listItemSelectedBorder = _controlIsSelectedBorderBrush;
        private static readonly SolidColorBrush _listItemHoverBorderBrush = _controlHoverBorderBrush;

        // MainTab
        private static readonly SolidColorBrush _mainTabItemBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(221, 221, 221));
        private static readonly SolidColorBrush _mainTabItemSelectedBorderBrush = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        private static readonly SolidColorBrush _mainTabItemMouseOverBorderBrush = _controlHoverBorderBrush;
        private static readonly SolidColorBrush _mainTabItemBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
        private static readonly SolidColorBrush _mainTabItemForeground = _controlForeground;
        private static readonly SolidColorBrush _mainTabItemContentBackground = _controlBackground;
        private static readonly SolidColorBrush _mainTabItemSelectedBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
        private static readonly SolidColorBrush _mainTabItemMouseOverBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
        /// <summary>
        /// FromArgb with alpha 255 gives a fully opaque colour, the same as FromRgb with the same
        /// red, green and blue.
        /// </summary>
        private static readonly SolidColorBrush _tabItemOkForeground = ColorUtils.SolidColorBrushFromColor(Colors.ForestGreen);
        private static readonly SolidColorBrush _tabItemErrorForeground = ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 255, 91, 91));
        private static readonly SolidColorBrush _tabItemWarningForeground = ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 255, 200, 0));
        private static readonly SolidColorBrush _tabItemNewItemForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 0, 255));

        // SecondaryTab
        private static readonly SolidColorBrush _secondaryTabItemBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
        private static readonly SolidColorBrush _secondaryTabItemSelectedBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
        private static readonly SolidColorBrush _secondaryTabItemMouseOverBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
        private static readonly SolidColorBrush _secondaryTabItemBackground = _controlContentBackground;
        private static readonly SolidColorBrush _secondaryTabItemForeground = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        private static readonly SolidColorBrush _secondaryTabItemContentBackground = _controlContentBackground;
        private static readonly SolidColorBrush _secondaryTabItemSelectedBackground = _controlContentBackground;
        private static readonly SolidColorBrush _secondaryTabItemMouseOverBackground = _controlHighlightContentBackground;

        // TextBox
        private static readonly SolidColorBrush _defaultTextBoxBroderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(203, 232, 246));
        private static readonly SolidColorBrush _helperTextForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(128, 128, 128));
        private static readonly SolidColorBrush _warningTextForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(212, 151, 151));

        // Other
        private static SolidColorBrush _layoutExpanderBackground = _controlBackground;
        private static readonly SolidColorBrush _dataGridRowHighlight = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 0, 0));

        /// <summary>
        /// Property initializers run before the constructor body, so the Add methods always start
        /// from an empty dictionary. The public setter lets a caller replace the whole dictionary
        /// after construction. Values are typed object because the ControlBorderColor entry is a
        /// Color rather than a brush.
        /// </summary>
        public Dictionary<ThemeResourceKey, object> ThemeResourceValues { get; set; } = new Dictionary<ThemeResourceKey, object> { };

        /// <summary>
        /// Static initializers have finished before this runs, so every field read here already
        /// holds its brush. If any key were added twice, the second Dictionary.Add would throw
        /// ArgumentException and the instance would not be created.
        /// </summary>
        public LightTheme()
        {
            AddColors();
            AddWindowResource();
            AddButtonResources();
            AddTabResources();
            AddControlsResources();
            AddGroupBoxResources();
            AddListViewResources();
            AddXamlImageResources();
            // Both the expander background key and the expander border key receive the same brush
            // object, so the expander border matches its background.
            ThemeResourceValues.Add(ThemeResourceKey.LayoutExpanderBackground, _layoutExpanderBackground);
            ThemeResourceValues.Add(ThemeResourceKey.LayoutExpanderBorderBrush, _layoutExpanderBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ScrollBarColor, _scrollBarColor);
            ThemeResourceValues.Add(ThemeResourceKey.ScrollBarHoverColor, _scrollBarHoverColor);
            // ContentBackground and ContentOuterBackground repeat the brushes already stored under
            // ControlContentBackground and ControlBackground, so each of those brushes sits under
            // two keys.
            ThemeResourceValues.Add(ThemeResourceKey.ContentBackground, _controlContentBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ContentOuterBackground, _controlBackground);
            ThemeResourceValues.Add(ThemeResourceKey.DefaultTextBoxBorderBrush, _defaultTextBoxBroderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.HelperTextForeground, _helperTextForeground);

            ThemeResourceValues.Add(ThemeResourceKey.WarningTextForeground, _warningTextForeground);
            // These three brushes come from calls made on every constructor run, rather than from
            // static fields.
            ThemeResourceValues.Add(ThemeResourceKey.WarningContentBackground, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(255, 222, 173)));
            ThemeResourceValues.Add(ThemeResourceKey.ValidLabelForeground, ColorUtils.SolidColorBrushFromColor(Colors.Green));
            ThemeResourceValues.Add(ThemeResourceKey.WarningLabelForeground, ColorUtils.SolidColorBrushFromColor(Colors.DarkOrange));
            ThemeResourceValues.Add(ThemeResourceKey.DataGridRowHighlight, _dataGridRowHighlight);
        }

        /// <summary>
        /// Adds the progress spinner colour and the parameter-state highlight colours. None of them
        /// is kept in a field, so each value lives only in the dictionary. Keys with an identical
        /// colour, such as Color_Calculated and Color_CalculatedInstance, still get separate
        /// brushes from separate calls.
        /// </summary>
        void AddColors()
        {
            // The fully qualified System.Windows.Media.Color is the same type as the Color used
            // elsewhere through the using directive.
            ThemeResourceValues.Add(ThemeResourceKey.ProgressSpinnerColor, ColorUtils.SolidColorBrushFromColor(System.Windows.Media.Color.FromRgb(0, 140, 200)));
            // Same RGB as ControlHoverBackground, but built by its own call, so reassigning that
            // field would not change this entry.
            ThemeResourceValues.Add(ThemeResourceKey.Color_readOnlyValue, ColorUtils.SolidColorBrushFromColor((Color.FromRgb(246, 246, 246))));
            ThemeResourceValues.Add(ThemeResourceKey.Color_newSharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(38, 198, 177)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_newParameter, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(181, 223, 159)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_missingParameter, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(240, 142, 142)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_changedInstanceType, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(110, 160, 140)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_changedGroup, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(128, 128, 0)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_changedParameterType, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(64, 0, 64)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_changedBuiltInParameter, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(255, 128, 192)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_changedIsShared, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(255, 230, 140)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_changedValue, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 130, 0)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_modifiedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(253, 207, 102)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_definedByFormula, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(226, 219, 114)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_CreateSubCategories, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(170, 170, 0)));
            // Alpha 255 makes these opaque; Color_Calculated and Color_CalculatedInstance are
            // given identical values.
            ThemeResourceValues.Add(ThemeResourceKey.Color_Calculated, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 191, 233, 228)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_CalculatedInstance, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 191, 233, 228)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_GroupingParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 255, 255, 255)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_NoParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 231, 229, 228)));
            // Instance and read-only instance parameters get the same colour here. A distinct look
            // for read-only instances needs its own value on the next line.
            ThemeResourceValues.Add(ThemeResourceKey.Color_InstanceParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 252, 243, 204)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_InstanceReadOnlyParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 252, 243, 204)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_TypeParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 245, 225, 207)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_SharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 160, 196, 243)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_TypeSharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 11, 157, 227)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_FamilyParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 180, 130, 70)));
            ThemeResourceValues.Add(ThemeResourceKey.Color_FamilySharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 60, 160, 180)));
        }

        /// <summary>
        /// The window chrome brushes are created inline on each constructor run.
        /// WindowControlMouseOverBackground has the same RGB as _controlBackground without sharing
        /// its object.
        /// </summary>
        private void AddWindowResource()
        {
            ThemeResourceValues.Add(ThemeResourceKey.WindowHeaderBackground, ColorUtils.SolidColorBrushFromColor(Colors.White));
            ThemeResourceValues.Add(ThemeResourceKey.WindowHeaderForeground, ColorUtils.SolidColorBrushFromColor(Colors.Black));
            ThemeResourceValues.Add(ThemeResourceKey.WindowControlMouseOverBackground, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(240, 240, 240)));
            ThemeResourceValues.Add(ThemeResourceKey.WindowBorder, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(221, 221, 221)));
        }

        /// <summary>
        /// Every button key maps to a static field. The hover, pressed and focus border fields are
        /// the same object as their control counterparts, so those button and control entries hold
        /// one brush.
        /// </summary>
        private void AddButtonResources()
        {
            ThemeResourceValues.Add(ThemeResourceKey.ButtonForeground, _buttonForeground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonBackground, _buttonBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonHoverBackground, _buttonHoverBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonPressedBackground, _buttonPressedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonBorderBrush, _buttonBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonHoverBorderBrush, _buttonHoverBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonPressedBorderBrush, _buttonPressedBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ButtonFocusBorderBrush, _buttonFocusBorderBrush);
        }

        /// <summary>
        /// Adds three groups: the main tab brushes, the secondary tab brushes and the tab status
        /// foregrounds. The status keys are added in a different order from their field
        /// declarations, which makes no difference to lookups by key.
        /// </summary>
        private void AddTabResources()
        {
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemBorderBrush, _mainTabItemBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemSelectedBorderBrush, _mainTabItemSelectedBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemMouseOverBorderBrush, _mainTabItemMouseOverBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemBackground, _mainTabItemBackground);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemForeground, _mainTabItemForeground);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemContentBackground, _mainTabItemContentBackground);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemSelectedBackground, _mainTabItemSelectedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.MainTabItemMouseOverBackground, _mainTabItemMouseOverBackground);

            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemBorderBrush, _secondaryTabItemBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemSelectedBorderBrush, _secondaryTabItemSelectedBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemMouseOverBorderBrush, _secondaryTabItemMouseOverBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemBackground, _secondaryTabItemBackground);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemForeground, _secondaryTabItemForeground);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemContentBackground, _secondaryTabItemContentBackground);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemSelectedBackground, _secondaryTabItemSelectedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.SecondaryTabItemMouseOverBackground, _secondaryTabItemMouseOverBackground);

            ThemeResourceValues.Add(ThemeResourceKey.TabItemErrorForeground, _tabItemErrorForeground);
            ThemeResourceValues.Add(ThemeResourceKey.RegularErrorText, _tabItemErrorForeground);
            ThemeResourceValues.Add(ThemeResourceKey.TabItemOkForeground, _tabItemOkForeground);
            ThemeResourceValues.Add(ThemeResourceKey.TabItemWarningForeground, _tabItemWarningForeground);
            ThemeResourceValues.Add(ThemeResourceKey.TabItemNewItemForeground, _tabItemNewItemForeground);

        }

        /// <summary>
        /// ControlBorderColor is the one entry stored as a boxed Color rather than a brush, so code
        /// reading it from the dictionary must cast it to Color. The entry holds
        /// _controlBorderColor as it stands when this method runs.
        /// </summary>
        private void AddControlsResources()
        {
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderColor, _controlBorderColor);
            ThemeResourceValues.Add(ThemeResourceKey.ControlForeground, _controlForeground);

            ThemeResourceValues.Add(ThemeResourceKey.ControlInactiveForeground, _controlInactiveForeground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlInactiveSharperForeground, _controlInactiveSharperForeground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlContentBackground, _controlContentBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlHighlightBackground, _controlHighlightContentBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlBackground, _controlBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlHoverBackground, ControlHoverBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlIsSelectedHoverBackground, _controlIsSelectedHoverBackground);
            // Same object as the ControlHoverBackground entry above, so hover and pressed
            // backgrounds look identical.
            ThemeResourceValues.Add(ThemeResourceKey.ControlPressedBackground, _controlPressedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ControlIsSelectedBackground, _controlIsSelectedBackground);

            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderBrush, ControlBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlBorderBrushLight, _controlBorderBrushLight);
            ThemeResourceValues.Add(ThemeResourceKey.ControlMainBorderBrush, _controlMainBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlGridBorderBrush, ControlGridBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlIsDefaultBorderBrush, _controlIsDefaultBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlHoverBorderBrush, _controlHoverBorderBrush);
            // The focus, pressed and selected border entries each hold the hover border brush
            // object added just above.
            ThemeResourceValues.Add(ThemeResourceKey.ControlFocusBorderBrush, _controlFocusBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlPressedBorderBrush, _controlPressedBorderBrush);
            ThemeResourceValues.Add(ThemeResourceKey.ControlIsSelectedBorderBrush, _controlIsSelectedBorderBrush);
        }

        /// <summary>
        /// The header border brush is created inline; the header text reuses the general control
        /// foreground brush.
        /// </summary>
        private void AddGroupBoxResources()
        {
            ThemeResourceValues.Add(ThemeResourceKey.GroupBoxHeaderBorder, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(220, 220, 230)));
            ThemeResourceValues.Add(ThemeResourceKey.GroupBoxHeaderForeground, _controlForeground);
        }

        /// <summary>
        /// The list item entries mostly reuse control brushes. Only the normal background and
        /// border are list-specific transparent brushes.
        /// </summary>
        private void AddListViewResources()
        {
            ThemeResourceValues.Add(ThemeResourceKey.ListItemBackground, _listItemBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ListItemHoverBackground, _listItemHoverBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ListItemSelectedBackground, _listItemSelectedBackground);
            ThemeResourceValues.Add(ThemeResourceKey.ListItemBorderBrush, _listItemBorder);
            ThemeResourceValues.Add(ThemeResourceKey.ListItemSelectedBorderBrush, _listItemSelectedBorder);
            ThemeResourceValues.Add(ThemeResourceKey.ListItemHoverBorderBrush, _listItemHoverBorderBrush);
        }

        /// <summary>
        /// Adds a single brush, created inline, under GlyphForeground.
        /// </summary>
        private void AddXamlImageResources()
        {
            ThemeResourceValues.Add(ThemeResourceKey.GlyphForeground, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(30, 30, 30)));
        }

        #region TemporaryCustomerSpecificMethods
        /// <summary>
        /// Temporary styles for MepAndSmartConnections.
        /// </summary>
        private void MepAndSmartConnectionsTemporaryStyleValues()
        {
            // Reassigns the static field with a brush built from the same hex string as its
            // initializer. The constructor copies field values into the dictionary, so the change
            // reaches only LightTheme instances constructed after this runs.
            _buttonHoverBackground = ColorUtils.SolidColorBrushFromHex("#EFEAF8");

            // Assigns the brush the field already starts with. The expander background and border
            // entries of instances built later take whatever this field holds at that time.
            _layoutExpanderBackground = _controlBackground;
        }
        #endregion
    }
}
