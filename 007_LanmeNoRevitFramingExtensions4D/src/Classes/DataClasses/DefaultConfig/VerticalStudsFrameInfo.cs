/*
 * Holds the settings for the vertical stud group of a wall and builds the form rows that edit
 * them. CreateRuleParameters must run first: it caches the document, fills RuleParameters with the
 * add-studs and grid checkboxes, the SPLM/DGL1/SPACING/DGR1 lengths, a VerticalSpacingVM that
 * groups them, and the stud block selector rows. It also attaches PropertyChangedMy and Validate
 * to those rows. While the user edits, PropertyChangedMy switches the spacing rows between
 * read-only and editable to follow the add-studs checkbox, and Validate checks the lengths against
 * each other and against Width. UpdateFromRuleParameters then copies the edited values back into
 * the properties, which are the stored form of the settings.
 */
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.Filtering.Implementations.Persistance;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Block;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using LanmeNo.Utilities;
using LanmeNo.Wpf.Extensions.EventsHandlers;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Stores settings for stud group defines how vertical studs should be distributed along wall,
    /// how they are connected
    /// </summary>
    public class VerticalStudsFrameInfo : StudGroupFrameInfoBase
    {
        /// <summary>
        /// Constructor, setup default values
        /// </summary>
        public VerticalStudsFrameInfo()
        {
            // These defaults are read by the rest of the class. Validate matches the width row by
            // the literal "Vertical StudsruleWidth", which is this GroupName followed by
            // "ruleWidth".
            GroupName = "Vertical Studs";
            StudsType = StudType.VerticalStud;
        }

        /// <summary>
        /// Form for configuration can achive @doc
        /// We are cashing this value to avoid passing i as parameter
        /// in events that we could not passing arbitary parameter (like Revit Knoval values change on UI)
        /// </summary>
        private Document _doc;

        /// <summary>
        /// Called after the three-argument PropertyChangedMy has handled each change from a
        /// RuleParameterExtended sender.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Flag showing that addStuds check box is changing in case of alignment
        /// </summary>
        private bool addStudsChanging;

        /// <summary>
        /// Rule parameters describing configuration properties
        /// </summary>
        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get; set; }

        /// <summary>
        /// Vertical studs align with grid values or not
        /// </summary>
        public bool AllignWithGrid { get; set; }

        private CustomConnectionBase _block;

        /// <summary>
        /// Stud block wich use custom framing
        /// </summary>
        public CustomConnectionBase Block
        {
            get
            {
                // The first read of a null block runs FormOldSettingsMigrator.Migrate on this
                // object and keeps the result. Later reads return the same instance until the
                // setter replaces it.
                if (_block == null)
                {
                    _block = (CustomConnectionBase)FormOldSettingsMigrator.Migrate(this);
                }
                return _block;
            }
            set => _block = value;
        }

        /// <summary>
        /// Do we need add studs at all
        /// </summary>
        public bool AddStuds { get; set; } = true;

        /// <summary>
        /// Same offset for the first and the last stud
        /// </summary>
        public bool SameStartEndOffset { get; set; }

        /// <summary>
        /// This value is copied into the VerticalSpacingVM when the form is built and read back
        /// from it in UpdateFromRuleParameters.
        /// </summary>
        public SpacingType StudSpacingType { get; set; }
        
        /// <summary>
        /// The type how to space first stud in the wall
        /// </summary>
        public FirstStudSpacingType FirstStudSpacingType { get; set; }

        /// <summary>
        /// The stud block selector view model. It stays null until CreateRuleParameters runs, which
        /// is why UpdateFromRuleParameters uses ?. on it.
        /// </summary>
        private CustomJoinVmBase _studBlockVm;

        /// <summary>
        /// Distance between neighbour studs
        /// By default equals -1 - this nonsense value means we need
        /// initialize it with DGL1 after upload all RuleParameters
        /// </summary>
        public double Spacing { get; set; } = -1;

        /// <summary>
        /// Space from wall start to first stud
        /// </summary>
        public double SPLM { get; set; } = 2.000D;

        /// <summary>
        /// Space from wall start to first stud
        /// </summary>
        public double DGL1 { get; set; } = 2.000D;

        /// <summary>
        /// Space from wall end to last stud
        /// </summary>
        public double DGR1 { get; set; } = 2.000D;

        /// <summary>
        /// Create the configuration parameters
        /// Create a sequnce of rule parameters - every one of them is a form representation of a profile property  - it's value, and
        /// metadata: how to ask user enter the value, tooltip etc
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="lengthFormat"></param>
        /// <param name="groupIdent"></param>
        /// <param name="beamCache"></param>
        /// <param name="typesFilter"></param>
        /// <param name="ct"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="elementBelongsPredicate"></param>
        /// <param name="includeEndStudOffset"></param>
        public void CreateRuleParameters(
            Document doc, string lengthFormat, string groupIdent, BeamTypesCahce beamCache,
            TypesFilter typesFilter, ConfigurationType ct, IEventAggregator eventAggregator,
             WeakFunc<string, bool> elementBelongsPredicate,
              bool includeEndStudOffset = true)
        {
            //Cash document 
            _doc = doc;
            //Create collection
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            // select wall type for new walls
                    InitOnCreateRuleParameters(doc, beamCache);

            // The handler is attached before any row is added. The weak wrapper's lambda
            // unsubscribes it from RuleParameters.PropertyChanged.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                this.RuleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h =>
                {
                    RuleParameters.PropertyChanged -= h;
                }));
            }
            else
            {
                this.RuleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Kept in a variable so that the last line of the method can replay it and put the
            // other rows in the state that matches the stored AddStuds.
            var ruleSPLMAddStuds = RuleParameterExtended.CreateBooleanParameter("ruleAddStuds", 
                 groupIdent + FramingLocalizationUtils.GetString("globalCaptionAddStuds",""), AddStuds, true);
            RuleParameters.Add(ruleSPLMAddStuds);

            RuleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleAllignWithGrid",
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionAllignWithGrid",""),
                AllignWithGrid, ConfigurationTypeUtils.IsMainFrame(ct)));

            var ruleSPLM = RuleParameterExtended.CreateLength(doc, "SPLM", 
                groupIdent + FramingLocalizationUtils.GetString("globalCaptionSPLM", ""), SPLM, lengthFormat);
            var ruleDGL1 = RuleParameterExtended.CreateLength(doc, "DGL1", groupIdent + Ac.Mui.Localization.GetString("globalCaptionDGL1"), DGL1, lengthFormat);

            // -1 means Spacing was never set, so it starts equal to DGL1. With the defaults,
            // Spacing becomes 2.0.
            if (Spacing == -1)
            {
                Spacing = DGL1;
            }

            // The SPACING row uses the DGL1 caption.
            var ruleSPACING = RuleParameterExtended.CreateLength(doc, "SPACING", groupIdent + Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                Spacing, lengthFormat);

            var ruleDGR1 = RuleParameterExtended.CreateLength(doc, "DGR1", groupIdent + Ac.Mui.Localization.GetString("globalCaptionDGR1"), DGR1, lengthFormat);

            //Adding rule parameters to the collection
            RuleParameters.Add(ruleSPLM);
            RuleParameters.Add(ruleDGL1);

            ruleSPACING.IsVisible = false;
            RuleParameters.Add(ruleSPACING);

            // In both branches DGR1 is added to the list. Without an end offset it also becomes
            // read-only and DGL1 is hidden.
            if (includeEndStudOffset)
            {
                RuleParameters.Add(ruleDGR1);
            }
            else
            {
                ruleDGR1.ReadOnly = true;
                ruleDGL1.IsVisible = false;
                RuleParameters.Add(ruleDGR1);
            }


            // Whatever includeEndStudOffset is, these three rows end up hidden in the flat list.
            // They are still referenced by the VerticalSpacingVM.
            ruleDGR1.IsVisible = false;
            ruleDGL1.IsVisible = false;
            ruleSPACING.IsVisible = false;

            // Created empty first so the spacing view model can hold a reference to it. Its name,
            // caption and value are filled in once the view model exists.
            var ruleStudSpacingVM = new RuleParameterExtended();
            var studSpacingVm = new VerticalSpacingVM
            {
                RuleDGL1 = ruleDGL1,
                RuleSPACING = ruleSPACING,
                RuleSPLM = ruleSPLM,
                RuleDGR1 = ruleDGR1,

                RuleStudSpacingVm = ruleStudSpacingVM,
                StudSpacingType = StudSpacingType,
                FirstStudSpacingType = FirstStudSpacingType,
                FormDefaultConfig = !includeEndStudOffset,
            };

            //Adding calculated values
            var ruleCalculatedDGL1 = new RuleParameterExtended
            {
                IsVisible = false,
                Name = "ruleCalculatedDGL1",
                Caption = "ruleCalculatedDGL1",
                ValueString = ruleDGL1.ValueString
            };
            ruleCalculatedDGL1.SetDataType(typeof(string));

            // Without an end offset, the calculated DGR1 starts with an empty value instead of a
            // copy of DGR1.
            var ruleCalculatedDGR1 = new RuleParameterExtended
            {
                IsVisible = false,
                Name = "ruleCalculatedDGR1",
                Caption = "ruleCalculatedDGR1",
                ValueString = includeEndStudOffset ? ruleDGR1.ValueString : ""
            };
            ruleCalculatedDGR1.SetDataType(typeof(string));

            studSpacingVm.RuleCalculatedDGL1 = ruleCalculatedDGL1;
            studSpacingVm.RuleCalculatedDGR1 = ruleCalculatedDGR1;


            // The row stores the spacing view model as its ValueObject. UpdateFromRuleParameters
            // finds it by the name "ruleStudSpacingVM" to read the chosen spacing types.
            ruleStudSpacingVM.Name = "ruleStudSpacingVM";
            ruleStudSpacingVM.Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionSameStartEndStudOffset");
            ruleStudSpacingVM.ValueString = "ruleStudSpacingVM";
            ruleStudSpacingVM.SetDataType(typeof(VerticalSpacingVM));
            ruleStudSpacingVM.ValueObject = studSpacingVm;

            //Adding rule parameter for studes SPACING
            RuleParameters.Add(ruleStudSpacingVM);

            // The calculated start and end values are shown only when the end offset is included.
            // Otherwise they stay hidden.
            if (includeEndStudOffset)
            {
                studSpacingVm.RuleCalculatedDGL1.IsVisible = true;
                studSpacingVm.RuleCalculatedDGR1.IsVisible = true;
            }
            // DGR1 ends up read-only in every case.
            ruleDGR1.ReadOnly = true;

            // A single validator instance serves all four length rows. Validate chooses which
            // check to run from the row's Name.
            var val = new WeakFunc<Document, RuleParameterExtended, string>(Validate, false);
            ruleSPLM.ValidationCallback = val;
            ruleDGL1.ValidationCallback = val;

            ruleDGR1.ValidationCallback = val;
            ruleSPACING.ValidationCallback = val;

            //Adding studblock selector
            _studBlockVm = new CustomJoinVmBase(Block, false, StudType.VerticalStud,
                false, typesFilter, _doc, false, eventAggregator, elementBelongsPredicate,
                FrameOpeningType.StandardOpening, WallJoinType.T, false);
            // Builds the stud block rows for the current structural material and appends them
            // after the spacing rows.
            _studBlockVm.CreateCustomJoinRuleParameters(beamCache, ct, GLOBAL_STATE.GetCurrentStructuralMaterialType(), false);
            RuleParameters.AddRange(_studBlockVm.RuleParameters);


            // This trailing spacer row carries the stud block view model in its ValueObject.
            var emptyParam = RuleParameterExtended.CreateEmptyRule();
            emptyParam.ValueObject = _studBlockVm;
            RuleParameters.Add(emptyParam);
            // Replays the add-studs row through the change handler so the read-only state of the
            // spacing rows matches AddStuds from the start.
            PropertyChangedMy(ruleSPLMAddStuds, null);
        }

        /// <summary>
        /// Copies the form values back into the properties, keeping the old value of any row that
        /// is not found. Any exception ends the update silently, and values already assigned stay
        /// as they are.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            try
            {
                AddStuds = RuleParameters.UpdateBoolean("ruleAddStuds", AddStuds);
                AllignWithGrid = RuleParameters.UpdateBoolean("ruleAllignWithGrid", AllignWithGrid);

                //Setting up the calculation engine
                DGL1 = RuleParameters.UpdateDoubleLength("DGL1", doc, DGL1);
                SPLM = RuleParameters.UpdateDoubleLength("SPLM", doc, SPLM);
                Spacing = RuleParameters.UpdateDoubleLength("SPACING", doc, Spacing);
                DGR1 = RuleParameters.UpdateDoubleLength("DGR1", doc, DGR1);

                //ropping inappropriate case of parameters
                if (!IsDGL1Valid(Spacing))
                {
                    // Example: SPLM 2.0 and Width 0.5 allow Spacing from 0.75 up to 2.0. An
                    // entered Spacing of 0.6 fails IsDGL1Valid and is replaced by 2.0.
                    Spacing = SPLM;
                }

                SameStartEndOffset = RuleParameters.UpdateBoolean("ruleSameStartEnd", SameStartEndOffset);
                Rotate90 = RuleParameters.UpdateBoolean("ruleRotate90", Rotate90);

                try
                {
                    // If the row is missing or holds something other than a VerticalSpacingVM, the
                    // resulting exception is caught and the stored value stays as it was.
                    StudSpacingType = (RuleParameters.FindParameter("ruleStudSpacingVM").ValueObject as VerticalSpacingVM).StudSpacingType;
                }
                catch { }
                try
                {
                    FirstStudSpacingType = (RuleParameters.FindParameter("ruleStudSpacingVM").ValueObject as VerticalSpacingVM).FirstStudSpacingType;
                }
                catch { }

                // Lets the stud block view model write its own rows back, if it has been created.
                _studBlockVm?.UpdateCustomJoinParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes each change from a row to the three-argument overload and then to
        /// PropertyChangedHandler. A change of the add-studs checkbox also switches the related
        /// rows between read-only and editable.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            // Setting ReadOnly below raises more change notifications. This flag makes those
            // nested calls return at once, so the checkbox logic does not run again inside itself.
            if (addStudsChanging)
            {
                return;
            }
            var rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                PropertyChangedMy(rp, _doc, RuleParameters);

                PropertyChangedHandler?.Invoke(sender, e);

                try
                {
                    if (rp.Name == "ruleAddStuds")
                    {
                        try
                        {
                            // The finally block clears the flag even when a flip throws. Otherwise
                            // every later change would be ignored.
                            addStudsChanging = true;

                            var addStuds = rp.GetValueBoolean();

                            // These are the rows tied to the checkbox, matched by exact name in
                            // the flat list.
                            var listStuddNames = new List<string>
                            {
                                "DGL1",
                                "SPLM",
                                "SPACING",
                                "DGR1",
                                "ruleStudSpacingVM"
                            };
                            foreach (var item in RuleParameters)
                            {
                                if (listStuddNames.Contains(item.Name))
                                {
                                    FlipReadOnly(item, addStuds);
                                }
                            }

                            // Matched by substring, so a rotate row whose name carries a prefix is
                            // still found.
                            var rpRotate180 = RuleParameters.FirstOrDefault(x => x.Name.Contains("ruleRotate180"));
                            if (rpRotate180 != null)
                            {
                                FlipReadOnly(rpRotate180, addStuds);
                            }

                            // The same rows are also reached through the spacing view model, so
                            // rows held only there are switched as well.
                            var ruleStudSpacingVm = RuleParameters.FirstOrDefault(x => x.Name == "ruleStudSpacingVM");

                            if (ruleStudSpacingVm != null && ruleStudSpacingVm.ValueObject != null)
                            {
                                FlipReadOnly(ruleStudSpacingVm, addStuds);

                                VerticalSpacingVM spacingVm = ruleStudSpacingVm.ValueObject as VerticalSpacingVM;

                                FlipReadOnly(spacingVm.RuleDGL1, addStuds);
                                FlipReadOnly(spacingVm.RuleSPACING, addStuds);
                                FlipReadOnly(spacingVm.RuleSPLM, addStuds);
                                FlipReadOnly(spacingVm.RuleDGR1, addStuds);

                                FlipReadOnly(spacingVm.RuleStudSpacingVm, addStuds);

                                FlipReadOnly(spacingVm.RuleCalculatedDGL1, addStuds);
                                FlipReadOnly(spacingVm.RuleCalculatedDGR1, addStuds);
                                
                            }
                        }
                        finally
                        { 
                            addStudsChanging = false;
                        }
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// We need to avoid changing both a check box that AddStud and consequently pattern change to OnOfff
        /// See ruleAddStuds logic in the PropetyChangedMy
        /// </summary>
        /// <param name="r"></param>
        /// <param name="addStuds"></param>
        private void FlipReadOnly(RuleParameterExtended r, bool addStuds)
        {
            try
            {
                // After this, ReadOnly equals !addStuds. With addStuds true and ReadOnly true, the
                // row becomes editable. With addStuds true and ReadOnly false, nothing changes.
                // Rows already in the target state are not written, so they raise no extra
                // notification.
                if (r != null && r.ReadOnly == addStuds)
                {
                    r.ReadOnly = !r.ReadOnly;
                }
            }
            catch { }
        }

        /// <summary>
        /// Create custom validation.
        /// Main frame by default has the distance from wall end to first stud
        /// equal to setup one: if ruleDGL1 is 50 then first stud will be centered 50 milimeters from wall end
        /// </summary>
        /// <param name="doc">Revit document</param>
        /// <param name="rp">Rule Parameter</param>
        /// <returns>Error message or null</returns>
        public string Validate(Document doc, RuleParameterExtended rp)
        {
            // Returns null when the row name matches no case or when a check throws.
            string error = null;
            try
            {
                switch (rp.Name)
                {
                    // A valid SPLM moves the upper limit for SPACING, so SPACING is checked again.
                    case "SPLM": //ruleSPLM
                        ValidateDouble(doc, rp, out error);

                        if (error == null)
                        {
                            ReValidateDGL1();
                        }
                        break;

                    // The SPACING row goes through the DGL1 rules: a non-negative number, no
                    // larger than SPLM times the coefficient, and at least 1.5 times Width.
                    case "SPACING": //ruleDGL1
                        ValidateDGL1(doc, rp, out error);
                        break;
                    // A width change moves the lower limit for SPACING, so SPACING is checked
                    // again.
                    case "Vertical StudsruleWidth":
                        ReValidateDGL1();
                        break;
                }
            }
            catch
            {
            }
            return error;
        }

        private void ReValidateDGL1()
        {
            // Writing SPACING's own text back runs its ValueString setter again. If no SPACING row
            // exists, the null dereference is caught by Validate.
            var dgl1 = RuleParameters.ToList().Find(x => x.Name == "SPACING");
            dgl1.ValueString = dgl1.ValueString;
        }

        private string ValidateDGL1(Document doc, RuleParameterExtended rp, out string error)
        {
            error = null;
            var dgl1 = ValidateDouble(doc, rp, out error);

            if (error == null)
            {
                // An unreadable SPLM counts as 0 here. Any positive SPACING then fails the upper
                // limit.
                var splm = RuleParameters.ToList().Find(x => x.Name == "SPLM")
                    .GetLenghtValueDoubleFromDoubleOfFractional(_doc, 0d);
                var splmWithCoef = splm;

                splmWithCoef = CommonFrameInfo.AllowedSpacingCoef * splm;

                // Example: with SPLM 2.0 and a coefficient of 1, SPACING 2.5 gives the "lesser
                // than SPLM" message.
                if (!DoubleUtilities.IsLessOrEqual(dgl1, splmWithCoef))
                {
                    error = string.Format(Ac.Mui.Localization.GetString("globalMessageValueLesserThan"),
                        Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                      FramingLocalizationUtils.GetString("globalCaptionSPLM", ""));
                }
                var width = Width;

                // This check runs after the SPLM check and overwrites its message. Example: Width
                // 0.5 and SPACING 0.6 gives the "greater than 1.5 × wall width" message, since 0.6
                // < 0.75.
                if (dgl1 < 1.5 * width)
                {
                    error = string.Format(Ac.Mui.Localization.GetString("globalMessageValueGreatherThan"),
                        Ac.Mui.Localization.GetString("globalCaptionDGL1"),
                        "1.5 * " + Ac.Mui.Localization.GetString("globalCaptionWallWidth"));
                }
            }
            return error;
        }

        private bool IsDGL1Valid(double dgl1)
        {
            // Unlike ValidateDGL1, this compares with SPLM directly, with no coefficient and no
            // tolerance.
            if (dgl1 > SPLM)
            {
                return false;
            }

            if (dgl1 < 1.5 * Width)
            {
                return false;
            }
            return true;
        }

        //Check double rule paramert for validity
        private double ValidateDouble(Document doc, RuleParameterExtended rp, out string error)
        {
            error = null;
            // Used as the fallback value when the text cannot be read as a length. Getting this
            // value back marks the input as not numeric.
            const double newstudoffset_G =- 9.912399E+06;

            var splm = rp.GetLenghtValueDoubleFromDoubleOfFractional(_doc, newstudoffset_G);

            // A readable negative length is reported as not positive. Zero passes both checks.
            if (DoubleUtilities.IsDoublesEqual(splm, newstudoffset_G))
            {
                error = Ac.Mui.Localization.GetString("messageEnterNumericValue");
            }
            else if (splm < 0)
            {
                error = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
            }

            return splm;
        }

        public FamilySymbol GetDefaultSymbol(Document doc, double currentLayerWidth)
        {
            // Reading Block may first run the settings migration when no block is set yet.
            return this.Block.Definition.GetFirstSymbol(doc, currentLayerWidth);
        }
    }
}
