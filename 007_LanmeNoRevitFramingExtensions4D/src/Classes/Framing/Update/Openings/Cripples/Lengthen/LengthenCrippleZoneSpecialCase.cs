/*
 * Decides whether an opening's side studs run only from sill to header with no full-height studs
 * on a side, and by how much the cripple zone or sill line should then grow on that side.
 * IsSpecialCase gates everything on tool settings and on the start or end checks. GetStartLengthen
 * and GetEndLengthen add half a trimmer item and half a stud block item. LengthenSillCrippleZone
 * chains LengthenStart and LengthenEnd on a line. The joined-opening subclass replaces the side
 * checks and the trimmer types with values given to its constructor.
 */
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;

public class LengthenCrippleZoneSpecialCase
{
    private readonly Document _doc;
    private readonly FrameVectors _fv;
    protected readonly  TotalFrame _frame;
    /// <summary>
    /// Layer width used when measuring the trimmer items and the stud block items.
    /// </summary>
    private readonly double _currentLayerWidth;

    public LengthenCrippleZoneSpecialCase(WallFramingManager frameManager) : this(frameManager.Frame, frameManager.FrameHost.Document)
    {

    }

    public LengthenCrippleZoneSpecialCase(TotalFrame frame, Document doc)
    {
        this._frame = frame;
        this._fv = frame.CommonWallFrameInfo.FrameV;
        this._currentLayerWidth = frame.GetCurrentLayerWidth();
        this._doc = doc;
    }

    /// <summary>
    /// Applies the start and then the end lengthening only when IsSpecialCase passes. On failure,
    /// or when the case does not hold, the input line comes back unchanged.
    /// </summary>
    public Line LengthenSillCrippleZone(Line line, FrameOpening fOpening)
    {
        try
        {
            if (IsSpecialCase(fOpening))
            {
                line = LengthenStart(line, fOpening);
                line = LengthenEnd(line, fOpening);
            }
        }
        catch
        {
        }

        return line;
    }

    public Line LengthenStart(Line line, FrameOpening fOpening)
    {
        try
        {
            if (IsSpecialCaseStart(fOpening))
            {
                var lengthen = GetStartLengthen(fOpening);
                // Only the first argument carries the amount; LengthenEnd mirrors this with the
                // amount second.
                return line.LengthenLine(lengthen, 0);
            }
        }
        catch
        {
        }

        return line;
    }

    /// <summary>
    /// The amount is half the last left trimmer item (when includeTrimmer is true) plus half the
    /// side width of the stud block's first item that has join items. For example, a trimmer item
    /// of 0.125 and a block item of 0.1 give 0.0625 + 0.05 = 0.1125. An exception from the trimmer
    /// analysis is not caught here and goes to the caller.
    /// </summary>
    public double GetStartLengthen(FrameOpening fOpening, bool includeTrimmer = true)
    {
        double lengthen = 0;
        if (includeTrimmer)
        {
            var analyzerLeft = new CustomTypeLeftRightSideAnalyzer(GetCustomTrimmerType(fOpening, FrameSide.Left), this._currentLayerWidth, this._doc, this._fv);

            lengthen += analyzerLeft.GetLastItemDimension(FrameSide.Left) / 2;
        }

        // The pattern adds the block half only when such an item exists and its width is not null;
        // otherwise the amount stays at the trimmer half or zero.
        if (ElementBlockUtils.GetStudBlock(this._frame).Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(this._doc, this._currentLayerWidth) is { } block)
        {
            lengthen += block / 2;

        }

        return lengthen;
    }

    /// <summary>
    /// The base ignores side and returns the opening's own trimmer type, and the analyzer then
    /// picks the side through GetLastItemDimension. The joined-opening subclass returns a stored
    /// type for each side instead.
    /// </summary>
    protected virtual CustomTrimmerType GetCustomTrimmerType(FrameOpening fOpening, FrameSide side)
    {
        return fOpening.TrimmerStudsManager.CustomTrimmerType;
    }

    public Line LengthenEnd(Line line, FrameOpening fOpening)
    {
        try
        {
            if (IsSpecialCaseEnd(fOpening))
            {
                var lengthen = GetEndLengthen(fOpening);

                return line.LengthenLine(0, lengthen);
            }
        }
        catch
        {
        }

        return line;
    }

    /// <summary>
    /// Right-side counterpart of GetStartLengthen. Here a failing trimmer analysis is swallowed, so
    /// the block half is still added.
    /// </summary>
    public double GetEndLengthen(FrameOpening fOpening, bool includeTrimmer = true)
    {
        double lengthen = 0;
        try
        {
            if (includeTrimmer)

            {
                var analyzerRight = new CustomTypeLeftRightSideAnalyzer(GetCustomTrimmerType(fOpening, FrameSide.Right), this._currentLayerWidth, this._doc, this._fv);
                lengthen += analyzerRight.GetLastItemDimension(FrameSide.Right) / 2;
            }
        }
        catch
        {
        }

        if (ElementBlockUtils.GetStudBlock(this._frame).Definition.Items.FirstOrDefault(x => x?.JoinItemDefinition?.Count > 0)?.GetItemSideWidth(this._doc, this._currentLayerWidth) is { } block)
        {
            lengthen += block / 2;
        }

        return lengthen;
    }

