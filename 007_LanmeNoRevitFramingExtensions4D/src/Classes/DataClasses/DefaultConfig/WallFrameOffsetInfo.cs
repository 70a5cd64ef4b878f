/*
 * Keeps one set of framing edge offsets and connects them to a settings dialog.
 * CreateRuleParameters turns the offsets into ten editable rows, then hides those rows behind a
 * single view-model row. The individual rows stay in a second collection. UpdateFromRuleParameters
 * reads that second collection back into Offsets, and ToolSettingsPropertyChanged toggles the
 * sloped rows while the dialog is open. Both of those calls depend on CreateRuleParameters having
 * run first, since the second collection is filled only there.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using LanmeNo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Wpf.Extensions.EventsHandlers.WeakAction;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public class WallFrameOffsetInfo : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Rows the dialog binds to; after CreateRuleParameters finishes, this holds only the
        /// single view-model row.
        /// </summary>
        private ObservableCollection<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// The individual offset rows, kept after the switch to the view-model row; the read-back
        /// and visibility handlers look rows up here by Name.
        /// </summary>
        private ObservableCollection<RuleParameterExtended> _ruleParametersB;

        /// <summary>
        /// Returns a fresh instance with a new OffsetInfo and StudsType INVALID; nothing is loaded
        /// from anywhere.
        /// </summary>
        public static WallFrameOffsetInfo GetConfig()
        {
            return new WallFrameOffsetInfo();
        }
        /// <summary>
        /// Localized caption with "Offsets" as the fallback text; the setter discards any value, so
        /// the caption always comes from the localization call.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string GroupName
        {
            get
            {
                return Ac.Mui.Localization.GetString("globalCaptionOffsets", "Offsets");
            }
            set{}
        }

        [System.Xml.Serialization.XmlIgnore]
        public ObservableCollection<RuleParameterExtended> RuleParameters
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
        public string DisplayName { get; set; }
         private StudType _studsType = StudType.INVALID;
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
        /// <summary>
        /// Initialized inline, so a new instance always has an offsets object to read from and
        /// write to.
        /// </summary>
        public OffsetInfo Offsets { get; set; } = new OffsetInfo();
        [System.Xml.Serialization.XmlIgnore]
        public bool IsVisible { get; set; } = true;
        public void CreateRuleParameters(ToolSettings toolSettings, Document doc, string lengthFormat, string groupIdent)
        {
            try
            {
                // Rebuilt from scratch on each call, so rows from an earlier call are dropped.
                _ruleParameters = new ObservableCollection<RuleParameterExtended>();
                // Left, right, top and top-sloped offsets are shown negated: a stored LeftOffset
                // of -0.5 appears as 0.5, and UpdateFromRuleParameters negates it again on the way
                // back. Bottom and bottom-sloped values are shown as stored.
                RuleParameterExtended rpLeftOffset = RuleParameterExtended.CreateLength(doc, "LeftOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionWallEndOffsetL"), -Offsets.LeftOffset, lengthFormat, true, false, "");
                RuleParameterExtended rpRightOffset = RuleParameterExtended.CreateLength(doc, "RightOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionWallEndOffsetR"), -Offsets.RightOffset, lengthFormat, true, false, "");
                // Left and right end offsets are marked read-only; read-back still reads them from
                // these rows.
                rpLeftOffset.ReadOnly = true;
                rpRightOffset.ReadOnly = true;
                _ruleParameters.Add(rpLeftOffset);
                _ruleParameters.Add(rpRightOffset);

                // Each apply-horizontally check box is visible only when the framed host is not a
                // base wall; its value is the stored bool written as text.
                RuleParameterExtended rpBottomOffsetIsHorizontal = new RuleParameterExtended() { IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame, Group = GroupName, Name = "ruleDoBottomOffsetIsHorizontal", Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontally"), ValueString = Offsets.BottomOffsetIsNotOnFramePlane.ToString() };
                rpBottomOffsetIsHorizontal.SetDataType(typeof(bool));
                _ruleParameters.Add(rpBottomOffsetIsHorizontal);
                RuleParameterExtended rpBottomOffset = RuleParameterExtended.CreateLength(doc, "BottomOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionBottomOffset"), Offsets.BottomOffset, lengthFormat, true, false, "");
                _ruleParameters.Add(rpBottomOffset);

                // Created here but added near the end, so it sits next to the top-sloped length
                // row in the row order.
                RuleParameterExtended rpTopSlopedOffsetIsHorizontal = new RuleParameterExtended() { IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame, Group = GroupName, Name = "ruleTopSlopedOffsetIsHorizontal", Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontally"), ValueString = Offsets.TopSlopedOffsetIsNotOnFramePlane.ToString() };
                rpTopSlopedOffsetIsHorizontal.SetDataType(typeof(bool));

                RuleParameterExtended rpTopSlopedOffset = RuleParameterExtended.CreateLength(doc, "TopSlopedOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionTopSlopedOffset"), -Offsets.TopSlopedOffset, lengthFormat, true, false, "");
                RuleParameterExtended ruleBottomSlopedOffsetIsHorizontal = new RuleParameterExtended() { IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame, Group = GroupName, Name = "ruleBottomSlopedOffsetIsHorizontal", Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontally"), ValueString = Offsets.BottomSlopedOffsetIsNotOnFramePlane.ToString() };
                ruleBottomSlopedOffsetIsHorizontal.SetDataType(typeof(bool));
                _ruleParameters.Add(ruleBottomSlopedOffsetIsHorizontal);
                RuleParameterExtended rpBottomSlopedOffset = RuleParameterExtended.CreateLength(doc, "BottomSlopedOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionBottomSlopedOffset"), Offsets.BottomSlopedOffset, lengthFormat, true, false, "");
                // Both sloped length rows follow the single EnableTopSlopedOffset setting. Their
                // check boxes need that setting and a non-base-wall host, which replaces the
                // visibility set at creation.
                rpTopSlopedOffset.IsVisible = toolSettings.EnableTopSlopedOffset;
                rpBottomSlopedOffset.IsVisible = toolSettings.EnableTopSlopedOffset;
                rpTopSlopedOffsetIsHorizontal.IsVisible = (rpTopSlopedOffset.IsVisible && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame);
                ruleBottomSlopedOffsetIsHorizontal.IsVisible = (rpBottomSlopedOffset.IsVisible && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame);

                _ruleParameters.Add(rpBottomSlopedOffset);
                RuleParameterExtended rpTopOffsetIsHorizontal = new RuleParameterExtended() { IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame, Group = GroupName, Name = "ruleTopOffsetIsHorizontal", Caption = groupIdent + Ac.Mui.Localization.GetString("globalCaptionApplyHorizontally"), ValueString = Offsets.TopOffsetIsNotOnFramePlane.ToString() };
                rpTopOffsetIsHorizontal.SetDataType(typeof(bool));
                _ruleParameters.Add(rpTopOffsetIsHorizontal);

                RuleParameterExtended rpTopOffset = RuleParameterExtended.CreateLength(doc, "TopOffset", groupIdent + Ac.Mui.Localization.GetString("globalCaptionFramingTopOffset"), -Offsets.TopOffset, lengthFormat, true, false, "");
                _ruleParameters.Add(rpTopOffset);




                // Final row order: left, right, bottom flag, bottom, bottom-sloped flag,
                // bottom-sloped, top flag, top, top-sloped flag, top-sloped.
                _ruleParameters.Add(rpTopSlopedOffsetIsHorizontal);
                _ruleParameters.Add(rpTopSlopedOffset);


                // Every row gets the same ValidateDouble callback, wrapped in a WeakFunc.
                _ruleParameters.ToList().ForEach(x => { x.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble, false); });

                // The view model holds references to the same row objects, so edits made through
                // it land in the rows that read-back uses later.
                WallFrameOffsetInfoVm VM = new WallFrameOffsetInfoVm()
                {
                    RpLeftOffset = rpLeftOffset,
                    RpRightOffset = rpRightOffset,
                    RpBottomOffset = rpBottomOffset,
                    RpBottomSlopedOffset = rpBottomSlopedOffset,
                    RpBottomOffsetIsHorizontal = rpBottomOffsetIsHorizontal,
                    RpBottomSlopedOffsetIsHorizontal = ruleBottomSlopedOffsetIsHorizontal,
                    RpTopOffset = rpTopOffset,
                    RpTopSlopedOffset = rpTopSlopedOffset,
                    RpTopOffsetIsHorizontal = rpTopOffsetIsHorizontal,
                    RpTopSlopedOffsetIsHorizontal = rpTopSlopedOffsetIsHorizontal
                };
                // Copy the individual rows before clearing, then publish one row whose value is
                // the view model, so the dialog sees a single entry for all the offsets.
                _ruleParametersB = new ObservableCollection<RuleParameterExtended>(RuleParameters);
                _ruleParameters.Clear();
                RuleParameterExtended rpViewModel = new RuleParameterExtended();
                rpViewModel.DataType = typeof(WallFrameOffsetInfoVm);
                rpViewModel.ValueObject = VM;
                _ruleParameters.Add(rpViewModel);
            }
            catch
            {
                //failed on something
            }
        }
        /// <summary>
        /// Writes edited row values back into Offsets, looking each row up by Name in the kept
        /// collection, and must run after CreateRuleParameters. The current stored offset is passed
        /// along with each row. The sign is flipped back for the rows shown negated: an entered
        /// TopOffset of 0.25 is stored as -0.25.
        /// </summary>
        public virtual void UpdateFromRuleParameters(Document doc)
        {
            //load the rule parameters back
            Offsets.LeftOffset = -_ruleParametersB.ToList().Find(x => x.Name == "LeftOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, Offsets.LeftOffset);
            Offsets.RightOffset = -_ruleParametersB.ToList().Find(x => x.Name == "RightOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, Offsets.RightOffset);
            Offsets.BottomOffset = _ruleParametersB.ToList().Find(x => x.Name == "BottomOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, Offsets.BottomOffset);
            Offsets.TopOffset = -_ruleParametersB.ToList().Find(x => x.Name == "TopOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, Offsets.TopOffset);
            Offsets.TopSlopedOffset = -_ruleParametersB.ToList().Find(x => x.Name == "TopSlopedOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, Offsets.TopSlopedOffset);
            Offsets.BottomSlopedOffset = _ruleParametersB.ToList().Find(x => x.Name == "BottomSlopedOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, Offsets.BottomSlopedOffset);
            // The check-box flags are read in order inside a try; if one lookup fails, the flags
            // before it are already set and the rest keep their old values.
            try {
                Offsets.BottomOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleDoBottomOffsetIsHorizontal").GetValueBoolean();
                Offsets.TopSlopedOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleTopSlopedOffsetIsHorizontal").GetValueBoolean();
                Offsets.BottomSlopedOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleBottomSlopedOffsetIsHorizontal").GetValueBoolean();
                Offsets.TopOffsetIsNotOnFramePlane = _ruleParametersB.First(x => x.Name == "ruleTopOffsetIsHorizontal").GetValueBoolean();
            } catch { }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only a sender row named enableTopSlopedOffset has any effect here: it shows or hides the
        /// two sloped length rows, and outside wall frames their apply-horizontally flags, to match
        /// its bool value. Other senders are ignored, and any exception is swallowed.
        /// </summary>
        public void ToolSettingsPropertyChanged(object sender, PropertyChangedEventArgs e) {
            try
            {


                RuleParameterExtended rp = sender as RuleParameterExtended;
                if (rp != null && rp.Name == "enableTopSlopedOffset") {
                    _ruleParametersB.FirstOrDefault(x => x.Name == "TopSlopedOffset").IsVisible = rp.GetValueBoolean();
                    _ruleParametersB.FirstOrDefault(x => x.Name == "BottomSlopedOffset").IsVisible = rp.GetValueBoolean();
                    _ruleParametersB.FirstOrDefault(x => x.Name == "ruleTopSlopedOffsetIsHorizontal").IsVisible = rp.GetValueBoolean() && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame;
                    _ruleParametersB.FirstOrDefault(x => x.Name == "ruleBottomSlopedOffsetIsHorizontal").IsVisible = rp.GetValueBoolean() && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame;


                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns the group caption; the setter discards any value.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore] public string TAG { get {
                return GroupName;
            } set { }
        }

    }
}
