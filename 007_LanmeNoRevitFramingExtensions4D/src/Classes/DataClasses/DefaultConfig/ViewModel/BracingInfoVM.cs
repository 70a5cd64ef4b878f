/*
 * Builds, keeps consistent and writes back the editable options for one brace configuration,
 * either diagonal or corner, wrapping a BracingInfo. The constructor only stores the BracingInfo
 * and the extend-ends flag. CreateRuleParameters must run first: it records the Document, fills a
 * fresh parameter collection and hooks PropertyChangedMy to it. PropertyChangedMy passes each
 * change to the base class, then keeps dependent options in step and relays the change outward.
 * UpdateFromRuleParameters reads every option back by name into the BracingInfo, so the parameter
 * names are the shared key across all three methods.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;

using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;

using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

/// <summary>
/// Adds brace-specific options on top of the common member-type options from the base class, and
/// acts as the validator for some of them.
/// </summary>
public class BracingInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
{
    /// <summary>
    /// The BracingInfo being edited; it seeds every option's initial value and receives the edited
    /// values in UpdateFromRuleParameters.
    /// </summary>
    public BracingInfo _base;

    /// <summary>
    /// Receives every change PropertyChangedMy handles, after the dependency rules have run; it is
    /// excluded from XML serialization.
    /// </summary>
    [XmlIgnore] public PropertyChangedEventHandler PropertyChangedHandler;
    /// <summary>
    /// Set only by CreateRuleParameters, and used later by PropertyChangedMy and Validate, so both
    /// expect CreateRuleParameters to have run.
    /// </summary>
    private Document _doc;
    private bool _isVisible = true;
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
    private StudType _studsType = StudType.BracingStud;
    private string _tag = "Brace";
    /// <summary>
    /// Selects the family filter, controls the extend-ends option and hides the cut-plates option
    /// when true.
    /// </summary>
    private bool _extendEndsIsEnabled;

    /// <summary>
    /// Corner braces get the tag "CornerBrace"; all others keep "Brace". No options exist until
    /// CreateRuleParameters is called.
    /// </summary>
    public BracingInfoVM(BracingInfo bracingInfo, TypesFilter typesFilter, ConfigurationType ct, bool extendEndsIsEnabled)
        : base(bracingInfo, InjectAdditionalFilterIfNeeded(typesFilter), ct)
    {
        _extendEndsIsEnabled = extendEndsIsEnabled;

        _base = bracingInfo;
        if (bracingInfo.IsCornerBrace) TAG = "CornerBrace";
    }

    private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter)
    {
        return typesFilter;
    }

    public string DisplayName { get; set; }

    /// <summary>
    /// Always mirrors the BracingInfo; assignments are discarded. The value prefixes group-scoped
    /// parameter names, so a group name G gives "GruleBeamType".
    /// </summary>
    public string GroupName
    {
        get => _base.GroupName;
        set { }
    }

    [XmlIgnore]
    public bool IsVisible
    {
        get => _isVisible;
        set => _isVisible = value;
    }

    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
        get => _ruleParameters;
        set => _ruleParameters = value;
    }

    [XmlIgnore]
    public StudType StudsType
    {
        get => _studsType;
        set => _studsType = value;
    }

    [XmlIgnore]
    public string TAG
    {
        get => _tag;
        set => _tag = value;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Each call replaces the whole collection, so options added earlier and handlers hooked to the
    /// old collection are dropped.
    /// </summary>
    public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
    {
        var studName = string.Empty;
        _doc = doc;
        _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        // The weak variant wraps PropertyChangedMy through MakeWeakSpecial and hands it a way to
        // detach itself from the collection's PropertyChanged.
        if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils
                .MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
        else
            _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);

        var composite = true;
        // The base overload adds the shared member options first, so the brace options below come
        // after them and can be found by name.
        CreateRuleParameters(_ruleParameters, doc, studName, beamCache,
            GLOBAL_STATE.GetFamilyFilter(doc, ct, true, _extendEndsIsEnabled), composite, false,
            GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true));

        // First throws when no parameter matches, and the empty catch absorbs that, leaving the
        // beam type list unfilled.
        try
        {
            var ruleBeamType =
                RuleParameters.First(x => x.Name == "" + _base.GroupName + "ruleBeamType");
            if (ruleBeamType != null)
                DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, MaterialClassTypes,
                    GLOBAL_STATE.GetCurrentStructuralMaterialType(), ruleBeamType,
                    GLOBAL_STATE.GetFamilyFilter(doc, ct, true, _extendEndsIsEnabled), ct,
                    GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true));
        }
        catch
        {
        }

        try
        {
            // A failed lookup is ignored, so the depth stays editable when no depth parameter
            // exists.
            if (GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                RuleParameters.First(x => x.Name == _base.GroupName + "ruleDepth").ReadOnly = true;
        }
        catch
        {
        }


        var ruleRotate90 = new RuleParameterExtended();
        // With the wood setting on, rotate 90 is locked only outside steel configurations, while
        // rotate 180 below is locked for every configuration type.
        ruleRotate90.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Steel;
        ruleRotate90.Name = "ruleRotate90";
        ruleRotate90.Caption = Localization.GetString("globalCaptionRotate90");
        ruleRotate90.ValueString = Convert.ToString(_base.Rotate90);
        ruleRotate90.SetDataType(typeof(bool));
        _ruleParameters.Add(ruleRotate90);

        // Built by the base class from the group name; the flag passed in decides its state.
        _ruleParameters.Add(CreateExtendEndsParameter(GroupName, _extendEndsIsEnabled));

        var ruleRotate180 = new RuleParameterExtended();
        ruleRotate180.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
        ruleRotate180.Name = "ruleRotate180";
        ruleRotate180.Caption = Localization.GetString("globalCaptionRotate180");
        ruleRotate180.ValueString = Convert.ToString(_base.Rotate180);
        ruleRotate180.SetDataType(typeof(bool));
        _ruleParameters.Add(ruleRotate180);

        var ruleMinAngle = RuleParameterExtended.CreateDoubleAngleParameter("ruleMinAngle",
            Localization.GetString("globalCaptionMinimumAngle"), _base.MinimumAngle, doc);
        // Validate only inspects parameters named deltaY_Rule, so for the angle limits it returns
        // null and accepts any value.
        ruleMinAngle.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validate);
        _ruleParameters.Add(ruleMinAngle);
        var ruleMaxAngle = RuleParameterExtended.CreateDoubleAngleParameter("ruleMaxAngle",
            Localization.GetString("globalCaptionMaximumAngle"), _base.MaximumAngle, doc);
        ruleMaxAngle.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validate);
        _ruleParameters.Add(ruleMaxAngle);

        var rp = new RuleParameterExtended();
        // Hidden whenever extend-ends is enabled, unless OPEN_ALL_TREE forces the whole tree open.
        rp.IsVisible = !_extendEndsIsEnabled || GLOBAL_SETTINGS.OPEN_ALL_TREE;
        rp.ReadOnly = false;
        rp.Name = "ruleCutTopBottomPlate";
        rp.Caption = FramingLocalizationUtils.GetString("globalCutTopBottomPlate");
        rp.ValueString = Convert.ToString(_base.CutTopBottomPlates);
        rp.SetDataType(typeof(bool));
        _ruleParameters.Add(rp);

        CreateTypePreviewRuleParameter(_ruleParameters, doc, ct);

        var rp2 = new RuleParameterExtended();
        rp2.Name = "ruleArrayCutType";
        rp2.Caption = FramingLocalizationUtils.GetString("globalCaptionCutStuds");
        // One choice per BridgingCutType value, keyed by the enum name. The current value is
        // stored as that name as well, so UpdateFromRuleParameters can turn it back with
        // Enum.Parse.
        foreach (BridgingCutType s in Enum.GetValues(typeof(BridgingCutType)))
            rp2.AddKeyValue(Enum.GetName(typeof(BridgingCutType), s),
                BridgingCutTypeUtils.GetCutTypeCaption(s, BridgingCutTypeSubTypes.BracingVertical));
        rp2.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutType);
        rp2.SetDataType(typeof(string));
        _ruleParameters.Add(rp2);

        var rpCutNoggingType = new RuleParameterExtended();
        rpCutNoggingType.Name = "ruleCutNoggingType";
        //Cut Bridging Noggin Types
        rpCutNoggingType.Caption = Localization.GetString("globalCaptionBracingCutBridgingNogging");
        // Uses the same enum and keys as the stud cut option, but with captions for the nogging
        // subtype; it is written back to CutTypeNogging.
        foreach (BridgingCutType s in Enum.GetValues(typeof(BridgingCutType)))
            rpCutNoggingType.AddKeyValue(Enum.GetName(typeof(BridgingCutType), s),
                BridgingCutTypeUtils.GetCutTypeCaption(s, BridgingCutTypeSubTypes.BracingNogging));
        rpCutNoggingType.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutTypeNogging);
        rpCutNoggingType.SetDataType(typeof(string));
        _ruleParameters.Add(rpCutNoggingType);

        var caption = FramingLocalizationUtils.GetString("globalCaptionHorizontalOffsetBrace");
        // Only the caption differs for corner braces; the value and its write-back are the same.
        if (_base.IsCornerBrace)
            caption = FramingLocalizationUtils.GetString("globalCaptionHorizontalOffsetBraceCornerBrace");
        // Offsets are length parameters in the document's units. The empty stud name goes to
        // CreateLength unchanged.
        var rpHorizontalOffset = RuleParameterExtended.CreateLength(doc, "ruleHorizontalOffset", caption,
            _base.HorizontalOffset, studName, true, false);
        rpHorizontalOffset.ValidationCallback =
            new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
        _ruleParameters.Add(rpHorizontalOffset);

        var rpOffsetSettings = RuleParameterExtended.CreateLength(doc, "ruleVerticalOffset",
            FramingLocalizationUtils.GetString("globalCaptionVerticalOffsetBrace"), _base.VerticalOffset, studName, true,
            false);
        rpOffsetSettings.ValidationCallback =
            new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
        _ruleParameters.Add(rpOffsetSettings);

        // Placement type and slope exist only for corner braces, which is why their write-back is
        // also guarded by IsCornerBrace.
        if (_base.IsCornerBrace)
        {
            var rpBraceType = new RuleParameterExtended
            {
                Name = "ruleCornerBracePlacementType",
                Caption = FramingLocalizationUtils.GetString("globalCornerBracePlacementType")
            };
            foreach (CornerBracePlacementType possType in Enum.GetValues(typeof(CornerBracePlacementType)))
                rpBraceType.AddKeyValue(Enum.GetName(typeof(CornerBracePlacementType), possType),
                    EnumHellper.GetDescription(possType));
            rpBraceType.ValueString = Enum.GetName(typeof(CornerBracePlacementType), _base.CornerBracePlacementType);
            rpBraceType.SetDataType(typeof(string));
            _ruleParameters.Add(rpBraceType);

            //AngleSettings
            var rpSlope = RuleParameterExtended.CreateDoubleAngleParameter("ruleCornerBraceSlope",
                Localization.GetString("globalCaptionAngle"), _base.CornerBraceSlope, doc);
            rpSlope.ValidationCallback =
                new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateAngle);
            _ruleParameters.Add(rpSlope);

            // Calling the handler directly applies the slope's read-only state for the initial
            // placement type, because the handler otherwise runs only on later changes. It also
            // reaches the base handler and PropertyChangedHandler with null event args.
            PropertyChangedMy(rpBraceType, null);
        }

        //Brace Add Possiton
        var rp4 = new RuleParameterExtended
        {
            Name = "addToSideRule",
            Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide")
        };
        // Only positions valid for bracing studs are offered, but the stored value is set even
        // when it is not among those choices.
        foreach (BraceAddPossiton s in Enum.GetValues(typeof(BraceAddPossiton)))
            if (BraceAddPossitonUtils.IsValidForUserInterface(s, StudType.BracingStud))
                rp4.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), s),
                    BraceAddPossitonUtils.GetCaption(s, StudType.BracingStud));
        rp4.ValueString = Enum.GetName(typeof(BraceAddPossiton), _base.AddToSide);
        rp4.SetDataType(typeof(string));
        _ruleParameters.Add(rp4);


        var ruleMaxSearchDistance = RuleParameterExtended.CreateLength(doc, "ruleMaxSearchDistance",
            Localization.GetString("globalCaptionMaxSearchDistance"), _base.MaxSearchDistance, studName, true, false);
        // Never shown, yet still created so its value survives a round trip through
        // UpdateFromRuleParameters.
        ruleMaxSearchDistance.IsVisible = false;
        ruleMaxSearchDistance.ValidationCallback =
            new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
        _ruleParameters.Add(ruleMaxSearchDistance);


        var ruleBuildInPlace = new RuleParameterExtended
        {
            Name = "ruleBuildInPlace",
            Caption = Localization.GetString("labelBuildInPlace"),
            ValueString = Convert.ToString(_base.BuildInPlace)
        };
        ruleBuildInPlace.SetDataType(typeof(bool));
        _ruleParameters.Add(ruleBuildInPlace);
    }

    /// <summary>
    /// Ignores senders that are not rule parameters. The base handler runs before the rules below,
    /// so those rules see its updates.
    /// </summary>
    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
        if (sender is RuleParameterExtended rpp)
        {
            base.PropertyChanged(rpp, _doc, RuleParameters);

            if (rpp.Name == "insertBracing_Rule")
            {
                // Turning the insert option off locks the brace-specific options through
                // SetReadOnly; turning it on unlocks them.
                SetReadOnly(GroupName, !rpp.GetValueBoolean());
            }
            else if (rpp.Name == _base.GroupName + "ruleMaterial")
            {
                // There is no catch here, so the material parameter's string must be a
                // StructuralMaterialType name.
                var stype = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType),
                    RuleParameters.First(x => x != null && x.Group == _base.GroupName && x.Name == _base.GroupName +
                        "ruleMaterial").GetValueString());
                var ruleCutTopBottomPlate = RuleParameters.First(x => x.Name == "ruleCutTopBottomPlate");
                if (ruleCutTopBottomPlate != null)
                {
                    // Steel forces plate cutting on and locks it. Switching back to another
                    // material only unlocks the option and leaves it set to true.
                    if (stype == StructuralMaterialType.Steel)
                    {
                        ruleCutTopBottomPlate.ValueString = Convert.ToString(true);
                        ruleCutTopBottomPlate.ReadOnly = true;
                    }
                    else
                    {
                        ruleCutTopBottomPlate.ReadOnly = false;
                    }
                }
            }
            else if (rpp.Name == "ruleCornerBracePlacementType")
            {
                // The slope is locked when both ends are placed by offsets and is editable for
                // every other placement type.
                var ruleCornerBraceSlope = RuleParameters.FindParameter("ruleCornerBraceSlope");
                if (ruleCornerBraceSlope != null)
                    ruleCornerBraceSlope.ReadOnly =
                        GetCornerBracePlacementType() == CornerBracePlacementType.BothEndsByOffsets;
            }

            // Relayed for every rule parameter change, including ones that matched none of the
            // rules above.
            if (PropertyChangedHandler != null) PropertyChangedHandler(sender, e);
        }
    }

    /// <summary>
    /// Each lookup has its own try, so a missing option such as the external-side one does not stop
    /// the others from being locked or unlocked.
    /// </summary>
    public void SetReadOnly(string group, bool readOnly)
    {
        try
        {
            RuleParameters.First(x => x.Name == "ruleExternalSide").ReadOnly = readOnly;
        }
        catch
        {
        }

        try
        {
            RuleParameters.First(x => x.Name == "ruleMinAngle").ReadOnly = readOnly;
        }
        catch
        {
        }

        try
        {
            RuleParameters.First(x => x.Name == "ruleMaxAngle").ReadOnly = readOnly;
        }
        catch
        {
        }


        try
        {
            RuleParameters.First(x => x.Name == "ruleRotate180").ReadOnly = readOnly || GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
        }
        catch
        {
        }
    }

    /// <summary>
    /// The base class writes the shared options first. Each brace option then has its own try, so a
    /// missing or unreadable option leaves that BracingInfo field at its previous value while the
    /// rest are still written.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc)
    {
        UpdateFromRuleParameters(_ruleParameters, doc);


        try
        {
            _base.CutType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType),
                _ruleParameters.FindParameter("ruleArrayCutType").GetValueString());
        }
        catch
        {
        }

        try
        {
            _base.CutTypeNogging = (BridgingCutType)Enum.Parse(typeof(BridgingCutType),
                _ruleParameters.FindParameter("ruleCutNoggingType").GetValueString());
        }
        catch
        {
        }

        try
        {
            // The current offset is passed as the fallback value to the length getter.
            _base.HorizontalOffset = RuleParameters.FindParameter("ruleHorizontalOffset")
                .GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.HorizontalOffset);
        }
        catch
        {
        }

        try
        {
            _base.VerticalOffset = RuleParameters.FindParameter("ruleVerticalOffset")
                .GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.VerticalOffset);
        }
        catch
        {
        }

        try
        {
            _base.MaxSearchDistance = RuleParameters.FindParameter("ruleMaxSearchDistance")
                .GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.MaxSearchDistance);
        }
        catch
        {
        }

        try
        {
            _base.Rotate90 = _ruleParameters.FindParameter("ruleRotate90").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            _base.Rotate180 = _ruleParameters.FindParameter("ruleRotate180").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            // The insert and external-side options come from outside this class's additions; if
            // they are absent, the fields keep their values.
            _base.InsertBraces = _ruleParameters.FindParameter("insertBracing_Rule").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            _base.ExternalSide = _ruleParameters.FindParameter("ruleExternalSide").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            _base.MinimumAngle = RuleParameters.FindParameter("ruleMinAngle")
                .GetAngleValueDouble(doc, _base.MinimumAngle);
        }
        catch
        {
        }

        try
        {
            _base.MaximumAngle = RuleParameters.FindParameter("ruleMaxAngle")
                .GetAngleValueDouble(doc, _base.MaximumAngle);
        }
        catch
        {
        }

        try
        {
            _base.CutTopBottomPlates = _ruleParameters.FindParameter("ruleCutTopBottomPlate").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            _base.BuildInPlace = _ruleParameters.FindParameter("ruleBuildInPlace").GetValueBoolean();
        }
        catch
        {
        }

        try
        {
            // Corner-only fields are written only for corner braces, matching the options created
            // only for them.
            if (_base.IsCornerBrace) _base.CornerBracePlacementType = GetCornerBracePlacementType();
        }
        catch
        {
        }

        try
        {
            if (_base.IsCornerBrace)
                _base.CornerBraceSlope = RuleParameters.FindParameter("ruleCornerBraceSlope")
                    .GetAngleValueDouble(doc, _base.CornerBraceSlope);
        }
        catch
        {
        }

        try
        {
            // The stored enum name must parse as a BraceAddPossiton value; otherwise the previous
            // side is kept.
            _base.AddToSide = (BraceAddPossiton)Enum.Parse(typeof(BraceAddPossiton),
                _ruleParameters.FindParameter("addToSideRule").GetValueString());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Throws when the placement option is missing or holds a name outside the enum. The write-back
    /// catches this, but the handler's placement rule calls it with no catch of its own.
    /// </summary>
    private CornerBracePlacementType GetCornerBracePlacementType()
    {
        return (CornerBracePlacementType)Enum.Parse(typeof(CornerBracePlacementType),
            _ruleParameters.FindParameter("ruleCornerBracePlacementType").GetValueString());
    }


    /// <summary>
    /// Returns null to accept the value, or a localized message to reject it.
    /// </summary>
    public string Validate(Document doc, RuleParameterExtended rp)
    {
        string result = null;
        try
        {
            // This value is passed as the fallback to the length getter, so a result equal to it
            // is treated as text that is not a number.
            var INVALID_DOUBLE = -9.912399E6;
            if (rp.Name == "deltaY_Rule")
            {
                // The value is read with the stored document rather than the one passed in.
                var i = rp.GetLenghtValueDoubleFromDoubleOfFractional(_doc, INVALID_DOUBLE);
                if (DoubleUtilities.IsDoublesEqual(i, INVALID_DOUBLE))
                    result = Localization.GetString("messageEnterNumericValue");
                else if (i < 0)
                    result = Localization.GetString("messageEnterPossitiveNumericValue");
            }
        }
        catch
        {
        }

        return result;
    }
}