    /// <summary>
    /// Virtual so that the joined-opening subclass can route the check through its own start and
    /// end flags.
    /// </summary>
    public virtual bool IsSpecialCase(FrameOpening fOpening)
    {
       return IsSpecialCase(fOpening, this._frame);
    }
    /// <summary>
    /// True only when all of these hold: auto-aligning cripples with studs is on, the global state
    /// is floor or wall, the resolve type is IntersectionOverUnion, and at least one side
    /// qualifies. Any exception yields false.
    /// </summary>
    public static bool IsSpecialCase(FrameOpening fOpening, TotalFrame frame)
    {
        try
        {
            if (frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds == true)
            {
                if (GLOBAL_STATE.IsFloor() || GLOBAL_STATE.IsWall())
                {
                    if (frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType == ElementIntersectsBoundingBoxResolveType.IntersectionOverUnion)
                    {
                        if (IsSpecialCaseStartStatic(fOpening) || IsSpecialCaseEndStatic(fOpening))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch
        {

        }
        return false;
    }

    public virtual bool IsSpecialCaseStart(FrameOpening fOpening)
    {
        return IsSpecialCaseStartStatic(fOpening);
    }

    public virtual bool IsSpecialCaseEnd(FrameOpening fOpening)
    {
        return IsSpecialCaseEndStatic(fOpening);
    }

    /// <summary>
    /// A side qualifies when its trimmer type holds only the SillToHeader position and the matching
    /// king definition has zero beams. A missing king definition turns the comparison into null ==
    /// 0, which is false, so that side does not qualify.
    /// </summary>
    private static bool IsSpecialCaseStartStatic(FrameOpening fOpening)
    {
        if (fOpening != null && fOpening.TrimmerStudsManager?.CustomTrimmerType?.CustomTypeLeft?.ContainsOnlyTrimmerPosition(TrimmerType.SillToHeader) == true)
        {
            return fOpening?.OpeningSettings?.CustomKingType?.CustomKingTypeLeft?.Definition?.GetTotalBeamCount() == 0;
        }

        return false;
    }

    private static bool IsSpecialCaseEndStatic(FrameOpening fOpening)
    {
        if (fOpening != null && fOpening.TrimmerStudsManager?.CustomTrimmerType?.CustomTypeRight?.ContainsOnlyTrimmerPosition(TrimmerType.SillToHeader) == true)
        {
            return fOpening?.OpeningSettings?.CustomKingType?.CustomKingTypeRight?.Definition?.GetTotalBeamCount() == 0;
        }

        return false;
    }
}


/// <summary>
/// Takes the start and end results as constructor flags and keeps a trimmer type for each side,
/// because for a joined opening these come from the joined opening and not from one FrameOpening.
/// </summary>
public class LengthenCrippleZoneSpecialCaseJoinedOpening: LengthenCrippleZoneSpecialCase
{
    private readonly bool _startTrimmerIsSillToHeaderAndKingZero;
    private readonly bool _endTrimmerIsSillToHeaderAndKingZero;
    private readonly CustomTrimmerType _leftTrimmer;
    private readonly CustomTrimmerType _rightTrimmer;

    public LengthenCrippleZoneSpecialCaseJoinedOpening(WallFramingManager frameManager, bool startTrimmerIsSillToHeaderAndKingZero, bool endTrimmerIsSillToHeaderAndKingZero, CustomTrimmerType leftTrimmer, CustomTrimmerType rightTrimmer) : base(frameManager)
    {
        this._startTrimmerIsSillToHeaderAndKingZero = startTrimmerIsSillToHeaderAndKingZero;
        this._endTrimmerIsSillToHeaderAndKingZero = endTrimmerIsSillToHeaderAndKingZero;
        this._leftTrimmer = leftTrimmer;
        this._rightTrimmer = rightTrimmer;
    }

    /// <summary>
    /// Inside this class the call binds to the hiding instance method below, so the constructor
    /// flags are used instead of the opening's trimmer and king data.
    /// </summary>
    public override bool IsSpecialCase(FrameOpening fOpening)
    {
        return IsSpecialCase(fOpening, this._frame);
    }

    public override bool IsSpecialCaseStart(FrameOpening fOpening)
    {
        return this._startTrimmerIsSillToHeaderAndKingZero;
    }

    public override bool IsSpecialCaseEnd(FrameOpening fOpening)
    {
        return this._endTrimmerIsSillToHeaderAndKingZero;
    }

    /// <summary>
    /// Uses the same settings gate as the base static method, but the side checks go through the
    /// overridden flag methods.
    /// </summary>
    public new bool IsSpecialCase(FrameOpening fOpening, TotalFrame frame)
    {
        try
        {
            if (frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds == true)
            {
                if (GLOBAL_STATE.IsFloor() || GLOBAL_STATE.IsWall())
                {
                    if (frame.CommonWallFrameInfo.ToolsSettings.ElementIntersectsBboxResolveType == ElementIntersectsBoundingBoxResolveType.IntersectionOverUnion)
                    {
                        if (IsSpecialCaseStart(fOpening) || IsSpecialCaseEnd(fOpening))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch
        {

        }
        return false;
    }

    protected override CustomTrimmerType GetCustomTrimmerType(FrameOpening fOpening, FrameSide side)
    {
        return side == FrameSide.Right ? this._rightTrimmer : this._leftTrimmer;
    }
}
