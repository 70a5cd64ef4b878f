/*
 * Holds the layout settings for one array axis of a detail along a curve: offsets, layout
 * direction, layout rule, counts and spacings, plus IsEnabled flags and labels that decide which
 * inputs a form allows. Setters store the value and raise property-change notifications.
 * PropertyChangedMY reacts to notifications for YLayoutRule, YLayoutDirection and YSideOffset by
 * switching flags and labels, and it can force the layout rule. In the SmartDetails tool, a
 * positive absolute start or end offset and its relative-to-length counterpart exclude each other.
 * GetStartYOffsetDistance and GetEndYOffsetDistance turn the settings into a distance along a
 * Revit curve.
 */
using System;
using System.Text;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using LanmeNo.Utilities;
using LanmeNo.Geometry;
using System.Xml.Serialization;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class YAxisSettings : TypeElementData
    {
        /// <summary>
        /// This is the caption that DisplayName returns by default. It is marked XmlIgnore, so it
        /// is not serialized.
        /// </summary>
        string displayName = "Array Axis";

        internal double _sideOffsetByGravityPoint;

        internal double _ysideOffset;

        /// <summary>
        /// The defaults give a fresh instance a maximum distance of 1, a relative position of 0.5,
        /// and a fixed number of 1 in both its double and its integer form.
        /// </summary>
        internal double _yfixedmaxDistance = 1;

        internal double _relativeToLength = 0.5;

        internal double _yfixedNumber = 1;

        internal int _yfixedNumberInteger = 1;

        internal double _yStartOffset;

        internal double _yEndOffset;


        internal double _startYOffsetRelativeToLength;

        internal double _endYOffsetRelativeToLength;

        /// <summary>
        /// This is the text form of the relative start offset, kept exactly as typed. When it is
        /// empty, the getter falls back to the numeric value.
        /// </summary>
        internal string _startYOffsetRelativeToLengthStr;

        internal string _endYOffsetRelativeToLengthStr;

        #region properties that are used in templates

        internal LayoutDirection _ylayoutDirection;

        internal double _layoutPrecision;

        LayoutRule ylayoutRule;

        internal bool _enableYOffsets = true;

        internal bool _isEnabledYFixedNumber = true;

        internal bool _isEnabledYFixedDistance = true;

        internal bool _isEnabledRelativeToLength;

        internal bool _isEnabledYLayoutRule;

        internal bool _isEnabledYLayoutDirection = true;

        internal bool _isEnabledYSideOffset = true;

        internal bool _isEnabledYStartExtension;

        internal bool _isEnabledYEndExtension;

        internal string _labelyFixedNumberValue;

        internal string _labelYMaxDistanceValue;

        #endregion
        public YAxisSettings()
        {
        }

        public double SideOffsetByGravityPoint
        {
            get { return _sideOffsetByGravityPoint; }
            set { _sideOffsetByGravityPoint = value; }
        }

        public double YElevation { get; set; }

        public double YSideOffset
        {
            get { return _ysideOffset; }
            set
            {
                this._ysideOffset = value;
                base.OnPropertyChanged("YSideOffset");
            }
        }

        public double YStartOffset
        {
            get { return _yStartOffset; }
            set
            {
                this._yStartOffset = value;
                // Only in the SmartDetails tool, a positive absolute start offset clears the
                // relative one. Setting the text to "0" parses to 0, and the relative setter's
                // value > 0 check then fails, so it does not zero this offset back.
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    this.StartYOffsetRelativeToLengthStr = "0";
                    this.OnPropertyChanged("StartYOffsetRelativeToLengthStr");

                }
                // Refreshes the start enablement flags, because they depend on whether this offset
                // is zero.
                this.StartRelatedFieldChanged();
            }
        }

        public double YEndOffset
        {
            get { return _yEndOffset; }
            set
            {
                this._yEndOffset = value;
                // Mirrors the start case: a positive absolute end offset resets the relative end
                // offset to 0 through its text setter.
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    this.EndYOffsetRelativeToLengthStr = "0";
                    this.OnPropertyChanged("EndYOffsetRelativeToLengthStr");
                }
                this.EndRelatedFieldChanged();
            }
        }

        public LayoutDirection YLayoutDirection
        {
            get { return _ylayoutDirection; }
            set
            {
                this._ylayoutDirection = value;
                this.OnPropertyChanged("YLayoutDirection");
                // IsEnabledYLayoutPrecision depends on both direction and rule, so it is refreshed
                // after either one changes.
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    this.OnPropertyChanged("IsEnabledYLayoutPrecision");
                }
            }
        }

        public LayoutRule YLayoutRule
        {
            get { return ylayoutRule; }
            set
            {
                this.ylayoutRule = value;
                this.OnPropertyChanged("YLayoutRule");
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    this.OnPropertyChanged("IsEnabledYLayoutPrecision");
                }
            }
        }

        public double YFixedMaximalDistance
        {
            get { return _yfixedmaxDistance; }
            set
            {
                this._yfixedmaxDistance = value;
                base.OnPropertyChanged("YFixedMaximalDistance");
            }
        }

        public double RelativeToLength
        {
            get { return _relativeToLength; }
            set
            {
                this._relativeToLength = value;
                base.OnPropertyChanged("RelativeToLength");
            }
        }

        public double LayoutPrecision
        {
            get { return _layoutPrecision; }
            set
            {
                this._layoutPrecision = value;
                base.OnPropertyChanged("LayoutPrecision");
            }
        }

        public double YFixedNumber
        {
            get { return _yfixedNumber; }
            set
            {
                this._yfixedNumber = value;
                base.OnPropertyChanged("YFixedNumber");
            }
        }

        public int YFixedNumberInteger
        {
            get { return _yfixedNumberInteger; }
            set
            {
                this._yfixedNumberInteger = value;
                base.OnPropertyChanged("YFixedNumberInteger");
            }
        }
        #region propertiesThatAreUsedInTemplates

        [XmlIgnore]
        public string LabelYFixedNumberValue
        {
            get
            {
                // Fills the label lazily from localization. Setting it to blank or whitespace
                // brings back the default "labelFixedNumber" text on the next read.
                if (string.IsNullOrWhiteSpace(this._labelyFixedNumberValue))
                {
                    this._labelyFixedNumberValue = Localization.GetString("labelFixedNumber");
                }
                return this._labelyFixedNumberValue;
            }
            set
            {
                this._labelyFixedNumberValue = value;
                base.OnPropertyChanged("LabelYFixedNumberValue");
            }
        }

        [XmlIgnore]
        public string LabelYMaxDistanceValue
        {
            get
            {
                // Works the same lazy way, falling back to the "labelFixedSpacing" text.
                if (string.IsNullOrWhiteSpace(this._labelYMaxDistanceValue))
                {
                    this._labelYMaxDistanceValue = Localization.GetString("labelFixedSpacing");
                }
                return this._labelYMaxDistanceValue;
            }
            set
            {
                this._labelYMaxDistanceValue = value;
                base.OnPropertyChanged("LabelYMaxDistanceValue");
            }
        }

        [XmlIgnore]
        public string StartYOffsetRelativeToLengthStr
        {
            get
            {
                string a = this._startYOffsetRelativeToLengthStr;
                if (string.IsNullOrEmpty(a))
                {
                    a = this._startYOffsetRelativeToLength.ToString();
                }
                return a;
            }
            set
            {
                this._startYOffsetRelativeToLengthStr = value;
                double a;
                // Parsing uses the current culture. Text that fails to parse, such as "abc", is
                // kept for display but leaves the numeric value unchanged. "0.25" stores the text
                // and sets the relative offset to 0.25.
                if (double.TryParse(value, out a))
                {
                    this.StartYOffsetRelativeToLength = a;
                }
                this.OnPropertyChanged("StartYOffsetRelativeToLengthStr");
            }
        }

        public double StartYOffsetRelativeToLength
        {
            get { return this._startYOffsetRelativeToLength; }
            set
            {
                this._startYOffsetRelativeToLength = value;
                // The YStartOffset setter does not raise its own name, so that notification is
                // raised here. Since the absolute offset is set to 0, its value > 0 check fails,
                // and the relative value just set survives.
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    this.YStartOffset = 0;
                    this.OnPropertyChanged("YStartOffset");
                }
                this.StartRelatedFieldChanged();
            }
        }

        [XmlIgnore]
        public string EndYOffsetRelativeToLengthStr
        {
            get
            {
                string a = this._endYOffsetRelativeToLengthStr;
                if (string.IsNullOrEmpty(a))
                {
                    a = this._endYOffsetRelativeToLength.ToString();
                }
                return a;
            }
            set
            {
                this._endYOffsetRelativeToLengthStr = value;
                double a;
                if (double.TryParse(value, out a))
                {
                    this.EndYOffsetRelativeToLength = a;
                }
                this.OnPropertyChanged("EndYOffsetRelativeToLengthStr");
            }
        }

        public double EndYOffsetRelativeToLength
        {
            get { return _endYOffsetRelativeToLength; }
            set
            {
                this._endYOffsetRelativeToLength = value;
                // Mirrors the start case: a positive relative end offset zeroes the absolute end
                // offset and notifies YEndOffset.
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    YEndOffset = 0.0;
                    this.OnPropertyChanged("YEndOffset");
                }
                EndRelatedFieldChanged();
            }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; }
        }

        [XmlIgnore]
        public bool EnableYOffsets
        {
            get
            {
                return this._enableYOffsets;
            }

            set
            {
                _enableYOffsets = value;
                this.OnPropertyChanged("EnableYOffsets");
            }
        }

        [XmlIgnore]
        public bool IsEnabledYFixedNumber
        {
            get
            {
                return this._isEnabledYFixedNumber;
            }
            set
            {
                this._isEnabledYFixedNumber = value;
                this.OnPropertyChanged("IsEnabledYFixedNumber");
            }
        }

        [XmlIgnore]
        public bool IsEnabledYFixedDistance
        {
            get
            {
                return this._isEnabledYFixedDistance;
            }
            set
            {
                this._isEnabledYFixedDistance = value;
                this.OnPropertyChanged("IsEnabledYFixedDistance");
            }
        }

        [XmlIgnore]
        public bool IsEnabledRelativeToLength
        {
            get
            {
                return this._isEnabledRelativeToLength;
            }
            set
            {
                this._isEnabledRelativeToLength = value;
                this.OnPropertyChanged("IsEnabledRelativeToLength");
            }
        }

        [XmlIgnore]
        public bool IsEnabledYLayoutPrecision
        {
            get
            {
                // Returns true when the direction is ByGravityPoint and the rule is
                // FixedNumberAndRelativeToLength, or when the direction is Start, End or StartEnd.
                // ByGravityPoint with fixednumber, or RealIntersection with any rule, gives false.
                // There is no setter, so the UI updates only through the notifications raised by
                // the direction and rule setters.
                if (YLayoutDirection != LayoutDirection.ByGravityPoint || YLayoutRule != LayoutRule.FixedNumberAndRelativeToLength)
                {
                    if (YLayoutDirection != LayoutDirection.Start && YLayoutDirection != LayoutDirection.End && YLayoutDirection != LayoutDirection.StartEnd)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        [XmlIgnore]
        public bool IsEnabledYLayoutRule
        {
            get
            {
                return this._isEnabledYLayoutRule;
            }
            set
            {
                this._isEnabledYLayoutRule = value;
                this.OnPropertyChanged("IsEnabledYLayoutRule");
            }
        }

        [XmlIgnore]
        public bool IsEnabledYSideOffset
        {
            get { return this._isEnabledYSideOffset; }
            set { this._isEnabledYSideOffset = value; this.OnPropertyChanged("IsEnabledYSideOffset"); }
        }

        [XmlIgnore]
        public bool IsEnabledYLayoutDirection
        {
            get
            {
                return this._isEnabledYLayoutDirection;
            }
            set
            {
                this._isEnabledYLayoutDirection = value;
                this.OnPropertyChanged("IsEnabledYLayoutDirection");
            }
        }

        [XmlIgnore]
        public bool IsEnabledYStartExtension
        {
            get
            {
                return this._isEnabledYStartExtension;
            }
            set
            {
                this._isEnabledYStartExtension = value;
                // Raises this property's own notification through StartRelatedFieldChanged,
                // together with the two start inputs that depend on it.
                this.StartRelatedFieldChanged();
            }
        }

        [XmlIgnore]
        public bool IsEnabledYEndExtension
        {
            get
            {
                return this._isEnabledYEndExtension;
            }
            set
            {
                this._isEnabledYEndExtension = value;
                this.EndRelatedFieldChanged();
            }
        }

        [XmlIgnore]
        public bool IsEnabledYEndRelativeLength
        {
            get
            {
                // Makes the relative end input available only while the end extension is enabled
                // and the absolute end offset is zero. The offset setters keep the two inputs
                // mutually exclusive in this way.
                return this.IsEnabledYEndExtension && this.YEndOffset.IsZero();
            }
        }

        [XmlIgnore]
        public bool IsEnabledYStartRelativeLength
        {
            get
            {
                return this.IsEnabledYStartExtension && this.YStartOffset.IsZero();
            }
        }

        [XmlIgnore]
        public bool IsEnabledYStartOffset
        {
            get
            {
                // The absolute start input opens only when the relative start offset is zero,
                // which is the reverse of IsEnabledYStartRelativeLength.
                return this.IsEnabledYStartExtension && this.StartYOffsetRelativeToLength.IsZero();
            }
        }

        [XmlIgnore]
        public bool IsEnabledYEndOffset
        {
            get
            {
                return this.IsEnabledYEndExtension && this.EndYOffsetRelativeToLength.IsZero();
            }
        }
        #endregion

        /// <summary>
        /// Calls the base handler first, then adjusts the enablement flags and labels for the
        /// property named in the event.
        /// </summary>
        public override void PropertyChangedMY(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.PropertyChangedMY(sender, e);
            string propertyName = e.PropertyName;
            try
            {
                if (propertyName == "YLayoutRule")
                {
                    // The relative-to-length input is enabled only for the
                    // FixedNumberAndRelativeToLength rule.
                    this.IsEnabledRelativeToLength = (this.YLayoutRule == LayoutRule.FixedNumberAndRelativeToLength);
                    // With fixednumber only the count input is enabled. With fixedmaxdistance and
                    // FixedSpacing only the distance input is enabled, and the two differ only in
                    // the distance label. Any other rule enables both inputs. The count label
                    // changes only when the direction is StartEnd.
                    if (this.YLayoutRule == LayoutRule.fixednumber)
                    {
                        this.IsEnabledYFixedNumber = true;
                        this.IsEnabledYFixedDistance = false;
                        if (this.YLayoutDirection == LayoutDirection.StartEnd)
                        {
                            this.LabelYFixedNumberValue = Localization.GetString("labelFixedNumber", "Fixed Number.");
                        }
                    }
                    else if (this.YLayoutRule == LayoutRule.fixedmaxdistance)
                    {
                        this.IsEnabledYFixedNumber = false;
                        this.IsEnabledYFixedDistance = true;
                        if (this.YLayoutDirection == LayoutDirection.StartEnd)
                        {
                            this.LabelYFixedNumberValue = Localization.GetString("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers.");
                        }
                        this.LabelYMaxDistanceValue = Localization.GetString("globalCaptionMaximalSpacing");
                    }
                    else if (this.YLayoutRule == LayoutRule.FixedSpacing)
                    {
                        this.IsEnabledYFixedNumber = false;
                        this.IsEnabledYFixedDistance = true;
                        if (this.YLayoutDirection == LayoutDirection.StartEnd)
                        {
                            this.LabelYFixedNumberValue = Localization.GetString("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers.");
                        }
                        this.LabelYMaxDistanceValue = Localization.GetString("labelFixedSpacing");
                    }
                    else
                    {
                        this.IsEnabledYFixedNumber = true;
                        this.IsEnabledYFixedDistance = true;
                        if (this.YLayoutDirection == LayoutDirection.StartEnd)
                        {
                            this.LabelYFixedNumberValue = Localization.GetString("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers.");
                        }
                    }
                }
                else if (propertyName == "YLayoutDirection")
                {
                    // Offsets are disabled only for ByGravityPoint, because that layout is placed
                    // from the gravity point rather than from the curve ends.
                    if (this.YLayoutDirection == LayoutDirection.ByGravityPoint)
                    {
                        EnableYOffsets = false;
                    }
                    else
                    {
                        EnableYOffsets = true;
                    }
                    // StartEnd, RealIntersection and ByGravityPoint disable both extensions, reset
                    // both labels, and then return early, so the Start, End and other branches
                    // below never run for them.
                    if (this.YLayoutDirection == LayoutDirection.StartEnd || this.YLayoutDirection == LayoutDirection.RealIntersection || this.YLayoutDirection == LayoutDirection.ByGravityPoint)
                    {
                        if (this.YLayoutDirection == LayoutDirection.ByGravityPoint)
                        {
                            // ByGravityPoint keeps fixedmaxdistance or
                            // FixedNumberAndRelativeToLength and allows the rule choice. Any other
                            // rule is replaced with fixednumberAndfixeddistance, and
                            // IsEnabledYLayoutRule is left as it was.
                            if (this.YLayoutRule == LayoutRule.fixedmaxdistance || this.YLayoutRule == LayoutRule.FixedNumberAndRelativeToLength)
                            {
                                this.IsEnabledRelativeToLength = (this.YLayoutRule == LayoutRule.FixedNumberAndRelativeToLength);
                                this.IsEnabledYLayoutRule = true;
                            }
                            else
                            {
                                this.YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                            }
                        }
                        else
                        {
                            // StartEnd and RealIntersection always force
                            // fixednumberAndfixeddistance and lock both the rule choice and the
                            // relative-to-length input.
                            this.YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                            this.IsEnabledYLayoutRule = false;
                            this.IsEnabledRelativeToLength = false;
                        }
                        this.IsEnabledYEndExtension = false;
                        this.IsEnabledYStartExtension = false;
                        this.LabelYFixedNumberValue = Localization.GetString("labelFixedNumber", "Fixed Number.");
                        this.LabelYMaxDistanceValue = Localization.GetString("labelFixedSpacing");
                        return;
                    }
                    // End and Start lock the rule to fixednumberAndfixeddistance and enable only
                    // the extension on their own side, with a label that names that side.
                    if (this.YLayoutDirection == LayoutDirection.End)
                    {
                        this.LabelYFixedNumberValue = Localization.GetString("labelEndFixedNumber", "End Fixed Number.");
                        this.IsEnabledYLayoutRule = false;
                        this.IsEnabledYStartExtension = false;
                        this.IsEnabledYEndExtension = true;
                        this.YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                    }
                    else if (this.YLayoutDirection == LayoutDirection.Start)
                    {
                        this.LabelYFixedNumberValue = Localization.GetString("labelStartFixedNumber", "Start Fixed Number.");
                        this.IsEnabledYLayoutRule = false;
                        this.IsEnabledYStartExtension = true;
                        this.IsEnabledYEndExtension = false;
                        this.YLayoutRule = LayoutRule.fixednumberAndfixeddistance;
                    }
                    else
                    {
                        if (this.YLayoutRule == LayoutRule.fixednumber && this.YLayoutDirection == LayoutDirection.StartEnd)
                        {
                            this.LabelYFixedNumberValue = Localization.GetString("labelFixedNumber", "Fixed Number.");
                        }
                        else
                        {
                            this.LabelYFixedNumberValue = Localization.GetString("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers.");
                        }
                        // Any remaining direction allows the rule choice and enables both
                        // extensions.
                        this.IsEnabledYLayoutRule = true;
                        this.IsEnabledYStartExtension = true;
                        this.IsEnabledYEndExtension = true;
                    }
                }
                else if (propertyName == "YSideOffset")
                {
                    // A side offset within ±0.0017 counts as zero. For example, 0.001 enables the
                    // side offset input and, unless the direction is ByGravityPoint, also enables
                    // the direction choice. 0.002 disables the side offset input. Nothing here
                    // ever disables the direction choice.
                    if (-0.0017 < YSideOffset && YSideOffset < 0.0017)
                    {
                        IsEnabledYSideOffset = true;
                        if (YLayoutDirection != LayoutDirection.ByGravityPoint)
                        {
                            IsEnabledYLayoutDirection = true;
                        }
                    }
                    else
                    {
                        IsEnabledYSideOffset = false;
                    }
                }
            }
            catch
            {
            }
        }

        public double GetStartYOffsetDistance(Curve curve)
        {
            // The relative start offset is used only when it is above zero and within 0 to 1, and
            // only when the curve exists and is bound. Otherwise the absolute YStartOffset is
            // returned unchanged.
            if (StartYOffsetRelativeToLength.IsMoreThenZero() && curve != null
                && curve.IsBound && StartYOffsetRelativeToLength.IsBetween(0, 1))
            {
                // Evaluate with true takes a normalized parameter, so 0.3 on a straight line of
                // length 10 gives a point 3 units from the start. The distance is measured from
                // endpoint 0, which is then passed through the precision manager built from
                // LayoutPrecision.
                var distanceToPoint = PointUtils.GetDistance(CurveUtils.GetEndPoint(curve, 0),
                    curve.Evaluate(StartYOffsetRelativeToLength, true), YStartOffset);
                return new DetailsLayoutPrecisionManager(LayoutPrecision)
                    .Apply(distanceToPoint);
            }

            return YStartOffset;
        }

        public double GetEndYOffsetDistance(Curve curve)
        {
            if (EndYOffsetRelativeToLength.IsMoreThenZero()
                                      && curve != null && curve.IsBound
                                      && EndYOffsetRelativeToLength.IsBetween(0, 1))
            {
                // Like the start case, the point is found at the normalized end parameter and the
                // distance is measured from endpoint 0 of the curve.
                var distanceToPoint = PointUtils.GetDistance(CurveUtils.GetEndPoint(curve, 0),
                    curve.Evaluate(EndYOffsetRelativeToLength, true), this.YEndOffset);
                return new DetailsLayoutPrecisionManager(LayoutPrecision)
                    .Apply(distanceToPoint);
            }

            return YEndOffset;
        }

        /// <summary>
        /// IsEnabledYStartRelativeLength and IsEnabledYStartOffset are computed getters without
        /// setters. The bound inputs update only when these notifications are raised after a start
        /// value or a start flag changes.
        /// </summary>
        void StartRelatedFieldChanged()
        {
            this.OnPropertyChanged("IsEnabledYStartExtension");
            this.OnPropertyChanged("IsEnabledYStartRelativeLength");
            this.OnPropertyChanged("IsEnabledYStartOffset");
        }

        /// <summary>
        /// Does for the end inputs what StartRelatedFieldChanged does for the start inputs.
        /// </summary>
        void EndRelatedFieldChanged()
        {
            this.OnPropertyChanged("IsEnabledYEndExtension");
            this.OnPropertyChanged("IsEnabledYEndRelativeLength");
            this.OnPropertyChanged("IsEnabledYEndOffset");
        }
    }
}
