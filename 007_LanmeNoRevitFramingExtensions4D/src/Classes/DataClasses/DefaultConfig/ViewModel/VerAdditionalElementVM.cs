/*
 * Wraps an AdditionalVerticalInfo as the editable rule list for extra vertical studs.
 * CreateRuleParameters hands the building of that list to an AdditionalVerticalElementBlockVm,
 * takes over its RuleParameters collection and may append a row for picking an element. Rule edits
 * arrive in PropertyChangedMy, which passes them to the block view model and the base class. It
 * then handles two rules itself: the rotate rule relabels the count and locks or unlocks spacing,
 * and the lock-to rule notifies the owner and constrains the insert direction.
 * CreateRuleParameters must run first, because it sets _doc, _isModify and _blockVm, which the
 * handlers rely on.
 */
using System;
using System.Linq;
using Ac.Mui;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.Base;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Besides the instance workflow, it exposes static factories that build single rule parameters
    /// by name, and a static RuleLockToChanged that other code can apply to any rule collection.
    /// </summary>
    public class VerAdditionalElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, System.ComponentModel.INotifyPropertyChanged
    {

        [System.Xml.Serialization.XmlIgnore] public bool IsSteel = false;
        /// <summary>
        /// The settings object being edited; the constructor, CreateRuleParameters, GroupName and
        /// CreateFrameSideRule all read or write through it.
        /// </summary>
        private AdditionalVerticalInfo _base;
        private Document _doc;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        private StudType _studsType = StudType.VerAdditionalElementStud;
        private bool _isVisible = true;
        [System.Xml.Serialization.XmlIgnore]
        public System.ComponentModel.PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Assigned only in CreateRuleParameters; until then it is null, so the null-conditional
        /// calls in UpdateFromRuleParameters and PropertyChangedMy do nothing.
        /// </summary>
        private AdditionalVerticalElementBlockVm _blockVm;


        public AdditionalVerticalInfo _base1
        {
            get => _base;
            set => _base = value;
        }

        /// <summary>
        /// After CreateRuleParameters this holds the same collection instance as
        /// _blockVm.RuleParameters, so rows added here also appear in the block view model's list.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set => _ruleParameters = value;
        }

        /// <summary>
        /// The types filter reaches the base class only after InjectAdditionalFilterIfNeeded, so
        /// most configurations see stud types only; the optional callback is kept for lock-to
        /// changes.
        /// </summary>
        public VerAdditionalElementVM(AdditionalVerticalInfo vertInfo, ConfigurationType ct, TypesFilter typesFilter, Action<bool> lockToElementSettingChanged = null) : base(
            vertInfo, InjectAdditionalFilterIfNeeded(typesFilter, ct), ct)
        {
            _lockToElementSettingChanged = lockToElementSettingChanged;
            _base = vertInfo;
        }

        private bool _isModify;

        /// <summary>
        /// Siding configurations and WoodLog keep the caller's filter unchanged; every other
        /// configuration type gets it wrapped with the OnlyStud usage filter.
        /// </summary>
        private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct)
        {
            if (!ConfigurationTypeUtils.IsSidingConfiguration(ct) && ct != ConfigurationType.WoodLog)
            {
                return new TypesFilterWithAdditionalFilter(typesFilter, FilterByUsage.OnlyStud, "FilterByUsage.OnlyStud");
            }

            return typesFilter;
        }

        /// <summary>
        /// Must be called before edits are handled: it records the document and modify flag,
        /// creates the block view model and fills RuleParameters from it.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, AdditionalElementType additionalElementType, IEventAggregator eventAggregator,
            bool isModify = false, bool showSelectStartOffsetElementButton = true)
        {
            _doc = doc;
            _isModify = isModify;
            // An empty or whitespace group id marks a new element, which becomes number one of a
            // fresh group with a new GUID; an existing group keeps its numbering.
            if (string.IsNullOrWhiteSpace(_base.GroupUid))
            {
                _base.Number = 1;
                _base.NumberInGroup = 1;
                _base.GroupUid = Guid.NewGuid().ToString();
            }

           

            // Only SupportStudVertical selects the support-stud type; every other element type
            // builds the block as an ordinary additional stud.
            StudType studType = StudType.VerAdditionalElementStud;
            if (additionalElementType == AdditionalElementType.SupportStudVertical)
            {
                studType = StudType.VerAdditionalElementSupportStud;
            }

            _blockVm = new AdditionalVerticalElementBlockVm(_base, additionalElementType, studType, true, true,
                _typesFilter, _doc,
                null, false, eventAggregator);
            // The block view model builds the rules from the beam cache, configuration and
            // material, and its collection is adopted on the next line.
            _blockVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            RuleParameters = _blockVm.RuleParameters;

            // The pick-element row is appended after the block's rules, so it always ends up last
            // in the list.
            if (showSelectStartOffsetElementButton)
            {
                RuleParameterExtendedWithCommand elementSelectParam  = new RuleParameterExtendedWithCommand()
                {
                    Name = "pickElementToOffsetFrom",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                    Command = new RelayCommandWithRS(
                        param =>
                        {
                        },
                        param =>
                        {
                            return true;
                        }),
                    CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                };
                RuleParameters.Add(elementSelectParam);
            }

          
        }

        #region RULES PARAMETERS

        /// <summary>
        /// Builds the length rule named ruleSpacing; PropertyChangedMy looks it up by that name to
        /// lock it while rows are rotated. Validation goes through a WeakFunc wrapper around
        /// Validator.ValidateDouble.
        /// </summary>
        public static RuleParameterExtended CreateSpacingParameter(Document doc, double spacing)
        {
            RuleParameterExtended ret = RuleParameterExtended.CreateLength(doc, "ruleSpacing",
                Localization.GetString("globalCaptionArraySpacing"), spacing, string.Empty, isVisible: true, readOnly: false);
            ret.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
            return ret;
        }

        public static RuleParameterExtended CreateDistanceFromLockedParameter(double distanceFromLock,
            AdditionalElementType additionalElementType, Document doc)
        {
            string distanceFromLockedCaption = Localization.GetString("globalCaptionDistanceFromLocked");
            // Support studs measure from the start, so they get the start-specific caption; the
            // rule name stays ruleDistanceFromLocked either way.
            if (additionalElementType == AdditionalElementType.SupportStudVertical)
            {
                //Caption for support stud
                distanceFromLockedCaption = Localization.GetString("globalCaptionDistanceFromLockedStart");
            }

            RuleParameterExtended ret = RuleParameterExtended.CreateLength(doc, "ruleDistanceFromLocked",
                distanceFromLockedCaption, distanceFromLock, string.Empty,
                isVisible: true, readOnly: false);
            ret.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
            return ret;
        }

        /// <summary>
        /// Builds the integer count rule; for example, number 3 is stored as ValueString "3". The
        /// tooltip holds the range 1 to 100, which PropertyChangedMy swaps to 1 to 500 when rows
        /// are rotated.
        /// </summary>
        public static RuleParameterExtended CreateNumberRule(int number)
        {
            RuleParameterExtended number1 = new RuleParameterExtended()
            {
                Name = "numberRule",
                Caption = Localization.GetString("globalCaptionNumber"),
                ValueString = Convert.ToString(number),
                ToolTipDescription = "maximum100;minimum1"
            };
            number1.SetDataType(typeof(int));
            return number1;
        }

        /// <summary>
        /// Decides whether direction enu may be offered while editing. When not modifying, every
        /// value passes. When modifying and the current lock direction is not from start or end,
        /// every value also passes. Only when modifying from start or end is the choice limited to
        /// start or end values, so a stud locked from its start cannot be switched to another kind
        /// of anchor.
        /// </summary>
        public bool WhenIsModifyAllowOnlySomePositions(MeasureDirection enu)
        {
            //it's for prevent strange results when is modify
            bool isModify = _isModify;
            MeasureDirection measureDirection = _base.Settings.LockToElementSettings.LockDirectionForm;
            return !isModify || !MeasureDirectionUtils.IsFromStartOrEnd(measureDirection) ||
                   MeasureDirectionUtils.IsFromStartOrEnd(enu);
        }

        public static RuleParameterExtended CreateOffsetParameter(Document doc, double offset)
        {
            string toolTip = "";

            RuleParameterExtended ret = RuleParameterExtended.CreateLength(doc, "ruleOffset",
                Localization.GetString("globalCaptionDistanceSpacing"), offset, toolTip, isVisible: true,
                readOnly: false);
            ret.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
            return ret;
        }



        /// <summary>
        /// Lists every MeasureDirection except FromInsertedPoint that the filter accepts; a null
        /// filter accepts all. Keys are enum names, so GetLockDirectionFormValue can parse them
        /// back with Enum.Parse.
        /// </summary>
        public static RuleParameterExtended CreateLockToParameter(MeasureDirection selectedValue, Predicate<MeasureDirection> filter = null)
        {
            
            var selectRule = new RuleParameterExtended()
            {
                Name = "ruleLockTo",
                Caption = Localization.GetString("globalCaptionLockVerticalTo")
            };
            if (filter == null)
            {
                filter = (x) => true;
            }
            foreach (MeasureDirection enu in Enum.GetValues(typeof(MeasureDirection)))
            {
                bool canName = enu != MeasureDirection.FromInsertedPoint;
                if (canName && filter(enu))
                {
                    selectRule.AddKeyValue(Enum.GetName(typeof(MeasureDirection), enu), MeasureDirectionUtils.GetCaption(enu), "");
                }
            }

            // The selected value is written even if the filter excluded it from the options.
            selectRule.ValueString = Enum.GetName(typeof(MeasureDirection), selectedValue);
            selectRule.SetDataType(typeof(string));
            return selectRule;
        }

        /// <summary>
        /// Offers every InsertDirection value, keyed by enum name and captioned with the enum's
        /// description text.
        /// </summary>
        public static RuleParameterExtended CreateDirectionFromSelectedParameter(InsertDirection selectedValue)
        {
            var selectRule = new RuleParameterExtended();
            selectRule.Name = "ruleInsertFromDirection";
            selectRule.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertFromDirection");

            foreach (InsertDirection enu in Enum.GetValues(typeof(InsertDirection)))
            {
                selectRule.AddKeyValue(Enum.GetName(typeof(InsertDirection), enu), EnumHellper.GetDescription(enu), "");
            }

            selectRule.ValueString = Enum.GetName(typeof(InsertDirection), selectedValue);
            selectRule.SetDataType(typeof(string));
            return selectRule;
        }

        /// <summary>
        /// Visible only for Stud and SupportStudVertical elements. Options are filtered as valid
        /// for the ordinary additional stud type, and captions are requested with StudType.INVALID.
        /// The initial value comes from _base.AddToSide.
        /// </summary>
        private RuleParameterExtended CreateFrameSideRule(AdditionalElementType additionalElementType)
        {
            RuleParameterExtended ruleParam = new RuleParameterExtended()
            {
                IsVisible = additionalElementType == AdditionalElementType.Vertical ||
                            additionalElementType == AdditionalElementType.SupportStudVertical,
                Name = "ruleFrameSide",
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide")
            };
            foreach (BraceAddPossiton braceAddPossiton in Enum.GetValues(typeof(BraceAddPossiton)))
            {
                if (BraceAddPossitonUtils.IsValidForUserInterface(braceAddPossiton,
                        StudType.VerAdditionalElementStud))
                {
                    ruleParam.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), braceAddPossiton),
                        BraceAddPossitonUtils.GetCaption(braceAddPossiton, StudType.INVALID), "");
                }
            }

            ruleParam.ValueString = Enum.GetName(typeof(BraceAddPossiton), _base.AddToSide);
            ruleParam.SetDataType(typeof(string));
            return ruleParam;
        }
        #endregion

        /// <summary>
        /// All work is handed to the block view model, which copies its parameter values back;
        /// nothing happens before CreateRuleParameters has run.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc, bool updateParams = false)
        {

            _blockVm?.UpdateCustomJoinParameters();
        }



        /// <summary>
        /// Reads ruleInsertFromDirection as an InsertDirection, passing the current
        /// DirectionFromSelected setting to UpdateEnum as its fallback.
        /// </summary>
        private InsertDirection GetDirectionFromSelected()
        {
            return _ruleParameters.UpdateEnum<InsertDirection>("ruleInsertFromDirection",
                _base.Settings.LockToElementSettings.DirectionFromSelected);
        }

        /// <summary>
        /// Throws if ruleLockTo is missing or holds a string that is not a MeasureDirection name;
        /// in PropertyChangedMy the surrounding catch absorbs that.
        /// </summary>
        private MeasureDirection GetLockDirectionFormValue()
        {
            return (MeasureDirection) Enum.Parse(typeof(MeasureDirection),
                _ruleParameters.FindParameter("ruleLockTo").GetValueString());
        }

        /// <summary>
        /// Receives true when the lock direction becomes FromSelectedExternal and false otherwise.
        /// </summary>
        private Action<bool> _lockToElementSettingChanged;
        #region NOTIFY
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion
        [System.Xml.Serialization.XmlIgnore]
        public string TAG
        {
            // Always returns the fixed tag; the setter discards any value.
            get { return "Nogging"; }
            set { }
        }

        public string DisplayName { get; set; }
      

        [System.Xml.Serialization.XmlIgnore]
        public StudType StudsType
        {
            get => _studsType;
            set => _studsType = value;
        }

        public string GroupName
        {
            // Reads and writes straight through to the wrapped settings object, so no separate
            // copy needs syncing.
            get { return _base.GroupName; }
            set { _base.GroupName = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool IsVisible
        {
            get => _isVisible;
            set => _isVisible = value;
        }

        /// <summary>
        /// Handler for rule edits. The block view model sees every event first; only
        /// RuleParameterExtended senders then reach the base handler and the rule-specific
        /// branches. Any exception is swallowed, so a failing rule update leaves the other
        /// parameters as they were.
        /// </summary>
        public void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                _blockVm?.PropertyChangedMy(sender, e);
                if (sender is RuleParameterExtended param)
                {
                    base.PropertyChanged(param, _doc, RuleParameters);

                    // Rotating switches the count to a row count with a wider range and makes
                    // spacing read-only; turning rotation off restores the caption, the range of 1
                    // to 100 and editable spacing.
                    if (param.Name == "ruleRotate90")
                    {
                        RuleParameterExtended paramNum = RuleParameters.FindParameter("numberRule");
                        if (paramNum != null)
                        {
                            if (param.GetValueBoolean())
                            {
                                paramNum.Caption = Localization.GetString("globalCaptionNumberOfRows");
                                paramNum.ToolTipDescription = "maximum500;minimum1";
                                try
                                {
                                    // FirstOrDefault yields null when there is no ruleSpacing
                                    // rule; the empty catch absorbs the resulting exception, and
                                    // the caption and tooltip changes made above stay in place.
                                    RuleParameters.FirstOrDefault(x => x.Name == "ruleSpacing").ReadOnly = true;
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                paramNum.Caption = Localization.GetString("globalCaptionNumber");
                                paramNum.ToolTipDescription = "maximum100;minimum1";
                                try
                                {
                                    RuleParameters.FirstOrDefault(x => x.Name == "ruleSpacing").ReadOnly = false;
                                }
                                catch
                                {
                                }
                            }
                        }
                    }
                    else if (param.Name == "ruleLockTo" && param.IsVisible)
                    {
                       
                        // Only a visible lock-to rule is handled, so changes to a hidden one leave
                        // the insert direction untouched.
                        MeasureDirection enu = GetLockDirectionFormValue();
                        if (_lockToElementSettingChanged != null)
                        {
                            // The owner is told only whether an external selection is now
                            // required, not which direction was chosen.
                            bool hasExternalSelection = enu == MeasureDirection.FromSelectedExternal;
                            _lockToElementSettingChanged(hasExternalSelection);
                        }
                        RuleLockToChanged(_ruleParameters, enu);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Static so it can be applied to any rule collection that contains ruleLockTo and
        /// ruleInsertFromDirection, using the direction already parsed.
        /// </summary>
        public static void RuleLockToChanged(ObservableCollectionEx<RuleParameterExtended> ruleParameters, 
            MeasureDirection lockDirectionFormValue)
        {
            try
            {
                // Start or end anchoring fixes the insert direction, so the rule becomes
                // read-only; any other anchor makes it editable again.
                ruleParameters.SetReadOnlyForParameter("ruleInsertFromDirection",
                    MeasureDirectionUtils.IsFromStartOrEnd(lockDirectionFormValue));

                if (MeasureDirectionUtils.IsFromStartOrEnd(lockDirectionFormValue))
                {
                    var ins = ruleParameters.FindParameter("ruleInsertFromDirection");
                    // FromStart gives Right, and any other start-or-end value gives Left; for
                    // example, switching to FromStart writes "Right" into the insert-direction
                    // rule.
                    InsertDirection insertDirection = lockDirectionFormValue == MeasureDirection.FromStart
                        ? InsertDirection.Right
                        : InsertDirection.Left;
                    // ToString on the enum gives the same name used as the option key in
                    // CreateDirectionFromSelectedParameter, so the value matches one of the listed
                    // options.
                    ins.ValueString = insertDirection.ToString();
                }
            }
            catch
            {
            }
        }
    }
}
