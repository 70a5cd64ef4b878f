/*
 * Holds the bottom plate framing options for one group and keeps them in step with the editable
 * rule parameters shown in the settings screens. CreateFrameEndOffsetRuleParameters builds the
 * frame end offset entries. PropertyChangedMy reacts to edits by toggling read-only state and
 * lowering dependent counts. UpdateFromRuleParameters and UpdateFrameEndOffsetRuleParameters copy
 * the edited values back into the properties. Every rule is found by name, built from GroupName
 * plus a fixed suffix, so the names used when reading must match the names used when the
 * parameters were created. MigrateCutBottomPlateSettings turns a stored CutBottomPlate of false
 * into an uncut plate count.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using LanmeNo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.Windows.Controls;
using System;
using System.Linq;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System.Xml.Serialization;
using Ac.Mui;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class BottomPlateFrameInfoSingle : StudGroupFrameInfoBase
    {
        /// <summary>
        /// Document passed to the length conversions when the frame end offset parameters are
        /// created and read back.
        /// </summary>
        private Document _doc;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// Marked XmlIgnore so the subscriber is not written with the settings; it receives every
        /// change that reaches PropertyChangedMy, whatever the sender.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler = null;

        /// <summary>
        /// Holds both frame end offsets and the two recalculation flags;
        /// UpdateFrameEndOffsetRuleParameters writes into this instance rather than replacing it.
        /// </summary>
        private SideOffsetBase _additionalOffset = new SideOffsetBase();

        public bool CutBottomPlate { get; set; } = true;
        public int Bottom_Plate_N { get; set; } = 1;

        public int RowCount { get; set; } = 1;


        /// <summary>
        /// Child list of the hidden group parameter. It is created once with the object, so each
        /// call to CreateFrameEndOffsetRuleParameters appends further entries to the same list.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _frameEndOffsetParameters = new ObservableCollectionEx<RuleParameterExtended>();


        public BottomPlateFrameInfoSingle()
        {
            // Rule names are built by plain concatenation, so with this group name they read like
            // "Bottom PlateBottom_Plate_N_Rule".
            GroupName = "Bottom Plate";
            this.StudsType = StudType.BottomStud;
        }

        

        public bool DoNotRotateBySlope { get; set; }
        public ViewModel.Noggings.BridgingCutType CutType { get; set; }

        public int CountOfUncutPlatesThroughOpening { get; set; }
        public int BuildInPlaceRowCount { get; set; }

        public static BottomPlateFrameInfo GetConfig()
        {
            return new BottomPlateFrameInfo();
        }


        [XmlIgnore]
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
        public SideOffsetBase AdditionalOffset
        {
            get { return _additionalOffset; }
            set { _additionalOffset = value; }
        }

        /// <summary>
        /// Each dependency block sits in its own try, so an error in one still lets the other run
        /// and lets the change reach the base handler and PropertyChangedHandler.
        /// </summary>
        public override void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            var rp = sender as RuleParameterExtended;
            if (rp != null)
            {
                try
                {

                    // Example: setting the plate count to 0 makes ruleCutBottom read-only, and an
                    // uncut count of 2 through openings is lowered to 0.
                    if (rp.Name == GroupName + "Bottom_Plate_N_Rule")
                    {
                        var bottomPN = GetBottomPlateN();
                        _ruleParameters.SetReadOnlyForParameter(GroupName + "ruleCutBottom", bottomPN == 0);
                        SynchronizeWithRowCount(GetCountOfUnsplitPlatesRp(), bottomPN);
                    }
                }
                catch {
                }

                try
                {

                    if (rp.Name == GroupName + "bottomPlateRowCountRule")
                    {
                        // Falls back to 1 when the value cannot be read. A row count of 0 locks
                        // the build-in-place row number, and a larger build-in-place value is
                        // lowered to the row count.
                        var rowCount = rp.GetValueInteger(1);
                        _ruleParameters.SetReadOnlyForParameter(GroupName + "BuildInPlaceRowNumber", rowCount == 0);
                        var build_In_Place_Rows_Rp = _ruleParameters.FindParameter(GroupName + "BuildInPlaceRowNumber");
                        SynchronizeWithRowCount(build_In_Place_Rows_Rp, rowCount);
                    }
                }
                catch { }

                PropertyChangedMy(rp, _doc, RuleParameters);
            }
            // Forwarded for any sender, including senders that are not rule parameters.
            PropertyChangedHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Lowers the dependent parameter to the new upper bound and rewrites its tooltip with the
        /// allowed range. Example: count 2 with a current value of 3 gives ValueString "2" and
        /// tooltip "maximum2;minimum0"; a value of 1 is left unchanged. A null parameter is
        /// ignored.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp, int count)
        {
            if (rp != null)
            {
                // For either dependent parameter, an unreadable value falls back to
                // CountOfUncutPlatesThroughOpening.
                var cutThroughRows = rp.GetValueInteger(this.CountOfUncutPlatesThroughOpening);
                if (cutThroughRows > count)
                {
                    rp.ValueString = count.ToString();
                }
                rp.ToolTipDescription = $"maximum{count};minimum0";
            }
        }

        protected void AddEmptyRule()
        {
            var rp = GetEmptyRule(this.GroupName);
            this._ruleParameters.Add(rp);
        }

        /// <summary>
        /// Builds a Label-typed spacer with an empty caption. Every spacer of one group gets the
        /// same name, so a lookup by name cannot tell them apart.
        /// </summary>
        public static RuleParameterExtended GetEmptyRule(string groupName)
        {
            var rp_EmptyRule = new RuleParameterExtended()
            {
                Name = $"{groupName}ruleEmpty",
                Caption = "",
            };
            rp_EmptyRule.SetDataType(typeof(System.Windows.Controls.Label));
            rp_EmptyRule.ValueString = "  ";
            return rp_EmptyRule;
        }

        /// <summary>
        /// Adds a hidden group parameter to RuleParameters whose ValueObject is the frame end
        /// offset list. It then fills that list with the first offset, the connection angle flag,
        /// the second offset and the bisecting angle flag, all seeded from AdditionalOffset. The
        /// last three are visible only when the argument or GLOBAL_SETTINGS.OPEN_ALL_TREE is true.
        /// RuleParameters must already be set; any exception is swallowed and keeps whatever was
        /// added so far.
        /// </summary>
        public void CreateFrameEndOffsetRuleParameters(bool recalculateByConnectionAngleIsVisible = false)
        {
            try
            {
                var rpGroup = new RuleParameterExtended();
                rpGroup.IsVisible = false;
                rpGroup.ToolTipDescription = "Black";
                rpGroup.Name = $"frameEndOffsetParametersGroup";
                rpGroup.Caption = Localization.GetString("globalCaptionFrameExtensionParametersTopBottom");
                rpGroup.ValueObject = this._frameEndOffsetParameters;
                this.RuleParameters.Add(rpGroup);


                var rp_frameHostEndOffset = RuleParameterExtended.CreateLength(_doc, $"{GroupName}rpFrameHostEndOffset", Localization.GetString("globalCaptionOffset"), AdditionalOffset.OffsetFirst, "", true, false, GroupName);
                rp_frameHostEndOffset.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _frameEndOffsetParameters.Add(rp_frameHostEndOffset);
                var rp_RecalculateFrameHostEndOffsetByConnectionAngle = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = $"{GroupName}ruleRecalculateFrameHostEndOffsetByConnectionAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByConnectionSlope"),
                    ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByConnectionAngle),
                };
                rp_RecalculateFrameHostEndOffsetByConnectionAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(rp_RecalculateFrameHostEndOffsetByConnectionAngle);

                var rp_frameHostEndOffsetSecond = RuleParameterExtended.CreateLength(_doc, $"{GroupName}rpFrameHostEndOffsetSecond", Localization.GetString("globalCaptionOffset"), AdditionalOffset.OffsetSecond, "", true, false, GroupName);
                rp_frameHostEndOffsetSecond.IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                rp_frameHostEndOffsetSecond.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
                _frameEndOffsetParameters.Add(rp_frameHostEndOffsetSecond);
                var rp_RecalculateFrameHostEndOffsetByBisectingAngle = new RuleParameterExtended()
                {
                    IsVisible = recalculateByConnectionAngleIsVisible || GLOBAL_SETTINGS.OPEN_ALL_TREE,
                    Group = GroupName,
                    Name = $"{GroupName}ruleRecalculateFrameHostEndOffsetByBisectingAngle",
                    Caption = Localization.GetString("globalCaptionRecalculateFrameHostEndOffsetByBisectionSlope"),
                    ValueString = Convert.ToString(AdditionalOffset.RecalculateOffsetByBisectionAngle),
                };
                rp_RecalculateFrameHostEndOffsetByBisectingAngle.SetDataType(typeof(bool));
                _frameEndOffsetParameters.Add(rp_RecalculateFrameHostEndOffsetByBisectingAngle);

            }
            catch { }
        }
        /// <summary>
        /// Copies edited values back into the properties after the base class has handled its
        /// shared ones. The two values read through FindParameter are wrapped in try blocks, so a
        /// missing parameter keeps the old value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            base.UpdateFromRuleParametersBASE(_ruleParameters, doc);
            try
            {
                Bottom_Plate_N = GetBottomPlateN();
            }
            catch { }
            try
            {
                CountOfUncutPlatesThroughOpening = GetCountOfUnsplitPlatesRp().GetValueInteger(this.CountOfUncutPlatesThroughOpening);
            }
            catch { }

            this.BuildInPlaceRowCount = this._ruleParameters.UpdateInt(GroupName + "BuildInPlaceRowNumber", this.BuildInPlaceRowCount);
            this.RowCount = this._ruleParameters.UpdateInt(GroupName + "bottomPlateRowCountRule", this.RowCount);
            this.CutBottomPlate = this._ruleParameters.UpdateBoolean(GroupName + "ruleCutBottom", this.CutBottomPlate);
            this.DoNotRotateBySlope = this._ruleParameters.UpdateBoolean(GroupName + "ruleDoNotRotateBySlope", this.DoNotRotateBySlope);
            this.Rotate90 = this._ruleParameters.UpdateBoolean(GroupName + "ruleRotate90", this.Rotate90);
            this.ExtendEnds = this._ruleParameters.UpdateBoolean(GroupName + "rpExtendEnds", this.ExtendEnds);

            // Unlike the other rules, the cut type is looked up without the GroupName prefix.
            this.CutType = this._ruleParameters.UpdateEnum("ruleCutType", this.CutType);

            // Frame end offsets live in their own child list, so they are read in a separate step.
            UpdateFrameEndOffsetRuleParameters();
        }

        private RuleParameterExtended GetCountOfUnsplitPlatesRp()
        {
            return this._ruleParameters.FindParameter(GroupName + "CountOfUncutPlatesThroughOpeningRule");
        }

        private int GetBottomPlateN()
        {
            return this._ruleParameters.FindParameter(GroupName + "Bottom_Plate_N_Rule").GetValueInteger(this.Bottom_Plate_N);
        }

        /// <summary>
        /// Looks up each entry by name with First, which throws when the entry is absent, for
        /// example before CreateFrameEndOffsetRuleParameters has run. Each read sits in its own
        /// try, so a missing entry leaves only that field unchanged.
        /// </summary>
        public void UpdateFrameEndOffsetRuleParameters()
        {

            try
            {
                this._additionalOffset.OffsetFirst = this._frameEndOffsetParameters
                    .First(x => x.Name == $"{GroupName}rpFrameHostEndOffset")
                    .GetLenghtValueDoubleFromDoubleOfFractional(this._doc, this._additionalOffset.OffsetFirst);
            }
            catch { }
            try
            {
                this._additionalOffset.OffsetSecond = this._frameEndOffsetParameters
                        .First(x => x.Name == $"{GroupName}rpFrameHostEndOffsetSecond")
                        .GetLenghtValueDoubleFromDoubleOfFractional(this._doc, this._additionalOffset.OffsetSecond);
            }
            catch { }
            try
            {
                this._additionalOffset.RecalculateOffsetByConnectionAngle = this._frameEndOffsetParameters
                        .First(x => x.Name == $"{GroupName}ruleRecalculateFrameHostEndOffsetByConnectionAngle")
                        .GetValueBoolean();
            }
            catch { }
            try
            {
                this._additionalOffset.RecalculateOffsetByBisectionAngle = this._frameEndOffsetParameters
                        .First(x => x.Name == $"{GroupName}ruleRecalculateFrameHostEndOffsetByBisectingAngle")
                        .GetValueBoolean();
            }
            catch { }
        }

        /// <summary>
        /// Turns a stored CutBottomPlate of false into an uncut plate count. Cutting is switched on
        /// and, if no uncut count was set, one uncut plate through openings is used when
        /// Bottom_Plate_N is above 0. Example: false, count 0 and Bottom_Plate_N 2 give true and
        /// count 1. A count already above 0 is kept, and a CutBottomPlate of true leaves everything
        /// as it is.
        /// </summary>
        public void MigrateCutBottomPlateSettings()
        {
            if (this.CutBottomPlate == false)
            {
                this.CutBottomPlate = true;
                if (this.CountOfUncutPlatesThroughOpening == 0)
                {
                    if (this.Bottom_Plate_N > 0)
                    {
                        this.CountOfUncutPlatesThroughOpening = 1;
                    }
                    else
                    {
                        this.CountOfUncutPlatesThroughOpening = 0;
                    }
                }
            }
        }
    }
}
