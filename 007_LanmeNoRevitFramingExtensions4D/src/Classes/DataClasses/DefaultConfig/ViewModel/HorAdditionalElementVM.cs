/*
 * Builds the editable rule list for one extra horizontal framing member and writes the user's
 * edits back into that member's create data and nogging settings. The constructor stores the
 * create data and its nogging settings, and may wrap the type filter before the base class gets
 * it. CreateRuleParameters must run first: it stores the document, fills the list, subscribes
 * PropertyChangedMy to list changes and inserts the offset, split, number and delete rows. While
 * the user edits, PropertyChangedMy keeps captions, read-only flags and dependent values in step.
 * UpdateFromRuleParameters then copies the final values back by rule name.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using LanmeNo.CommonControls.Filtering.Implementations;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.CommonControls.Filtering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
  public class HorAdditionalElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
  {
    /// <summary>
    /// Read once in the constructor from settings.NoggingSettings.Settings. The rule list is built
    /// from it, and UpdateFromRuleParameters writes most edits back into it.
    /// </summary>
    readonly NoggingInfo _noggingSettings;
    readonly AdditionalElementCreateData _createData;
    /// <summary>
    /// Null until CreateRuleParameters runs. The public setter only swaps the reference, so a list
    /// assigned from outside gets no PropertyChangedMy subscription; that is attached only in
    /// CreateRuleParameters.
    /// </summary>
    private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
    /// <summary>
    /// Set by CreateRuleParameters. PropertyChangedMy, Validate and IsPickElementForOffsetEnabled
    /// read it, so until then they see null.
    /// </summary>
    Document _doc;

    public ObservableCollectionEx<RuleParameterExtended> RuleParameters
    {
      get { return _ruleParameters; }
      set { _ruleParameters = value; }
    }

    /// <summary>
    /// Optional outside listener. PropertyChangedMy forwards each rule change to it after handling
    /// the rule itself.
    /// </summary>
    [XmlIgnore]
    public PropertyChangedEventHandler PropertyChangedHandler;

    [XmlIgnore]
    TotalFrame _frame;
    /// <summary>
    /// Set by the caller before CreateRuleParameters, which copies it into _showReason and uses it
    /// to decide whether the number and delete rows are added.
    /// </summary>
    public FormShowReason showReason;
    /// <summary>
    /// Configuration type given at construction. It selects the family filter and decides whether
    /// the plate-only usage filter is added.
    /// </summary>
    readonly ConfigurationType ct;
    FormShowReason _showReason;
    private bool _isVisible = true;
    private StudType _studsType = StudType.HorAdditionalElementStud;
    bool _extendEndsEnabled;
    /// <summary>
    /// The base constructor receives the filter already passed through
    /// InjectAdditionalFilterIfNeeded, so the base's _typesFilter, used later to fill beam types,
    /// is the possibly wrapped one. frame is optional; when it is null, the pick-element rows stay
    /// editable.
    /// </summary>
    public HorAdditionalElementVM(AdditionalElementCreateData settings, TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct, TotalFrame frame = null) :
      base(null, InjectAdditionalFilterIfNeeded(typesFilter, ct), ct)
    {
      _extendEndsEnabled = extendEndsEnabled;
      _noggingSettings = settings.NoggingSettings.Settings;
      _createData = settings;
      _frame = frame;
      this.ct = ct;
    }

    /// <summary>
    /// Static because it runs inside the base constructor call, before any instance field is set.
    /// It wraps the filter with the plate-only usage filter unless the configuration is siding,
    /// WoodLog, or the steel tool is active. In those three cases the filter is returned unchanged.
    /// </summary>
    private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct)
    {
      if (!ct.IsSidingConfiguration() && ct != ConfigurationType.WoodLog && !GLOBAL_STATE.IsSteelTool())
      {
        return new TypesFilterWithAdditionalFilter(typesFilter, FilterByUsage.OnlyPlate, "FilterByUsage.OnlyPlate");
      }
      return typesFilter;
    }

    /// <summary>
    /// Builds the full list in a fixed order: base rules, beam type, slope rotation, short-nogging
    /// flags, array rules, then inserted offset and split rows, then number and delete rows
    /// depending on the show reason. Later steps find their insert positions by rule name, so the
    /// array rules must already be in the list.
    /// </summary>
    public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
    {
      string suffix = string.Empty;
      // Create data without a group id is treated as new. It becomes a one-member group with a
      // fresh GUID and an array count of 1; data that already has an id is left unchanged.
      if (_createData.IsNotNull() && string.IsNullOrWhiteSpace(_createData.GroupUid))
      {
        _createData.NoggingSettings.Settings.Array1.Number = 1;
        _createData.NumberInGroup = 1;
        _createData.GroupUid = Guid.NewGuid().ToString();
      }
      _showReason = showReason;
      List<string> list = GLOBAL_STATE.GetFamilyFilter(doc, ct, false);
      _doc = doc;
      _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
      // Every rule change in the list reaches PropertyChangedMy. With weak events on, the handler
      // is wrapped by MakeWeakSpecial and given a lambda that removes it from the list's
      // PropertyChanged event.
      if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
        _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy,
                h => _ruleParameters.PropertyChanged -= h));
      else
        _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
      CreateRuleParameters(_ruleParameters, doc, suffix, beamCache, list, true, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));
      try
      {
        // The beam type rule is looked up under the group name prefix and refilled from the
        // filtered type cache. The stored TypeUID is kept if it is still offered; otherwise the
        // first offered type is selected. Any failure here is swallowed and leaves the rule as it
        // was.
        RuleParameterExtended ruleParameterExtended = RuleParameters.FindParameter(_noggingSettings.GroupName + "ruleBeamType");
        if (ruleParameterExtended != null)
        {
          DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, beamCache, GLOBAL_STATE.GetCurrentStructuralMaterialType(),
              ruleParameterExtended, new List<string>(), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct), true);
          try
          {
            if (ruleParameterExtended.KeyValues.Any(x => x.Key == _noggingSettings.TypeUID))
            {
              ruleParameterExtended.ValueString = _noggingSettings.TypeUID;
            }
            else
            {
              ruleParameterExtended.ValueString = ruleParameterExtended.KeyValues.FirstOrDefault().Key;
            }
          }
          catch { }
        }
      }
      catch { }
      _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("rotateBySlope", Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"), _noggingSettings.RotateBySlope, GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame || GLOBAL_SETTINGS.OPEN_ALL_TREE, null, false));
      var endareement = RuleParameterExtended.CreateBooleanParameter("ruleUseShortNoggings", Ac.Mui.Localization.GetString("globalCaptionUseShortNoggings"), _noggingSettings.UseShortNoggings, false, null, false);
      _ruleParameters.Add(endareement);
      _ruleParameters.Add(NoggingInfoVM.CreateUseShortNoggings(
              _noggingSettings.BayType));
      // Array rules come from Array1 with number "1", so their names end in 1 (ruleArrayType1,
      // ruleArraySpacing1 and so on). The visibility, caption and insert steps below depend on
      // those names. arrRp is kept so the number row can be added to it later.
      var arrRp = _noggingSettings.Array1.CreateRuleParameters(StudsType, _noggingSettings.RotateBySlope, doc, suffix, ct, Number: "1", IsForHorNoggings: true);
      _ruleParameters.Add(arrRp);

      try
      {
        try
        {
          // Array rows this member does not use are hidden rather than removed, so lookups by
          // name, such as ruleArrayInRows1 in PropertyChangedMy, still find them.
          _ruleParameters.SetVisibilityForParameter("ruleMeasureOffsetsTo1", true);
        }
        catch { }
        _ruleParameters.SetVisibilityForParameter("ruleArrayInRows1", false);
        _ruleParameters.SetVisibilityForParameter("ruleArrayNumber1", false);
        _ruleParameters.SetVisibilityForParameter("ruleBuildInPlaceFromBottom1", false);
        _ruleParameters.SetVisibilityForParameter("ruleBuildInPlaceFromTop1", false);
        _ruleParameters.SetVisibilityForParameter("ruleEmpty1", false);
        _ruleParameters.SetVisibilityForParameter("ruleFrameSide1", false);

        // Calling the handler by hand with null event args applies the caption rules for the
        // current array type and beam type before the user edits anything.
        var rp = _ruleParameters.FindParameter("ruleArrayType1");
        PropertyChangedMy(rp, null);

        var rpbt = _ruleParameters.FindParameter("ruleBeamType");
        PropertyChangedMy(rpbt, null);
      }
      catch { }
      try
      {
        if (_createData.IsNotNull())
        {
          // A blank spacer rule. The same object is inserted twice below, once on each side of the
          // offset rows.
          RuleParameterExtended emp = RuleParameterExtended.CreateEmptyRule();

          var cmd = new RuleParameterExtendedWithCommand()
          {
            Name = "pickElementToOffsetFrom",
            Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
            Command = new Wpf.Extensions.Base.RelayCommandWithRS(o => CommandClicked(), o => true),
            CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
          };

          var rp = RuleParameterExtended.CreateLength(doc, "offsetFromSelectedElementRule", Ac.Mui.Localization.GetString("globalCaptionOffsetFromSelectedElement"), _createData.OffsetFromSelectedElement, suffix, true, false);
          // The offset length is checked with Validator.ValidateDouble through a weak callback.
          rp.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

          // The pick button and the offset length share one read-only state. Both are locked when
          // a group end stud can no longer be found in the frame.
          cmd.ReadOnly = rp.ReadOnly = !IsPickElementForOffsetEnabled(_createData, _frame);

          // Each insert looks up ruleArraySpacing1 again, and each insert pushes it down one
          // place. Starting at index i, the rows land at i through i+3 in this order: blank,
          // offset, pick button, blank, with spacing now at i+4.
          _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), emp);
          _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), rp);
          _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), cmd);
          _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), emp);
        }
      }
      catch { }
      if (_createData.IsNotNull())
      {
        try
        {

          // Inserted just above ruleArrayOffset1. PropertyChangedMy locks it to false when the bay
          // type is Short.
          RuleParameterExtended splitCrossedStuds = RuleParameterExtended.CreateBooleanParameter("splitCrossedStudsRule", Ac.Mui.Localization.GetString("globalCaptionSplitCrossedStuds"), _createData.SplitCrossedStuds, true);
          _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArrayOffset1"), splitCrossedStuds);
        }
        catch { }
      }
      // The number row appears only when configuring a type before placement or when modifying an
      // instance. It is added to arrRp, not to the top-level list.
      if (showReason == FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration ||
          showReason == FormShowReason.ModifyInstanceConfiguration)
      {
        try
        {
          // Defaults to 1 when there is no create data.
          int elementNumber = 1;
          if (_createData.IsNotNull())
          {
            elementNumber = _createData.Number;
          }

          // The tooltip text carries the allowed range. PropertyChangedMy rewrites it, together
          // with the caption, when the rows flag changes.
          RuleParameterExtended ruleParameterExtended = new RuleParameterExtended
          {
            Name = "numberRule",
            Caption = Ac.Mui.Localization.GetString("globalCaptionNumber"),
            ValueString = Convert.ToString(elementNumber),
            ToolTipDescription = "maximum500;minimum1",
          };
          // In a rows situation, judged from Rotate90 and ArrayInRows, the caption becomes the
          // number of rows.
          if (AdditionalElementCreateData.IsRowSituation(_noggingSettings.Rotate90, _noggingSettings.Array1.ArrayInRows))
          {
            ruleParameterExtended.Caption = Ac.Mui.Localization.GetString(@"globalCaptionNumberOfRows");
          }
          ruleParameterExtended.SetDataType(typeof(int));

          arrRp.Add(ruleParameterExtended);
        }
        catch { }
      }
      // The delete row is added only when modifying an existing instance. UpdateFromRuleParameters
      // reads its value back into DeleteGroup.
      if (_createData.IsNotNull() &&
          showReason == FormShowReason.ModifyInstanceConfiguration)
      {
        RuleParameterExtended ruleParameterExtended = new RuleParameterExtended
        {
          Name = "deledeGroupRule",
          Caption = Ac.Mui.Localization.GetString("buttonDelete"),
          ValueString = Convert.ToString(_createData.DeleteGroup),
        };
        ruleParameterExtended.SetDataType(typeof(bool));

        _ruleParameters.Add(ruleParameterExtended);
      }

      // Runs the short-nogging rule through the handler once, so base.PropertyChanged and any
      // outside listener see its loaded value.
      PropertyChangedMy(endareement, null);
    }

    /// <summary>
    /// Returns false when a group end segment, resolved from its split stud uid, can no longer be
    /// found in the frame by segment uid; the search passes true as its last argument. The check
    /// runs only when _frame is set, and any exception leaves the result true.
    /// </summary>
    private bool IsPickElementForOffsetEnabled(AdditionalElementCreateData additionalElementCreateData, TotalFrame frame)
    {
      bool enabled = true;
      bool enabled2 = true;
      try
      {
        if (_frame != null)
        {
          VerticalFrameSegment vsStart = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, _doc, additionalElementCreateData.StartSegment.SegmentBeamUID);

          VerticalFrameSegment vsEnd = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, _doc, additionalElementCreateData.EndSegment.SegmentBeamUID);

          var removedStud = true;

          if (vsStart.IsNotNull() && SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, _doc, vsStart.UID, removedStud).IsNull())
          {
            enabled = false;
          }
          if (vsEnd.IsNotNull() && SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, _doc, vsEnd.UID, removedStud).IsNull())
          {
            enabled2 = false;
          }
        }
      }
      catch { }
      return enabled && enabled2;
    }
    /// <summary>
    /// Offers every BraceAddPossiton value except ToCenterSided and Invalid. Each value is keyed by
    /// its enum name, so UpdateFromRuleParameters can parse the selection back with Enum.Parse.
    /// </summary>
    public static RuleParameterExtended CreateFrameSideRule(BraceAddPossiton value, string nameSuffix = "")
    {
      RuleParameterExtended ruleParameterExtended = new RuleParameterExtended
      {
        Name = "ruleFrameSide" + nameSuffix,
        Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide"),
      };
      foreach (BraceAddPossiton braceAddPossiton in Enum.GetValues(typeof(BraceAddPossiton)))
      {
        if (braceAddPossiton != BraceAddPossiton.ToCenterSided &&
            braceAddPossiton != BraceAddPossiton.NONE)
        {
          ruleParameterExtended.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), braceAddPossiton), BraceAddPossitonUtils.GetCaption(braceAddPossiton, StudType.INVALID));
        }
      }
      ruleParameterExtended.ValueString = Enum.GetName(typeof(BraceAddPossiton), value);
      ruleParameterExtended.SetDataType(typeof(string));
      return ruleParameterExtended;
    }
    void CommandClicked()
    {

    }
    /// <summary>
    /// Copies edited values back into the create data and nogging settings, reading each rule by
    /// name. The four create-data fields share one try, so a failure on one, for example a missing
    /// numberRule, skips the fields after it. Each later step has its own try, so the remaining
    /// steps still run.
    /// </summary>
    public void UpdateFromRuleParameters(Document doc)
    {
      try
      {
        if (_createData.IsNotNull())
        {
          _createData.SplitCrossedStuds = this.RuleParameters.UpdateBoolean("splitCrossedStudsRule", _createData.SplitCrossedStuds);
          _createData.OffsetFromSelectedElement = this.RuleParameters.UpdateDoubleLength("offsetFromSelectedElementRule", doc, _createData.OffsetFromSelectedElement);
          _createData.Number = this.RuleParameters.FindParameter("numberRule").GetValueInteger(_createData.Number);
          _createData.DeleteGroup = this.RuleParameters.FindParameter("deledeGroupRule").GetValueBoolean();
        }
      }
      catch { }
      try
      {
        // The rule holds an enum name, which is parsed back into AddToSide.
        _noggingSettings.AddToSide = (BraceAddPossiton)Enum.Parse(typeof(BraceAddPossiton), _ruleParameters.FindParameter("ruleFrameSide").GetValueString());
      }
      catch { }
      try
      {
        _noggingSettings.UseShortNoggings = _ruleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean();
      }
      catch { }
      try
      {
        _noggingSettings.BayType = _ruleParameters.UpdateEnum<NoggingBayType>("BayType", _noggingSettings.BayType);
      }
      catch { }
      try
      {
        _noggingSettings.Array1.UpdateFromRuleParameters(RuleParameters, doc, "1");
      }
      catch { }
      try
      {
        // InsertNoggings is always set to true on update, whatever the rules say.
        _noggingSettings.InsertNoggings = true;
      }
      catch
      {
      }
      try
      {
        _noggingSettings.RotateBySlope = _ruleParameters.FindParameter("rotateBySlope").GetValueBoolean();
      }
      catch { }
      try
      {
        _noggingSettings.UseAlternatingOffset = _ruleParameters.FindParameter("ruleUseAlternating").GetValueBoolean();
      }
      catch { }
      // Unlike the steps above, this is not wrapped in a try. An exception here skips the
      // NoggingInfoVM updates below and reaches the caller.
      _noggingSettings.AlternatingOffset = _ruleParameters.UpdateDoubleLength("AlternatingOffset", _doc, _noggingSettings.AlternatingOffset);
      // Shared NoggingInfoVM helpers read the cripple, sloped-stud, structural-filter and
      // diagonal-placement rules into the same settings object.
      NoggingInfoVM.UpdateRuleCrossDiagonalCripple(_noggingSettings, RuleParameters);
      NoggingInfoVM.UpdateRuleCrossVerticalCripple(_noggingSettings, RuleParameters);
      NoggingInfoVM.UpdateRuleCrossTopBottomSlopedStud(_noggingSettings, RuleParameters);
      NoggingInfoVM.UpdateRuleFrameHostStructuralFilterRule(RuleParameters, _noggingSettings);
      NoggingInfoVM.UpdateDiagonalNoggingPlacementTypRule(RuleParameters, _noggingSettings);
    }
    /// <summary>
    /// Central change handler. Every rule change first goes to base.PropertyChanged, then the rule
    /// name selects extra work, and finally the change is forwarded to PropertyChangedHandler.
    /// Senders that are not rules are ignored, and any exception is swallowed, which also stops the
    /// forward.
    /// </summary>
    public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        if (sender is RuleParameterExtended param)
        {

          base.PropertyChanged(param, _doc, RuleParameters);
          // The offset caption follows the array direction: FromTop gives the top-face caption,
          // FromBottom gives the bottom-face caption, and any other value gives the plain offset
          // caption.
          if (param.Name == "ruleArrayType1")
          {
            try
            {
              var val = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom),
                  _ruleParameters.FindParameter("ruleArrayType1").GetValueString());
              if (val == ArrayFromTopBottom.FromTop)
              {
                _ruleParameters.SetCaptionForParameter(
                    "ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement"));
              }
              else if (val == ArrayFromTopBottom.FromBottom)
              {
                _ruleParameters.SetCaptionForParameter(
                    "ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement"));
              }
              else
              {
                _ruleParameters.SetCaptionForParameter(
                    "ruleArrayOffset1", Ac.Mui.Localization.GetString("globalCaptionOffset"));
              }
            }
            catch { }
          }
          // Slope rotation adds or removes the horizontal option in the offset calculation type.
          // It then reapplies the same offset caption as for the array type.
          if (param.Name == "rotateBySlope")
          {
            NoggingInfoVM.RemoveAddHorizontallyOptionToOffsetCalculationType(RuleParameters, param.GetValueBoolean());
            try
            {
              var val = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom),
                    _ruleParameters.FindParameter("ruleArrayType1").GetValueString());
              if (val == ArrayFromTopBottom.FromTop)
              {
                _ruleParameters.SetCaptionForParameter(
                    "ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement"));
              }
              else if (val == ArrayFromTopBottom.FromBottom)
              {
                _ruleParameters.SetCaptionForParameter(
                    "ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement"));
              }
              else
              {
                _ruleParameters.SetCaptionForParameter(
                    "ruleArrayOffset1", Ac.Mui.Localization.GetString("globalCaptionOffset"));
              }
            }
            catch { }
          }
          // Does nothing when there is no number row. Otherwise the Rotate90 rule is combined with
          // the rows flag. In a rows situation the number row shows rows with a 500 limit and
          // spacing is locked; otherwise it shows the plain caption with a 100 limit and spacing
          // is unlocked.
          if (param.Name == "ruleArrayInRows1" || param.Name == "ruleRotate90")
          {
            var rpNum = _ruleParameters.FindParameter("numberRule");
            if (rpNum != null)
            {
              var rpInRow = _ruleParameters.FindParameter("ruleArrayInRows1");
              if (param.Name == "ruleArrayInRows1")
              {
                param = _ruleParameters.FindParameter("ruleRotate90");
              }
              else
              {
                rpInRow.ReadOnly = !AdditionalElementCreateData.IsRowSituation(param.GetValueBoolean(), true);
              }

              if (AdditionalElementCreateData.IsRowSituation(param.GetValueBoolean(), rpInRow.GetValueBoolean()))
              {
                rpNum.Caption = Ac.Mui.Localization.GetString(@"globalCaptionNumberOfRows");
                rpNum.ToolTipDescription = "maximum500;minimum1";
                try
                {
                  _ruleParameters.SetReadOnlyForParameter("ruleArraySpacing1", true);
                }
                catch { }
              }
              else
              {
                rpNum.Caption = Ac.Mui.Localization.GetString("globalCaptionNumber");
                rpNum.ToolTipDescription = "maximum100;minimum1";
                try
                {
                  _ruleParameters.SetReadOnlyForParameter("ruleArraySpacing1", false);
                }
                catch
                {
                }
              }
            }
          }
          else if (param.Name == "BayType")
          {
            try
            {
              // A Short bay forces split crossed studs to false and locks it. Any other bay type
              // unlocks it but keeps its current value. Nothing happens when the split row was not
              // added.
              var splitStuds = _ruleParameters.FindParameter("splitCrossedStudsRule");
              if (splitStuds != null)
              {
                if ((NoggingBayType)Enum.Parse(typeof(NoggingBayType), param.GetValueString()) ==
                        NoggingBayType.Short)
                {
                  splitStuds.ValueString = false.ToString();
                  splitStuds.ReadOnly = true;
                }
                else if (splitStuds.ReadOnly)
                {
                  splitStuds.ReadOnly = false;
                }
              }
            }
            catch { }
          }
          if (PropertyChangedHandler.IsNotNull())
          {
            PropertyChangedHandler(sender, e);
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Reads and writes the nogging settings' GroupName directly. CreateRuleParameters also uses it
    /// as the prefix of the beam type rule name.
    /// </summary>
    public string GroupName
    {
      get
      {
        return _noggingSettings.GroupName;
      }
      set
      {
        _noggingSettings.GroupName = value;
      }
    }

    [XmlIgnore]
    public bool IsVisible
    {
      get { return _isVisible; }
      set { _isVisible = value; }
    }
    /// <summary>
    /// Only deltaY_Rule is checked; for every other rule the result stays null. The constant is
    /// passed as the read fallback and then compared against the result, and a negative entry sets
    /// the positive-value message.
    /// </summary>
    public string Validate(RuleParameterExtended rp)
    {
      string result = null;
      try
      {
        double none = -9.912399e+06;
        if (rp.Name == "deltaY_Rule")
        {
          double inputValue = rp.GetLenghtValueDoubleFromDoubleOfFractional(_doc, none);
          if (DoubleUtilities.IsDoublesEqual(inputValue, none))
            result = Ac.Mui.Localization.GetString("messageEnterNumericValue");
          else if (inputValue < 0)
            result = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
        }
      }
      catch { }
      return result;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Always returns Nogging; the empty setter ignores any assignment.
    /// </summary>
    [XmlIgnore]
    public string TAG
    {
      get
      {
        return "Nogging";
      }
      set { }
    }

    public string DisplayName { get; set; }

    /// <summary>
    /// Stud type passed to the array rule builder in CreateRuleParameters. It must be set before
    /// that call to affect the array rules.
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
  }
}
