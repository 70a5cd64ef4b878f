/*
 * Builds the list of editable options for one kind of blocking piece from a NoggingInfo, keeps the
 * read-only, visible and caption state of related options consistent as the user edits, and copies
 * the edited values back into that NoggingInfo. CreateRuleParameters must run first. It sets _doc
 * and _ruleParameters, adds the options, hooks PropertyChangedMy to the collection and replays
 * three changes to set the starting lock state. Each later edit reaches PropertyChangedMy, which
 * branches on the option's Name, and SetReadOnly acts as the master lock driven by the insert
 * toggle. UpdateFromRuleParameters reads every option back by the same names and keeps the stored
 * value when an option is missing or cannot be parsed.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging.Bays;
using LanmeNo.Revit.FramingExtensions4D.Forms.MarkupExtensions;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.ElementUtils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.ImagePreview;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.CollectionExtensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
  /// <summary>
  /// Every method shares two pieces of state: the NoggingInfo being edited (_base) and the option
  /// collection built from it. Options are always looked up by their Name string, so a name must be
  /// spelled the same way where the option is created, where PropertyChangedMy branches on it,
  /// where the lock helpers use it and where UpdateFromRuleParameters reads it back. A rename in
  /// only one of those places silently breaks that option's behaviour.
  /// </summary>
  public class NoggingInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
  {
    /// <summary>
    /// Stays at its default until CreateRuleParameters runs. After that it drives the insert
    /// caption and decides which configurations skip the preview image update.
    /// </summary>
    [XmlIgnore]
    private ConfigurationType _configurationType;
    /// <summary>
    /// Set by CreateRuleParameters, and true only when the structural material passed in is steel.
    /// </summary>
    [XmlIgnore]
    public bool IsSteel;
    /// <summary>
    /// The NoggingInfo this view model edits. The creation helpers read their starting values from
    /// it, UpdateFromRuleParameters writes every edited value back into it, and AddCutRule and
    /// AddCutEnsRule may reset its cut types while building their lists.
    /// </summary>
    private NoggingInfo _base;
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

    /// <summary>
    /// Null until CreateRuleParameters assigns it. The alternating offset and join-openings length
    /// options are created with it, so CreateBaysGroupParameters and AddOtherRules must not run
    /// before it is set.
    /// </summary>
    private Document _doc;
    /// <summary>
    /// An outside listener. PropertyChangedMy invokes it last for every option change, after its
    /// own lock and caption updates, passing the original sender and event args.
    /// </summary>
    [XmlIgnore]
    public PropertyChangedEventHandler PropertyChangedHandler;
    private TypeOfNogging _typeOfNogging;
    /// <summary>
    /// Assigned from outside. When it is non-null, its ValueObject is a CustomConnectionBase whose
    /// preview image is replaced as the placement limits or bay type change. When it is null, no
    /// preview update happens.
    /// </summary>
    public RuleParameterExtended RpCustomJoin;
    private bool _extendEndsEnabled;
    /// <summary>
    /// When true, the base parameters, rotation options and cut options are skipped, and the
    /// arrays, bays and limits are placed into the two-column groups instead of the flat list.
    /// </summary>
    private bool _isCustomNoggingBlock = false;

    /// <summary>
    /// Reads and writes the same field as _base. UpdateFromRuleParameters uses it only for the
    /// description.
    /// </summary>
    public NoggingInfo _base1
    {
      get
      {
        return _base;
      }
      set
      {
        _base = value;
      }
    }

    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
      get
      {
        return _ruleParameters;
      }
      set
      {
        _ruleParameters = value;
      }
    }

    /// <summary>
    /// One-based position of this nogging type. Values above 1 add a Roman numeral suffix to the
    /// insert caption, for example 2 gives " - II".
    /// </summary>
    [XmlIgnore]
    public int Index = 1;

    /// <summary>
    /// Both groups are always appended at the end of CreateRuleParameters. They are filled only for
    /// a custom nogging block, so in the ordinary layout they are added empty.
    /// </summary>
    private RuleParametersTwoColumnsGroup TwoColumnsParametersArrays { get; set; } = new RuleParametersTwoColumnsGroup("", "");
    private RuleParametersTwoColumnsGroup TwoColumnsParametersOther { get; set; } = new RuleParametersTwoColumnsGroup("", "");

    /// <summary>
    /// Stores the construction inputs and picks TAG and StudsType from the nogging kind. Any kind
    /// not matched below keeps the field defaults, "Nogging" and StudType.NoggingStud, which the
    /// later StudTypeUtilities checks treat as the default nogging stud.
    /// </summary>
    public NoggingInfoVM(NoggingInfo noggingInfo, ConfigurationType ct, TypeOfNogging typeOfNogging, int index, TypesFilter typesFilter, bool extendEndsEnabled)
        : base(noggingInfo, typesFilter, ct)
    {
      _typeOfNogging = typeOfNogging;
      _extendEndsEnabled = extendEndsEnabled;
      Index = index;
      this._base = noggingInfo;

      // Both vertical kinds share the same TAG and differ only in StudsType. Much of the later
      // visibility and cut-option logic branches on StudsType.
      if (typeOfNogging == TypeOfNogging.LongNogging)
      {
        TAG = "Nogging2";
        StudsType = StudType.NoggingStud2;
      }
      else if (typeOfNogging == TypeOfNogging.VerticalNogging)
      {
        TAG = "VerticalNogging";
        StudsType = StudType.VerticalNoggingStud;
      }
      else if (typeOfNogging == TypeOfNogging.VerticalFreeNogging)
      {
        TAG = "VerticalNogging";
        StudsType = StudType.VerticalFreeNoggingStud;
      }
    }

    /// <summary>
    /// Builds the full option list in a fixed order and then replays changes to set the starting
    /// lock state. StudsType, _base and Index must already be set by the constructor. Each call
    /// rebuilds the collection and both two-column groups from scratch, so calling it again
    /// discards earlier options and their handler hookup rather than adding duplicates.
    /// </summary>
    public virtual void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, bool isCustomNoggingBlock = false)
    {
      _isCustomNoggingBlock = isCustomNoggingBlock;

      _doc = doc;
      // A new collection is created here, so anything holding the previous collection no longer
      // sees changes from this view model.
      _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
      TwoColumnsParametersArrays = new RuleParametersTwoColumnsGroup("", "");
      TwoColumnsParametersOther = new RuleParametersTwoColumnsGroup("", "");
      _configurationType = ct;
      IsSteel = mt == StructuralMaterialType.Steel;

      // With weak events on, the handler is wrapped so it can remove itself from
      // _ruleParameters.PropertyChanged through the lambda given. Otherwise the collection holds a
      // normal reference to this view model.
      if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
      {
        _ruleParameters.SetPropertyChangedEventHandler(
            new PropertyChangedEventHandler(PropertyChangedMy).MakeWeakSpecial(x => _ruleParameters.PropertyChanged -= x));
      }
      else
      {
        _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
      }

      if (!this._isCustomNoggingBlock)
      {
        bool exeptFirstLast = false;
        // Adds the base type options, including the group-prefixed depth-by-core option that
        // SetReadOnly later locks under both group name prefixes.
        this.CreateRuleParameters(_ruleParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, false, false), true, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), null, true, false, exeptFirstLast, true);
        try
        {
          // Depth by core is shown only for wood configurations. A failure here is ignored so that
          // a missing option does not stop the rest of the build.
          RuleParameters.SetVisibilityForParameter(this._base.GroupName + "ruleDepthByCore", _base.IsWoodConfiguration());
        }
        catch (Exception ex)
        {

        }
      }

      CreateRuleDescription();
      CreateRuleInsertNoggings(ct, mt);
      if (!this._isCustomNoggingBlock)
      {
        AddRotateRules(ct);
      }

      // Extend ends is added only for stud types that are neither horizontal nor vertical
      // noggings, and never for free vertical noggings. For the usual nogging kinds it is
      // therefore absent, and later lookups of it simply find nothing.
      if (StudsType != StudType.VerticalFreeNoggingStud)
      {
        if (!(StudTypeUtilities.IsHorizontalNogging(StudsType) || StudTypeUtilities.IsVerticalNogging(StudsType)))
        {
          var rpExtendEnds = CreateExtendEndsParameter(GroupName, _extendEndsEnabled);
          _ruleParameters.Add(rpExtendEnds);
        }
      }

      var rpUseLastRow = new RuleParameterExtended();
      // Cut last row is shown only for siding configurations, unless the global open-all-tree flag
      // forces every option visible.
      rpUseLastRow.IsVisible =
          ConfigurationTypeUtils.IsSidingConfiguration(ct) ||
          GLOBAL_SETTINGS.OPEN_ALL_TREE;
      rpUseLastRow.Name = "ruleUseLastRow";
      rpUseLastRow.Caption = Ac.Mui.Localization.GetString("globalCaptionCutLastRow");
      rpUseLastRow.ValueString = Convert.ToString(_base.CutLastRow);
      rpUseLastRow.SetDataType(typeof(bool));
      _ruleParameters.Add(rpUseLastRow);

      AddFrameHostConnectionTypeFilterRule();
      _ruleParameters.Add(CreateFrameHostStructuralFilterRule(_base));

      // This option is always hidden, but UpdateFromRuleParameters still reads it back into
      // UseShortNoggings. The visible long/short choice is the BayType option added next.
      var rp = new RuleParameterExtended();
      rp.Name = "ruleUseShortNoggings";
      rp.Caption = Ac.Mui.Localization.GetString("globalCaptionUseShortNoggings");
      if (StudsType == StudType.VerticalFreeNoggingStud)
      {
        rp.Caption = FramingLocalizationUtils.GetString("globalCaptionUseShortNailers");
      }
      rp.ValueString = Convert.ToString(_base.UseShortNoggings);
      rp.SetDataType(typeof(bool));
      rp.IsVisible = false;
      _ruleParameters.Add(rp);

      // SplitAtDouble is offered only for horizontal noggings. For vertical kinds the list has
      // just Long and Short.
      var rpUseShortNogings = CreateUseShortNoggings(_base.BayType, StudTypeUtilities.IsHorizontalNogging(StudsType));
      _ruleParameters.Add(rpUseShortNogings);

      _ruleParameters.Add(this.CreateDeleteIntersectedStudsRule());

      // The subtype only changes the captions of the cut choices. Free vertical wins over the
      // default and vertical wins over both, which cannot conflict because StudsType has a single
      // value.
      BridgingCutTypeSubTypes bridgingCutTypeSubType = BridgingCutTypeSubTypes.Default;
      if (StudsType == StudType.VerticalFreeNoggingStud)
      {
        bridgingCutTypeSubType = BridgingCutTypeSubTypes.VerticalFreeNogging;
      }
      if (StudsType == StudType.VerticalNoggingStud)
      {
        bridgingCutTypeSubType = BridgingCutTypeSubTypes.VerticalNogging;
      }

      if (!isCustomNoggingBlock)
      {
        _ruleParameters.Add(this.AddCutRule(bridgingCutTypeSubType));
        _ruleParameters.Add(this.AddCutEnsRule(bridgingCutTypeSubType));
      }

      // Free vertical noggings stop here after adding the bays group. They get no diagonal
      // placement, arrays, spacing, limits or two-column groups, and the three replays at the end
      // of this method do not run, so their starting lock state is what creation set.
      if (StudsType == StudType.VerticalFreeNoggingStud)
      {
        var baysGroup = this.CreateBaysGroupParameters(ct, false);
        _ruleParameters.Add(baysGroup);
        return;
      }
		
      this.AddDiagonalNoggingPlacementTypeRule();

      // Both arrays are built with suffixes "1" and "2". Their option names end in that suffix,
      // for example ruleArrayType1, which is how ArrayTypeChanged, SetReadOnly and the array
      // read-back find them.
      RuleParameterGroup one = _base.Array1.CreateRuleParameters(StudsType, this._base.RotateBySlope, doc, lengthFormat, ct, "1", exeptFirstLast: true);
      RuleParameterGroup two = _base.Array2.CreateRuleParameters(StudsType, this._base.RotateBySlope, doc, lengthFormat, ct, "2", exeptFirstLast: true);

      if (!isCustomNoggingBlock)
      {
        _ruleParameters.Add(one);
        _ruleParameters.Add(two);
      }
      else
      {
        TwoColumnsParametersArrays.ColumnOne.Add(one);
        TwoColumnsParametersArrays.ColumnTwo.Add(two);
      }      

      this.AddOtherRules(doc, lengthFormat, ct, false);

      // Appended after everything else, so the custom-block layout ends with the array columns and
      // then the bays and limits columns.
      _ruleParameters.Add(TwoColumnsParametersArrays);
      _ruleParameters.Add(TwoColumnsParametersOther);

      // Replays changes so PropertyChangedMy applies the dependent locks for the current values:
      // bay count and position for the first/last toggle, and offsets and captions for each array
      // type. If an option is not found, the sender is null and PropertyChangedMy does nothing.
      PropertyChangedMy(_ruleParameters.FindParameter("ruleNoggingsFirstLast"), new PropertyChangedEventArgs(string.Empty));
      PropertyChangedMy(_ruleParameters.FindParameter("ruleArrayType1"), null);
      PropertyChangedMy(_ruleParameters.FindParameter("ruleArrayType2"), null);
    }

    /// <summary>
    /// Offers every BridgingCutType except BridgingElementCutsOtherElements for free vertical
    /// noggings. If the stored cut type is that excluded value, it is reset to None before
    /// ValueString is set, so the selection is always one of the offered keys. The reset changes
    /// _base even if the user never saves.
    /// </summary>
    private RuleParameterExtended AddCutRule(BridgingCutTypeSubTypes bridgingCutTypeSubType)
    {
      var rp = new RuleParameterExtended()
      {
        Name = "ruleArrayCutType",
        Caption = Ac.Mui.Localization.GetString("globalCaptionCutType")
      };
      foreach (BridgingCutType cutType in Enum.GetValues(typeof(BridgingCutType)))
      {
        // The condition is false for only one combination, so the else branch runs at most once
        // per build.
        if (!(this.StudsType == StudType.VerticalFreeNoggingStud && cutType == BridgingCutType.BridgingElementCutsOtherElements))        
        {
          rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), cutType), BridgingCutTypeUtils.GetCutTypeCaption(cutType, bridgingCutTypeSubType));
        }
        else if (this._base.CutType == BridgingCutType.BridgingElementCutsOtherElements)
        {
          this._base.CutType = BridgingCutType.None;
        }
      }

      rp.ValueString = Enum.GetName(typeof(BridgingCutType), this._base.CutType);
      rp.SetDataType(typeof(string));

      return rp;
    }

    /// <summary>
    /// Offers only the resolve types that ElementIntersectsBoundingBoxResolveTypeUtils accepts for
    /// deleting studs in vertical noggings. The option is visible only for vertical nogging stud
    /// types, and its value is read back into DeleteOtherIntersectedElementsOptions.
    /// </summary>
    private RuleParameterExtended CreateDeleteIntersectedStudsRule()
    {
      var rp = new RuleParameterExtended();
      rp.Name = "verticalNoggingIntersectsStudResolveType";
      rp.Caption = FramingLocalizationUtils.GetString("globalMessageVerticalNoggingIntersectsBoxResolveType");
      foreach (ElementIntersectsBoundingBoxResolveType cutEnds in Enum.GetValues(typeof(ElementIntersectsBoundingBoxResolveType)))
      {
        if (ElementIntersectsBoundingBoxResolveTypeUtils.IsSupportedEnumForDeleteStudInVerticalNoggings(cutEnds))
        {
          rp.AddKeyValue(Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), cutEnds), ElementIntersectsBoundingBoxResolveTypeUtils.GetCaptionForSecondaryStud(cutEnds));
        }
      }

      rp.ValueString = Enum.GetName(typeof(ElementIntersectsBoundingBoxResolveType), this._base.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType);
      rp.SetDataType(typeof(string));
      rp.IsVisible = StudTypeUtilities.IsVerticalNogging(StudsType);

      return rp;
    }

    /// <summary>
    /// Mirrors AddCutRule for the end cuts, including the reset of an excluded stored value to
    /// None. It is hidden for free vertical noggings unless all options are forced visible, yet its
    /// value is still read back.
    /// </summary>
    private RuleParameterExtended AddCutEnsRule(BridgingCutTypeSubTypes bridgingCutTypeSubType)
    {
      var rp = new RuleParameterExtended()
      {
        IsVisible = this.StudsType != StudType.VerticalFreeNoggingStud || GLOBAL_SETTINGS.OPEN_ALL_TREE,
        Name = "ruleArrayCutEndsType",
        Caption = Ac.Mui.Localization.GetString("globalCaptionCutEndsType")
      };

      foreach (BridgingCutType cutEnds in Enum.GetValues(typeof(BridgingCutType)))
      {
        if (!(this.StudsType == StudType.VerticalFreeNoggingStud && cutEnds == BridgingCutType.BridgingElementCutsOtherElements))
        {
          rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), cutEnds), BridgingCutTypeUtils.GetCutTypeCaption(cutEnds, bridgingCutTypeSubType));
        }
        else if (this._base.CutEndsType == BridgingCutType.BridgingElementCutsOtherElements)
        {
          this._base.CutEndsType = BridgingCutType.None;
        }
      }

      rp.ValueString = Enum.GetName(typeof(BridgingCutType), this._base.CutEndsType);
      rp.SetDataType(typeof(string));

      return rp;
    }

    /// <summary>
    /// Visible only for single vertical noggings and read-only unless the frame host type is
    /// WallSoletopplate. SetReadOnly unlocks it only under that same host type, so the lock holds
    /// for other hosts. The list is limited to join types that WallJoinTypeUtils marks as valid
    /// nogging filters.
    /// </summary>
    private void AddFrameHostConnectionTypeFilterRule()
    {
      var rp = new RuleParameterExtended();
      rp.Name = "ruleFrameHostJoinTypeFilter";
      rp.Caption = Ac.Mui.Localization.GetString("globalCaptionrameHostJoinTypeFilter");
      rp.ValueString = Enum.GetName(typeof(WallJoinType), this._base.FrameHostJoinTypeFilter);
      rp.IsVisible = StudTypeUtilities.IsVerticalNoggingSingle(StudsType);
      rp.ReadOnly = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame;
      rp.SetDataType(typeof(string));

      foreach (WallJoinType wallJoinType in Enum.GetValues(typeof(WallJoinType)))
      {
        if (WallJoinTypeUtils.IsValidNoggingsFilter(wallJoinType))
        {
          rp.AddKeyValue(Enum.GetName(typeof(WallJoinType), wallJoinType), WallJoinTypeUtils.GetCaption(wallJoinType));
        }
      }

      RuleParameters.Add(rp);
    }

    /// <summary>
    /// Builds the long/short bay choice, keyed by enum names and captioned with localized strings.
    /// With allowSplitAtDouble false the list holds only Long and Short. The Name "BayType" is what
    /// GetBayType, the BayType change branch and the read-back use.
    /// </summary>
    public static RuleParameterExtended CreateUseShortNoggings(NoggingBayType value, bool allowSplitAtDouble = true)
    {
      var rp = new RuleParameterExtended()
      {
        Name = "BayType",
        Caption = FramingLocalizationUtils.GetString("globalCaptionUseShortNoggings"),
        ValueString = Enum.GetName(typeof(NoggingBayType), value)
      };
      rp.SetDataType(typeof(string));
      rp.AddKeyValue(Enum.GetName(typeof(NoggingBayType), NoggingBayType.Long), NoggingBayType.Long.GetMultilanguageString());
      rp.AddKeyValue(Enum.GetName(typeof(NoggingBayType), NoggingBayType.Short), NoggingBayType.Short.GetMultilanguageString());
      if (allowSplitAtDouble)
      {
        rp.AddKeyValue(Enum.GetName(typeof(NoggingBayType), NoggingBayType.SplitAtDouble), NoggingBayType.SplitAtDouble.GetMultilanguageString());
      }

      return rp;
    }

    /// <summary>
    /// Shown for horizontal noggings, or for all kinds when every option is forced visible. Only
    /// placement types that pass IsValidEnumValueForUI are offered. Its value decides whether the
    /// bay position list is the diagonal one and whether bay position may stay editable.
    /// </summary>
    private void AddDiagonalNoggingPlacementTypeRule()
    {
      var rp = new RuleParameterExtended();
      rp.Name = "ruleDiagonalNoggingPlacementType";
      rp.Caption = Ac.Mui.Localization.GetString("globalCaptionrameDiagonalNoggingPlacementType");
      rp.ValueString = Enum.GetName(typeof(DiagonalNoggingPlacementType), this._base.DiagonalSettings.PlacementType);
      rp.IsVisible = StudTypeUtilities.IsHorizontalNogging(StudsType) || GLOBAL_SETTINGS.OPEN_ALL_TREE;
      rp.SetDataType(typeof(string));

      foreach (DiagonalNoggingPlacementType diagonalNoggingPlacementType in Enum.GetValues(typeof(DiagonalNoggingPlacementType)))
      {
        if (DiagonalNoggingPlacementTypeUtils.IsValidEnumValueForUI(diagonalNoggingPlacementType))
        {
          rp.AddKeyValue(Enum.GetName(typeof(DiagonalNoggingPlacementType), diagonalNoggingPlacementType), EnumHellper.GetDescription(diagonalNoggingPlacementType));
        }
      }
      RuleParameters.Add(rp);
    }

    /// <summary>
    /// Offers every FrameHostStructuralFilter value without filtering. The starting value is taken
    /// from the NoggingInfo passed in, not from _base.
    /// </summary>
    public RuleParameterExtended CreateFrameHostStructuralFilterRule(NoggingInfo noggingInfo)
    {
      var rp = new RuleParameterExtended();
      rp.Name = "ruleFrameHostStructuralFilter";
      rp.Caption = FramingLocalizationUtils.GetString("globalCaptionFrameHostStructuralFilter");
      rp.ValueString = Enum.GetName(typeof(FrameHostStructuralFilter), noggingInfo.StructuralFilter);
      rp.SetDataType(typeof(string));

      foreach (FrameHostStructuralFilter wallJoinType in Enum.GetValues(typeof(FrameHostStructuralFilter)))
      {
        rp.AddKeyValue(Enum.GetName(typeof(FrameHostStructuralFilter), wallJoinType), FrameHostStructuralFilterUtils.GetCaption(wallJoinType));
      }

      return rp;
    }

    /// <summary>
    /// Adds spacing, offset from the top face, the bays group and the placement limits group. This
    /// class always calls it with isShortNoggings false, so spacing and the offset toggle are
    /// created hidden but still read back on save.
    /// </summary>
    private void AddOtherRules(Document doc, string lengthFormat, ConfigurationType ct, bool isShortNoggings)
    {
      RuleParameterGroup baysGroup = this.CreateBaysGroupParameters(ct, isShortNoggings);

      var rpSpacing = RuleParameterExtended.CreateLength(doc, "deltaY_Rule", Ac.Mui.Localization.GetString("globalCaptionSpacing"), _base.DeltaY, lengthFormat, true);
      rpSpacing.IsVisible = isShortNoggings;
      // Length values go through the shared positive-value validator. Validate below applies its
      // own check to this same option.
      rpSpacing.ValidationCallback = new LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
      _ruleParameters.Add(rpSpacing);

      RuleParameterExtended useOffsetRuleParameter = new RuleParameterExtended();
      useOffsetRuleParameter.IsVisible = isShortNoggings;
      useOffsetRuleParameter.Name = "ruleNoggingsUseOffsetFroTP";
      useOffsetRuleParameter.Caption = FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace");
      useOffsetRuleParameter.ValueString = Convert.ToString(_base.UseOffsetForTP);
      useOffsetRuleParameter.SetDataType(typeof(bool));
      _ruleParameters.Add(useOffsetRuleParameter);

      // Holds the limit type, the from/to lengths, the join-openings distance and the three
      // cross-cripple options. SetPlacementLimitsReadOnly later decides which lengths are editable
      // based on the limit type.
      RuleParameterGroup limitsGroup = new RuleParameterGroup("placementLimitGroup", Ac.Mui.Localization.GetString("globalNoggingPlacementLimits"));
      limitsGroup.Add(CreateRuleNoggingPlacementLimits(_base.Limits));
      limitsGroup.Add(CreateRuleNoggingPlacementLimitsFrom(doc, _base.Limits));
      limitsGroup.Add(CreateRuleNoggingPlacementLimitsTo(doc, _base.Limits));

      // The join-openings distance is visible only for horizontal noggings. It is built with _doc,
      // which CreateRuleParameters sets before this point.
      limitsGroup.Add(
          RuleParameterExtended.CreateDoubleLengthParameter(
              "JoinOpeningsIfDistanceLessThan",
              FramingLocalizationUtils.GetString("labelJoinOpeningsWhenDistanceLess"),
              _base.Limits.JoinOpeningsIfDistanceLessThan,
              _doc,
              StudTypeUtilities.IsHorizontalNogging(StudsType)
          ));

      limitsGroup.Add(CreateRuleCrossDiagonalCripple(_base, ct));
      limitsGroup.Add(CreateRuleCrossVerticalCripple(_base));
      limitsGroup.Add(CreateRuleCrossTopBottomSlopedStud(_base, ct));

      ParameterGroupVM parameterGroupVM = new ParameterGroupVM(CollectorUtils.GetElement(doc, _base.TypeUID));

      // Ordinary layout appends the groups to the flat list. A custom block puts bays in the first
      // column and limits in the second.
      if (!this._isCustomNoggingBlock)
      {
        _ruleParameters.Add(baysGroup);
        _ruleParameters.Add(limitsGroup);
      }
      else
      {
        TwoColumnsParametersOther.ColumnOne.Add(baysGroup);
        TwoColumnsParametersOther.ColumnTwo.Add(limitsGroup);
      }
    }            

    /// <summary>
    /// Builds the bays options: first/last toggles, bay count, every-N-bays, start index, bay
    /// position and alternating offset. Visibility is shared through IsAlternatingAndBayVisible.
    /// The count, every-N, start index and position options start read-only unless ForFirstAndLast
    /// is set, and the change handlers refine this afterwards.
    /// </summary>
    private RuleParameterGroup CreateBaysGroupParameters(ConfigurationType ct, bool isShortNoggings)
    {
      var isAlternatingAndBayVisible = IsAlternatingAndBayVisible(isShortNoggings, ct);

      RuleParameterGroup baysGroup = new RuleParameterGroup("baysGroup", Ac.Mui.Localization.GetString("globalCaptioBays", "Bays"));

      var exceptFirstLast = new RuleParameterExtended();
      exceptFirstLast.IsVisible = isAlternatingAndBayVisible;
      // The option named ruleNoggingsFirstLast stores ForFirstAndLast, and the next one,
      // ruleNoggingsExceptFirstLast, stores ExceptFirstAndLast. PropertyChangedMy keeps the two
      // from both being true.
      exceptFirstLast.Name = "ruleNoggingsFirstLast";
      exceptFirstLast.Caption = Ac.Mui.Localization.GetString("globalCaptionFirstLastNogging");
      exceptFirstLast.ValueString = Convert.ToString(this._base.ForFirstAndLast);
      exceptFirstLast.SetDataType(typeof(bool));
      baysGroup.Add(exceptFirstLast);

      var onlyFirstLast = new RuleParameterExtended();
      onlyFirstLast.IsVisible = isAlternatingAndBayVisible;
      onlyFirstLast.Name = "ruleNoggingsExceptFirstLast";
      onlyFirstLast.Caption = Ac.Mui.Localization.GetString("globalCaptionExceptFirstLastNogging");
      onlyFirstLast.ValueString = Convert.ToString(this._base.ExceptFirstAndLast);
      onlyFirstLast.SetDataType(typeof(bool));
      baysGroup.Add(onlyFirstLast);

      var nbays = new RuleParameterExtended();
      nbays.IsVisible = isAlternatingAndBayVisible;
      nbays.ReadOnly = !_base.ForFirstAndLast;
      nbays.Name = "ruleNoggingsBayCount";
      nbays.Caption = Ac.Mui.Localization.GetString("globalCaptionBayCount");
      nbays.ValueString = Convert.ToString(this._base.NumberOfBays);
      nbays.SetDataType(typeof(int));
      baysGroup.Add(nbays);

      var rpEveryNumberOfBays = RuleParameterExtended.CreateIntParameter(
        "EveryNumberOfBays",
        Ac.Mui.Localization.GetString("gloabalCaptionEveryNumberOfBays"),
        this._base.EveryNumberOfBays,
        isAlternatingAndBayVisible);
      // The tooltip text carries the allowed range, 1 to 100. The start index below uses the same
      // text.
      rpEveryNumberOfBays.ToolTipDescription = "maximum100;minimum1";
      rpEveryNumberOfBays.ReadOnly = !_base.ForFirstAndLast;
      baysGroup.Add(rpEveryNumberOfBays);

      RuleParameterExtended startBaysFromIndex = new RuleParameterExtended();
      startBaysFromIndex.IsVisible = isAlternatingAndBayVisible;
      startBaysFromIndex.ReadOnly = !_base.ForFirstAndLast;
      startBaysFromIndex.Name = "ruleNoggingsBaysBegginsFromIndex";
      startBaysFromIndex.Caption = Ac.Mui.Localization.GetString("globalCaptionNoggingsBaysBegginsFromIndex");
      startBaysFromIndex.ValueString = Convert.ToString(this._base.StartBaysFromIndex);
      startBaysFromIndex.SetDataType(typeof(int));
      startBaysFromIndex.ToolTipDescription = "maximum100;minimum1";
      baysGroup.Add(startBaysFromIndex);

      // Bay position choices are filtered for diagonal use whenever a diagonal placement type
      // other than None is stored.
      baysGroup.Add(
          CreateNoggingsBayPossitionRule(
              this._base.BayPossition,
              isAlternatingAndBayVisible,
              !_base.ForFirstAndLast,
              this._base.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None));

      var rpUseAlternating = new RuleParameterExtended();
      rpUseAlternating.IsVisible = isAlternatingAndBayVisible;
      rpUseAlternating.Name = "ruleUseAlternating";
      rpUseAlternating.Caption = Ac.Mui.Localization.GetString("globalUseAlternatingOffset");
      rpUseAlternating.ValueString = Convert.ToString(_base.UseAlternatingOffset);
      rpUseAlternating.SetDataType(typeof(bool));
      baysGroup.Add(rpUseAlternating);

      // Created against _doc, so _doc must already be set. It is read back with UpdateDoubleLength
      // using the same document.
      var rpAlternatingOffset = RuleParameterExtended.CreateDoubleLengthParameter("AlternatingOffset", FramingLocalizationUtils.GetString("globalCaptionAlternatingOffset"), this._base.AlternatingOffset, this._doc, isAlternatingAndBayVisible);
      baysGroup.Add(rpAlternatingOffset);

      return baysGroup;
    }

    /// <summary>
    /// Builds the bay position option and offers only positions whose IsValid accepts isDiagonal.
    /// PropertyChangedMy calls it with a throwaway StartSide value only to take the KeyValues list
    /// for the current diagonal state.
    /// </summary>
    public static RuleParameterExtended CreateNoggingsBayPossitionRule(
        BaysPossitionType baysPossitionType,
        bool isVisible,
        bool isReadOnly,
        bool isDiagonal)
    {
      var rp = new RuleParameterExtended()
      {
        Name = "ruleNoggingsBayPossition",
        Caption = Ac.Mui.Localization.GetString("globalCaptionrameNoggingBayPossition"),
        ValueString = Enum.GetName(typeof(BaysPossitionType), baysPossitionType),
        IsVisible = isVisible,
        ReadOnly = isReadOnly
      };
      rp.SetDataType(typeof(string));

      foreach (BaysPossitionType value in Enum.GetValues(typeof(BaysPossitionType)))
      {
        if (value.IsValid(isDiagonal))
        {
          rp.AddKeyValue(Enum.GetName(typeof(BaysPossitionType), value), EnumHellper.GetDescription(value));
        }
      }

      return rp;
    }

    /// <summary>
    /// A missing option or an unparsable value leaves BayPossition unchanged, because the exception
    /// is swallowed.
    /// </summary>
    public static void UpdateNoggingsBayPossitionRule(
        NoggingInfo info,
        ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      try
      {
        info.BayPossition = GetBayPositionType(ruleParameters);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Throws when the option is missing or its text is not a BaysPossitionType name. Each caller
    /// handles that in its own way.
    /// </summary>
    private static BaysPossitionType GetBayPositionType(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      return
          (BaysPossitionType)
              Enum.Parse(
                  typeof(BaysPossitionType),
                  ruleParameters.FindParameter("ruleNoggingsBayPossition").GetValueString());
    }

    /// <summary>
    /// A plain boolean option. The configuration type argument is not used for either its value or
    /// its visibility.
    /// </summary>
    public static RuleParameterExtended CreateRuleCrossTopBottomSlopedStud(
        NoggingInfo noggingInfo,
        ConfigurationType ct)
    {
      var rp = new RuleParameterExtended()
      {
        Name = "ruleCrossTopToStud",
        Caption = FramingLocalizationUtils.GetString("globalCaptionCrossTopToStud"),
        ValueString = Convert.ToString(noggingInfo.CrossTopBottomToStud)
      };
      rp.SetDataType(typeof(bool));
      return rp;
    }

    public static RuleParameterExtended CreateRuleCrossVerticalCripple(
        NoggingInfo noggingInfo)
    {
      var rp = new RuleParameterExtended()
      {
        Name = "ruleCrossVerticalCripple",
        Caption = FramingLocalizationUtils.GetString("globalCaptionCrossVerticalCripple"),
        ValueString = Convert.ToString(noggingInfo.CrossVerticalCrippleStuds)
      };
      rp.SetDataType(typeof(bool));
      return rp;
    }

    /// <summary>
    /// Hidden for vertical nogging stud types but still read back on save, so the stored value
    /// stays as it was.
    /// </summary>
    public RuleParameterExtended CreateRuleCrossDiagonalCripple(
        NoggingInfo noggingInfo,
        ConfigurationType ct)
    {
      var rp = new RuleParameterExtended()
      {
        IsVisible = !StudTypeUtilities.IsVerticalNogging(this.StudsType),
        Name = "ruleCrossDiagonalCripple",
        Caption = FramingLocalizationUtils.GetString("globalCaptionCrossDiagonalCripple"),
        ValueString = Convert.ToString(noggingInfo.CrossDiagonalCrippleStuds)
      };
      rp.SetDataType(typeof(bool));
      return rp;
    }

    /// <summary>
    /// Both limit lengths use an empty unit format and the positive-value validator.
    /// SetPlacementLimitsReadOnly unlocks them only when the chosen limit type uses from/to limits.
    /// </summary>
    public static RuleParameterExtended CreateRuleNoggingPlacementLimitsTo(Document doc, NoggingLimits limits)
    {
      string units = "";
      var rp = RuleParameterExtended.CreateLength(doc, "limitsAllowedLengthTo", Ac.Mui.Localization.GetString("globalCaptionLengthAllowedTo"), limits.AllowedLengthTo, units);
      rp.ValidationCallback = new LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
      return rp;
    }

    public static RuleParameterExtended CreateRuleNoggingPlacementLimitsFrom(Document doc, NoggingLimits limits)
    {
      string units = "";
      var rp = RuleParameterExtended.CreateLength(doc, "limitsAllowedLengthFrom", Ac.Mui.Localization.GetString("globalCaptionLengthAllowedFrom"), limits.AllowedLengthFrom, units);
      rp.ValidationCallback = new LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
      return rp;
    }

    /// <summary>
    /// Offers every NoggingPlacementLimits value. Its change branch in PropertyChangedMy relocks
    /// the dependent lengths and refreshes the preview image.
    /// </summary>
    public static RuleParameterExtended CreateRuleNoggingPlacementLimits(NoggingLimits limits)
    {
      var rp = new RuleParameterExtended();
      rp.Name = "ruleNoggingPlacementLimits";
      rp.Caption = Ac.Mui.Localization.GetString("globalNoggingPlacementLimits");

      foreach (NoggingPlacementLimits value in Enum.GetValues(typeof(NoggingPlacementLimits)))
      {
        rp.AddKeyValue(Enum.GetName(typeof(NoggingPlacementLimits), value), NoggingPlacementLimitsUtils.GetCaption(value));
      }

      rp.ValueString = Enum.GetName(typeof(NoggingPlacementLimits), limits.PlacementLimits);
      rp.SetDataType(typeof(string));

      return rp;
    }

    /// <summary>
    /// Same text as the insert option's caption, but it takes the structural material from global
    /// state at call time rather than the value passed to CreateRuleParameters.
    /// </summary>
    public string GetInsertNoggingsCaption()
    {
      string applyCaption = Ac.Mui.Localization.GetString("globalCaptionApply", "Apply ") + " " + StudTypeUtilities.GetEnumName(this.StudsType, _configurationType, GLOBAL_STATE.GetCurrentStructuralMaterialType());
      return applyCaption + GetRomanNumberFromIndexSkipFirst(this.Index);
    }

    private void CreateRuleInsertNoggings(ConfigurationType ct, StructuralMaterialType mt)
    {
      // For example, Index 3 gives the localized "Apply" word, the stud type name and " - III".
      string applyCaption = Ac.Mui.Localization.GetString("globalCaptionApply", "Apply ") + " " + StudTypeUtilities.GetEnumName(this.StudsType, ct, mt);
      applyCaption = applyCaption + GetRomanNumberFromIndexSkipFirst(this.Index);
      _ruleParameters.Add(CreateRuleInsertNoggings(this._base, applyCaption));

      var rpRotateBySlope = new RuleParameterExtended();
      rpRotateBySlope.Name = "rotateBySlope";
      rpRotateBySlope.Caption = Ac.Mui.Localization.GetString("globalCaptionRotateBySlope");
      rpRotateBySlope.ValueString = Convert.ToString(_base.RotateBySlope);
      // The && binds before the ||, so this means horizontal and not a sole/top plate host, or
      // every option forced visible. A vertical nogging with the open-all-tree flag on is
      // therefore still shown.
      rpRotateBySlope.IsVisible = StudTypeUtilities.IsHorizontalNogging(StudsType) && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame || GLOBAL_SETTINGS.OPEN_ALL_TREE;
      rpRotateBySlope.SetDataType(typeof(bool));

      var rpAllignWithGrid = RuleParameterExtended.CreateBooleanParameter("alignWithProjectBasePoint", FramingLocalizationUtils.GetString("globalCaptionAllignWithGrid"), _base.AlignWithProjectBasePoint, true);
      _ruleParameters.Add(rpAllignWithGrid);
      // Rotate by slope is added after the align-with-base-point option, even though it was
      // created first.
      _ruleParameters.Add(rpRotateBySlope);
    }

    private void CreateRuleDescription()
    {
      var rpDescription = RuleParameterExtended.CreateTextAreaParameter("Description", FramingLocalizationUtils.GetString("globalCaptionCustomJoinDescription"), this._base.Description);
      _ruleParameters.Add(rpDescription);
    }

    /// <summary>
    /// For 1, 0 or any negative index it returns an empty string, so the first nogging has no
    /// suffix. For example, 4 gives " - IV".
    /// </summary>
    public static string GetRomanNumberFromIndexSkipFirst(int number)
    {
      if (number <= 1)
      {
        return string.Empty;
      }

      return " - " + IntegerToRomanConverter(number);
    }

    /// <summary>
    /// Always adds the separator. For 0 the converter returns an empty string, so the result is
    /// just " - ".
    /// </summary>
    public static string GetRomanNumberFromIndex(int number)
    {
      return " - " + IntegerToRomanConverter(number);
    }

    /// <summary>
    /// Subtracts the largest matching value, appends its numeral and recurses on the remainder.
    /// Example: 1994 gives M, then 994 gives CM, 94 gives XC and 4 gives IV, so the result is
    /// MCMXCIV. Zero or negative input returns an empty string, and values of 4000 or more just
    /// repeat M.
    /// </summary>
    private static string IntegerToRomanConverter(int number)
    {
      if (number >= 1000)
      {
        return "M" + IntegerToRomanConverter(number - 1000);
      }

      if (number >= 900)
      {
        return "CM" + IntegerToRomanConverter(number - 900);
      }

      if (number >= 500)
      {
        return "D" + IntegerToRomanConverter(number - 500);
      }

      if (number >= 400)
      {
        return "CD" + IntegerToRomanConverter(number - 400);
      }

      if (number >= 100)
      {
        return "C" + IntegerToRomanConverter(number - 100);
      }

      if (number >= 90)
      {
        return "XC" + IntegerToRomanConverter(number - 90);
      }

      if (number >= 50)
      {
        return "L" + IntegerToRomanConverter(number - 50);
      }

      if (number >= 40)
      {
        return "XL" + IntegerToRomanConverter(number - 40);
      }

      if (number >= 10)
      {
        return "X" + IntegerToRomanConverter(number - 10);
      }

      if (number >= 9)
      {
        return "IX" + IntegerToRomanConverter(number - 9);
      }

      if (number >= 5)
      {
        return "V" + IntegerToRomanConverter(number - 5);
      }

      if (number >= 4)
      {
        return "IV" + IntegerToRomanConverter(number - 4);
      }

      if (number >= 1)
      {
        return "I" + IntegerToRomanConverter(number - 1);
      }

      return string.Empty;
    }

    /// <summary>
    /// The insert toggle is the master switch. When it changes, PropertyChangedMy calls SetReadOnly
    /// with its negation, and several helpers read it to decide whether to unlock options.
    /// </summary>
    public static RuleParameterExtended CreateRuleInsertNoggings(NoggingInfo noggingInfo, string caption)
    {
      var rp = new RuleParameterExtended();
      rp.Name = "insertNoggings_Rule";
      rp.Caption = caption;
      rp.ValueString = Convert.ToString(noggingInfo.InsertNoggings);
      rp.SetDataType(typeof(bool));
      return rp;
    }

    /// <summary>
    /// Both rotation options are skipped for custom blocks. The rotate-90 option is read-only when
    /// the global wood lock flag is set and the configuration is not Wood.
    /// </summary>
    private void AddRotateRules(ConfigurationType ct)
    {
      var rpRotate90 = new RuleParameterExtended();
      rpRotate90.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood;
      rpRotate90.Name = "ruleRotate90";
      rpRotate90.Caption = Ac.Mui.Localization.GetString("globalCaptionRotate90");
      rpRotate90.ValueString = Convert.ToString(_base.Rotate90);
      rpRotate90.SetDataType(typeof(bool));
      _ruleParameters.Add(rpRotate90);

      // Identifies the wood nailer case: floor or roof host, wood tool, siding configuration and a
      // single vertical nogging. Rotate 180 is hidden there even when every option is forced
      // visible.
      bool isVisibleForWoodNailer =
          GLOBAL_STATE.IsFloorRoof() &&
          GLOBAL_STATE.IsWoodTool() &&
          ConfigurationTypeUtils.IsSidingConfiguration(ct) &&
          StudTypeUtilities.IsVerticalNoggingSingle(StudsType);

      var rpRotate180 = new RuleParameterExtended();
      rpRotate180.IsVisible = !isVisibleForWoodNailer && (
          GLOBAL_SETTINGS.IsRotate180Visible() ||
          ConfigurationTypeUtils.IsHorizontalSidingConfiguration(ct) ||
          GLOBAL_SETTINGS.OPEN_ALL_TREE);
      // Unlike rotate 90, this lock does not depend on the configuration. SetReadOnly leaves
      // rotate 180 alone when the flag is set, so the lock is never lifted.
      rpRotate180.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
      rpRotate180.Name = "ruleRotate180";
      rpRotate180.Caption = Ac.Mui.Localization.GetString("globalCaptionRotate180");
      rpRotate180.ValueString = Convert.ToString(_base.Rotate180);
      rpRotate180.SetDataType(typeof(bool));
      _ruleParameters.Add(rpRotate180);
    }

    /// <summary>
    /// The result depends only on the configuration type and the global flag. Bays options are
    /// hidden for WoodLog unless every option is forced visible.
    /// </summary>
    private bool IsAlternatingAndBayVisible(bool isShortNoggings, ConfigurationType ct)
    {
      return ct != ConfigurationType.WoodLog || GLOBAL_SETTINGS.OPEN_ALL_TREE;
    }

    private static bool IsDiagonalVisible(ConfigurationType ct)
    {
      try
      {
        if (ConfigurationTypeUtils.IsSidingConfiguration(ct) || ct == ConfigurationType.WoodLog || ct == ConfigurationType.Batting)
        {
          if (!GLOBAL_SETTINGS.OPEN_ALL_TREE)
          {
            return false;
          }
        }
      }
      catch
      {
      }
      return true;
    }

    /// <summary>
    /// Writes every option back into _base. The base type values are written first and the bay
    /// settings last. Almost every read is wrapped separately, so a missing option or a bad value
    /// leaves only that field at its previous value. Free vertical noggings, for example, have no
    /// array options, and their array settings stay as they were.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc)
    {
      this.UpdateFromRuleParameters(_ruleParameters, doc);

      if (_base1 != null)
      {
        _base1.Description = _ruleParameters.UpdateText("Description", this._base1.Description);
      }

      try
      {
        // The chosen cut type is also copied into both arrays, so the arrays never keep their own
        // cut type after a save.
        _base.CutType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.GetValueStringForParameter("ruleArrayCutType"));
        _base.Array1.CutType = _base.CutType;
        _base.Array2.CutType = _base.CutType;
      }
      catch
      {
      }

      try
      {
        // If the end cut option is missing or unparsable, the end cut falls back to the main cut
        // type instead of keeping its previous value.
        _base.CutEndsType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.GetValueStringForParameter("ruleArrayCutEndsType"));
      }
      catch
      {
        _base.CutEndsType = _base.CutType;
      }

      try
      {
        _base.FrameHostJoinTypeFilter = (WallJoinType)Enum.Parse(typeof(WallJoinType), _ruleParameters.GetValueStringForParameter("ruleFrameHostJoinTypeFilter"));
      }
      catch
      {
      }

      UpdateRuleFrameHostStructuralFilterRule(RuleParameters, _base);
      UpdateDiagonalNoggingPlacementTypRule(RuleParameters, _base);

      try
      {
        _base.CutLastRow = _ruleParameters.FindParameter("ruleUseLastRow").GetValueBoolean();
      }
      catch
      {
      }
      try
      {
        // Reads the hidden short-noggings toggle. The visible BayType choice is stored separately
        // into BayType right after.
        _base.UseShortNoggings = _ruleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean();
      }
      catch
      {
      }
      try
      {
        _base.BayType = _ruleParameters.UpdateEnum("BayType", _base.BayType);
      }
      catch
      {
      }
      try
      {
        _base.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType = (ElementIntersectsBoundingBoxResolveType)Enum.Parse(typeof(ElementIntersectsBoundingBoxResolveType), _ruleParameters.FindParameter("verticalNoggingIntersectsStudResolveType").GetValueString());
      }
      catch
      {
      }
      try
      {
        _base.UseOffsetForTP = _ruleParameters.FindParameter("ruleNoggingsUseOffsetFroTP").GetValueBoolean();
      }
      catch
      {
      }

      UpdateParameterGroup(_ruleParameters);

      try
      {
        _base.Rotate90 = _ruleParameters.FindParameter("ruleRotate90").GetValueBoolean();
      }
      catch
      {
      }

      try
      {
        // The current DeltaY is passed as the fallback, so text that cannot be read as a length
        // keeps the stored spacing.
        _base.DeltaY = RuleParameters.FindParameter("deltaY_Rule").GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.DeltaY);
      }
      catch
      {
      }

      // Limit type, then from, then to. The "to" helper also stores the join-openings distance.
      UpdateRuleNoggingPlacementLimits(this.RuleParameters, this._base.Limits);
      UpdateRuleNoggingPlacementLimitsFrom(this.RuleParameters, doc, this._base.Limits);
      UpdateRuleNoggingPlacementLimitsTo(this.RuleParameters, doc, this._base.Limits);

      try
      {
        // If array 1 fails, array 2 is skipped too, because both share one try block.
        this._base.Array1.UpdateFromRuleParameters(this.RuleParameters, doc, "1");
        this._base.Array2.UpdateFromRuleParameters(this.RuleParameters, doc, "2");
      }
      catch
      {
      }

      try
      {
        _base.InsertNoggings = _ruleParameters.FindParameter("insertNoggings_Rule").GetValueBoolean();
      }
      catch
      {
      }

      try
      {
        _base.CutBracing = _ruleParameters.FindParameter("cutBracing_Rule").GetValueBoolean();
      }
      catch
      {
      }

      try
      {
        _base.RotateBySlope = _ruleParameters.FindParameter("rotateBySlope").GetValueBoolean();
      }
      catch
      {
      }

      try
      {
        _base.AlignWithProjectBasePoint = _ruleParameters.FindParameter("alignWithProjectBasePoint").GetValueBoolean();
      }
      catch
      {
      }

      UpdateRuleCrossDiagonalCripple(_base, this.RuleParameters);
      UpdateRuleCrossVerticalCripple(_base, this.RuleParameters);
      UpdateRuleCrossTopBottomSlopedStud(_base, this.RuleParameters);

      try
      {
        _base.Rotate180 = _ruleParameters.FindParameter("ruleRotate180").GetValueBoolean();
      }
      catch
      {
      }

      try
      {
        _base.UseAlternatingOffset = _ruleParameters.FindParameter("ruleUseAlternating").GetValueBoolean();
      }
      catch
      {
      }

      // The AlternatingOffset length is read against _doc, not the doc argument, and the current
      // value is passed in to be kept if reading fails.
      _base.AlternatingOffset = _ruleParameters.UpdateDoubleLength("AlternatingOffset", this._doc, this._base.AlternatingOffset);

      try
      {
        _base.ForFirstAndLast = _ruleParameters.FindParameter("ruleNoggingsFirstLast").GetValueBoolean();
      }
      catch
      {
      }
      try
      {
        _base.ExceptFirstAndLast = _ruleParameters.FindParameter("ruleNoggingsExceptFirstLast").GetValueBoolean();
      }
      catch
      {
      }
      try
      {
        _base.NumberOfBays = _ruleParameters.FindParameter("ruleNoggingsBayCount").GetValueInteger(_base.NumberOfBays);
      }
      catch
      {
      }

      _base.EveryNumberOfBays = _ruleParameters.UpdateInt("EveryNumberOfBays", this._base.EveryNumberOfBays);

      try
      {
        _base.StartBaysFromIndex = _ruleParameters.FindParameter("ruleNoggingsBaysBegginsFromIndex").GetValueInteger(_base.StartBaysFromIndex);
      }
      catch
      {
      }

      // Bay position is written last, after the first/last toggles it depends on in the UI.
      UpdateNoggingsBayPossitionRule(_base, _ruleParameters);
    }

    public static void UpdateRuleFrameHostStructuralFilterRule(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingInfo noggingInfo)
    {
      try
      {
        noggingInfo.StructuralFilter = (FrameHostStructuralFilter)Enum.Parse(typeof(FrameHostStructuralFilter), ruleParameters.FindParameter("ruleFrameHostStructuralFilter").GetValueString());
      }
      catch
      {
      }
    }

    /// <summary>
    /// Passes the stored placement type into UpdateEnum as the value to keep when the option is
    /// missing or cannot be parsed.
    /// </summary>
    public static void UpdateDiagonalNoggingPlacementTypRule(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingInfo noggingInfo)
    {
      try
      {
        noggingInfo.DiagonalSettings.PlacementType = ruleParameters.UpdateEnum("ruleDiagonalNoggingPlacementType", noggingInfo.DiagonalSettings.PlacementType);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Reads the current diagonal choice from the options, not from _base. The lock and caption
    /// logic therefore reflects unsaved edits, and falls back to the stored value when the option
    /// is absent.
    /// </summary>
    private DiagonalNoggingPlacementType GetDiagonalSettingsPlacementType(ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      return ruleParameters.UpdateEnum("ruleDiagonalNoggingPlacementType", this._base.DiagonalSettings.PlacementType);
    }

    public static void UpdateRuleCrossTopBottomSlopedStud(NoggingInfo nogginInfo, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      try
      {
        nogginInfo.CrossTopBottomToStud = ruleParameters.FindParameter("ruleCrossTopToStud").GetValueBoolean();
      }
      catch
      {
      }
    }

    public static void UpdateRuleCrossVerticalCripple(NoggingInfo nogginInfo, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      try
      {
        nogginInfo.CrossVerticalCrippleStuds = ruleParameters.FindParameter("ruleCrossVerticalCripple").GetValueBoolean();
      }
      catch
      {
      }
    }

    public static void UpdateRuleCrossDiagonalCripple(NoggingInfo nogginInfo, ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      try
      {
        nogginInfo.CrossDiagonalCrippleStuds = ruleParameters.FindParameter("ruleCrossDiagonalCripple").GetValueBoolean();
      }
      catch
      {
      }
    }

    public static void UpdateRuleNoggingPlacementLimits(ObservableCollectionEx<RuleParameterExtended> ruleParameters, NoggingLimits limits)
    {
      try
      {
        limits.PlacementLimits = GetNoggingPlacementLimits(ruleParameters);
      }
      catch
      {
      }
    }

    public static void UpdateRuleNoggingPlacementLimitsFrom(
        ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, NoggingLimits limits)
    {
      try
      {
        limits.AllowedLengthFrom = ruleParameters.FindParameter("limitsAllowedLengthFrom").GetLenghtValueDoubleFromDoubleOfFractional(doc, limits.AllowedLengthFrom);
      }
      catch
      {
      }
    }

    /// <summary>
    /// The join-openings distance is updated before AllowedLengthTo inside one try. If the first
    /// read throws, AllowedLengthTo keeps its old value.
    /// </summary>
    public static void UpdateRuleNoggingPlacementLimitsTo(
        ObservableCollectionEx<RuleParameterExtended> ruleParameters, Document doc, NoggingLimits limits)
    {
      try
      {
        limits.JoinOpeningsIfDistanceLessThan = ruleParameters.UpdateDoubleLength("JoinOpeningsIfDistanceLessThan", doc, limits.JoinOpeningsIfDistanceLessThan);
        limits.AllowedLengthTo = ruleParameters.FindParameter("limitsAllowedLengthTo").GetLenghtValueDoubleFromDoubleOfFractional(doc, limits.AllowedLengthTo);
      }
      catch
      {

      }
    }

    /// <summary>
    /// Returns All when the option does not exist. An unparsable value throws, and both callers
    /// catch that.
    /// </summary>
    public static NoggingPlacementLimits GetNoggingPlacementLimits(
        ObservableCollectionEx<RuleParameterExtended> ruleParameters)
    {
      RuleParameterExtended rp = ruleParameters.FindParameter("ruleNoggingPlacementLimits");
      if (rp != null)
      {
        return (NoggingPlacementLimits)Enum.Parse(typeof(NoggingPlacementLimits), rp.GetValueString());
      }
      return NoggingPlacementLimits.All;
    }

    /// <summary>
    /// The single change handler for every option. It ignores senders that are not
    /// RuleParameterExtended. Otherwise it runs the base handling, then branches on the option's
    /// Name to relock, relabel or reset dependent options, and finally forwards the event to
    /// PropertyChangedHandler. All cross-option consistency rules live in this dispatch.
    /// </summary>
    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
      var rp = sender as RuleParameterExtended;
      if (rp != null)
      {
        base.PropertyChanged(rp, this._doc, this.RuleParameters, null);
        if (rp.Name == "insertNoggings_Rule")
        {
          // Turning insert off makes nearly every option read-only. Turning it on unlocks them,
          // but SetReadOnly reapplies the finer rules for array type, bay type and placement
          // limits.
          SetReadOnly(GroupName, readOnly: !rp.GetValueBoolean());
        }
        else if (rp.Name == "rotateBySlope")
        {
          RemoveAddHorizontallyOptionToOffsetCalculationType(this.RuleParameters, rp.GetValueBoolean());
        }
        else if (rp.Name == "ruleDiagonalNoggingPlacementType")
        {
          // The variable holds the bay position option, not the placement limits option.
          var placementLimitsParameter = this.RuleParameters.FindParameter("ruleNoggingsBayPossition");
          if (placementLimitsParameter != null)
          {
            if (this.GetDiagonalSettingsPlacementType(this.RuleParameters) == DiagonalNoggingPlacementType.OnlySloped)
            {
              placementLimitsParameter.Caption = Ac.Mui.Localization.GetString("globalCaptionrameNoggingBayPossitionDiagonalNoggings");
            }
            else
            {
              placementLimitsParameter.Caption = Ac.Mui.Localization.GetString("globalCaptionrameNoggingBayPossition");
            }

            // With a diagonal placement and an L-connection bay position, the list is replaced by
            // the diagonal-valid positions and the value is forced to BothSides. Without a
            // diagonal placement, the full list is restored and the current value is kept, or
            // BothSides is used when the value is blank.
            if (this.GetDiagonalSettingsPlacementType(this.RuleParameters) != DiagonalNoggingPlacementType.None)
            {
              if (GetBayPositionType(this.RuleParameters).IsLConnection())
              {
                placementLimitsParameter.KeyValues = CreateNoggingsBayPossitionRule(BaysPossitionType.StartSide, true, false, true).KeyValues;
                placementLimitsParameter.ValueString = Enum.GetName(typeof(BaysPossitionType), BaysPossitionType.BothSides);
              }
            }
            else
            {
              var currentValueString = placementLimitsParameter.ValueString;
              placementLimitsParameter.KeyValues = CreateNoggingsBayPossitionRule(BaysPossitionType.StartSide, true, false, false).KeyValues;
              if (!string.IsNullOrWhiteSpace(currentValueString))
              {
                placementLimitsParameter.ValueString = currentValueString;
              }
              else
              {
                placementLimitsParameter.ValueString = Enum.GetName(typeof(BaysPossitionType), BaysPossitionType.BothSides);
              }
            }
          }

          // This lookup has no null check. If the insert option is missing, the exception goes to
          // the caller.
          if (this.RuleParameters.FindParameter("insertNoggings_Rule").GetValueBoolean())
          {
            var rpExceptFirstLast = this.RuleParameters.FindParameter("ruleNoggingsFirstLast");
            if (rpExceptFirstLast != null)
            {
              this.SetBayPossitionReadOnly(!rpExceptFirstLast.GetValueBoolean());
              var rpOnlyFirstLast = this.RuleParameters.FindParameter("ruleNoggingsExceptFirstLast");
              if (rpOnlyFirstLast != null)
              {
                // Bay position becomes editable when either first/last toggle is on, or when the
                // placement is only sloped (see SetBayPossitionReadOnly).
                this.SetBayPossitionReadOnly(!(rpExceptFirstLast.GetValueBoolean() || rpOnlyFirstLast.GetValueBoolean()));
              }
            }
          }
        }
        else if (rp.Name == "ruleNoggingsFirstLast")
        {
          try
          {
            this.SetBayCountReadOnly();
            // When both toggles exist, the next call decides the final state. This call takes
            // effect only if the other toggle is missing.
            this.SetBayPossitionReadOnly(rp.GetValueBoolean());
            var rpOnlyFirstLast = this.RuleParameters.FindParameter("ruleNoggingsExceptFirstLast");
            if (rpOnlyFirstLast != null)
            {
              this.SetBayPossitionReadOnly(!(rp.GetValueBoolean() || rpOnlyFirstLast.GetValueBoolean()));
              // Keeps the two first/last toggles exclusive. Switching this one on while the other
              // is on clears the other.
              if (rp.GetValueBoolean() && rpOnlyFirstLast.GetValueBoolean())
              {
                rpOnlyFirstLast.ValueString = "False";
              }
            }
          }
          catch
          {
          }
        }
        else if (rp.Name == "ruleNoggingsExceptFirstLast")
        {
          this.SetBayCountReadOnly();
          // Same as the branch above, with the roles of the two toggles swapped. Switching this
          // one on while the first/last toggle is on clears the first/last toggle.
          this.SetBayPossitionReadOnly(!rp.GetValueBoolean());
          var rpExceptFirstLast = this.RuleParameters.FindParameter("ruleNoggingsFirstLast");
          if (rpExceptFirstLast != null)
          {
            this.SetBayPossitionReadOnly(!(rp.GetValueBoolean() || rpExceptFirstLast.GetValueBoolean()));
            if (rp.GetValueBoolean() && rpExceptFirstLast.GetValueBoolean())
            {
              rpExceptFirstLast.ValueString = "False";
            }
          }
        }
        else if (rp.Name == "BayType")
        {
          try
          {
            // Refreshes the preview image first. SetImageForNoggingPlacementLimitsAndBayType looks
            // up the placement limits option itself.
            SetImageForNoggingPlacementLimitsAndBayType(null, rp);

            // Short bays let the alternating and bay options follow the insert toggle. Any other
            // bay type forces alternating off and locks its offset.
            if (this.GetBayType().IsShortBays())
            {
              var insertNoggings = this.RuleParameters.FindParameter("insertNoggings_Rule");
              if (insertNoggings != null)
              {
                var readOnly = !insertNoggings.GetValueBoolean();
                this.RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", readOnly);
                this.RuleParameters.SetReadOnlyForParameter("AlternatingOffset", readOnly);
                this.SetBayReadonly(readOnly);
              }
            }
            else
            {
              this.RuleParameters.SetValueStringForParameter("ruleUseAlternating", false.ToString());
              this.RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", true);
              this.RuleParameters.SetReadOnlyForParameter("AlternatingOffset", true);
              // Unless long bays are enabled globally, the bay options are locked and both
              // first/last toggles are cleared. Otherwise they follow the insert toggle.
              if (!LongBayCountManager.UseLongNoggingBays)
              {
                this.SetBayReadonly(true);
                this.RuleParameters.SetValueStringForParameter(
                     "ruleNoggingsFirstLast", false.ToString());
                this.RuleParameters.SetValueStringForParameter(
                    "ruleNoggingsExceptFirstLast", false.ToString());
              }
              else
              {
                SetBayReadonly(!this.RuleParameters.FindParameter("insertNoggings_Rule").GetValueBoolean());
              }
            }
          }
          catch
          {
          }
        }
        else if (rp.Name == "EveryNumberOfBays")
        {
          this.SetBayCountReadOnly();
          // Example: every 2 bays, insert on and short bays makes the start index editable, while
          // every 1 bay locks it.
          SetBaysBeginsFromIndexReadOnly();
        }
        else if (rp.Name == "ruleArrayType1")
        {
          // Array type changes relock that array's fields and relabel its offset. The suffix
          // selects which array.
          ArrayTypeChanged("1");
        }
        else if (rp.Name == "ruleArrayType2")
        {
          ArrayTypeChanged("2");
        }
        else if (rp.Name == "rpAttachToTopBottomPlate1")
        {
          AttachToTopBottomPlateChanged("1");
        }
        else if (rp.Name == "rpAttachToTopBottomPlate2")
        {
          AttachToTopBottomPlateChanged("2");
        }
        else if (rp.Name == "AsStudSpacingAndOffset1")
        {
          AsStudSpacingAndOffsetChanged(rp, "1");
        }
        else if (rp.Name == "AsStudSpacingAndOffset2")
        {
          AsStudSpacingAndOffsetChanged(rp, "2");
        }
        else if (rp.Name == "ruleNoggingPlacementLimits")
        {
          try
          {
            // Passes false as the default, so the limit lengths lock when the insert option is
            // missing as well as when insert is off.
            SetPlacementLimitsReadOnly(!this.RuleParameters.UpdateBoolean("insertNoggings_Rule", false));
            SetImageForNoggingPlacementLimitsAndBayType(rp, null);
          }
          catch { }
        }

        if (this.PropertyChangedHandler != null)
        {
          this.PropertyChangedHandler.Invoke(sender, e);
        }
      }
    }

    /// <summary>
    /// Builds a preview key from the placement limit and bay type and assigns it to the custom
    /// join's object. It does nothing when RpCustomJoin is null, when the nogging is not
    /// LongNogging, or for nailer, siding, batting, vertical siding and log configurations.
    /// </summary>
    private void SetImageForNoggingPlacementLimitsAndBayType(RuleParameterExtended rpNoggingPlacementLimits, RuleParameterExtended rpBayType)
    {
      if (RpCustomJoin != null)
      {
        if (_typeOfNogging == TypeOfNogging.LongNogging)
        {
          if (_configurationType == ConfigurationType.WoodNailer ||
            _configurationType == ConfigurationType.Siding ||
            _configurationType == ConfigurationType.Batting ||
            _configurationType == ConfigurationType.VerticalSiding ||
            _configurationType == ConfigurationType.WoodLog)
            return;

          // Null arguments are filled by lookup, so each change branch can pass only the option it
          // has.
          rpNoggingPlacementLimits ??= this.RuleParameters.FindParameter("ruleNoggingPlacementLimits");
          rpBayType ??= this.RuleParameters.FindParameter("BayType");

          // Example: placement limit "All" with a Long bay type gives
          // "BlockingNogging_All_DoNotSplit". Any other bay type, including a missing option that
          // defaults to Short, ends in "_Split".
          string valueStringPlacementLimits = "BlockingNogging_";
          valueStringPlacementLimits += rpNoggingPlacementLimits.ValueString;
          if (GetBayType() == NoggingBayType.Long)
          {
            valueStringPlacementLimits += "_DoNotSplit";
          }
          else
          {
            valueStringPlacementLimits += "_Split";
          }

          var samleImageValue = new PreviewImageVm(valueStringPlacementLimits);
          var customNoggingJoin = (RpCustomJoin.ValueObject as CustomConnectionBase);
          customNoggingJoin.PreviewImageVm = samleImageValue;
          RpCustomJoin.ValueObject = customNoggingJoin;
        }
      }
    }

    /// <summary>
    /// Treats a missing or unparsable BayType option as Short, so the short-bay rules apply by
    /// default.
    /// </summary>
    private NoggingBayType GetBayType()
    {
      return this.RuleParameters.UpdateEnum("BayType", NoggingBayType.Short);
    }

    public static void RemoveAddHorizontallyOptionToOffsetCalculationType(
        ObservableCollectionEx<RuleParameterExtended> RuleParameters, bool rotateBySlope)
    {
      try
      {
        RemoveAddHorizontallyOptionToOffsetCalculationType(rotateBySlope, RuleParameters.FindParameter("OffsetCalculationType1"));
        RemoveAddHorizontallyOptionToOffsetCalculationType(rotateBySlope, RuleParameters.FindParameter("OffsetCalculationType2"));
      }
      catch
      {

      }
    }

    private static void RemoveAddHorizontallyOptionToOffsetCalculationType(
        bool rotateBySlope,
        RuleParameterExtended rpOffsetCalculationType)
    {
    }

    /// <summary>
    /// Locks every field of the given array when its type is None and unlocks them otherwise. It
    /// then applies the attach-to-plate and stud-spacing rules and picks the offset caption from
    /// the direction. The two offset type fields also stay locked when ArrayNoggings marks them as
    /// always read-only for this stud type.
    /// </summary>
    private void ArrayTypeChanged(string index)
    {
      try
      {
        var arrayTypeText = _ruleParameters.FindParameter("ruleArrayType" + index).GetValueString();
        var arrayDirection = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), arrayTypeText);
        var readOnly = arrayDirection == ArrayFromTopBottom.None;
        this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter(
             "OffsetCalculationType" + index,
             readOnly || ArrayNoggings.IsOffsetCalculationTypeAlwaysReadOnly(this._studsType));
        this.RuleParameters.SetReadOnlyForParameter(
             "OffsetMeasurementLevel" + index,
             readOnly || ArrayNoggings.IsOffsetMeasurementLevelAlwaysReadOnly(this._studsType));
        this.RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("AdditionalSlopedOffsetType" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleFrameSide" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("rpAttachToTopBottomPlate" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("AsStudSpacingAndOffset" + index, readOnly);
        this.RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset" + index, readOnly);
        // These run after the loop above. For a from-top or from-bottom array, the offset is then
        // relocked when it is attached to the plate.
        this.AttachToTopBottomPlateChanged(index, arrayDirection, readOnly);
        this.AsStudSpacingAndOffsetChanged(index, arrayDirection, readOnly);

        // Vertical noggings get their own from-top and from-bottom offset captions. Middle and any
        // other direction have one caption each.
        if (arrayDirection == ArrayFromTopBottom.FromTop)
        {
          var offset = FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace");
          if (StudTypeUtilities.IsVerticalNogging(this.StudsType))
          {
            offset = Ac.Mui.Localization.GetString("globalCaptionOffsetFromTopFaceVertical");
          }
          this.RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, offset);
        }
        else if (arrayDirection == ArrayFromTopBottom.FromBottom)
        {
          var offset = FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFace");
          if (StudTypeUtilities.IsVerticalNogging(this.StudsType))
          {
            offset = Ac.Mui.Localization.GetString("globalCaptionOffsetFromBottomFaceVertical");
          }
          this.RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, offset);
        }
        else if (arrayDirection == ArrayFromTopBottom.FromMiddle)
        {
          this.RuleParameters.SetCaptionForParameter(
              "ruleArrayOffset" + index, 
              FramingLocalizationUtils.GetString("globalCaptionOffsetFromCenterOfFrame"));
        }
        else
        {
          this.RuleParameters.SetCaptionForParameter("ruleArrayOffset" + index, Ac.Mui.Localization.GetString("globalCaptionOffset"));
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// The attach-to-plate toggle is shown only for from-top or from-bottom arrays on non-vertical
    /// noggings, and is captioned for the top or bottom plate. If the array is not locked, the
    /// offset is read-only exactly when the toggle is on. Example: FromTop with attach on makes the
    /// offset read-only.
    /// </summary>
    private void AttachToTopBottomPlateChanged(string index, ArrayFromTopBottom arrayDirection, bool readOnly)
    {
      if (arrayDirection.IsFromTop() || arrayDirection.IsFromBottom())
      {
        RuleParameters.SetVisibilityForParameter(
            "rpAttachToTopBottomPlate" + index,
            !StudTypeUtilities.IsVerticalNogging(StudsType));
        if (!readOnly)
        {
          RuleParameters.SetReadOnlyForParameter(
              "ruleArrayOffset" + index,
              RuleParameters.UpdateBoolean("rpAttachToTopBottomPlate" + index, false));
        }

        if (arrayDirection.IsFromTop())
        {
          RuleParameters.SetCaptionForParameter(
              "rpAttachToTopBottomPlate" + index,
              FramingLocalizationUtils.GetString("globalCaptionAttachToTopPlate"));
        }
        else
        {
          RuleParameters.SetCaptionForParameter(
              "rpAttachToTopBottomPlate" + index,
              FramingLocalizationUtils.GetString("globalCaptionAttachToBottomPlate"));
        }
      }
      else
      {
        RuleParameters.SetVisibilityForParameter(
            "rpAttachToTopBottomPlate" + index,
            false);
        if (!readOnly)
        {
          RuleParameters.SetReadOnlyForParameter(
              "ruleArrayOffset" + index,
              false);
        }
      }
    }

    /// <summary>
    /// The stud-spacing toggle and its additional offset are shown only for from-top or from-bottom
    /// arrays on single vertical noggings, and are hidden in every other case.
    /// </summary>
    private void AsStudSpacingAndOffsetChanged(string index, ArrayFromTopBottom arrayDirection, bool readOnly)
    {
      if (arrayDirection.IsFromTop() || arrayDirection.IsFromBottom())
      {
        if (StudTypeUtilities.IsVerticalNoggingSingle(StudsType))
        {
          RuleParameters.SetVisibilityForParameter(
                "AsStudSpacingAndOffset" + index,
                true);
          RuleParameters.SetVisibilityForParameter(
                "AttachToSideAdditionalOffset" + index,
                true);
        }
        else
        {
          RuleParameters.SetVisibilityForParameter(
                "AsStudSpacingAndOffset" + index,
                false);
          RuleParameters.SetVisibilityForParameter(
              "AttachToSideAdditionalOffset" + index,
              false);
        }
      }
      else
      {
        RuleParameters.SetVisibilityForParameter(
            "AsStudSpacingAndOffset" + index,
            false);
        RuleParameters.SetVisibilityForParameter(
            "AttachToSideAdditionalOffset" + index,
            false);
      }
    }

    /// <summary>
    /// Handles a click on the attach toggle. It returns early when insert is off. A missing insert
    /// option compares null with false, which is not equal, so the method continues.
    /// </summary>
    private void AttachToTopBottomPlateChanged(string index)
    {
      try
      {
        var rpInsert = _ruleParameters.FindParameter("insertNoggings_Rule");
        if (rpInsert?.GetValueBoolean() == false)
        {
          return;
        }

        var arrayTypeText = _ruleParameters.FindParameter("ruleArrayType" + index).GetValueString();
        var arrayDirection = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), arrayTypeText);
        if (arrayDirection != ArrayFromTopBottom.None)
        {
          if (arrayDirection.IsFromTop() || arrayDirection.IsFromBottom())
          {
            RuleParameters.SetReadOnlyForParameter(
              "ruleArrayOffset" + index,
              RuleParameters.UpdateBoolean("rpAttachToTopBottomPlate" + index, false));
          }
          else
          {
            RuleParameters.SetReadOnlyForParameter(
              "ruleArrayOffset" + index,
              false);
          }
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// The additional side offset is editable only while the stud-spacing toggle is on. Nothing
    /// changes while insert is off.
    /// </summary>
    private void AsStudSpacingAndOffsetChanged(RuleParameterExtended rp, string index)
    {
      try
      {
        var rpInsert = _ruleParameters.FindParameter("insertNoggings_Rule");
        if (rpInsert?.GetValueBoolean() == false)
        {
          return;
        }
        RuleParameters.SetReadOnlyForParameter(
            "AttachToSideAdditionalOffset" + index,
            !rp.GetValueBoolean());
      }
      catch
      {
      }
    }

    /// <summary>
    /// Locks or unlocks the two first/last toggles, bay position, bay count and every-N together.
    /// Bay position still goes through the sloped-placement exception.
    /// </summary>
    protected void SetBayReadonly(bool readOnly)
    {
      this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsFirstLast", readOnly);
      this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsExceptFirstLast", readOnly);
      this.SetBayPossitionReadOnly(readOnly);
      this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayCount", readOnly);

      this.RuleParameters.SetReadOnlyForParameter("EveryNumberOfBays", readOnly);
    }

    /// <summary>
    /// A read-only request is kept only when the diagonal placement is not OnlySloped. With
    /// OnlySloped the position stays editable. Example: both toggles off and OnlySloped chosen
    /// leaves bay position unlocked. The start index lock is recomputed every time.
    /// </summary>
    private void SetBayPossitionReadOnly(bool readOnly)
    {
      if (readOnly)
      {
        readOnly = this.GetDiagonalSettingsPlacementType(this.RuleParameters) != DiagonalNoggingPlacementType.OnlySloped;
      }
      this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayPossition", readOnly);
      this.SetBaysBeginsFromIndexReadOnly();
    }

    /// <summary>
    /// Bay count is editable only when insert is on and at least one first/last toggle is on.
    /// Example: insert on with both toggles off locks it. This throws if the count option is
    /// missing, which callers catch.
    /// </summary>
    private void SetBayCountReadOnly()
    {
      var exceptFirstLast = this.RuleParameters.UpdateBoolean("ruleNoggingsFirstLast", false);
      var onlyFirstLast = this.RuleParameters.UpdateBoolean("ruleNoggingsExceptFirstLast", false);

      var isAlternatingAndBayVisible = this.RuleParameters.UpdateBoolean("insertNoggings_Rule", false);

      var every = false;

      var rpNumber = this.RuleParameters.FindParameter("ruleNoggingsBayCount");
      {
        var value = isAlternatingAndBayVisible && (exceptFirstLast || onlyFirstLast || every);
        rpNumber.ReadOnly = !value;
      }
    }

    /// <summary>
    /// Start index is editable only when every-N is above 1, insert is on (assumed on if missing)
    /// and the bay type counts as short bays.
    /// </summary>
    private void SetBaysBeginsFromIndexReadOnly()
    {
      var start =
          this.RuleParameters.UpdateInt("EveryNumberOfBays", 0) > 1 &&
          this.RuleParameters.UpdateBoolean("insertNoggings_Rule", true) &&
          GetBayType().IsShortBays();
      this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsBaysBegginsFromIndex", !start);
    }

    /// <summary>
    /// Master lock applied when the insert toggle changes. It locks or unlocks every dependent
    /// option, then reapplies the finer rules: an array's fields stay locked while its type is
    /// None, alternating stays locked for non-short bays, and bay options follow bay type and the
    /// long-bay setting. The group argument is not used, and GroupName is read instead. Most steps
    /// catch failures so one missing option does not stop the rest.
    /// </summary>
    public void SetReadOnly(string group, bool readOnly)
    {
      try
      {
        try
        {
          // Extend ends and depth by core are locked under both this view model's and the
          // NoggingInfo's group name prefixes. The two currently resolve to the same GroupName
          // property.
          this.RuleParameters.SetReadOnlyForParameter(this.GroupName + "rpExtendEnds", readOnly);
          this.RuleParameters.SetReadOnlyForParameter(this._base.GroupName + "rpExtendEnds", readOnly);
          this.RuleParameters.SetReadOnlyForParameter(this.GroupName + "ruleDepthByCore", readOnly);
          this.RuleParameters.SetReadOnlyForParameter(this._base.GroupName + "ruleDepthByCore", readOnly);
          this.SetPlacementLimitsReadOnly(readOnly);
          // Array fields lock when insert is off, or, with insert on, when that array's type is
          // None. Without an array type option, they stay locked.
          bool readOnly2 = true;
          RuleParameterExtended rpArrayType1 = this._ruleParameters.FindParameter("ruleArrayType1");
          if (rpArrayType1 != null)
          {
            readOnly2 = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), rpArrayType1.GetValueString()) == ArrayFromTopBottom.None;
          }
          if (readOnly)
          {
            readOnly2 = readOnly;
          }
          this.RuleParameters.SetReadOnlyForParameter("ruleArrayType1", readOnly);
          this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("AdditionalSlopedOffsetType1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("OffsetCalculationType1", readOnly2 || ArrayNoggings.IsOffsetCalculationTypeAlwaysReadOnly(_studsType));
          this.RuleParameters.SetReadOnlyForParameter("OffsetMeasurementLevel1", readOnly2 || ArrayNoggings.IsOffsetMeasurementLevelAlwaysReadOnly(_studsType));
          this.RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("ruleFrameSide1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("ruleApplyOffVerticallyForSlopedFrames1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("rpAttachToTopBottomPlate1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("AsStudSpacingAndOffset1", readOnly2);
          this.RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset1", readOnly2);

          var readOnly3 = true;
          RuleParameterExtended rpArrayType2 = _ruleParameters.FindParameter("ruleArrayType2");
          if (rpArrayType2 != null)
          {
            readOnly3 = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), rpArrayType2.GetValueString()) == ArrayFromTopBottom.None;
          }
          if (readOnly)
          {
            readOnly3 = readOnly;
          }
          this.RuleParameters.SetReadOnlyForParameter("ruleArrayType2", readOnly);
          this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("AdditionalSlopedOffsetType2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("OffsetCalculationType2", readOnly3 || ArrayNoggings.IsOffsetCalculationTypeAlwaysReadOnly(_studsType));
          this.RuleParameters.SetReadOnlyForParameter("OffsetMeasurementLevel2", readOnly3 || ArrayNoggings.IsOffsetMeasurementLevelAlwaysReadOnly(_studsType));
          this.RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("ruleFrameSide2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("ruleApplyOffVerticallyForSlopedFrames2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("rpAttachToTopBottomPlate2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("AsStudSpacingAndOffset2", readOnly3);
          this.RuleParameters.SetReadOnlyForParameter("AttachToSideAdditionalOffset2", readOnly3);
        }
        catch
        {
        }
        this.RuleParameters.SetReadOnlyForParameter("ruleArrayCutType", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleArrayCutEndsType", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("deltaY_Rule", readOnly);

        // Placement limits were already set inside the block above. Calling again applies them
        // even if that block failed early.
        SetPlacementLimitsReadOnly(readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleOffset", readOnly);

        try
        {
          this.RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", readOnly);
          this.RuleParameters.SetReadOnlyForParameter("AlternatingOffset", readOnly);

          // Alternating settings are unlocked with insert only when the bay type counts as short
          // bays.
          if (!readOnly && !this.GetBayType().IsShortBays())
          {
            this.RuleParameters.SetReadOnlyForParameter("ruleUseAlternating", true);
            this.RuleParameters.SetReadOnlyForParameter("AlternatingOffset", true);
          }
        }
        catch
        {

        }

        if (!GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD)
        {
          this.RuleParameters.SetReadOnlyForParameter("ruleRotate180", readOnly);
        }

        // Bay options are first set from the insert state and then refined below when unlocked.
        SetBayReadonly(readOnly);

        try
        {
          this.RuleParameters.SetReadOnlyForParameter("rotateBySlope", readOnly);
          this.RuleParameters.SetReadOnlyForParameter("alignWithProjectBasePoint", readOnly);
          if (!readOnly)
          {
            if (this.GetBayType().IsShortBays() || LongBayCountManager.UseLongNoggingBays)
            {
              // With short bays or long bays enabled, bay position and every-N follow the
              // first/last toggle and the count follows SetBayCountReadOnly. Otherwise both
              // toggles are cleared and the bay options stay locked.
              var readBayCount =
                  !this.RuleParameters.FindParameter("ruleNoggingsFirstLast").GetValueBoolean();
              this.SetBayCountReadOnly();
              this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayPossition", readBayCount);
              this.RuleParameters.SetReadOnlyForParameter("EveryNumberOfBays", readBayCount);
            }
            else
            {
              {
                this.RuleParameters.SetValueStringForParameter("ruleNoggingsFirstLast", false.ToString());
                this.RuleParameters.SetValueStringForParameter("ruleNoggingsExceptFirstLast", false.ToString());
                this.RuleParameters.SetReadOnlyForParameter("ruleNoggingsBayCount", true);
                this.RuleParameters.SetReadOnlyForParameter("EveryNumberOfBays", true);
                this.SetBayPossitionReadOnly(true);
              }
            }
          }
        }
        catch
        {
        }
        this.RuleParameters.SetReadOnlyForParameter("ruleDepthByCore", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleRotate90", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleCrossDiagonalCripple", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleCrossVerticalCripple", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleCrossTopToStud", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleNoggingPlacementLimits", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleUseShortNoggings", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("BayType", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("verticalNoggingIntersectsStudResolveType", readOnly);

        // The host join filter is unlocked only for the host type that allowed it at creation.
        if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
        {
          this.RuleParameters.SetReadOnlyForParameter("ruleFrameHostJoinTypeFilter", readOnly);
        }
        this.RuleParameters.SetReadOnlyForParameter("ruleFrameHostStructuralFilter", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleDiagonalNoggingPlacementType", readOnly);
        this.RuleParameters.SetReadOnlyForParameter("ruleUseLastRow", readOnly);
      }
      catch
      {
      }
    }

    /// <summary>
    /// The from and to lengths are editable when the limit type uses from/to limits. The
    /// join-openings distance is editable when the type allows joining openings. A read-only
    /// request locks all three regardless of the limit type.
    /// </summary>
    private void SetPlacementLimitsReadOnly(bool readOnly)
    {
      try
      {
        var noggingLimit = GetNoggingPlacementLimits(this.RuleParameters);
        var visibleLength = noggingLimit.UseFromToLimits();
        var visibleFrom = noggingLimit.AllowsOpeningJoining();
        if (readOnly)
        {
          visibleLength = false;
          visibleFrom = false;
        }
        this.RuleParameters.SetReadOnlyForParameter("limitsAllowedLengthFrom", !visibleLength);
        this.RuleParameters.SetReadOnlyForParameter("limitsAllowedLengthTo", !visibleLength);
        this.RuleParameters.SetReadOnlyForParameter("JoinOpeningsIfDistanceLessThan", !visibleFrom);
      }
      catch
      {

      }
    }

    /// <summary>
    /// Stored on the NoggingInfo, so the view model and its base always share one group name, which
    /// prefixes some option names.
    /// </summary>
    public string GroupName
    {
      get
      {
        return _base.GroupName;
      }

      set
      {
        _base.GroupName = value;
      }
    }

    [XmlIgnore]
    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }
      set
      {
        _isVisible = value;
      }
    }

    private bool _isVisible = true;

    /// <summary>
    /// Checks only the spacing option. A known fallback is passed to the length read, and if that
    /// same value comes back the text is treated as non-numeric. A negative value gives the
    /// positive-value message instead. Zero passes, other options pass, and any exception means no
    /// error.
    /// </summary>
    public string Validate(RuleParameterExtended rp)
    {
      string result = null;
      try
      {
        var iniValue = -9912399;
        if (rp.Name == "deltaY_Rule")
        {
          var value = rp.GetLenghtValueDoubleFromDoubleOfFractional(_doc, iniValue);
          if (DoubleUtilities.IsDoublesEqual(value, iniValue))
          {
            result = Ac.Mui.Localization.GetString("messageEnterNumericValue");
          }
          else if (value < 0)
          {
            result = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
          }
        }
      }
      catch { }
      return result;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Set by the constructor from the nogging kind and defaults to "Nogging". Both vertical kinds
    /// share one tag.
    /// </summary>
    [XmlIgnore]
    public string TAG
    {
      get
      {
        return tag;
      }

      set
      {
        tag = value;
      }
    }

    public string DisplayName { get; set; }

    private string tag = "Nogging";

    /// <summary>
    /// Chosen in the constructor and used throughout to decide visibility, captions, cut options
    /// and which array fields may be edited.
    /// </summary>
    [XmlIgnore]
    public StudType StudsType
    {
      get
      {
        return _studsType;
      }

      set
      {
        _studsType = value;
      }
    }

    private StudType _studsType = StudType.NoggingStud;
  }
}
