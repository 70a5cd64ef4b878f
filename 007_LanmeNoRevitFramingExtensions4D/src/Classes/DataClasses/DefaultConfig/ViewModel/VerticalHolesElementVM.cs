/*
 * Builds the editable rule parameter list for one group of hole or detail placement settings held
 * in a VerticalHolesInfo, and writes edited values back into it. CreateRuleParameters normalizes
 * the stored object, adds the base-class parameters, appends the beam type, offset,
 * insert-location, cut and connection options, then replays two change events to set the initial
 * locks. PropertyChangedMy enforces the dependencies on every change, with SetReadOnly locking or
 * unlocking most options at once. UpdateFromRuleParameters reads parameters back by name, so the
 * names must match across all three. CreateRuleParameters must run first, because it creates the
 * list and stores the document the others use.
 */
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.CommonControls.UI.ItemsSelection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// View model for one settings group. The same VerticalHolesInfo is handed to the base
    /// constructor and kept in _base, so both work on one instance.
    /// </summary>
    public class VerticalHolesElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Stored settings read when parameters are built and written by UpdateFromRuleParameters.
        /// It stays null after the parameterless constructor until _base1 is assigned. GroupName
        /// and the parameter building dereference it without a null check.
        /// </summary>
        private VerticalHolesInfo _base;
        /// <summary>
        /// Rule list shown in the panel. Every CreateRuleParameters call replaces it with a new
        /// collection, so each rebuild starts empty and gets its own change handler.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// Optional outside listener. PropertyChangedMy forwards every rule change to it only after
        /// the dependent locks and values have been adjusted, so it sees the final state.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        /// <summary>
        /// Document captured by CreateRuleParameters and passed to the base change handler; it is
        /// null until that call.
        /// </summary>
        private Document _doc;

        public VerticalHolesInfo _base1 { get => _base; set => _base = value; }
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        /// <summary>
        /// Drives the captions, which offset and insert-location choices are valid, and some
        /// visibility. It stays VerHoleElement unless the constructor flags change it.
        /// </summary>
        StudType _studsType = StudType.VerHoleElement;

        bool _isVisible = true;

        /// <summary>
        /// Public parameterless constructor for XmlSerializer, which the XmlIgnore attributes in
        /// this class target. It passes nulls to the base and leaves _base unset.
        /// </summary>
        public VerticalHolesElementVM() : base(null, null,
            ConfigurationType.NONE)
        {
        }

        public VerticalHolesElementVM(VerticalHolesInfo vertHolesInfo,
           ConfigurationType ct,
           bool isDetail,
            bool isDetailsOnStud,
           string dispalyName,
           TypesFilter typesFilter) :
            base(vertHolesInfo, typesFilter, ct)
        {
            DisplayName = dispalyName;

            _base = vertHolesInfo;
            // The two flags are checked in order, so isDetailsOnStud wins. Example: isDetail true
            // with isDetailsOnStud true gives DetailsOnStud; isDetail true alone gives
            // DetailsOnHorizontal; both false keep VerHoleElement.
            if (isDetail)
            {
                _studsType = StudType.DetailsOnHorizontal;
            }

            if (isDetailsOnStud)
            {
                _studsType = StudType.DetailsOnStud;
            }
        }

        /// <summary>
        /// Fixed tag. The setter discards any assigned value, so the tag reads the same after
        /// deserialization or assignment.
        /// </summary>
        [XmlIgnore]
        public string TAG { get { return "VerHoleElement"; } set { } }

        public string DisplayName { get; set; }



        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }

        /// <summary>
        /// Passes straight through to the stored settings. The group name is also used as a prefix
        /// for group-specific parameter names, such as the beam type and depth-by-core rules.
        /// </summary>
        public string GroupName { get => _base.GroupName; set => _base.GroupName = value; }

        [XmlIgnore]
        public bool IsVisible { get => _isVisible; set => _isVisible = value; }




        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Rebuilds the whole rule list from the stored settings, and the order of steps matters.
        /// The stored object is normalized first. The document and change handler are set before
        /// any parameter exists. The two replayed events at the end run only after every parameter
        /// they touch has been added.
        /// </summary>
        public void CreateRuleParameters(Document doc,
            string lengthFormat,
            BeamTypesCahce globalHoles,
            ConfigurationType ct)
        {
            // The insert-location fix-up receives the stud type, which is the same input the
            // IsValid filters below use to pick the offered locations.
            InsertLocationUtils.FixOpenClosed(_base, _studsType);
            
            OffsetFromTypeUtils.FixOpenClosed(_base);

            var allTypes = new List<string>();

            _doc = doc;

            // A new collection on each call, so the handler attached below is the only one on it.
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

            // With weak events on, the handler goes through MakeWeakSpecial together with a lambda
            // that unsubscribes the wrapper from _ruleParameters.PropertyChanged. Otherwise the
            // method itself is attached directly.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial(
                        new PropertyChangedEventHandler(
                            PropertyChangedMy), f => _ruleParameters.PropertyChanged -= f));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }
            // Errors in normalization are swallowed, so the list is still built from whatever
            // values the stored object holds. UpdateOnOffByNone runs at the end of the write-back.
            try
            {
                _base.UpdateNoneByOnOff();
            }
            catch
            {
            }

            // The base builds its shared parameters first, into the same list. The group-prefixed
            // lookups that follow search among them, and every parameter added below comes after
            // them.
            CreateRuleParameters(_ruleParameters, doc, lengthFormat, globalHoles, allTypes,
 true, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, forBeams: false), null, false, false, false, true, false
                );

            try
            {
                // The depth-by-core rule is keyed by group name and shown only for wood
                // configurations. If it is absent, the failure is ignored.
                RuleParameters.SetVisibilityForParameter(_base.GroupName + "ruleDepthByCore", _base.IsWoodConfiguration());
            }
            catch
            {
            }

            try
            {
                // The beam type parameter name carries the group prefix. When it is not found, the
                // whole combo setup is skipped.
                var p = RuleParameters.FindParameter(_base.GroupName + "ruleBeamType");
                if (p != null)
                {
                    // A fresh combo model on each rebuild. It is filled below from the document's
                    // family symbols, filtered by this configuration's material type and family
                    // filter.
                    p.ComboBoxRevitVMDataContext = new ComboBoxRevitVM();

                    {
                        var list = new List<string>();

                        DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(doc,
                            _typesFilter, globalHoles, _base.GetStrMaterialType(),
                        p,
                        list, ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, forBeams: true), true, false);

                        try
                        {
                            // Keeps the stored type when it is among the items; otherwise it takes
                            // the first item whose TypeUID is set. Example: stored A with items
                            // [null, B, C] gives B. With no such item, FirstOrDefault returns
                            // null, the TypeUID access throws, and the catch leaves the value
                            // unset.
                            var val = p.ComboBoxRevitVMDataContext.Items.Any(x => x.TypeUID == _base.TypeUID) ? 
                                _base.TypeUID :
                                p.ComboBoxRevitVMDataContext.Items.FirstOrDefault(x=>x.TypeUID!=null).TypeUID;
                            // The parameter value and the combo selection get the same id, so the
                            // two agree.
                            p.ValueString = val;
                            p.ComboBoxRevitVMDataContext.SetSelectedItem(val);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
            {
                // Master switch. Through PropertyChangedMy its value drives SetReadOnly, which
                // locks most other options when the switch is off.
                var p = new RuleParameterExtended()
                {
                    Name = "ruleCutHoles",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionInsertDetails")}",
                    ValueString = Convert.ToString(_base.CutHoles)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("AddDetailsOnlyIfVerticalElementHasLeftRight",
                $"{Ac.Mui.Localization.GetString("globalCaptionIfStudsAreLeftOrRight")}",
                _base.AddDetailsOnlyIfVerticalElementHasLeftRight,
                true));



            {
                // Hidden, but it is still locked with the others and written back in
                // UpdateFromRuleParameters. Its stored value therefore comes back unchanged unless
                // something else sets the parameter.
                var p = new RuleParameterExtended()
                {
                    Name = "ruleUseAddDetailsCommand",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionUseAddDetailsCommand")}",
                    ValueString = Convert.ToString(_base.UseAddDetailsCommand)
                };
                p.IsVisible = false;
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended()
                {
                    Name = "ruleFlipWorkPlane",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionFlipWorkPlane")}",
                    ValueString = Convert.ToString(_base.FlipWorkPlane)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }
            {
                // Starts read-only only when ROTATE180_READONLY_WOOD is set and the configuration
                // is not Wood (the stud frame), so stud configurations begin editable.
                var p = new RuleParameterExtended()
                {
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood,
                    Name = "ruleRotate90",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionRotate90")}",
                    ValueString = Convert.ToString(_base.Rotate90)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                // Read-only whenever ROTATE180_READONLY_WOOD is set, whatever the configuration.
                // SetReadOnly skips it in that case, so it stays locked.
                var p = new RuleParameterExtended
                {
                    ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD,
                    Name = "ruleRotate180",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionRotate180")}",
                    ValueString = Convert.ToString(_base.Rotate180)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                // Offers only the offset types valid for this stud type. The value is stored as
                // the enum name, which UpdateFromRuleParameters parses back. Choosing FromCenter
                // locks the offset fields in PropertyChangedMy.
                var p = new RuleParameterExtended();
                p.Name = "ruleOffsetFrom";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionVertHoleOffsetFrom", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionVertHoleOffsetFromElement")}";
                }
                // Enum.GetValues returns members in ascending numeric order. These choices keep
                // that order, while the insert-location lists below are re-sorted by name.
                foreach (OffsetFromType igt in Enum.GetValues(typeof(OffsetFromType)))
                {
                    if (!igt.IsValid(_studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(OffsetFromType), igt), igt.GetCaption(_studsType), "");
                }
                // The stored value is assigned even if IsValid left it out of the offered choices.
                p.ValueString = Enum.GetName(typeof(OffsetFromType), _base.OffsetFrom);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            // Always true here; it is passed to every InsertLocationUtils.IsValid call below.
            bool FinishChanges = true;

            {
                var p = RuleParameterExtended.CreateLength(doc, "ruleOffset",
                    $"{Ac.Mui.Localization.GetString("globalCaptionOffset")}",
                    _base.Offset, lengthFormat);

                // The check runs through a WeakFunc that calls Validator.ValidateDouble with the
                // document and the parameter.
                p.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                _ruleParameters.Add(p);
            }

            {
                // Mutually exclusive with ruleConnectToWebFaces. Turning either one on makes
                // PropertyChangedMy clear and lock the other.
                var p = new RuleParameterExtended();
                p.Name = "ruleOffsetFromLocationLine";
                p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionOffsetFromLocationLine")}";
                p.ValueString = Convert.ToString(_base.OffsetFromLocationLine);
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended();
                p.Name = "ruleConnectToWebFaces";                
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionConnectToWebFaces", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionConnectToWebFacesFloorStud")}";
                }
                p.ValueString = Convert.ToString(_base.ConnectToWebFaces);
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }


            {
                // Hidden cut flag. Its caption switches to insert wording when the group name
                // equals DetailsOnHorizontalElements; this test uses GroupName, not _studsType.
                var p = new RuleParameterExtended();
                p.Name = "ruleCutTop";                
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionCutTopPlates", "");
                if (_base1.GroupName == "DetailsOnHorizontalElements")
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnTopPlates", "");
                }
                p.ValueString = Convert.ToString(_base.CutTop);
                p.SetDataType(typeof(bool));
                p.IsVisible = false;
                _ruleParameters.Add(p);
            }

            {
                // Insert-location choices are filtered by IsValid for this stud type and then
                // sorted by enum name. The same pattern repeats for each plate kind below, each
                // bound to its own stored field.
                var p = new RuleParameterExtended();
                p.Name = "ruleTopInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationonTopPlates", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationonTopPlatesStud", "");
                }
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }

                // Ordering by Key sorts alphabetically by enum name, not by numeric value.
                // Example: members named B = 0 and A = 1 are listed as A, then B.
                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.TopInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            {
                // Built with the helper and a fixed caption. It is written back through
                // UpdateBoolean and locked by SetReadOnly.
                var p = RuleParameterExtended.CreateBooleanParameter("ruleCutTopCover",
                    "Cut Top Cover Plates",
                    _base.CutTopCover,
                    false);
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended();
                p.Name = "ruleTopCoverInsertLocation";
                // Hidden for DetailsOnStud, but still locked with the rest and written back, so
                // its stored value is kept.
                p.IsVisible = _studsType != StudType.DetailsOnStud;
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnTopCoverPlates", "");
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }
                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.TopCoverInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended();
                p.Name = "ruleCutBottom";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionCutBottomPlates", "");
                if (_base1.GroupName == "DetailsOnHorizontalElements")
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnBottomPlates", "");
                }
                p.ValueString = Convert.ToString(_base.CutBottom);
                p.SetDataType(typeof(bool));
                p.IsVisible = false;
                _ruleParameters.Add(p);
            }
            {
                var p = new RuleParameterExtended();
                p.Name = "ruleBottomInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnBottomPlates", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnBottomPlatesStud", "");
                }

                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }

                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.BottomInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            {
                var p = RuleParameterExtended.CreateBooleanParameter("ruleCutBottomPad",
                    "Cut Bottom Pad Plates",
                    _base.CutBottomPad,
                    false);
                _ruleParameters.Add(p);
            }

            {
                // Hidden for DetailsOnStud, like the top cover location; still locked with the
                // rest and written back.
                var p = new RuleParameterExtended();
                p.IsVisible = _studsType != StudType.DetailsOnStud;
                p.Name = "ruleBottomPadInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnBottomPadPlates", "");
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }
                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.BottomPadInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended()
                {
                    Name = "ruleCutSlopedTopBottom",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionCutSlopedTopBottomPlates", ""),
                    ValueString = Convert.ToString(_base.CutSlopedTopBottom)
                };
                // For DetailsOnHorizontal the caption changes to insert wording; this test uses
                // _studsType.
                if (_studsType == StudType.DetailsOnHorizontal)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnSlopedTopBottomPlates", "");
                }
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                // Turning this on forces ruleCutSlopedTopBottom on in PropertyChangedMy. Turning
                // it off leaves that flag as it is.
                var p = new RuleParameterExtended()
                {
                    Name = "ruleCutOnlySlopedTopBottom",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionCutOnlySlopedTopBottomPlates", ""),
                    ValueString = Convert.ToString(_base.CutOnlySlopedTopBottom)
                };
                if (_studsType == StudType.DetailsOnHorizontal)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnlyOnSlopedTopBottomPlates", "");
                }
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended();
                p.Name = "ruleCutNogging";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionCutNogging", "");
                if (_base1.GroupName == "DetailsOnHorizontalElements")
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnNogging", "");
                }
                p.ValueString = Convert.ToString(_base.CutNogging);
                p.SetDataType(typeof(bool));
                p.IsVisible = false;
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended();
                p.Name = "ruleNoggingInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnNogging", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnNoggingStud", "");
                }
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }

                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.NoggingInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended();
                p.Name = "ruleCutAdditionalHorizontal";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionCutAdditionalHorizontal", "");
                if (_base1.GroupName == "DetailsOnHorizontalElements")
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnAdditionalHorizontal", "");
                }
                p.ValueString = Convert.ToString(_base.CutAdditionalHor);
                p.SetDataType(typeof(bool));
                p.IsVisible = false;
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended();
                p.Name = "ruleAdditionalHorizontalInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnAdditional", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnAdditionalStud", "");
                }
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }

                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }

                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.AdditionalHorInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }
            {
                var p = new RuleParameterExtended();
                p.Name = "ruleCutHeader";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionCutHeader", "");
                if (_base1.GroupName == "DetailsOnHorizontalElements")
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnHeader", "");
                }
                p.ValueString = Convert.ToString(_base.CutHeader);
                p.SetDataType(typeof(bool));
                p.IsVisible = false;
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended();
                p.Name = "ruleHeaderInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnHeader", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnHeaderStud", "");
                }
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }

                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }
                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.HeaderInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            {
                // Shown only when OPEN_ALL_TREE is set or the global state reports a wall. When
                // hidden it is still locked and written back.
                var p = new RuleParameterExtended();
                p.IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE || GLOBAL_STATE.IsWall();
                p.Name = "ruleTopSupportHeaderInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnTopSupportHeader", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = $"{FramingLocalizationUtils.GetString("globalCaptionTopSupportHeader", "")}";
                }
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }

                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }
                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.TopSupportHeaderInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended();
                p.Name = "ruleCutSill";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionCutSill", "");
                if (_base1.GroupName == "DetailsOnHorizontalElements")
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertOnSill", "");
                }
                p.ValueString = Convert.ToString(_base.CutSill);
                p.SetDataType(typeof(bool));
                p.IsVisible = false;
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended();
                p.Name = "ruleSillInsertLocation";
                p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnSill", "");
                if (_studsType == StudType.DetailsOnStud)
                {
                    p.Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnSillStud", "");
                }
                foreach (InsertLocation igt in Enum.GetValues(typeof(InsertLocation)))
                {
                    if (!InsertLocationUtils.IsValid(igt, FinishChanges, _studsType))
                    {
                        continue;
                    }
                    p.AddKeyValue(Enum.GetName(typeof(InsertLocation), igt), igt.GetCaption(StudsType), "");
                }

                p.KeyValues = p.KeyValues.OrderBy(x => x.Key).ToList();
                p.ValueString = Enum.GetName(typeof(InsertLocation), _base.SillInsertLocation);
                p.SetDataType(typeof(string));
                _ruleParameters.Add(p);
            }


            {
                var p = new RuleParameterExtended()
                {
                    Name = "ruleIncludeOpenings",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionCutHolesIncludeOpenings")}",
                    ValueString = Convert.ToString(_base.IncludeOpenings)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                // Length parameter formatted with lengthFormat and validated as a double, like the
                // offset.
                var p = RuleParameterExtended.CreateLength(doc, "ruleMinDistanceBetweenStuds",
                    FramingLocalizationUtils.GetString("globalCaptonMidDistanceBetweenStuds", ""),
                    _base.MinDistanceBetweenStuds, lengthFormat);

                p.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);

                _ruleParameters.Add(p);
            }

            {
                // Visible only when OPEN_ALL_TREE is set.
                var p = new RuleParameterExtended()
                {
                    Name = "ruleIUpdateHolesPositions",
                    IsVisible = GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionUpdateDetailsPositions")}",
                    ValueString = Convert.ToString(_base.UpdateHolesPositions)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                // The caption depends on stud type and host type, and the next parameter uses the
                // swapped wording. Example: DetailsOnStud with a wood host gives this one the
                // stud-crossing-host caption and the next one host-crossing-stud. For other stud
                // types the two are exchanged.
                var p = new RuleParameterExtended()
                {
                    Name = "ruleUseOnlyThenSupportIsCrossedTotalyByHost",
                };
                if (_studsType == StudType.DetailsOnStud)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionStudIsCrossingHost")}";
                    }
                    else
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionJoistIsCrossingHost")}";
                    }
                }
                else
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionHostIsCrossingStud")}";
                    }
                    else
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionHostIsCrossingJoist")}";
                    }
                }
                p.ValueString = Convert.ToString(_base.UseOnlyThenSupportIsCrossedTotalyByHost);
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended();
                p.Name = "ruleUseOnlyThenJoistIsCrossingHost";
                if (_studsType == StudType.DetailsOnStud)
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionHostIsCrossingStud")}";
                    }
                    else
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionHostIsCrossingJoist")}";
                    }
                }
                else
                {
                    if (GLOBAL_STATE.FRAME_HOST_TYPE == FrameHostType.WallFrame)
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionStudIsCrossingHost")}";
                    }
                    else
                    {
                        p.Caption = $"{Ac.Mui.Localization.GetString("globalCaptionJoistIsCrossingHost")}";
                    }
                }
                p.ValueString = Convert.ToString(_base.UseOnlyThenJoistIsCrossingHost);
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            {
                var p = new RuleParameterExtended()
                {
                    Name = "ruleUseOnlyThenLConnection",
                    Caption = $"{Ac.Mui.Localization.GetString("globalCaptionLConnectionDetails")}",
                    ValueString = Convert.ToString(_base.UseOnlyThenLConnection)
                };
                p.SetDataType(typeof(bool));
                _ruleParameters.Add(p);
            }

            // The helper's last argument is true only for DetailsOnStud. Its lock and value follow
            // ruleUseOnlyThenLConnection in PropertyChangedMy.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("allowBothSidesOfConnection",
                $"{Ac.Mui.Localization.GetString("globalCaptionAllowBothSidesOfConnection")}",
                _base.AllowBothSidesOfConnection,
                _studsType == StudType.DetailsOnStud));

            {
                // While editable, UseNestedElements decides whether
                // AddDetailsOnAllPlatesIfStudsAreNested can be set, both in PropertyChangedMy and
                // in SetReadOnly.
                var p = RuleParameterExtended.CreateBooleanParameter("UseNestedElements",
                    $"{Ac.Mui.Localization.GetString("globalCaptionUseOnlyNestedElementFaces")}",
                    _base.UseNestedElements,
                    true);

                _ruleParameters.Add(p);
            }

            // The helper's last argument is true only for VerHoleElement.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("AddDetailsOnAllPlatesIfStudsAreNested",
                $"{Ac.Mui.Localization.GetString("globalCaptionAddDetailsOnAllPlatesIfStudsAreNested")}",
                _base.AddDetailsOnAllPlatesIfStudsAreNested,
                _studsType == StudType.VerHoleElement));

            // Replays the master switch so the initial locks match the loaded values. The event
            // args are null, and PropertyChangedMy forwards them as they are.
            PropertyChangedMy(_ruleParameters.FindParameter("ruleCutHoles"), null);
            // Runs after the master switch; this replay applies the L-connection rule on top.
            // Example: switch on and L-connection off gives SetReadOnly(false), which keeps the
            // flag locked, then this call clears it.
            PropertyChangedMy(_ruleParameters.FindParameter("ruleUseOnlyThenLConnection"), null);
        }

        /// <summary>
        /// Copies edited values back into the stored settings, with the base-class parameters
        /// first. Each field is read in its own try. A missing parameter or an unparsable value
        /// leaves only that field at its previous value, and the rest still update.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(_ruleParameters, doc, false, null);


            try
            {
                // Enum values round-trip through their names: Enum.Parse turns the stored key back
                // into the member. A null from Find throws and lands in the catch.
                _base.TopInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                   _ruleParameters.ToList().Find(x => x.Name == "ruleTopInsertLocation").GetValueString());
            }
            catch
            {
            }

            try
            {
                _base.TopCoverInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                    _ruleParameters.FindParameter("ruleTopCoverInsertLocation").GetValueString());
            }
            catch
            {
            }

            try
            {
                _base.BottomPadInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                    _ruleParameters.FindParameter("ruleBottomPadInsertLocation").GetValueString());
            }
            catch
            {
            }


            try
            {
                _base.BottomInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                   _ruleParameters.ToList().Find(x => x.Name == "ruleBottomInsertLocation").GetValueString());
            }
            catch
            {
            }


            try
            {
                _base.AdditionalHorInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                    _ruleParameters.ToList().Find(x => x.Name == "ruleAdditionalHorizontalInsertLocation").GetValueString());
            }
            catch
            {
            }

            try
            {
                _base.NoggingInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                    _ruleParameters.ToList().Find(x => x.Name == "ruleNoggingInsertLocation").GetValueString());
            }
            catch
            {
            }


            try
            {
                _base.HeaderInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                   _ruleParameters.ToList().Find(x => x.Name == "ruleHeaderInsertLocation").GetValueString());
            }
            catch
            {
            }

            try
            {
                _base.TopSupportHeaderInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                   _ruleParameters.ToList().Find(x => x.Name == "ruleTopSupportHeaderInsertLocation").GetValueString());
            }
            catch
            {
            }

            try
            {
                _base.SillInsertLocation = (InsertLocation)Enum.Parse(typeof(InsertLocation),
                  _ruleParameters.ToList().Find(x => x.Name == "ruleSillInsertLocation").GetValueString());
            }
            catch
            {
            }


            try
            {
                _base.Rotate90 = _ruleParameters.ToList().Find(x => x.Name == "ruleRotate90").GetValueBoolean();
            }
            catch
            {
            }


            try
            {
                _base.Rotate180 = _ruleParameters.ToList().Find(x => x.Name == "ruleRotate180").GetValueBoolean();
            }
            catch
            {
            }



            try
            {
                // First throws when the parameter is missing. The conversion receives the document
                // and the current offset alongside the parameter.
                _base.Offset = _ruleParameters.First(x => x.Name == "ruleOffset")
                    .GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.Offset);
            }
            catch
            {
            }

            try
            {
                _base.OffsetFrom = (OffsetFromType)Enum.Parse(typeof(OffsetFromType),
                _ruleParameters.ToList().Find(x => x.Name == "ruleOffsetFrom").GetValueString());
            }
            catch
            {
            }


            try
            {
                _base.OffsetFromLocationLine = _ruleParameters.ToList().Find(x => x.Name == "ruleOffsetFromLocationLine").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _base.CutHeader = _ruleParameters.ToList().Find(x => x.Name == "ruleCutHeader").GetValueBoolean();
            }
            catch
            {
            }



            try
            {
                _base.CutSill = _ruleParameters.ToList().Find(x => x.Name == "ruleCutSill").GetValueBoolean();
            }
            catch
            {
            }


            try
            {
                _base.ConnectToWebFaces = _ruleParameters.ToList().Find(x => x.Name == "ruleConnectToWebFaces").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _base.CutTop = _ruleParameters.ToList().Find(x => x.Name == "ruleCutTop").GetValueBoolean();
            }
            catch
            {
            }


            // UpdateBoolean takes the parameter name and the current stored value, and its result
            // replaces the field.
            _base.CutTopCover = _ruleParameters.UpdateBoolean("ruleCutTopCover",
                _base.CutTopCover);

            _base.CutBottomPad = _ruleParameters.UpdateBoolean("ruleCutBottomPad",
                _base.CutBottomPad);

            try
            {
                _base.CutBottom = _ruleParameters.ToList().Find(x => x.Name == "ruleCutBottom").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _base.CutSlopedTopBottom = _ruleParameters.ToList().Find(x => x.Name == "ruleCutSlopedTopBottom").GetValueBoolean();
            }
            catch
            {
            }
            try
            {
                _base.CutOnlySlopedTopBottom = _ruleParameters.ToList().Find(x => x.Name == "ruleCutOnlySlopedTopBottom").GetValueBoolean();
            }
            catch
            {
            }



            try
            {
                _base.CutHoles = _ruleParameters.ToList().Find(x => x.Name == "ruleCutHoles").GetValueBoolean();
            }
            catch
            {
            }


            try
            {
                _base.UseAddDetailsCommand = _ruleParameters.ToList().Find(x => x.Name == "ruleUseAddDetailsCommand").GetValueBoolean();
            }
            catch
            {
            }
            try
            {
                _base.FlipWorkPlane = _ruleParameters.ToList().Find(x => x.Name == "ruleFlipWorkPlane").GetValueBoolean();
            }
            catch
            {
            }
            try
            {
                _base.IncludeOpenings = _ruleParameters.ToList().Find(x => x.Name == "ruleIncludeOpenings").GetValueBoolean();
            }
            catch
            {
            }


            try
            {
                _base.MinDistanceBetweenStuds = _ruleParameters.First(x => x.Name == "ruleMinDistanceBetweenStuds")
                    .GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.MinDistanceBetweenStuds);
            }
            catch
            {
            }

            try
            {
                _base.UpdateHolesPositions = _ruleParameters.ToList().Find(x => x.Name == "ruleIUpdateHolesPositions").GetValueBoolean();
            }
            catch
            {
            }
            try
            {
                _base.CutNogging = _ruleParameters.ToList().Find(x => x.Name == "ruleCutNogging").GetValueBoolean();
            }
            catch
            {
            }


            try
            {
                _base.CutAdditionalHor = _ruleParameters.ToList().Find(x => x.Name == "ruleCutAdditionalHorizontal").GetValueBoolean();
            }
            catch
            {
            }

            // Runs after all cut flags and insert locations above have been written, so it works
            // on their new values. It is the write-back step matching UpdateNoneByOnOff at build
            // time.
            try
            {
                _base.UpdateOnOffByNone();
            }
            catch
            {

            }





            // The crossing and L-connection flags are written after that step, so they are
            // assigned only once it has run.
            try
            {
                _base.UseOnlyThenSupportIsCrossedTotalyByHost = _ruleParameters.ToList().Find(x => x.Name == "ruleUseOnlyThenSupportIsCrossedTotalyByHost").GetValueBoolean();
            }
            catch
            {
            }
            try
            {
                _base.UseOnlyThenJoistIsCrossingHost = _ruleParameters.ToList().Find(x => x.Name == "ruleUseOnlyThenJoistIsCrossingHost").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _base.UseOnlyThenLConnection = _ruleParameters.ToList().Find(x => x.Name == "ruleUseOnlyThenLConnection").GetValueBoolean();
            }
            catch
            {
            }

            // Flags built with the helper are written last, each through UpdateBoolean.
            _base.AllowBothSidesOfConnection = _ruleParameters.UpdateBoolean("allowBothSidesOfConnection",
                _base.AllowBothSidesOfConnection);

            _base.UseNestedElements = _ruleParameters.UpdateBoolean("UseNestedElements",
                _base.UseNestedElements);

            _base.AddDetailsOnAllPlatesIfStudsAreNested = _ruleParameters.UpdateBoolean("AddDetailsOnAllPlatesIfStudsAreNested",
               _base.AddDetailsOnAllPlatesIfStudsAreNested);

            _base.AddDetailsOnlyIfVerticalElementHasLeftRight = _ruleParameters.UpdateBoolean("AddDetailsOnlyIfVerticalElementHasLeftRight",
               _base.AddDetailsOnlyIfVerticalElementHasLeftRight);
        }

        /// <summary>
        /// Central change handler for every rule parameter. It first lets the base react, then
        /// applies this group's dependencies by the changed rule's name, then forwards the event.
        /// Any exception is swallowed, so a failed lookup skips the rest of the handling, including
        /// the forwarding.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Senders that are not rule parameters are ignored entirely and are not forwarded.
                if (sender is RuleParameterExtended rule)
                {
                    // Base handling runs before the group rules, using the document saved by
                    // CreateRuleParameters.
                    base.PropertyChanged(rule, _doc, RuleParameters);

                    if (rule.Name == "ruleCutHoles")
                    {
                        // Master switch off locks the dependent options; on unlocks them, except
                        // where SetReadOnly keeps some locked.
                        SetReadOnly(!rule.GetValueBoolean());
                    }
                    else if (rule.Name == "ruleOffsetFrom")
                    {
                        try
                        {
                            // FromCenter locks the offset value and the location-line flag. Any
                            // other choice unlocks them only while the master switch is on, so a
                            // change here cannot reopen options the switch has locked.
                            if ((OffsetFromType)Enum.Parse(typeof(OffsetFromType),
                                rule.GetValueString()) == OffsetFromType.FromCenter)
                            {
                                RuleParameters.First(x => x.Name == "ruleOffset").ReadOnly = true;
                                RuleParameters.First(x => x.Name == "ruleOffsetFromLocationLine").ReadOnly = true;
                            }
                            else
                            {
                                try
                                {
                                    if (RuleParameters.First(x => x.Name == "ruleCutHoles").GetValueBoolean())
                                    {
                                        RuleParameters.First(x => x.Name == "ruleOffset").ReadOnly = false;
                                        RuleParameters.First(x => x.Name == "ruleOffsetFromLocationLine").ReadOnly = false;
                                    }
                                }
                                catch
                                {
                                }       
                            }
                        }
                        catch
                        {
                        }


                    }
                    else if (rule.Name == "ruleOffsetFromLocationLine")
                    {
                        // Turning the location-line flag on clears and locks the web-faces flag.
                        // Turning it off unlocks that flag only if it is locked and the master
                        // switch is on. The ruleConnectToWebFaces branch below mirrors this, so at
                        // most one of the two can be true.
                        var p = RuleParameters.First(x => x.Name == "ruleConnectToWebFaces");

                        if (p != null)
                        {
                            if (rule.GetValueBoolean())
                            {
                                if (p.GetValueBoolean())
                                {
                                    // The value is cleared before the lock, so a locked flag is
                                    // never left true.
                                    p.ValueString = false.ToString();
                                }

                                if (!p.ReadOnly)
                                {
                                    p.ReadOnly = true;
                                }
                            }
                            else
                            {
                                if (p.ReadOnly)
                                {
                                    if (RuleParameters.First(x => x.Name == "ruleCutHoles").GetValueBoolean())
                                    {
                                        p.ReadOnly = false;
                                    }
                                }
                            }
                        }
                    }
                    else if (rule.Name == "ruleConnectToWebFaces")
                    {
                        // Mirror of the location-line branch, with the two flags' roles swapped.
                        var p = RuleParameters.First(x => x.Name == "ruleOffsetFromLocationLine");

                        if (p != null)
                        {
                            if (rule.GetValueBoolean())
                            {
                                if (p.GetValueBoolean())
                                {
                                    p.ValueString = false.ToString();
                                }

                                if (!p.ReadOnly)
                                {
                                    p.ReadOnly = true;
                                }
                            }
                            else
                            {
                                if (p.ReadOnly)
                                {
                                    if (RuleParameters.First(x => x.Name == "ruleCutHoles").GetValueBoolean())
                                    {
                                        p.ReadOnly = false;
                                    }
                                }
                            }
                        }
                    }
                    else if (rule.Name == "ruleCutOnlySlopedTopBottom")
                    {
                        // Only-sloped implies sloped. Turning it on sets the sloped flag true;
                        // turning it off leaves the sloped flag unchanged.
                        if (rule.GetValueBoolean())
                        {
                            try
                            {
                                RuleParameters.First(x => x.Name == "ruleCutSlopedTopBottom").ValueString = true.ToString();
                            }
                            catch
                            {
                            }
                        }
                    }
                    else if (rule.Name == "ruleUseOnlyThenLConnection")
                    {
                        if (rule.GetValueBoolean())
                        {
                            var p = RuleParameters.FindParameter("allowBothSidesOfConnection");

                            if (p != null)
                            {
                                // Unlocks only when the L-connection rule is itself editable.
                                // While the master switch keeps that rule locked, the dependent
                                // flag stays locked too.
                                if (p.ReadOnly && !rule.ReadOnly)
                                {
                                    p.ReadOnly = false;
                                }
                            }
                        }
                        else
                        {
                            // L-connection off clears allowBothSidesOfConnection and then locks
                            // it.
                            var p = RuleParameters.FindParameter("allowBothSidesOfConnection");

                            if (p != null)
                            {
                                if (p.GetValueBoolean())
                                {
                                    p.ValueString = false.ToString();
                                }
                                if (!p.ReadOnly)
                                {
                                    p.ReadOnly = true;
                                }
                            }
                        }
                    }
                    else
                    if (rule.Name == "UseNestedElements")
                    {
                        // Ignored while UseNestedElements is locked. Otherwise, on unlocks the
                        // nested-plates flag, and off clears it and locks it.
                        if (!rule.ReadOnly)
                        {
                            var p = RuleParameters.FindParameter("AddDetailsOnAllPlatesIfStudsAreNested");

                            if (p != null)
                            {
                                if (rule.GetValueBoolean())
                                {
                                    p.ReadOnly = false;
                                }
                                else
                                {
                                    if (p.GetValueBoolean())
                                    {
                                        p.ValueString = false.ToString();
                                    }

                                    p.ReadOnly = true;
                                }
                            }
                        }
                    }

                    // Forwarded after all dependent changes, so the listener sees the final state.
                    // The args may be null for the replayed events.
                    PropertyChangedHandler?.Invoke(sender, e);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Locks or unlocks the options governed by the master switch. The long list runs inside
        /// one try, so any name that First cannot find stops the remaining assignments in that
        /// block. The names must match those created in CreateRuleParameters.
        /// </summary>
        public void SetReadOnly(bool readOnly)
        {
            try
            {
                try
                {
                    // When ROTATE180_READONLY_WOOD is set, the 180 rotation is left as created,
                    // which is locked.
                    if (!GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD)
                    {
                        RuleParameters.First(x => x.Name == "ruleRotate180").ReadOnly = readOnly;
                    }
                }
                catch
                {
                }

                try
                {
                    RuleParameters.First(x => x.Name == "ruleRotate90").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleOffset").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleOffsetFrom").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutTop").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutBottom").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutSlopedTopBottom").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleIncludeOpenings").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleMinDistanceBetweenStuds").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutNogging").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutAdditionalHorizontal").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleIUpdateHolesPositions").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleConnectToWebFaces").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutHeader").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleCutSill").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleTopInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleBottomInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleAdditionalHorizontalInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleNoggingInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleHeaderInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleTopSupportHeaderInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleSillInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleSillInsertLocation").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleConnectToWebFaces").ReadOnly = readOnly;

                    RuleParameters.First(x => x.Name == "ruleUseOnlyThenSupportIsCrossedTotalyByHost").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleUseOnlyThenJoistIsCrossingHost").ReadOnly = readOnly;
                    RuleParameters.First(x => x.Name == "ruleUseOnlyThenLConnection").ReadOnly = readOnly;

                    // The group-prefixed depth rule and several others are set by name through the
                    // collection helper rather than through First.
                    RuleParameters.SetReadOnlyForParameter(_base1.GroupName + "ruleDepthByCore", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleFlipWorkPlane", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleOffsetFromLocationLine", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleUseAddDetailsCommand", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleCutOnlySlopedTopBottom", readOnly);

                    RuleParameters.FindParameter("UseNestedElements").ReadOnly = readOnly;
                    // The nested-plates flag stays locked while UseNestedElements is off, even
                    // when unlocking. Example: readOnly false with UseNestedElements false still
                    // gives read-only true.
                    RuleParameters.FindParameter("AddDetailsOnAllPlatesIfStudsAreNested").ReadOnly = readOnly ||
                        !RuleParameters.FindParameter("UseNestedElements").GetValueBoolean();


                    RuleParameters.FindParameter("AddDetailsOnlyIfVerticalElementHasLeftRight").ReadOnly = readOnly;

                    RuleParameters.SetReadOnlyForParameter("ruleTopCoverInsertLocation", readOnly);
                    RuleParameters.SetReadOnlyForParameter("ruleBottomPadInsertLocation", readOnly);

                    RuleParameters.SetReadOnlyForParameter("allowBothSidesOfConnection", readOnly ||
                        !RuleParameters.FindParameter("ruleUseOnlyThenLConnection").GetValueBoolean());
                }
                catch
                {
                }

                // Runs last, so FromCenter re-locks the offset fields after a general unlock.
                // Example: readOnly false with FromCenter leaves the list editable but the offset
                // and location-line flag locked.
                try
                {
                    if ((OffsetFromType)Enum.Parse(typeof(OffsetFromType),
                            RuleParameters.First(x => x.Name == "ruleOffsetFrom").GetValueString()) == OffsetFromType.FromCenter)
                    {
                        RuleParameters.First(x => x.Name == "ruleOffset").ReadOnly = true;
                        RuleParameters.First(x => x.Name == "ruleOffsetFromLocationLine").ReadOnly = true;
                    }
                }
                catch
                {
                }

            }
            catch
            {
            }

        }
    }
}
