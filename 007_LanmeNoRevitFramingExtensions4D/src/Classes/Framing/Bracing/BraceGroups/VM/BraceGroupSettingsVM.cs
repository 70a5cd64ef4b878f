/*
 * Builds the editable option tree for one brace group and copies the edited values back into its
 * BraceGroupSettings. CreateRuleParameters must run first. It makes three group parameters
 * (diagonals, horizontal noggings, general settings), each holding its child options as a
 * collection. It also makes a flat _allParameters list of every parameter, and all later lookups
 * search that list by name. The diagonal member type options come from the inherited type-info
 * logic; the horizontal type options come from a second CommonTypeInfoBaseVM over the settings'
 * HorizontalType. Each edit goes to PropertyChangedMy, which switches read-only and visibility
 * flags and forwards the event, and UpdateFromRuleParameters writes all values back.
 */
using Ac.Mui;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
    /// <summary>
    /// Extends the common type-info logic, which here serves the diagonal member type, with the
    /// horizontal type and the options specific to a brace group.
    /// </summary>
    public class BraceGroupSettingsVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Type-info view model over _base.HorizontalType, using the name prefix
        /// "HorizontalTypeVm". It is created only in CreateRuleParameters, so it is null before
        /// that call.
        /// </summary>
        private CommonTypeInfoBaseVM _horizontalTypeVm;
        /// <summary>
        /// Settings object edited in place; UpdateFromRuleParameters writes every value back into
        /// it.
        /// </summary>
        private BraceGroupSettings _base;
        /// <summary>
        /// Captured by CreateRuleParameters and passed on to the inherited change handler.
        /// </summary>
        private Document _doc;
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        /// <summary>
        /// Holds only the three group parameters; their children live in each group's ValueObject
        /// collection.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// Flat list of every parameter, groups included. The change handler is attached to it, and
        /// every name lookup and write-back searches it.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _allParameters;
        /// <summary>
        /// Passed to the family filter and to both extend-ends parameters.
        /// </summary>
        private bool _extendEndsEnabled;
        private StudType _studsType = StudType.BracingGroupStud;
        /// <summary>
        /// The constructor always overwrites this default.
        /// </summary>
        private FormShowReason _showReason = FormShowReason.ModifyInstanceConfiguration;

        /// <summary>
        /// Only stores the arguments; no parameter exists until CreateRuleParameters runs.
        /// </summary>
        public BraceGroupSettingsVM(BraceGroupSettings settings, FormShowReason showReason , TypesFilter typesFilter, ConfigurationType ct, bool extendEndsEnabled) : base(settings, typesFilter, ct)
        {
            this._extendEndsEnabled = extendEndsEnabled;
            this._base = settings;
            this._showReason = showReason;
        }

        public string DisplayName { get; set; }
        /// <summary>
        /// Reads through to the settings and ignores assignments. Its value is also the prefix used
        /// to find the diagonal type parameters, for example GroupName + "ruleBeamType".
        /// </summary>
        public string GroupName { get => _base.GroupName; set { } }

        private bool _isVisible = true;
        [XmlIgnore]
        public bool IsVisible { get { return _isVisible; } set { _isVisible = value; } }

        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        [XmlIgnore]
        public string TAG { get { return "Brace Group"; } set { } }

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get { return _ruleParameters; } set { _ruleParameters = value; } }

        /// <summary>
        /// Replaces both lists with new ones on each call, so parameters and handlers from an
        /// earlier call are not reused.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            _allParameters = new ObservableCollectionEx<RuleParameterExtended>();

            ObservableCollectionEx<RuleParameterExtended> groupDiagonals = new ObservableCollectionEx<RuleParameterExtended>();
            ObservableCollectionEx<RuleParameterExtended> groupHorizontals = new ObservableCollectionEx<RuleParameterExtended>();
            ObservableCollectionEx<RuleParameterExtended> groupSettings = new ObservableCollectionEx<RuleParameterExtended>();

            // Each group node carries its child collection as ValueObject, which is how the three
            // sections nest under _ruleParameters.
            RuleParameterExtended rpDiagonalBracingGroup = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "diagonalBracingGroup",
                Caption = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionDiagonalBracing"),
                ValueObject = groupDiagonals
            };


            RuleParameterExtended rpHorizontalBracingGroup = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "horizontalBracingGroup",
                Caption = Localization.GetString("globalCaptionNogging1Floor"),
                ValueObject = groupHorizontals
            };

            RuleParameterExtended rpOtherParameters = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "otherParametersGroup",
                Caption = Localization.GetString("globalCaptionSettings"),
                ValueObject = groupSettings
            };

            _ruleParameters.Add(rpDiagonalBracingGroup);

            _ruleParameters.Add(rpHorizontalBracingGroup);
            _ruleParameters.Add(rpOtherParameters);

            // The handler is attached to _allParameters before any parameter is added. In the weak
            // variant, the lambda tells the wrapper how to detach itself from
            // _allParameters.PropertyChanged.
            if(GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                _allParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _allParameters.PropertyChanged -= h));
            else
                _allParameters.SetPropertyChangedEventHandler(PropertyChangedMy);

            // DIAGONALS
            groupDiagonals.Add(RuleParameterExtended.CreateBooleanParameter("AddDiagonalBracing", Localization.GetString("globalCaptionAddDiagonalBracing"), _base.AddDiagonalBracing, true, null));
            bool showSpecificOptions = true;
            // The inherited builder adds the diagonal type options with a null prefix. The
            // horizontal builder uses "HorizontalTypeVm", which keeps the two sets of names apart.
            CreateRuleParameters(groupDiagonals, doc, lengthFormat, beamCache,GLOBAL_STATE.GetFamilyFilter(doc, ct, true, _extendEndsEnabled), showSpecificOptions,
                false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true), null, true, false, true, true, false);
            // AddDiagonalsChanged later finds these by group GroupName for the rotate options and
            // by the name GroupName + "rpExtendEnds" for extend ends.
            groupDiagonals.Add(CreateRotate90Parameter(ct));
            groupDiagonals.Add(CreateExtendEndsParameter(this.GroupName, _extendEndsEnabled));
            groupDiagonals.Add(CreateRotate180Parameter());
            groupDiagonals.Add(RuleParameterExtended.CreateBooleanParameter("addLastDiagonalRule", Localization.GetString("globalCaptionAddLastDiagonal"), _base.AddLastDiagonal, true, null));

            // HORIZONTALS
            groupHorizontals.Add(RuleParameterExtended.CreateBooleanParameter("AddBridgingNogging", Localization.GetString("globalCaptionBridgingNogging"), _base.AddBridgingNogging, true, null));

            RuleParameterExtended rp = RuleParameterExtended.CreateBooleanParameter("AutomaticallyRotateStuds", Localization.GetString("globalCaptionutomaticallyRotateStuds"), _base.AutomaticallyRotateStuds, true, null);
            // Shown only in the steel tool, or when OPEN_ALL_TREE forces every option open.
            rp.IsVisible = GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
            groupHorizontals.Add(rp);

            // A separate view model builds the horizontal type options with the prefix
            // "HorizontalTypeVm", so lookups such as "HorizontalTypeVmruleBeamType" reach them and
            // not the diagonal ones.
            _horizontalTypeVm = new CommonTypeInfoBaseVM(_base.HorizontalType, _typesFilter, ct);
            _horizontalTypeVm.CreateRuleParameters(groupHorizontals, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc,ct, true, _extendEndsEnabled),showSpecificOptions, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, true), "HorizontalTypeVm", true, true, true, true, false);
            groupHorizontals.Add(_horizontalTypeVm.CreateRotate90Parameter(ct));
            groupHorizontals.Add(_horizontalTypeVm.CreateExtendEndsParameter(this._base.HorizontalType.GroupName, _extendEndsEnabled));
            groupHorizontals.Add(_horizontalTypeVm.CreateRotate180Parameter());
            // Hidden for wall frames (written ElementHost, a kind FrameHostType lacks), unless OPEN_ALL_TREE is set.
            RuleParameterExtended rotParameter = new RuleParameterExtended()
            {
                Name = "rotateBySlope",
                Caption = Localization.GetString("globalCaptionRotateBySlope"),
                ValueString = Convert.ToString(_base.RotateBySlope),
                IsVisible = !GLOBAL_STATE.IsWall() || GLOBAL_SETTINGS.OPEN_ALL_TREE
            };
            // The value is kept as the text from Convert.ToString; UpdateFromRuleParameters reads
            // it back with UpdateBoolean.
            rotParameter.SetDataType(typeof(bool));
            groupHorizontals.Add(rotParameter);


            groupHorizontals.Add(RuleParameterExtended.CreateBooleanParameter("addEverySecondHorizontalRule", Localization.GetString("globalCaptionAddEveySecond"), _base.AddEverySecondHorizontal, true, null));
            // The last argument is the negation of AddEverySecondHorizontal, the same expression
            // PropertyChangedMy uses for this option's read-only flag.
            groupHorizontals.Add(RuleParameterExtended.CreateBooleanParameter("EverySecondHorizontalStartsFromEvenNumber", Localization.GetString("globalCaptionEverySecondHorizontalStartsFromEvenNumber"), _base.EverySecondHorizontalStartsFromEvenNumber, true, null, !_base.AddEverySecondHorizontal));
            groupHorizontals.Add(RuleParameterExtended.CreateBooleanParameter("addHorizontalAsInvisibleRule", Localization.GetString("globalCaptionAddAsInvisible"), _base.AddHorizontalAsInvisible, true, null));

            // SETTINGS
            groupSettings.Add(RuleParameterExtended.CreateBooleanParameter("measureFromConnectedElementsAtEndRule", Localization.GetString("globalCaptionCalculationFromBottomPlateAxis"), _base.MeasureFromBottomPlateAxis, true, null));
            groupSettings.Add(RuleParameterExtended.CreateBooleanParameter("KeepSameAngle", Localization.GetString("globalCaptionCalculationKeepSameAngle"), _base.KeepSameAngle, true, null));

            RuleParameterExtended rpSpacingType = new RuleParameterExtended();
            rpSpacingType.Name = "ruleSpacingType";
            rpSpacingType.Caption = Localization.GetString("globalCaptionCrippleSpacingType");
            // One entry per enum member. The key is the member name, the same form ValueString is
            // set to, and the text is the caption.
            foreach (BraceGroupSpacingType st in Enum.GetValues(typeof(BraceGroupSpacingType)))
            {
                rpSpacingType.AddKeyValue(Enum.GetName(typeof(BraceGroupSpacingType), st), BraceGroupSpacingTypeUtils.GetCaption(st));
            }
            rpSpacingType.ValueString = Enum.GetName(typeof(BraceGroupSpacingType), _base.SpacingType);
            rpSpacingType.SetDataType(typeof(string));
            groupSettings.Add(rpSpacingType);

            // ValidateAngle checks edits of the angle; only the FixedAngle spacing type shows it.
            RuleParameterExtended rpAngle = RuleParameterExtended.CreateDoubleAngleParameter("ruleAngle", Localization.GetString("globalCaptionAngle"), _base.Angle, doc);
            rpAngle.ValidationCallback = new LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateAngle, false);
            groupSettings.Add(rpAngle);

            // Shown only for the fixed-number spacing types. The tooltip text carries the range 1
            // to 100.
            RuleParameterExtended rpFixedCount = new RuleParameterExtended()
            {
                Name = "ruleFixedCount",
                Caption = Localization.GetString("globalCaptionFixedNumber"),
                ValueString = Convert.ToString(_base.FixedCount),
                ToolTipDescription = "maximum100;minimum1"
            };
            rpFixedCount.SetDataType(typeof(int));
            groupSettings.Add(rpFixedCount);

            // Spacing and vertical offset are length values checked by
            // ValidateDoubleValuePossitive.
            RuleParameterExtended rpSpacing = RuleParameterExtended.CreateLength(doc, "ruleSpacing", Localization.GetString("globalCaptionSpacing"), _base.Spacing, lengthFormat);
            rpSpacing.ValidationCallback = new LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive, false);
            groupSettings.Add(rpSpacing);

            RuleParameterExtended rpOffset = RuleParameterExtended.CreateLength(doc, "ruleOffset", Localization.GetString("globalCaptionVerticalOffsetBrace"), _base.Offset, lengthFormat);
            rpOffset.ValidationCallback = new LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction.WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive, false);
            groupSettings.Add(rpOffset);

            // Reads .Value, so if OffsetForTwoDiagonalBracesJoin has no value this throws and the
            // rest of the tree is not built.
            groupSettings.Add(RuleParameterExtended.CreateDoubleLengthParameter("OffsetForTwoDiagonalBracesJoin", Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionVerticalOffsetBetweenToDiagonalBraces"), _base.OffsetForTwoDiagonalBracesJoin.Value, doc));

            RuleParameterExtended rpCutStudsType = new RuleParameterExtended();
            rpCutStudsType.Name = "ruleCutStudsType";
            rpCutStudsType.Caption = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionBracing");
            // Both cut-type lists offer every BridgingCutType, with captions for the
            // BracingVertical subtype.
            foreach (BridgingCutType nsp in Enum.GetValues(typeof(BridgingCutType)))
            {
                rpCutStudsType.AddKeyValue(Enum.GetName(typeof(BridgingCutType), nsp),BridgingCutTypeUtils.GetCutTypeCaption(nsp, BridgingCutTypeSubTypes.BracingVertical));
            }
            rpCutStudsType.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutStuds);
            rpCutStudsType.SetDataType(typeof(string));
            groupSettings.Add(rpCutStudsType);

            RuleParameterExtended rpCutStudsTypeHorizontal = new RuleParameterExtended();
            rpCutStudsTypeHorizontal.Name = "cutStudsTypeHorizontal";
            rpCutStudsTypeHorizontal.Caption = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionLocationOnNoggingStud");
            foreach (BridgingCutType nsp in Enum.GetValues(typeof(BridgingCutType)))
            {
                rpCutStudsTypeHorizontal.AddKeyValue(Enum.GetName(typeof(BridgingCutType), nsp), BridgingCutTypeUtils.GetCutTypeCaption(nsp, BridgingCutTypeSubTypes.BracingVertical));
            }
            rpCutStudsTypeHorizontal.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutStudsHorizontal);
            rpCutStudsTypeHorizontal.SetDataType(typeof(string));
            groupSettings.Add(rpCutStudsTypeHorizontal);


            RuleParameterExtended rpAddToSide = new RuleParameterExtended()
            {
                Name = "addToSideRule",
                Caption = Classes.Utils.FramingLocalizationUtils.GetString("globalCaptionFrameSide"),
            };
            // Only positions that IsValidForUserInterface accepts for VerAdditionalElementStud are
            // offered; their captions are taken for BracingGroupStud.
            foreach (Brace.BraceAddPossiton add in Enum.GetValues(typeof(Brace.BraceAddPossiton)))
            {
                if(Brace.BraceAddPossitonUtils.IsValidForUserInterface(add, StudType.VerAdditionalElementStud))
                    rpAddToSide.AddKeyValue(Enum.GetName(typeof(Brace.BraceAddPossiton), add),
                        Brace.BraceAddPossitonUtils.GetCaption(add, StudType.BracingGroupStud));
            }
            rpAddToSide.ValueString = Enum.GetName(typeof(Brace.BraceAddPossiton), _base.AddToSide);
            rpAddToSide.SetDataType(typeof(string));
            groupSettings.Add(rpAddToSide);

            // The delete option exists only when an existing instance is being modified.
            if (_showReason == FormShowReason.ModifyInstanceConfiguration)
            {
                // This name must match the key "deledeGroupRule" read in UpdateFromRuleParameters,
                // character for character.
                RuleParameterExtended deleteGroupRule = new RuleParameterExtended()
                {
                    Name = "deledeGroupRule",
                    Caption = Localization.GetString("buttonDelete"),
                    ValueString = Convert.ToString(_base.DeleteGroup),
                };
                deleteGroupRule.SetDataType(typeof(bool));
                groupSettings.Add(deleteGroupRule);
            }


            // None of the helper calls below looks for it.
            RuleParameterExtended rpBuildInPlace = new RuleParameterExtended()
            {
                Name = "ruleBuildInPlace",
                Caption = Localization.GetString("labelBuildInPlace"),
                ValueString = Convert.ToString(_base.BuildInPlace),
            };
            rpBuildInPlace.SetDataType(typeof(bool));
            groupSettings.Add(rpBuildInPlace);


            // Fills the flat list; from here on name lookups succeed. Names must be unique across
            // the whole list, because every lookup takes the first match.
            _allParameters.AddRange(_ruleParameters);
            _allParameters.AddRange(groupDiagonals);
            _allParameters.AddRange(groupHorizontals);
            _allParameters.AddRange(groupSettings);

            // These helpers search _allParameters, so they run once every parameter is in it. A
            // switched-off section locks its options; a switched-on one keeps them as built.
            if (!_base.AddBridgingNogging)
                AddHorizonatalsChanged(false);
            if (!_base.AddDiagonalBracing)
                AddDiagonalsChanged(false);
            SpacingTypeChanged(_base.SpacingType);

            // beam type , rotate by slope fix
            DefaultFrameInfoWPF.RetriggerRuleParameter(_ruleParameters.FindParameter(GroupName + "ruleBeamType"));
            _horizontalTypeVm.PropertyChanged(_ruleParameters.FindParameter("HorizontalTypeVmruleBeamType"),_doc,RuleParameters,"HorizontalTypeVm");

            // Just refreshes everything.
            PropertyChangedMy(rpSpacingType, new PropertyChangedEventArgs("ruleSpacingType"));
        }

        /// <summary>
        /// Needs CreateRuleParameters first, since every value is read from _allParameters. The
        /// diagonal type and its rotate options are written first, then the horizontal type, then
        /// the group fields.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(_allParameters, doc);
            UpdateFromRotateRuleParameters(_allParameters);

            // Any failure in the horizontal write-back is swallowed, so the group fields below are
            // still written.
            try
            {
                _horizontalTypeVm.UpdateFromRuleParameters(_allParameters, doc);
                _horizontalTypeVm.UpdateFromRotateRuleParameters(_allParameters);
            }
            catch
            {
                //ignore, something is wrong with horizontal type updates
            }

            // Runs in order inside one try. If a read throws, the fields assigned before it keep
            // their new values and the fields after it keep their old ones.
            try
            {
                // Each call gets the parameter name and the current value; the names are those set
                // in CreateRuleParameters.
                _base.AddToSide = _allParameters.UpdateEnum<Brace.BraceAddPossiton>("addToSideRule", _base.AddToSide);
                _base.RotateBySlope = _allParameters.UpdateBoolean("rotateBySlope", _base.RotateBySlope);

                _base.AddBridgingNogging = _allParameters.UpdateBoolean("AddBridgingNogging", _base.AddBridgingNogging);
                _base.AddDiagonalBracing = _allParameters.UpdateBoolean("AddDiagonalBracing", _base.AddDiagonalBracing);
                // Uses the same read as the change handler, so both see the spacing type the same
                // way.
                _base.SpacingType = this.GetSpacingType();
                _base.Spacing = _allParameters.UpdateDoubleLength("ruleSpacing", doc, _base.Spacing);
                _base.Angle = _allParameters.UpdateDoubleAngle("ruleAngle", doc, _base.Angle);
                _base.Offset = _allParameters.UpdateDoubleLength("ruleOffset", doc, _base.Offset);

                // Whatever UpdateDoubleLength returns is assigned to
                // OffsetForTwoDiagonalBracesJoin; its .Value is only the current value passed in.
                _base.OffsetForTwoDiagonalBracesJoin = _allParameters.UpdateDoubleLength("OffsetForTwoDiagonalBracesJoin", doc, _base.OffsetForTwoDiagonalBracesJoin.Value);

                _base.DeleteGroup = _allParameters.UpdateBoolean("deledeGroupRule", _base.DeleteGroup);
                _base.AddEverySecondHorizontal = _allParameters.UpdateBoolean("addEverySecondHorizontalRule", _base.AddEverySecondHorizontal);
                _base.EverySecondHorizontalStartsFromEvenNumber = _allParameters.UpdateBoolean("EverySecondHorizontalStartsFromEvenNumber", _base.EverySecondHorizontalStartsFromEvenNumber);
                _base.AddHorizontalAsInvisible = _allParameters.UpdateBoolean("addHorizontalAsInvisibleRule", _base.AddHorizontalAsInvisible);
                _base.MeasureFromBottomPlateAxis = _allParameters.UpdateBoolean("measureFromConnectedElementsAtEndRule", _base.MeasureFromBottomPlateAxis);
                _base.KeepSameAngle = _allParameters.UpdateBoolean("KeepSameAngle", _base.KeepSameAngle);
                _base.AddLastDiagonal = _allParameters.UpdateBoolean("addLastDiagonalRule", _base.AddLastDiagonal);

                _base.AutomaticallyRotateStuds = _allParameters.UpdateBoolean("AutomaticallyRotateStuds", _base.AutomaticallyRotateStuds);
                _base.CutStuds = _allParameters.UpdateEnum<BridgingCutType>("ruleCutStudsType", _base.CutStuds);
                _base.CutStudsHorizontal = _allParameters.UpdateEnum<BridgingCutType>("cutStudsTypeHorizontal", _base.CutStudsHorizontal);
                _base.FixedCount = _allParameters.UpdateInt("ruleFixedCount", _base.FixedCount);
                _base.BuildInPlace = _allParameters.UpdateBoolean("ruleBuildInPlace", _base.BuildInPlace);

            }
            catch
            {
                // just ignore
            }
        }

        /// <summary>
        /// Reads the selected spacing type from _allParameters, passing the stored value along.
        /// Both the write-back and the change handler use it.
        /// </summary>
        private BraceGroupSpacingType GetSpacingType()
        {
            return _allParameters.UpdateEnum<BraceGroupSpacingType>("ruleSpacingType", _base.SpacingType);
        }

        /// <summary>
        /// Handles changes of any parameter in _allParameters; senders of other types are ignored
        /// and not forwarded.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp)
            {
                // The common type-info handling runs first for every parameter, before the checks
                // below for parameters specific to a brace group.
                base.PropertyChanged(rp, _doc, _allParameters);

                if(rp.Name == "AddBridgingNogging")
                {
                    AddHorizonatalsChanged(rp.GetValueBoolean());
                }
                else if (rp.Name == "AddDiagonalBracing")
                {
                    AddDiagonalsChanged(rp.GetValueBoolean());
                }
                else if (rp.Name == "ruleSpacingType")
                {
                    SpacingTypeChanged(GetSpacingType());
                }
                else if(rp.Name == "addEverySecondHorizontalRule")
                {
                    // The dependent option is read-only when every-second is unchecked or is
                    // itself read-only. Example: with horizontals off, every-second is read-only,
                    // so the dependent option stays locked even if every-second is checked.
                    SetReadOnlyFlag("EverySecondHorizontalStartsFromEvenNumber", !rp.GetValueBoolean() || rp.ReadOnly);
                }

                // Forwarded with the original sender and arguments after the local flags change,
                // so a listener sees the updated state.
                if (PropertyChangedHandler != null)
                    PropertyChangedHandler(sender, e);
            }
        }

        

        /// <summary>
        /// Example: FixedAngle shows only the angle. FixedNumber shows the count and the spacing.
        /// FixedNumberCalculatedSpacing shows only the count. Any other type shows only the
        /// spacing.
        /// </summary>
        private void SpacingTypeChanged(BraceGroupSpacingType spacingType)
        {
            try
            {
                bool angleVisible = spacingType == BraceGroupSpacingType.FixedAngle;
                bool fixedCountVisible = spacingType == BraceGroupSpacingType.FixedNumber || spacingType == BraceGroupSpacingType.FixedNumberCalculatedSpacing;
                // Spacing is hidden for FixedAngle and for FixedNumberCalculatedSpacing.
                bool spacingVisible = angleVisible == false && spacingType != BraceGroupSpacingType.FixedNumberCalculatedSpacing;

                SetVisibilityFlag("ruleAngle", angleVisible);
                SetVisibilityFlag("ruleSpacing", spacingVisible);
                SetVisibilityFlag("ruleFixedCount", fixedCountVisible);
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Locks or unlocks every horizontal option when the nogging checkbox changes; false makes
        /// them read-only.
        /// </summary>
        private void AddHorizonatalsChanged(bool addHorizontals)
        {
            try
            {
                string group = "HorizontalTypeVm";
                // Type options are found in three ways: by the prefix joined onto the name, by
                // name plus Group for the rotate options, and, for extend ends, by the prefixed
                // name with a null Group.
                SetReadOnlyFlag(group + "ruleBeamType", !addHorizontals);
                SetReadOnlyFlag(group + "ruleDepthByCore", !addHorizontals);
                SetReadOnlyFlag(group, "ruleRotate90", !addHorizontals);
                SetReadOnlyFlag(group, "ruleRotate180", !addHorizontals);
                // The dependent every-second option is locked here too, so turning horizontals off
                // overrides its own checkbox rule.
                SetReadOnlyFlag("addEverySecondHorizontalRule", !addHorizontals);
                SetReadOnlyFlag("EverySecondHorizontalStartsFromEvenNumber", !addHorizontals);
                SetReadOnlyFlag("addHorizontalAsInvisibleRule", !addHorizontals);
                SetReadOnlyFlag(null, group + "rpExtendEnds", !addHorizontals);
            }
            catch
            {
                //ignore, something is wrong with horizontal type updates
            }
        }

        /// <summary>
        /// Same locking for the diagonal options, with the settings' GroupName as the prefix and
        /// group in place of "HorizontalTypeVm".
        /// </summary>
        private void AddDiagonalsChanged(bool addDiagonals)
        {
            try
            {
                string group = this._base.GroupName;
                SetReadOnlyFlag(group + "ruleBeamType", !addDiagonals);
                SetReadOnlyFlag(group + "ruleDepthByCore", !addDiagonals);
                SetReadOnlyFlag(group, "ruleRotate90", !addDiagonals);
                SetReadOnlyFlag(group, "ruleRotate180", !addDiagonals);
                SetReadOnlyFlag("addLastDiagonalRule", !addDiagonals);
                SetReadOnlyFlag("addLastDiagonalRule", !addDiagonals);
                SetReadOnlyFlag(null, group + "rpExtendEnds", !addDiagonals);
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// No change if the list has not been built yet or no parameter has the name. Only the
        /// first parameter with that name is changed.
        /// </summary>
        private void SetReadOnlyFlag(string name, bool readOnly)
        {
            if (_allParameters != null)
            {
                RuleParameterExtended rp = _allParameters.FirstOrDefault(x => x.Name == name);
                if (rp != null)
                {
                    rp.ReadOnly = readOnly;
                }
            }
        }

        /// <summary>
        /// Same lookup as SetReadOnlyFlag, but it sets IsVisible; a missing name or list leaves
        /// everything unchanged.
        /// </summary>
        private void SetVisibilityFlag(string name, bool isVisible)
        {
            if (_allParameters != null)
            {
                RuleParameterExtended rp = _allParameters.FirstOrDefault(x => x.Name == name);
                if (rp != null)
                {
                    rp.IsVisible = isVisible;
                }
            }
        }

        /// <summary>
        /// Matches the name and the Group together. A null group matches only parameters whose
        /// Group is null.
        /// </summary>
        private void SetReadOnlyFlag(string group, string name, bool readOnly)
        {
            if (_allParameters != null)
            {
                RuleParameterExtended rp = _allParameters.FirstOrDefault(x => x.Name == name && x.Group == group);
                if (rp != null)
                {
                    rp.ReadOnly = readOnly;
                }
            }
        }

    }
}
