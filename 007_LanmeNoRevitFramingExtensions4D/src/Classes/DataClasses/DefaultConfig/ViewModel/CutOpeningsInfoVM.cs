/*
 * Builds the editable option list for cutting openings from a NoggingInfo, reacts to edits by
 * locking or relabelling dependent options, and copies the edited values back into the same
 * NoggingInfo. CreateRuleParameters must run first, because it creates the parameter collection
 * that the other methods read. It adds boolean rules, a hidden cut-type choice and a two-column
 * group that holds the parameters of Array1 and Array2. Every change raised by the collection goes
 * through PropertyChangedMy, which may call SetReadOnly and then forwards the event to
 * PropertyChangedHandler. UpdateFromRuleParameters later reads the same parameter names back into
 * the NoggingInfo.
 */
using Ac;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Annotations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Revit.FramingExtensions4D.Classes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The parameter names created here are the keys used by the read-back, locking and relabelling
    /// code. A name changed in one place must be changed in all of them, or that value is silently
    /// skipped.
    /// </summary>
    public class CutOpeningsInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// The same NoggingInfo is handed to the base constructor, so this class and the base read
        /// and write one shared object.
        /// </summary>
        NoggingInfo _base;
        public NoggingInfo _base1
        {
            get { return _base; }
            set { _base = value; }
        }

        /// <summary>
        /// Stays null until CreateRuleParameters runs. Calling UpdateFromRuleParameters or
        /// SetReadOnly before that makes the lookups throw, and their catch blocks swallow the
        /// error, so nothing happens.
        /// </summary>
        ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        Document _doc;

        /// <summary>
        /// Replaced on every CreateRuleParameters call, so running it again starts with empty
        /// columns instead of adding the array parameters a second time.
        /// </summary>
        private RuleParametersTwoColumnsGroup TwoColumnsParameters { get; set; } = new RuleParametersTwoColumnsGroup("", "");

        /// <summary>
        /// A plain delegate field, not an event. PropertyChangedMy invokes it after its own
        /// handling, and XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        private bool _isCustomNoggingBlock = true;

        /// <summary>
        /// Keeps its own references to the NoggingInfo and the configuration type, because
        /// CreateRuleParameters and UpdateFromRuleParameters use them directly.
        /// </summary>
        public CutOpeningsInfoVM(NoggingInfo noggingInfo, TypesFilter typesFilter, ConfigurationType ct) : base(noggingInfo, typesFilter, ct)
        {
            _base = noggingInfo;
            this.ct = ct;
        }
        private readonly ConfigurationType ct;

        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Passed to both arrays when their parameters are built, so they are created as this stud
        /// type.
        /// </summary>
        [XmlIgnore]
        public StudType StudsType { get; set; } = StudType.CutOpeningStud;

        /// <summary>
        /// Rebuilds the full parameter set from the current NoggingInfo values. Each call creates a
        /// new collection and a new handler subscription, and the values take effect only after
        /// UpdateFromRuleParameters copies them back.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            _doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            TwoColumnsParameters = new RuleParametersTwoColumnsGroup("", "");

            // In weak mode the handler is wrapped, and the lambda gives the wrapper a way to
            // remove itself from this collection's PropertyChanged.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial((PropertyChangedEventHandler)PropertyChangedMy, action => { _ruleParameters.PropertyChanged -= action; }));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
            }
            // The first value shown for each rule comes from the NoggingInfo. PropertyChangedMy
            // and UpdateFromRuleParameters later find the rule by this name.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("insertNoggings_Rule", Ac.Mui.Localization.GetString("globalCaptionUseCutOpenings"), _base.InsertNoggings));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("rotateBySlope", Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"), _base.RotateBySlope, GLOBAL_SETTINGS.OPEN_ALL_TREE));

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("cutBracing_Rule", Ac.Mui.Localization.GetString("globalCaptionUseCutBracing"), _base.CutBracing));




            // The cut-type choice goes into the same flat list as the booleans, so
            // UpdateFromRuleParameters finds it by name.
            _ruleParameters.Add(CreateArrayCutTypeRule());

            // The suffixes "1" and "2" tell the two arrays' parameters apart, which yields names
            // such as ruleArrayType1 and ruleArrayOffset2. UpdateFromRuleParameters passes the
            // same suffixes when it reads them back.
            TwoColumnsParameters.ColumnOne.Add(_base.Array1.CreateRuleParameters(StudsType, _base.RotateBySlope, doc, string.Empty, ct, "1", false, false));
            TwoColumnsParameters.ColumnTwo.Add(_base.Array2.CreateRuleParameters(StudsType, _base.RotateBySlope, doc, string.Empty, ct, "2", false, false));

            this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossDiagonalCripple", FramingLocalizationUtils.GetString("globalCaptionCutDiagonalCripple"), _base.CrossDiagonalCrippleStuds));
            this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossVerticalCripple", FramingLocalizationUtils.GetString("globalCaptionCutVerticalCripple"), _base.CrossVerticalCrippleStuds, GLOBAL_SETTINGS.OPEN_ALL_TREE));
            this._ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossTopToStud", FramingLocalizationUtils.GetString("globalCaptionCutTopToStud"), _base.CrossTopBottomToStud));



            // The group is added last, so the two array columns come after all the single rules.
            this._ruleParameters.Add(TwoColumnsParameters);
        }
        /// <summary>
        /// Builds a choice with one entry per BridgingCutType member, keyed by the member's name
        /// and captioned with its default subtype. The current value is stored as that name, so
        /// Enum.Parse in UpdateFromRuleParameters gets the same member back. For example, a stored
        /// CutType X becomes ValueString "X" and parses back to X. The parameter is hidden, but its
        /// value is still read back.
        /// </summary>
        RuleParameterExtended CreateArrayCutTypeRule()
        {
            var parameter = new RuleParameterExtended();
            parameter.IsVisible = false;
            parameter.Name = "ruleArrayCutType";
            parameter.Caption = Ac.Mui.Localization.GetString("globalCaptionCutType");
            var enumVals = Enum.GetValues(typeof(BridgingCutType)) as BridgingCutType[];
            foreach (var enumVal in enumVals)
            {
                parameter.AddKeyValue(Enum.GetName(typeof(BridgingCutType), enumVal), BridgingCutTypeUtils.GetCutTypeCaption(enumVal, BridgingCutTypeSubTypes.Default), "");
            }
            parameter.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutType);
            parameter.SetDataType(typeof(string));
            return parameter;
        }

        /// <summary>
        /// The base overload runs first, and then this class's own fields are written. Each group
        /// sits in its own try block, so a failure in one group still lets the later groups run.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(_ruleParameters, doc);

            try
            {
                // If the parameter is missing or its string does not parse, the exception is
                // caught and CutType and both arrays' cut types stay as they were. When it
                // succeeds, both arrays are forced to the panel's single cut type.
                _base.CutType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.FindParameter("ruleArrayCutType").GetValueString());
                _base.Array1.CutType = _base.CutType;
                _base.Array2.CutType = _base.CutType;
            }
            catch { }

            try
            {
                // If this name can't be found or parsed, CutEndsType falls back to the cut type
                // set just above. If that step failed too, it falls back to the previous CutType.
                _base.CutEndsType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.GetValueStringForParameter("ruleArrayCutEndsType"));
            }
            catch
            {
                _base.CutEndsType = _base.CutType;
            }



            try
            {
                // Both arrays share one try block, so an exception from Array1 also skips Array2.
                _base.Array1.UpdateFromRuleParameters(RuleParameters, doc, "1");
                _base.Array2.UpdateFromRuleParameters(RuleParameters, doc, "2");
            }
            catch { }

            try
            {
                // All six booleans share one try block. An exception on one of them leaves that
                // flag and the flags after it with their previous values.
                _base.InsertNoggings = _ruleParameters.UpdateBoolean("insertNoggings_Rule", _base.InsertNoggings);

                _base.CutBracing = _ruleParameters.UpdateBoolean("cutBracing_Rule", _base.CutBracing);

                _base.RotateBySlope = _ruleParameters.UpdateBoolean("rotateBySlope", _base.RotateBySlope);

                _base.CrossDiagonalCrippleStuds = _ruleParameters.UpdateBoolean("ruleCrossDiagonalCripple", _base.CrossDiagonalCrippleStuds);
                _base.CrossVerticalCrippleStuds = _ruleParameters.UpdateBoolean("ruleCrossVerticalCripple", _base.CrossVerticalCrippleStuds);
                _base.CrossTopBottomToStud = _ruleParameters.UpdateBoolean("ruleCrossTopToStud", _base.CrossTopBottomToStud);


            }
            catch { }
        }

        /// <summary>
        /// Handles changes for the whole parameter collection and reacts only when the sender is a
        /// RuleParameterExtended. Each rule name selects its own reaction, and the event is then
        /// forwarded. An exception escaping the inner blocks skips the forwarding, because the
        /// outer catch swallows it.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                RuleParameterExtended rule = sender as RuleParameterExtended;
                if (rule != null)
                {
                    if (rule.Name == "insertNoggings_Rule")
                    {
                        // Turning the main option off locks the dependent options, and turning it
                        // on unlocks them again, with the per-array rules applied in SetReadOnly.
                        SetReadOnly(!rule.GetValueBoolean());
                    }
                    else if (rule.Name == "rotateBySlope")
                    {
                        // The rotate-by-slope value decides whether the "horizontally" choice is
                        // present in the offset calculation type parameter, which NoggingInfoVM
                        // edits inside this collection.
                        NoggingInfoVM.RemoveAddHorizontallyOptionToOffsetCalculationType(this.RuleParameters, rule.GetValueBoolean());
                    }
                    else if (rule.Name == "ruleArrayType1")
                    {
                        try
                        {
                            // A None array type locks its offset, spacing and count. Any other
                            // type unlocks them, even while SetReadOnly has locked the rest of the
                            // panel, and the offset caption is changed to match the reference. For
                            // example, FromBottom unlocks the three fields and labels the offset
                            // "from bottom face".
                            var arrayType1 = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), this.RuleParameters.FindParameter("ruleArrayType1").GetValueString());

                            if (arrayType1 == ArrayFromTopBottom.None)
                            {
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", true);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", true);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", true);
                            }
                            else
                            {
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", false);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", false);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", false);
                            }

                            if (arrayType1 == ArrayFromTopBottom.FromTop)
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace"));
                            }
                            else if (arrayType1 == ArrayFromTopBottom.FromBottom)
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFace"));
                            }
                            else if (arrayType1 == ArrayFromTopBottom.FromMiddle)
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromCenterOfFrame"));
                            }
                            else
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset1", Ac.Mui.Localization.GetString("globalCaptionOffset"));
                            }
                        }
                        catch { }
                    }
                    else if (rule.Name == "ruleArrayType2")
                    {
                        try
                        {
                            // Works the same way as the ruleArrayType1 branch, but acts on the
                            // parameters with suffix 2.
                            var arrayType2 = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), this.RuleParameters.FindParameter("ruleArrayType2").GetValueString());

                            if (arrayType2 == ArrayFromTopBottom.None)
                            {
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", true);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", true);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", true);
                            }
                            else
                            {
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", false);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", false);
                                this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", false);
                            }

                            if (arrayType2 == ArrayFromTopBottom.FromTop)
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset2", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace"));
                            }
                            else if (arrayType2 == ArrayFromTopBottom.FromBottom)
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset2", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFace"));
                            }
                            else if (arrayType2 == ArrayFromTopBottom.FromMiddle)
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset2", FramingLocalizationUtils.GetString("globalCaptionOffsetFromCenterOfFrame"));
                            }
                            else
                            {
                                this.RuleParameters.SetCaptionForParameter("ruleArrayOffset2", Ac.Mui.Localization.GetString("globalCaptionOffset"));
                            }

                        }
                        catch { }
                    }

                    // Forwarded only for RuleParameterExtended senders, after the locks and
                    // captions have been updated.
                    if (PropertyChangedHandler != null)
                        PropertyChangedHandler(sender, e);
                }
            }
            catch { }

        }

        /// <summary>
        /// Locks or unlocks every option that depends on the main "use" rule, combining that rule
        /// with each array's own type. PropertyChangedMy calls it when insertNoggings_Rule changes.
        /// The array detail options and the general options sit in separate try blocks, so a
        /// failure reading one array type does not stop the general options from updating.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            try
            {
                try
                {
                    // The detail lock is true when the array type is None, and it is forced to
                    // true whenever readOnly is set. With readOnly false, a FromTop array stays
                    // editable while a None array stays locked. With readOnly true, everything is
                    // locked. The type selector itself follows readOnly alone.
                    var array1Type = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayType1").GetValueString()) == ArrayFromTopBottom.None;
                    if (readOnly)
                    {
                        array1Type = readOnly;
                    }
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayType1", readOnly);
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", array1Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", array1Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", array1Type);


                    // The offset reference and the build-in-place options follow the same
                    // per-array lock as offset, spacing and count.
                    this.RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo1", array1Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom1", array1Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop1", array1Type);

                    // The lookup and parse for array 2 are in the same try as array 1, so a
                    // failure on array 1 leaves array 2's locks untouched.
                    var array2Type = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayType2").GetValueString()) == ArrayFromTopBottom.None;
                    if (readOnly)
                    {
                        array2Type = readOnly;
                    }
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayType2", readOnly);
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", array2Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", array2Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", array2Type);

                    this.RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo2", array2Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom2", array2Type);
                    this.RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop2", array2Type);
                }
                catch { }

                try
                {

                    // These general options follow readOnly directly. cutBracing_Rule is not among
                    // them, so it stays editable when the main option is off.
                    this.RuleParameters.SetReadOnlyForParameter("ruleArrayCutType", readOnly);
                    this.RuleParameters.SetReadOnlyForParameter("rotateBySlope", readOnly);

                    this.RuleParameters.SetReadOnlyForParameter("ruleCrossDiagonalCripple", readOnly);
                    this.RuleParameters.SetReadOnlyForParameter("ruleCrossVerticalCripple", readOnly);
                    this.RuleParameters.SetReadOnlyForParameter("ruleCrossTopToStud", readOnly);
                }
                catch
                {

                }
            }
            catch { }
        }


        /// <summary>
        /// Always returns the constant "Nogging", and the setter discards any value it is given.
        /// </summary>
        [XmlIgnore]
        public string TAG { get { return "Nogging"; } set { } }

        /// <summary>
        /// Reads and writes the group name straight through to the shared NoggingInfo.
        /// </summary>
        public string GroupName { get { return _base.GroupName; } set { _base.GroupName = value; } }
        public event PropertyChangedEventHandler PropertyChanged;
        public string DisplayName { get; set; }
    }
}
