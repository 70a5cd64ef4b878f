/*
 * Holds the settings for one group of horizontal members between studs, and adapts them as the
 * base for cut-opening and additional-element groups through its constructors. CutEndsType and
 * BayType take their starting value from CutType and UseShortNoggings the first time they are read
 * while still unset. CopyFields clones an instance by reflection, then gives the clone its own
 * Array1 and Array2. InitAdditionaTabs builds on that copy to keep exactly one follow-on tab. The
 * other methods read the stored flags to pick bay handling, the other array and the configuration
 * type.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;

#nullable enable
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

[XmlInclude(typeof(VerticalFreeNogingInfo))]
public class NoggingInfo : CommonTypeInfoBase, IRuleParameterExtendedProvider, INotifyPropertyChanged
{
    /// <summary>
    /// Nullable backing fields mark "not yet set", so the getters below can fill them in from older
    /// flags on first read.
    /// </summary>
    private BridgingCutType? _cutEndsType;
    private NoggingBayType? _bayType;

    public BridgingCutType CutEndsType
    {
        get
        {
            // Once filled from CutType, the value stays fixed, so a later change to CutType no
            // longer reaches CutEndsType.
            if (!_cutEndsType.HasValue)
                _cutEndsType = CutType;
            return _cutEndsType.Value;
        }
        set => _cutEndsType = value;
    }

    public bool BuilInPlace { get; set; }
    public bool CrossDiagonalCrippleStuds { get; set; }

    public bool UseOffsetForTP { get; set; } = false;

    [XmlIgnore] public double Offset { get; set; }

    public bool ForFirstAndLast { get; set; }
    public bool ExceptFirstAndLast { get; set; }

    public bool InsertNoggings { get; set; }

    public bool AlignWithProjectBasePoint { get; set; }

    public double AlternatingOffset { get; set; }

    public bool UseAlternatingOffset { get; set; }

    public bool UseShortNoggings { get; set; }

    public NoggingBayType BayType
    {
        get
        {
            // When unset, UseShortNoggings decides the type: true gives Short, false gives Long.
            if (!_bayType.HasValue)
            {
                if (UseShortNoggings)
                    _bayType = NoggingBayType.Short;
                else
                    _bayType = NoggingBayType.Long;
            }

            return _bayType.Value;
        }
        set
        {
            _bayType = value;
            // The setter keeps UseShortNoggings in step with the new type, and any exception from
            // IsShortBays is swallowed.
            try
            {
                if (_bayType.HasValue)
                    UseShortNoggings = _bayType.Value.IsShortBays();
            }
            catch
            {
            }
        }
    }

    public bool IsShortBays()
    {
        return BayType.IsShortBays();
    }

    /// <summary>
    /// SplitAtDouble counts as long here, together with Long.
    /// </summary>
    public bool IsLongBays()
    {
        return BayType == NoggingBayType.Long || BayType == NoggingBayType.SplitAtDouble;
    }

    public ExternalInternalType ExternalInternalType { get; set; }
    public bool OtherElementsSplitsThisNogging { get; set; }

    public bool ActAsSiding { get; set; }

    private string _groupName = "Noggings";

    public string Description { get; set; } = string.Empty;

    public BridgingCutType CutType { get; set; } =
        BridgingCutType.OtherElementsCutsBridgingElement;

    public NoggingLimits Limits { get; set; } = new();

    public DiagonalNoggingSettings
        DiagonalSettings { get; set; } = new();

    /// <summary>
    /// A public field; CopyFields gives a copy its own options object.
    /// </summary>
    public DeleteOtherElementsOptions
        DeleteOtherIntersectedElementsOptions = new();


    public ArrayNoggings
        Array1
    {
        get;
        set;
    } = new(ArrayFromTopBottom.FromBottom);

    public ArrayNoggings
        Array2
    {
        get;
        set;
    } = new(ArrayFromTopBottom.None);


    public bool CrossVerticalCrippleStuds { get; set; } = true;
    public bool CrossTopBottomToStud { get; set; } = true;

    public int NumberOfBays { get; set; } = 2;

    public int EveryNumberOfBays { get; set; } = 1;

    public int StartBaysFromIndex { get; set; } = 1;

    public bool CutBracing { get; set; } = true;


    /// <summary>
    /// DeltaY defaults to 3 and DeltaB to 1/8, which is 0.125.
    /// </summary>
    public double DeltaY { get; set; } = 3f;
    public double DeltaB { get; set; } = 1f / 8;

    public BraceAddPossiton AddToSide { get; set; } = BraceAddPossiton.ToCenter;

    public bool ThisElementsSplitsOtherNoggings { get; set; } = true;

    private WallJoinType _frameHostJoinTypeFilter = WallJoinType.ALL;

    [XmlIgnore]
    public StudType StudsType { get; set; } = StudType.NoggingStud;

    public bool RotateBySlope { get; set; } = true;

    public NoggingInfo(NoggingInfo ni)
    {
        CopyFields(ni);
    }

    /// <summary>
    /// Copies the nogging and base type fields of the given info to this instance.
    /// </summary>
    /// <param name="ni"></param>
    public void CopyFields(NoggingInfo ni)
    {
        try
        {
            // This returns the fields declared on NoggingInfo, including private auto-property
            // backing fields, plus the accessible inherited ones. Private base fields are not
            // included, which is why the second loop reads CommonTypeInfoBase.
            var fields = typeof(NoggingInfo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (FieldInfo fi in fields)
            {
                var f = fi.GetValue(ni);
                // Reference values are assigned as they are here; Limits, DiagonalSettings and the
                // delete options get their own copies below, while AdditionalTabs still points to
                // the same list as ni.
                fi.SetValue(this, f);
            }

            var _fields = typeof(CommonTypeInfoBase)
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (FieldInfo fi in _fields)
            {
                var f = fi.GetValue(ni);
                fi.SetValue(this, f);
            }

            // The arrays are rebuilt with their copy constructor so the copy does not share them
            // with ni. If anything throws, the catch leaves the instance partly copied.
            Array1 = new(ni.Array1);
            Array2 = new(ni.Array2);
            Limits = CloneFields(ni.Limits);
            DiagonalSettings = CloneFields(ni.DiagonalSettings);
            DeleteOtherIntersectedElementsOptions = CloneFields(ni.DeleteOtherIntersectedElementsOptions);
        }
        catch
        {
        } 
    }

    private static T CloneFields<T>(T source) where T : new()
    {
        if (source == null)
            return source;
        var copy = new T();
        for (var t = typeof(T); t != null; t = t.BaseType)
            foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                fi.SetValue(copy, fi.GetValue(source));
        return copy;
    }


    /// <summary>
    /// The parameterless constructor gives the default "Noggings" group; GetConfig returns the same
    /// result.
    /// </summary>
    public NoggingInfo() : base()
    {
        GroupName = _groupName;
        StudsType = StudType.NoggingStud;
    }

    /// <summary>
    /// Marks the instance as a cut-opening group: no nogging insertion, and the group and both
    /// arrays cut the other elements.
    /// </summary>
    public NoggingInfo(bool isCutOpenigsInfo)
    {
        GroupName = "CutOpenings";
        InsertNoggings = false;
        StudsType = StudType.CutOpeningStud;

        CutType = BridgingCutType.BridgingElementCutsOtherElements;
        try
        {
            Array1.CutType = BridgingCutType.BridgingElementCutsOtherElements;
            Array2.CutType = BridgingCutType.BridgingElementCutsOtherElements;
        }
        catch
        {
        }
    }

    /// <summary>
    /// Starts from the base values of type, marks the instance as a horizontal additional element
    /// and sets Array1.Offset to 1.
    /// </summary>
    public NoggingInfo(CommonTypeInfoBase type, bool isCutOpenigsInfo, bool xx)
        : base(type)
    {
        SeatAsAdditionalElementInfo();

        Array1.Offset = 1;
    }

    public void SeatAsAdditionalElementInfo()
    {
        GroupName = "HorAdditionalElements";
        StudsType = StudType.HorAdditionalElementStud;
    }

    public static NoggingInfo GetConfig()
    {
        return new NoggingInfo();
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    #region IRuleParameterExtendedProvider

    /// <summary>
    /// The setter ignores assignments, so TAG always reads "Nogging".
    /// </summary>
    [XmlIgnore] public string TAG { get => "Nogging"; set { } }
    public string? DisplayName { get; set; }

    public WallJoinType FrameHostJoinTypeFilter
    {
        get
        {
            // Unless the global host type is a wall frame, the getter overwrites the stored filter with
            // ALL, so a value set earlier is lost.
            if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                _frameHostJoinTypeFilter = WallJoinType.ALL;
            return _frameHostJoinTypeFilter;
        }
        set => _frameHostJoinTypeFilter = value;
    }

    #endregion

    public FrameHostStructuralFilter StructuralFilter { get; set; }
    public bool CutLastRow { get; set; }

    #region AdditionalTabs

    public List<NoggingInfo>? AdditionalTabs { get;set; }
    public BaysPossitionType BayPossition { get;set; }

    public void InitAdditionaTabs()
    {
        // A list that is null, empty or holds two or more items is replaced by one fresh copy of
        // this instance.
        if (AdditionalTabs == null || AdditionalTabs is {Count: not 1})
        {
            AdditionalTabs = new(1);
            var affterSelectedNogging = new NoggingInfo(this);
            // Clearing the copy's AdditionalTabs stops nesting, and InsertNoggings is switched off
            // on it.
            affterSelectedNogging.AdditionalTabs = null;
            affterSelectedNogging.InsertNoggings = false;
            AdditionalTabs.Add(affterSelectedNogging);
        }
    }

    internal ArrayNoggings GetOtherArray(int arrayNumber)
    {
        // Number 1 gives Array2; any other number, such as 2 or 0, gives Array1.
        if (arrayNumber == 1)
            return Array2;
        return Array1;
    }

    #endregion


    public bool BaySettingsAreActive()
    {
        return ForFirstAndLast || ExceptFirstAndLast;
    }

    public ConfigurationType GetConfigurationType(TotalFrame frame)
    {
        // Acting as siding overrides the frame's own type. A vertical-nogging stud type gives
        // VerticalSiding, and any other gives Siding.
        return ActAsSiding
            ? StudsType.IsVerticalNogging() ? ConfigurationType.VerticalSiding : ConfigurationType.Siding
            : frame.GetConfigurationType();
    }

    public NoggingBridgingMode GetNoggingBridgingMode()
    {
        // Only Long maps to Long; SplitAtDouble and Short both give Short here.
        return BayType == NoggingBayType.Long
            ? NoggingBridgingMode.Long
            : NoggingBridgingMode.Short;
    }
}
