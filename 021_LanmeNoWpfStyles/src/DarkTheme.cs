/*
 * Builds a lookup from theme keys to dark-mode brushes, plus one raw colour, and fills it once in
 * the constructor. The brushes live in static fields, and many of them are aliases of a few base
 * control brushes, so several keys resolve to the very same brush object. The constructor calls a
 * series of private Add methods, each writing one group of keys into ThemeResourceValues, and then
 * adds the remaining keys itself. Every key may be added only once across all of these calls,
 * because Dictionary.Add throws on a duplicate key. The filled dictionary is exposed through the
 * public ThemeResourceValues property.
 */
using System.Collections.Generic;
using System.Windows.Media;
using LanmeNo.Wpf.Styles.Utilities;

namespace LanmeNo.Wpf.Styles;

/// <summary>
/// The only per-instance state is the dictionary. Every brush held in a static field is shared by
/// all instances, so two DarkTheme objects hand out the same brush objects for those keys.
/// </summary>
internal class DarkTheme : IThemeResources
{
    /// <summary>
    /// Each key maps to an object. Almost every value is a SolidColorBrush, but ControlBorderColor
    /// holds a Color value, so readers must cast per key. The setter is public, and assigning a new
    /// dictionary discards everything the constructor added.
    /// </summary>
    public Dictionary<ThemeResourceKey, object> ThemeResourceValues { get; set; } = new Dictionary<ThemeResourceKey, object>();
    /// <summary>
    /// Read by the static initializers of _controlBorderBrush and the three secondary tab border
    /// brushes, and boxed into the dictionary by AddControlsResources. Those brushes are built once
    /// when the type initializes. Assigning a new colour later therefore changes only the
    /// ControlBorderColor entry of instances created afterwards, not the brushes.
    /// </summary>
    public static Color _controlBorderColor = Color.FromRgb(200, 200, 200);

