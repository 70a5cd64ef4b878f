/*
 * Holds the layout settings for one placement axis of a detail rule and exposes them to a bound
 * view through property-change notifications. Numeric offsets, rotations and spacing values are
 * serialized with XmlSerializer. Members marked [XmlIgnore] carry view state such as enable flags,
 * captions and text mirrors of numbers. PropertyChangedMY responds to changes of LayoutRule and
 * LayoutDirection by recomputing which inputs are enabled and what captions they show, and
 * SetDefaultLayoutRuleValue chooses the rule to fall back on. Many setters branch on
 * SmartDetailsGlobalSettings.SmartDetailsToolType, so the same object behaves differently for
 * smart details and for MEP hangers. GetStartOffsetDistance and GetEndOffsetDistance turn the
 * stored offsets into distances on a Revit curve.
 */
using System;
using System.Xml.Serialization;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Converters;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Resources;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;
using Ac.Mui;
using LanmeNo.Geometry;
using LanmeNo.Repository;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Location = LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop.Location;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    public class XAxisSettings : TypeElementData, ICloneable
    {
        private double _sideOffset;
        /// <summary>
        /// SplitEndOffset and FreeEndOffset are plain pass-throughs with no notification, so a
        /// bound view is not told when code changes them.
        /// </summary>
        public double SplitEndOffset { get => _splitEndOffset; set => _splitEndOffset = value; }
        public double FreeEndOffset { get => _freeEndOffset; set => _freeEndOffset = value; }
        private string _displayName = "Layout Axis";
        /// <summary>
        /// Starts true. While it stays true, the MEP-hanger branch of the StartLayoutRotate setter
        /// is skipped, and EndLayoutRotate and CenterLayoutRotate accept new values.
        /// </summary>
        private bool _locationDirectionFirstLoad = true;
        private double _startLayoutRotate = 0;
        private double _endLayoutRotate = 0;
        private double _centerLayoutRotate = 0;
        /// <summary>
        /// Defaults are a maximal spacing of 1.0, half the length for the relative position, and
        /// one element for both fixed counts.
        /// </summary>
        private double _fixedmaxDistance = 1.0;
        private double _relativeToLength = .5;
        private int _fixedNumberInteger = 1;
        private double _fixedNumber = 1;
        private bool _enableOffsets = true;
        private bool _isRotated90Degrees = false;
        private bool _isEnabledFixedNumber = true;
        private bool _isEnabledFixedDistance = true;
        private bool _isEnabledRelativeToLength = false;
        private bool _isEnabledLayoutRule;
        private bool _isEnabledStartExtension = false;
        private bool _isEnabledStartRotation = true;
        private bool _isVisibleStartRotation = true;
        private bool _isEnabledEndExtension = false;
        private string _labelMaxDistanceValue;
        private string _labelFixedNumberValue;

        /// <summary>
        /// Always starts as a fresh RuleActivationLimits instance.
        /// </summary>
        public RuleActivationLimits RuleActivationConstraints { get; set; } = new RuleActivationLimits();
        private bool _isVisibleEndRotation = true;
        private Location _location;
        private LayoutDirection _layoutDirection;
        private bool _expandered;
        private double _endOffset = 0;
        private double _startOffset = 0;
        private double _startOffsetRelativeToLength = 0;
        private double _endOffsetRelativeToLength = 0;
        private double _splitEndOffset = 0;
        private double _freeEndOffset = 0;
        private LayoutRule layoutRule;

        [XmlIgnore] public string DisplayName { get => _displayName; set => _displayName = value; }
        public double SideOffset { get => _sideOffset; set => _sideOffset = value; }
        /// <summary>
        /// In smart details mode the absolute and relative start offsets are kept mutually
        /// exclusive. Setting a positive StartOffset writes "0" through
        /// StartOffsetRelativeToLengthStr, which parses to 0 and sets StartOffsetRelativeToLength
        /// to 0. That reset value is not positive, so the relative setter does not zero StartOffset
        /// in turn, and the chain stops after one step. XmlSerializer also goes through this setter
        /// when it loads data, so the rule applies to stored values as well.
        /// </summary>
        public double StartOffset
        {
            get => _startOffset;
            set
            {
                _startOffset = value;
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    StartOffsetRelativeToLengthStr = "0";
                    OnPropertyChanged(nameof(StartOffsetRelativeToLengthStr));
                }

                // Refreshes the start enable flags, because IsEnabledStartRelativeLength is true
                // only while StartOffset is zero.
                StartRelatedFieldChanged();
            }
        }
        /// <summary>
        /// Mirrors StartOffset for the end side. In smart details mode a positive value clears the
        /// relative end offset through its text form, and the end enable flags are then refreshed.
        /// </summary>
        public double EndOffset
        {
            get => _endOffset;
            set
            {
                _endOffset = value;
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    EndOffsetRelativeToLengthStr = "0";
                    OnPropertyChanged(nameof(EndOffsetRelativeToLengthStr));
                }

                EndRelatedFieldChanged();
            }
        }

        /// <summary>
        /// The getter returns the raw text the user typed, and falls back to the number's ToString
        /// when that text is null or empty. The setter keeps text even when it does not parse.
        /// StartOffsetRelativeToLength is updated only when double.TryParse succeeds, and TryParse
        /// follows the current culture. Example: "0.3" sets the number to 0.3, while "0.3x" is kept
        /// as text and leaves the number unchanged.
        /// </summary>
        [XmlIgnore]
        public string StartOffsetRelativeToLengthStr
        {
            get
            {
                string res = _startOffsetRelativeToLengthStr;
                if (string.IsNullOrEmpty(res))
                {
                    res = _startOffsetRelativeToLength.ToString();
                }
                return res;
            }

            set
            {
                _startOffsetRelativeToLengthStr = value;
                if (double.TryParse(value, out double res))
                {
                    StartOffsetRelativeToLength = res;
                }
                OnPropertyChanged(nameof(StartOffsetRelativeToLengthStr));
            }
        }
        /// <summary>
        /// The value is a normalized curve parameter used by GetStartOffsetDistance. In smart
        /// details mode a positive value sets StartOffset to 0, and the StartOffset setter then
        /// sees a non-positive value and leaves this field alone. Example: setting 0.25 zeroes
        /// StartOffset. With the start extension on, IsEnabledStartOffset then turns false and
        /// IsEnabledStartRelativeLength stays true.
        /// </summary>
        public double StartOffsetRelativeToLength
        {
            get => _startOffsetRelativeToLength;
            set
            {
                _startOffsetRelativeToLength = value;
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    StartOffset = 0;
                    OnPropertyChanged(nameof(StartOffset));
                }

                StartRelatedFieldChanged();
            }
        }

        /// <summary>
        /// End-side text mirror. It uses the same fallback to the number when the text is empty,
        /// and the same parse-only-on-success rule as StartOffsetRelativeToLengthStr.
        /// </summary>
        [XmlIgnore]
        public string EndOffsetRelativeToLengthStr
        {
            get
            {
                string res = _endOffsetRelativeToLengthStr;
                if (string.IsNullOrEmpty(res))
                {
                    res = _endOffsetRelativeToLength.ToString();
                }
                return res;
            }

            set
            {
                _endOffsetRelativeToLengthStr = value;
                if (double.TryParse(value, out double res))
                {
                    EndOffsetRelativeToLength = res;
                }
                OnPropertyChanged(nameof(EndOffsetRelativeToLengthStr));
            }
        }
        /// <summary>
        /// In smart details mode a positive value zeroes EndOffset, which stops the chain because 0
        /// is not positive. The end enable flags are then refreshed.
        /// </summary>
        public double EndOffsetRelativeToLength
        {
            get => _endOffsetRelativeToLength;
            set
            {
                _endOffsetRelativeToLength = value;
                if (value > 0 && SmartDetailsGlobalSettings.SmartDetailsToolType.IsSmartDetails())
                {
                    EndOffset = 0;
                    OnPropertyChanged(nameof(EndOffset));
                }

                EndRelatedFieldChanged();
            }
        }
        /// <summary>
        /// Reads _endLayoutRotate when the direction is End, and _startLayoutRotate for every other
        /// direction.
        /// </summary>
        public double StartLayoutRotate
        {
            get
            {
                if (_layoutDirection == LayoutDirection.End)
                {
                    return _endLayoutRotate;
                }
                return _startLayoutRotate;
            }
            set
            {
                // In MEP hanger mode, once _locationDirectionFirstLoad is false, one value drives
                // both ends for Start, StartEnd and any other non-End direction. For End, both
                // ends take the value only when they were already equal. If they differ, the value
                // is dropped and the start copies the end rotation. Example: start 0, end 90,
                // direction End, set 45 gives 90 on both ends. Outside this branch only the start
                // field is written.
                if ((!_locationDirectionFirstLoad) && SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    switch (_layoutDirection)
                    {
                        case LayoutDirection.Start:
                            _startLayoutRotate = value;
                            _endLayoutRotate = value;
                            break;
                        case LayoutDirection.End:
                            if (_startLayoutRotate == _endLayoutRotate)
                            {
                                _startLayoutRotate = value;
                                _endLayoutRotate = value;
                            }
                            else
                            {
                                _startLayoutRotate = _endLayoutRotate;
                            }
                            break;
                        case LayoutDirection.StartEnd:
                            _startLayoutRotate = value;
                            _endLayoutRotate = value;
                            break;
                        default:
                            _startLayoutRotate = value;
                            _endLayoutRotate = value;
                            break;
                    }
                }
                else
                {
                    _startLayoutRotate = value;
                }
                OnPropertyChanged(nameof(StartLayoutRotate));
            }
        }
        /// <summary>
        /// In MEP hanger mode the value is stored only while _locationDirectionFirstLoad is true.
        /// After that, the end rotation changes through the StartLayoutRotate setter or
        /// PropertyChangedMY. This setter raises no notification.
        /// </summary>
        public double EndLayoutRotate { 
            get => _endLayoutRotate;
            set
            {
                if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
                {
                    if (_locationDirectionFirstLoad)
                    {
                        _endLayoutRotate = value;
                    }
                }
                else
                {
                    _endLayoutRotate = value;
                }

            }
        }

        /// <summary>
        /// Backed by the public field _layoutPrecision. That value is passed to
        /// DetailsLayoutPrecisionManager in both offset-distance methods.
        /// </summary>
        public double LayoutPrecision { get => _layoutPrecision; set { _layoutPrecision = value; OnPropertyChanged(nameof(LayoutPrecision)); } }
        public double CenterLayoutRotate
        {
            get => _centerLayoutRotate;
            // Accepts a value only while _locationDirectionFirstLoad is true. Other writes are
            // ignored and raise no notification.
            set { if (_locationDirectionFirstLoad) { _centerLayoutRotate = value; OnPropertyChanged(nameof(CenterLayoutRotate)); } }
        }
        public Location Location { get => _location; set { _location = value; OnPropertyChanged(nameof(Location)); } }
        /// <summary>
        /// Built lazily from the Location that is current at the first read, then cached. A later
        /// change to Location does not rebuild it. Assigning Sides replaces the cache directly.
        /// </summary>
        public PlacementSide Sides
        {
            get
            {
                if (_placementSides == null)
                {
                    _placementSides = new PlacementSide(Location);
                }
                return _placementSides;
            }
            set { _placementSides = value; } 
        }

        /// <summary>
        /// Created on first read with a reference to this object, then cached. If it already exists
        /// when Clone runs, the clone copies this reference, so the clone's view model still points
        /// at the source object.
        /// </summary>
        [XmlIgnore]
        public PlacementSideViewModel PlacementSidesVm
        {
            get
            {
                if (_placementSidesVm == null)
                {
                    _placementSidesVm = new PlacementSideViewModel(this);
                }
                return _placementSidesVm;
            }
            set { _placementSidesVm = value; }
        }
        /// <summary>
        /// Selected Layout Direction
        /// </summary>
        public LayoutDirection LayoutDirection { get => _layoutDirection; set { _layoutDirection = value; OnPropertyChanged(nameof(LayoutDirection)); } }
        /// <summary>
        /// Layout Rule
        /// </summary>
        public LayoutRule LayoutRule { get => layoutRule; set { layoutRule = value; OnPropertyChanged(nameof(LayoutRule)); } }

        public double FixedMaximalDistance { get => _fixedmaxDistance; set { _fixedmaxDistance = value; OnPropertyChanged(nameof(FixedMaximalDistance)); } }
        public double RelativeToLength { get => _relativeToLength; set { _relativeToLength = value; OnPropertyChanged(nameof(RelativeToLength)); } }
        public int FixedNumberInteger { get => _fixedNumberInteger; set { _fixedNumberInteger = value; OnPropertyChanged(nameof(FixedNumberInteger)); } }
        public double FixedNumber { get => _fixedNumber; set { _fixedNumber = value; OnPropertyChanged(nameof(FixedNumber)); } }

        /// <summary>
        /// On each read, a null or blank field is filled from the "labelFixedNumber" resource.
        /// PropertyChangedMY overwrites the caption as the direction and rule change.
        /// </summary>
        [XmlIgnore]
        public string LabelFixedNumberValue
        {
            get
            {

                if (string.IsNullOrWhiteSpace(_labelFixedNumberValue))
                {
                    _labelFixedNumberValue = Localization.GetString("labelFixedNumber");
                }
                return _labelFixedNumberValue;
            }
            set
            {
                _labelFixedNumberValue = value;
                OnPropertyChanged(nameof(LabelFixedNumberValue));
            }
        }
        public bool IsRotated90Degrees { get => _isRotated90Degrees;
            set
            {
                _isRotated90Degrees = value;
                OnPropertyChanged(nameof(IsRotated90Degrees));
        } }
        /// <summary>
        /// Uses the same lazy fallback as LabelFixedNumberValue, but with the "labelFixedSpacing"
        /// resource.
        /// </summary>
        [XmlIgnore]
        public string LabelMaxDistanceValue
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_labelMaxDistanceValue))
                {
                    _labelMaxDistanceValue = Localization.GetString("labelFixedSpacing");
                }
                return _labelMaxDistanceValue;
            }
            set
            {
                _labelMaxDistanceValue = value;
                OnPropertyChanged(nameof(LabelMaxDistanceValue));
            }
        }
        /// <summary>
        /// The expander state lives in "ExpanderOptions.xml" rather than in this object. Each read
        /// loads that file and, when it loads, replaces the field. Each write persists the new
        /// state. Every instance passes the same file name.
        /// </summary>
        [XmlIgnore] public bool Expandered
        {
            get
            {
                var expanderOptions = ExpanderOptions.Get("ExpanderOptions.xml");
                if (expanderOptions != null)
                {
                    _expandered = expanderOptions.IsExpanded;
                }
                return _expandered;
            }
            set
            {
                _expandered = value;
                new ExpanderOptions { IsExpanded = _expandered }.Pesisit("ExpanderOptions.xml");
                OnPropertyChanged(nameof(Expandered));
            }
        }

        /// <summary>
        /// PropertyChangedMY clears this flag for ByGravityPoint and sets it for every other
        /// direction.
        /// </summary>
        [XmlIgnore] public bool EnableOffsets { get => _enableOffsets; set { _enableOffsets = value; OnPropertyChanged(nameof(EnableOffsets)); } }
        [XmlIgnore] public bool IsEnabledFixedNumber { get => _isEnabledFixedNumber; set { _isEnabledFixedNumber = value; OnPropertyChanged(nameof(IsEnabledFixedNumber)); } }
        [XmlIgnore] public bool IsEnabledFixedDistance { get => _isEnabledFixedDistance; set { _isEnabledFixedDistance = value; OnPropertyChanged(nameof(IsEnabledFixedDistance)); } }
        [XmlIgnore] public bool IsEnabledRelativeToLength { get => _isEnabledRelativeToLength; set { _isEnabledRelativeToLength = value; OnPropertyChanged(nameof(IsEnabledRelativeToLength)); } }
        /// <summary>
        /// Computed and has no backing field. It is true for Start, End and StartEnd, and for
        /// ByGravityPoint only with FixedNumberAndRelativeToLength; every other combination is
        /// false. Since it has no setter, PropertyChangedMY raises its notification by hand after
        /// rule or direction changes.
        /// </summary>
        [XmlIgnore] public bool IsEnabledLayoutPrecision
        {
            get
            {
                if (LayoutDirection == LayoutDirection.ByGravityPoint && LayoutRule == LayoutRule.FixedNumberAndRelativeToLength)
                {
                    return true;
                }
                if (LayoutDirection == LayoutDirection.Start || LayoutDirection == LayoutDirection.End || LayoutDirection == LayoutDirection.StartEnd)
                {
                    return true;
                }
                return false;
            }
        }
        [XmlIgnore] public bool IsEnabledLayoutRule { get => _isEnabledLayoutRule; set { _isEnabledLayoutRule = value;  OnPropertyChanged(nameof(IsEnabledLayoutRule)); } }
        /// <summary>
        /// Setting the flag goes through StartRelatedFieldChanged, so the offset flags that depend
        /// on it are re-read as well.
        /// </summary>
        [XmlIgnore] public bool IsEnabledStartExtension { get => _isEnabledStartExtension; set { _isEnabledStartExtension = value; StartRelatedFieldChanged(); } }
        /// <summary>
        /// Raises the start extension flag and both computed start flags together. Any code that
        /// changes StartOffset, StartOffsetRelativeToLength or the start extension must call this,
        /// or the view keeps stale enable states.
        /// </summary>
        private void StartRelatedFieldChanged()
        {
            OnPropertyChanged(nameof(IsEnabledStartExtension));
            OnPropertyChanged(nameof(IsEnabledStartRelativeLength));
            OnPropertyChanged(nameof(IsEnabledStartOffset));
        }

        /// <summary>
        /// The notification names IsEnabledStartRotation because that getter combines this flag
        /// with _isEnabledStartRotation.
        /// </summary>
        [XmlIgnore] public bool IsVisibleStartRotation { get => _isVisibleStartRotation;
            set
            {
                _isVisibleStartRotation = value;
                OnPropertyChanged(nameof(IsEnabledStartRotation));
            }        
        }
        [XmlIgnore]
        public bool IsVisibleEndRotation { get => _isVisibleEndRotation;
            set
            {
                _isVisibleEndRotation = value;
                OnPropertyChanged(nameof(IsVisibleEndRotation));
            }
        }
        [XmlIgnore] public bool IsEnabledStartRotation { get => _isEnabledStartRotation && IsVisibleStartRotation; set { _isEnabledStartRotation = value; OnPropertyChanged(nameof(IsEnabledStartRotation)); } }
        [XmlIgnore] public bool IsEnabledEndExtension { get => _isEnabledEndExtension; set { _isEnabledEndExtension = value; EndRelatedFieldChanged(); } }
        /// <summary>
        /// End-side counterpart of StartRelatedFieldChanged, called from the EndOffset,
        /// EndOffsetRelativeToLength and IsEnabledEndExtension setters.
        /// </summary>
        private void EndRelatedFieldChanged()
        {
            OnPropertyChanged(nameof(IsEnabledEndExtension));
            OnPropertyChanged(nameof(IsEnabledEndRelativeLength));
            OnPropertyChanged(nameof(IsEnabledEndOffset));
        }
        /// <summary>
        /// On each side the user edits either the absolute or the relative offset. Each field is
        /// enabled only while that side's extension is on and the other field is zero. Example:
        /// with the end extension on and EndOffset at 1.5, IsEnabledEndRelativeLength is false, and
        /// IsEnabledEndOffset stays true while the relative value is 0.
        /// </summary>
        [XmlIgnore] public bool IsEnabledEndRelativeLength => IsEnabledEndExtension && EndOffset.IsZero();
        [XmlIgnore] public bool IsEnabledStartRelativeLength => IsEnabledStartExtension && StartOffset.IsZero();
        [XmlIgnore] public bool IsEnabledStartOffset => IsEnabledStartExtension && StartOffsetRelativeToLength.IsZero();
        [XmlIgnore] public bool IsEnabledEndOffset => IsEnabledEndExtension && EndOffsetRelativeToLength.IsZero();

        /// <summary>
        /// Runs the base handler first, then responds only to "LayoutRule" and "LayoutDirection".
        /// Any exception is swallowed, so a failure can leave some flags or captions updated and
        /// others not. Assignments inside this method go through setters that raise their own
        /// notifications.
        /// </summary>
        public override void PropertyChangedMY(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.PropertyChangedMY(sender, e);
            string name = e.PropertyName;
            try
            {
                if (name == "LayoutRule")
                {
                    // The relative-to-length input is offered only for
                    // FixedNumberAndRelativeToLength.
                    IsEnabledRelativeToLength = LayoutRule == LayoutRule.FixedNumberAndRelativeToLength;
                    // fixednumber enables only the count input. fixedmaxdistance and FixedSpacing
                    // enable only the spacing input, each with its own caption.
                    if (LayoutRule == LayoutRule.fixednumber)
                    {
                        IsEnabledFixedNumber = true;
                        IsEnabledFixedDistance = false;
                        if (LayoutDirection == LayoutDirection.StartEnd)
                        {
                            LabelFixedNumberValue = Localization.GetString("labelFixedNumber", "Fixed Number.");
                        }
                    }
                    else if (LayoutRule == LayoutRule.fixedmaxdistance)
                    {
                        IsEnabledFixedNumber = false;
                        IsEnabledFixedDistance = true;
                        LabelMaxDistanceValue = Localization.GetString("globalCaptionMaximalSpacing", "Maximal Spacing");
                    }
                    else if (LayoutRule == LayoutRule.FixedSpacing)
                    {
                        IsEnabledFixedNumber = false;
                        IsEnabledFixedDistance = true;
                        LabelMaxDistanceValue = Localization.GetString("labelFixedSpacing", "Fixed Spacing");

                    }
                    else
                    {
                        // The remaining rules, fixednumberAndfixeddistance among them, enable both
                        // the count and the spacing inputs.
                        IsEnabledFixedNumber = true;
                        IsEnabledFixedDistance = true;
                        LabelMaxDistanceValue = Localization.GetString("labelFixedSpacing", "Fixed Spacing");
                        if (LayoutDirection == LayoutDirection.StartEnd)
                        {
                            LabelFixedNumberValue = Localization.GetString("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers.");
                        }
                        // The getter already replaces a blank caption with the "labelFixedSpacing"
                        // resource. This ResourceSmartDetails fallback is therefore reached only
                        // when that lookup also returns an empty string.
                        if (string.IsNullOrEmpty(LabelMaxDistanceValue))
                        {
                            LabelMaxDistanceValue = ResourceSmartDetails.ResourceManager.GetString("labelFixedMaximalDistance");
                        }

                    }
                    OnPropertyChanged(nameof(IsEnabledLayoutPrecision));
                }
                else if (name == "LayoutDirection")
                {
                    // A direction change first re-validates the current rule for the new
                    // direction. The branches below then adjust the rule further.
                    LayoutRule = SetDefaultLayoutRuleValue();
                    if (LayoutDirection == LayoutDirection.ByGravityPoint)
                    {
                        EnableOffsets = false;
                    }
                    else
                    {
                        EnableOffsets = true;
                    }

                    // These four directions share one setup: both extensions off, start rotation
                    // enabled, and plain fixed-number and fixed-spacing captions. The branch
                    // returns early, so the precision notification is raised inside it rather than
                    // at the end.
                    if (LayoutDirection == LayoutDirection.StartEnd || LayoutDirection == LayoutDirection.ByGravityPoint || LayoutDirection == LayoutDirection.ConnectedEnd || LayoutDirection == LayoutDirection.ConnectionCenter)
                    {
                        // For ByGravityPoint, a fixednumber or FixedNumberAndRelativeToLength rule
                        // is kept and the relative-to-length input is enabled. Any other rule is
                        // replaced with fixednumberAndfixeddistance. The other three directions
                        // lock the rule selector on the default rule.
                        if (LayoutDirection == LayoutDirection.ByGravityPoint)
                        {
                            if (LayoutRule == LayoutRule.fixednumber || LayoutRule == LayoutRule.FixedNumberAndRelativeToLength)
                            {
                                IsEnabledRelativeToLength = true;
                            }
                            else
                            {
                                LayoutRule = LayoutRule.fixednumberAndfixeddistance;
                            }
                            IsEnabledLayoutRule = true;
                        }
                        else
                        {
                            LayoutRule = SetDefaultLayoutRuleValue();
                            IsEnabledLayoutRule = false;
                            IsEnabledRelativeToLength = false;
                        }

                        IsEnabledStartExtension = false;
                        IsEnabledEndExtension = false;
                        IsEnabledStartRotation = true;
                        LabelFixedNumberValue = Localization.GetString("labelFixedNumber", "Fixed Number.");
                        LabelMaxDistanceValue = Localization.GetString("labelFixedSpacing", "Fixed Spacing");
                        OnPropertyChanged(nameof(IsEnabledLayoutPrecision));
                        return;
                    }
                    else if (LayoutDirection == LayoutDirection.End)
                    {
                        // End: only the end extension is editable and start rotation is disabled.
                        // A FixedSpacing rule is kept; any other rule is re-validated.
                        LabelFixedNumberValue = Localization.GetString("labelEndFixedNumber", "End Fixed Number.");
                        IsEnabledStartRotation = false;
                        IsEnabledLayoutRule = true;
                        IsEnabledStartExtension = false;
                        IsEnabledEndExtension = true;
                        if (LayoutRule != LayoutRule.FixedSpacing)
                        {
                            LayoutRule = SetDefaultLayoutRuleValue();
                        }
                    }
                    else if (LayoutDirection == LayoutDirection.Start)
                    {
                        // Start: only the start extension is editable and start rotation is
                        // enabled. A FixedSpacing rule is kept; any other rule is re-validated.
                        LabelFixedNumberValue = Localization.GetString("labelStartFixedNumber", "Start Fixed Number.");
                        IsEnabledStartRotation = true;
                        IsEnabledLayoutRule = true;
                        IsEnabledStartExtension = true;
                        IsEnabledEndExtension = false;
                        if (LayoutRule != LayoutRule.FixedSpacing)
                        {
                            LayoutRule = SetDefaultLayoutRuleValue();
                        }
                    }
                    else
                    {
                        // The remaining directions enable both extensions and the rule selector.
                        if (LayoutRule == LayoutRule.fixednumber && LayoutDirection == LayoutDirection.StartEnd)
                        {
                            LabelFixedNumberValue = Localization.GetString("labelFixedNumber", "Fixed Number.");
                        }
                        else
                        {
                            LabelFixedNumberValue = Localization.GetString("labelStartAndEndFixedNumbers", "Start&End Fixed Numbers.");
                        }
                        IsEnabledStartRotation = true;
                        IsEnabledLayoutRule = true;
                        IsEnabledStartExtension = true;
                        IsEnabledEndExtension = true;
                        // In MEP hanger mode the end rotation is set to the start rotation, so
                        // both ends start from the same value.
                        if(SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges()
                            && (_startLayoutRotate != _endLayoutRotate))
                        {
                            _endLayoutRotate = _startLayoutRotate;
                        }
                    }
                    OnPropertyChanged(nameof(IsEnabledLayoutPrecision));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Outside MEP hanger mode it returns fixednumberAndfixeddistance whatever the current rule
        /// is. In MEP hanger mode it asks a LayoutRuleConverter, built for the current direction,
        /// whether the current rule is allowed, passing whether the direction is ByGravityPoint. An
        /// allowed rule is kept. Otherwise fixednumberAndfixeddistance is returned if allowed, and
        /// failing that the converter's first allowed value. It assigns nothing itself; callers set
        /// LayoutRule from its result.
        /// </summary>
        private LayoutRule SetDefaultLayoutRuleValue()
        {
            if (SmartDetailsGlobalSettings.SmartDetailsToolType.IsMepHanges())
            {
                var layoutRuleConverter = new LayoutRuleConverter(false, normalRules: true, _layoutDirection);
                if (!layoutRuleConverter.Allow(LayoutRule, LayoutDirection == LayoutDirection.ByGravityPoint))
                {
                    if (layoutRuleConverter.Allow(WorkShop.LayoutRule.fixednumberAndfixeddistance, LayoutDirection == LayoutDirection.ByGravityPoint))
                    {
                        return WorkShop.LayoutRule.fixednumberAndfixeddistance;
                    }
                    else
                    {
                        return layoutRuleConverter.GetFirstAllowedValue(LayoutDirection == LayoutDirection.ByGravityPoint);
                    }
                }
                return LayoutRule;
            }
            return WorkShop.LayoutRule.fixednumberAndfixeddistance;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. Value fields are duplicated, while reference
        /// members such as the cached Sides and placement-side view model are shared between the
        /// clone and its source.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        /// <summary>
        /// The relative offset is used only when it is positive and within IsBetween(0, 1), and
        /// only when the curve is non-null and bound, since GetEndPoint and a normalized Evaluate
        /// need a bound curve. The point at that normalized parameter is measured against endpoint
        /// 0 with PointUtils.GetDistance. The result then goes through
        /// DetailsLayoutPrecisionManager with LayoutPrecision. Example: on a straight 10-unit line
        /// with 0.25, the evaluated point lies 2.5 units from endpoint 0. Otherwise StartOffset is
        /// returned unchanged.
        /// </summary>
        public double GetStartOffsetDistance(Curve curve)
        {
            if (StartOffsetRelativeToLength.IsMoreThenZero() && curve != null
                       && curve.IsBound && StartOffsetRelativeToLength.IsBetween(0, 1))
            {
                var distance = PointUtils.GetDistance(CurveUtils.GetEndPoint(curve, 0), curve.Evaluate(StartOffsetRelativeToLength, true), StartOffset);
                return new DetailsLayoutPrecisionManager(LayoutPrecision).Apply(distance);
            }

            return StartOffset;
        }

        /// <summary>
        /// Applies the same rule to the end side using EndOffsetRelativeToLength and EndOffset. The
        /// distance is also measured from endpoint 0, the curve's start, so the relative end value
        /// is a parameter counted from that start.
        /// </summary>
        public double GetEndOffsetDistance(Curve curve)
        {
            if (EndOffsetRelativeToLength.IsMoreThenZero() && curve != null
                       && curve.IsBound && EndOffsetRelativeToLength.IsBetween(0, 1))
            {
                var distance = PointUtils.GetDistance(CurveUtils.GetEndPoint(curve, 0), curve.Evaluate(EndOffsetRelativeToLength, true), EndOffset);
                return new DetailsLayoutPrecisionManager(LayoutPrecision).Apply(distance);
            }

            return EndOffset;
        }

        /// <summary>
        /// Raw text typed for the relative offsets. While these are null or empty, the text getters
        /// show the numeric values instead.
        /// </summary>
        private string _startOffsetRelativeToLengthStr;
        private string _endOffsetRelativeToLengthStr;
        public double _layoutPrecision = 0;
        /// <summary>
        /// Caches filled lazily by the Sides and PlacementSidesVm getters.
        /// </summary>
        private PlacementSide _placementSides;
        private PlacementSideViewModel _placementSidesVm;
    }
}