    /// <summary>
    /// Foreground grays: WhiteSmoke for normal text, 210 for inactive text and 240 for the sharper
    /// inactive variant. FromRgb sets alpha to 255, so all three are opaque.
    /// </summary>
    private static readonly SolidColorBrush _controlForeground = ColorUtils.SolidColorBrushFromColor(Colors.WhiteSmoke);
    private static readonly SolidColorBrush _controlInactiveForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(210, 210, 210));
    private static readonly SolidColorBrush _controlInactiveSharperForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(240, 240, 240));

    /// <summary>
    /// The content area uses gray 110, ten levels lighter than the outer control background of 100
    /// below. Gray 180 is used for highlighted content and for secondary tab hover.
    /// </summary>
    private static readonly SolidColorBrush _controlContentBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(110, 110, 110));
    private static readonly SolidColorBrush _controlHighlightContentBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(180, 180, 180));

    /// <summary>
    /// Base background shades step up by 20 each time: background 100, hover 120, selected 140. The
    /// selected-hover brush stands apart as a near-white blue tint (229, 243, 250).
    /// </summary>
    private static readonly SolidColorBrush _controlBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(100, 100, 100));
    private static readonly SolidColorBrush _controlHoverBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(120, 120, 120));
    private static readonly SolidColorBrush _controlIsSelectedHoverBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(229, 243, 250));
    /// <summary>
    /// Pressed reuses the hover brush object. Static initializers run in textual order, so an alias
    /// like this must stay below the field it copies. If it were moved above, it would read null.
    /// </summary>
    private static readonly SolidColorBrush _controlPressedBackground = _controlHoverBackground;
    private static readonly SolidColorBrush _controlIsSelectedBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(140, 140, 140));

    /// <summary>
    /// Built from _controlBorderColor, which is declared above, so its value is already set when
    /// this initializer runs.
    /// </summary>
    private static readonly SolidColorBrush _controlBorderBrush = ColorUtils.SolidColorBrushFromColor(_controlBorderColor);
    private static readonly SolidColorBrush _controlBorderBrushLight = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(27, 27, 24));
    private static readonly SolidColorBrush _controlMainBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));

    /// <summary>
    /// The grid border is a slightly blue-tinted light gray (203, 213, 225). The default-button
    /// border is plain black.
    /// </summary>
    private static readonly SolidColorBrush _controlGridBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(203, 213, 225));
    private static readonly SolidColorBrush _controlIsDefaultBorderBrush = ColorUtils.SolidColorBrushFromColor(Colors.Black);
    /// <summary>
    /// One blue-gray (80, 120, 140) brush serves the hover, focus, pressed and selected borders.
    /// The next three fields, and every later button, list and main tab border alias for those
    /// states, point at this same object.
    /// </summary>
    private static readonly SolidColorBrush _controlHoverBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(80, 120, 140));
    private static readonly SolidColorBrush _controlFocusBorderBrush = _controlHoverBorderBrush;
    private static readonly SolidColorBrush _controlPressedBorderBrush = _controlHoverBorderBrush;
    private static readonly SolidColorBrush _controlIsSelectedBorderBrush = _controlHoverBorderBrush;

    /// <summary>
    /// The scroll bar gray is 172 and lightens by 10 to 182 on hover. The constructor stores both
    /// as brushes under ScrollBarColor and ScrollBarHoverColor.
    /// </summary>
    private static readonly SolidColorBrush _scrollBarColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(172, 172, 172));
    private static readonly SolidColorBrush _scrollBarHoverColor = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(182, 182, 182));

    //Button
    private static readonly SolidColorBrush _buttonForeground = _controlForeground;
    /// <summary>
    /// Button brushes are pure aliases of the control brushes, so a button's idle, hover and
    /// pressed look follows the general control scheme. The hover and pressed backgrounds are the
    /// same object.
    /// </summary>
    private static readonly SolidColorBrush _buttonBackground = _controlBackground;
    private static readonly SolidColorBrush _buttonHoverBackground = _controlHoverBackground;
    private static readonly SolidColorBrush _buttonPressedBackground = _controlHoverBackground;

    /// <summary>
    /// The idle border is the 200 gray control border. The hover, pressed and focus borders all
    /// resolve through the control fields to _controlHoverBorderBrush, so the three non-idle states
    /// look the same.
    /// </summary>
    private static readonly SolidColorBrush _buttonBorderBrush = _controlBorderBrush;
    private static readonly SolidColorBrush _buttonHoverBorderBrush = _controlHoverBorderBrush;
    private static readonly SolidColorBrush _buttonPressedBorderBrush = _controlPressedBorderBrush;
    private static readonly SolidColorBrush _buttonFocusBorderBrush = _controlFocusBorderBrush;

    //ListItem
    private static readonly SolidColorBrush _listItemBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
    /// <summary>
    /// Hover and selected backgrounds reuse the control brushes. The idle background above is
    /// transparent, so an unselected, unhovered row shows whatever lies beneath it.
    /// </summary>
    private static readonly SolidColorBrush _listItemHoverBackground = _controlHoverBackground;
    private static readonly SolidColorBrush _listItemSelectedBackground = _controlIsSelectedBackground;

    /// <summary>
    /// The idle border is transparent. The selected and hover borders both resolve to the shared
    /// blue-gray hover border brush.
    /// </summary>
    private static readonly SolidColorBrush _listItemBorder = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
    private static readonly SolidColorBrush _listItemSelectedBorder = _controlIsSelectedBorderBrush;
    private static readonly SolidColorBrush _listItemHoverBorderBrush = _controlHoverBorderBrush;

    //Main TabItem
    private static readonly SolidColorBrush _mainTabItemBorderBrush = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(221, 221, 221));
    /// <summary>
    /// Selected main tabs get a black border, while unselected ones use light gray 221. Hover uses
    /// the shared blue-gray border.
    /// </summary>
    private static readonly SolidColorBrush _mainTabItemSelectedBorderBrush = ColorUtils.SolidColorBrushFromColor(Colors.Black);
    private static readonly SolidColorBrush _mainTabItemMouseOverBorderBrush = _controlHoverBorderBrush;

    /// <summary>
    /// Main tab backgrounds are transparent for the idle, selected and hover states alike, so only
    /// the border brushes differ by state. The content panel uses the 100 gray control background.
    /// </summary>
    private static readonly SolidColorBrush _mainTabItemBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
    private static readonly SolidColorBrush _mainTabItemForeground = _controlForeground;
    private static readonly SolidColorBrush _mainTabItemContentBackground = _controlBackground;
    private static readonly SolidColorBrush _mainTabItemSelectedBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);
    private static readonly SolidColorBrush _mainTabItemMouseOverBackground = ColorUtils.SolidColorBrushFromColor(Colors.Transparent);

    /// <summary>
    /// Status foregrounds for tab headers, published in AddTabResources. The error red and warning
    /// amber use FromArgb with alpha 255, which gives the same opaque result as FromRgb.
    /// </summary>
    private static readonly SolidColorBrush _tabItemOkForeground = ColorUtils.SolidColorBrushFromColor(Colors.ForestGreen);
    private static readonly SolidColorBrush _tabItemErrorForeground = ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 255, 91, 91));
    private static readonly SolidColorBrush _tabItemWarningForeground = ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 255, 200, 0));
    private static readonly SolidColorBrush _tabItemNewItemForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 0, 255));

    //Secondary TabItem
    private static readonly SolidColorBrush _secondaryTabItemBorderBrush = ColorUtils.SolidColorBrushFromColor(_controlBorderColor);
    /// <summary>
    /// Three separate brushes built from the same _controlBorderColor value rather than aliases.
    /// All secondary tab border states therefore look alike but are distinct objects.
    /// </summary>
    private static readonly SolidColorBrush _secondaryTabItemSelectedBorderBrush = ColorUtils.SolidColorBrushFromColor(_controlBorderColor);
    private static readonly SolidColorBrush _secondaryTabItemMouseOverBorderBrush = ColorUtils.SolidColorBrushFromColor(_controlBorderColor);

    /// <summary>
    /// The secondary tab idle background is gray 121 with black text. The content and selected
    /// states share the 110 content brush, and hover lifts to 180.
    /// </summary>
    private static readonly SolidColorBrush _secondaryTabItemBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(121, 121, 121));
    private static readonly SolidColorBrush _secondaryTabItemForeground = ColorUtils.SolidColorBrushFromColor(Colors.Black);
    private static readonly SolidColorBrush _secondaryTabItemContentBackground = _controlContentBackground;
    private static readonly SolidColorBrush _secondaryTabItemSelectedBackground = _controlContentBackground;
    private static readonly SolidColorBrush _secondaryTabItemMouseOverBackground = _controlHighlightContentBackground;

    /// <summary>
    /// The text box border aliases the general control border. Helper text is gray 198, and warning
    /// text is a pale red (242, 181, 181).
    /// </summary>
    private static readonly SolidColorBrush _defaultTextBoxBroderBrush = _controlBorderBrush;
    private static readonly SolidColorBrush _helperTextForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(198, 198, 198));
    private static readonly SolidColorBrush _warningTextForeground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(242, 181, 181));

    /// <summary>
    /// The expander gray is faintly green-tinted (121, 125, 124). The data grid row highlight is
    /// opaque black.
    /// </summary>
    private static readonly SolidColorBrush _layoutExpanderBackground = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(121, 125, 124));
    private static readonly SolidColorBrush _dataGridRowHighlight = ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 0, 0));

    /// <summary>
    /// The Add methods have no data dependency on each other, so their call order is free. What
    /// matters is that no key is added twice, since Dictionary.Add throws ArgumentException on a
    /// duplicate and construction would then fail.
    /// </summary>
    public DarkTheme()
    {
        AddColors();
        AddWindowResource();
        AddButtonResources();
        AddTabResources();
        AddControlsResources();
        AddGroupBoxResources();
        AddListViewResources();
        AddXamlImageResources();

        // The same brush object goes under both keys, so the expander border always matches its
        // background and blends into it.
        ThemeResourceValues.Add(ThemeResourceKey.LayoutExpanderBackground, _layoutExpanderBackground);
        ThemeResourceValues.Add(ThemeResourceKey.LayoutExpanderBorderBrush, _layoutExpanderBackground);

        //Scrollbars
        ThemeResourceValues.Add(ThemeResourceKey.ScrollBarColor, _scrollBarColor);
        ThemeResourceValues.Add(ThemeResourceKey.ScrollBarHoverColor, _scrollBarHoverColor);

        // These keys carry the same brush objects that AddControlsResources also stores under
        // ControlContentBackground and ControlBackground.
        ThemeResourceValues.Add(ThemeResourceKey.ContentBackground, _controlContentBackground);
        ThemeResourceValues.Add(ThemeResourceKey.ContentOuterBackground, _controlBackground);

        ThemeResourceValues.Add(ThemeResourceKey.DefaultTextBoxBorderBrush, _defaultTextBoxBroderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.HelperTextForeground, _helperTextForeground);
        ThemeResourceValues.Add(ThemeResourceKey.WarningTextForeground, _warningTextForeground);

        // These three brushes are built by calls made in each constructor run rather than held in
        // static fields, and no other key refers to them.
        ThemeResourceValues.Add(ThemeResourceKey.WarningContentBackground, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(170, 150, 120)));
        ThemeResourceValues.Add(ThemeResourceKey.ValidLabelForeground, ColorUtils.SolidColorBrushFromColor(Colors.LightGreen));
        ThemeResourceValues.Add(ThemeResourceKey.WarningLabelForeground, ColorUtils.SolidColorBrushFromColor(Colors.Orange));

        ThemeResourceValues.Add(ThemeResourceKey.DataGridRowHighlight, _dataGridRowHighlight);
    }

    /// <summary>
    /// Fills the spinner key and the Color_ keys that mark parameter states. Values under the
    /// Color_ keys are SolidColorBrush objects, not Color structs; only ControlBorderColor holds a
    /// raw Color.
    /// </summary>
    private void AddColors()
    {
        ThemeResourceValues.Add(ThemeResourceKey.ProgressSpinnerColor, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(0, 140, 200)));

        // The parameter-state markers are opaque brushes. FromRgb fixes alpha at 255, which
        // matches the explicit 255 alpha of the FromArgb calls further down.
        ThemeResourceValues.Add(ThemeResourceKey.Color_readOnlyValue, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(123, 123, 123)));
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

        // Calculated and CalculatedInstance use identical ARGB values (255, 191, 233, 228), as do
        // the two instance-parameter keys (252, 243, 204). Each call builds its own brush, though,
        // so these are separate entries that can be retuned independently.
        ThemeResourceValues.Add(ThemeResourceKey.Color_Calculated, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 191, 233, 228)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_CalculatedInstance, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 191, 233, 228)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_GroupingParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 255, 255, 255)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_NoParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 231, 229, 228)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_InstanceParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 252, 243, 204)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_InstanceReadOnlyParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 252, 243, 204)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_TypeParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 245, 225, 207)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_SharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 160, 196, 243)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_TypeSharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 11, 157, 227)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_FamilyParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 180, 130, 70)));
        ThemeResourceValues.Add(ThemeResourceKey.Color_FamilySharedParameter, ColorUtils.SolidColorBrushFromColor(Color.FromArgb(255, 60, 160, 180)));
    }

    /// <summary>
    /// Window chrome brushes: a DimGray header with WhiteSmoke text, a darker 70 gray behind window
    /// controls on mouse-over, and a 110 gray border.
    /// </summary>
    private void AddWindowResource()
    {
        ThemeResourceValues.Add(ThemeResourceKey.WindowHeaderBackground, ColorUtils.SolidColorBrushFromColor(Colors.DimGray));
        ThemeResourceValues.Add(ThemeResourceKey.WindowHeaderForeground, ColorUtils.SolidColorBrushFromColor(Colors.WhiteSmoke));
        ThemeResourceValues.Add(ThemeResourceKey.WindowControlMouseOverBackground, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(70, 70, 70)));
        ThemeResourceValues.Add(ThemeResourceKey.WindowBorder, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(110, 110, 110)));
    }

    /// <summary>
    /// Publishes the button aliases. ButtonHoverBackground and ButtonPressedBackground end up as
    /// the same brush object, and so do the three non-idle border keys.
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
    /// Adds the main tab, secondary tab and tab status keys. MainTabItemMouseOverBorderBrush shares
    /// the blue-gray hover border with the buttons and lists.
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

        // Status foregrounds: error (255, 91, 91), OK ForestGreen, warning (255, 200, 0) and new
        // item pure blue (0, 0, 255).
        ThemeResourceValues.Add(ThemeResourceKey.TabItemErrorForeground, _tabItemErrorForeground);
        ThemeResourceValues.Add(ThemeResourceKey.RegularErrorText, _tabItemErrorForeground);
        ThemeResourceValues.Add(ThemeResourceKey.TabItemOkForeground, _tabItemOkForeground);
        ThemeResourceValues.Add(ThemeResourceKey.TabItemWarningForeground, _tabItemWarningForeground);
        ThemeResourceValues.Add(ThemeResourceKey.TabItemNewItemForeground, _tabItemNewItemForeground);
    }

    /// <summary>
    /// Publishes the base control brushes from which the button, list and tab aliases derive.
    /// ControlBorderColor is stored as a Color value read from the static field at the moment of
    /// construction.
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
        ThemeResourceValues.Add(ThemeResourceKey.ControlHoverBackground, _controlHoverBackground);
        ThemeResourceValues.Add(ThemeResourceKey.ControlIsSelectedHoverBackground, _controlIsSelectedHoverBackground);
        ThemeResourceValues.Add(ThemeResourceKey.ControlPressedBackground, _controlPressedBackground);
        ThemeResourceValues.Add(ThemeResourceKey.ControlIsSelectedBackground, _controlIsSelectedBackground);
        ThemeResourceValues.Add(ThemeResourceKey.ControlBorderBrush, _controlBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlBorderBrushLight, _controlBorderBrushLight);
        ThemeResourceValues.Add(ThemeResourceKey.ControlMainBorderBrush, _controlMainBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlGridBorderBrush, _controlGridBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlIsDefaultBorderBrush, _controlIsDefaultBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlHoverBorderBrush, _controlHoverBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlFocusBorderBrush, _controlFocusBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlPressedBorderBrush, _controlPressedBorderBrush);
        ThemeResourceValues.Add(ThemeResourceKey.ControlIsSelectedBorderBrush, _controlIsSelectedBorderBrush);
    }

    /// <summary>
    /// The group box header border is light gray 230 and its text is WhiteSmoke. Both brushes are
    /// built in each constructor run.
    /// </summary>
    private void AddGroupBoxResources()
    {
        ThemeResourceValues.Add(ThemeResourceKey.GroupBoxHeaderBorder, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(230, 230, 230)));
        ThemeResourceValues.Add(ThemeResourceKey.GroupBoxHeaderForeground, ColorUtils.SolidColorBrushFromColor(Colors.WhiteSmoke));
    }

    /// <summary>
    /// List items have a transparent idle background and border. Hover and selected states fall
    /// back to the shared control brushes, so they change along with any change to those.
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
    /// The glyph foreground is gray 230, the same shade as the group box header border but a
    /// separate brush.
    /// </summary>
    private void AddXamlImageResources()
    {
        ThemeResourceValues.Add(ThemeResourceKey.GlyphForeground, ColorUtils.SolidColorBrushFromColor(Color.FromRgb(230, 230, 230)));
    }
}
