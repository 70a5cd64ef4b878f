/*
 * Works out the framing configuration for each gap between adjoining doors and windows in a joined
 * opening. GetInBetweens asks OpeningJoinAnalyzer for the gaps. It builds the outermost gaps'
 * configs from the joined opening's left or right trimmer settings, then turns off side offsets
 * for inner gaps with no width. GetConfig reuses a config stored on the joined opening unless told
 * to take it from the openings. Otherwise it builds a default from the openings' category and the
 * gap width.
 */
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

public class InBetweenBase
{
    protected FramingHost _frameHost;

    protected Document _doc;
    protected TotalFrame _frame;
    protected FrameVectors _frameVectors;

    protected List<InBetweenVerticalOpeningJoin> _inBetweens;

    /// <summary>
    /// Leaves the frame, document and vectors unset, although GetInBetweens and GetConfig use them.
    /// Only Frame can be set afterwards.
    /// </summary>
    public InBetweenBase()
    {
    }

    public InBetweenBase(FramingHost frameHost, TotalFrame frame, FrameVectors frameVectors)
    {
        _frameVectors = frameVectors;
        _frame = frame;
        _frameHost = frameHost;
        _doc = frameHost.Document;
    }

    public TotalFrame Frame { get => _frame; set => _frame = value; }

    public List<InBetweenVerticalOpeningJoin> GetInBetweens(JoinedFrameOpening jOpening,
        bool takeConfigsFromOpenings = false)
    {
        try
        {
            // Top points are set along the frame's bottom-to-top vector before analysis. A failure
            // here is ignored, and the analysis still runs.
            jOpening.OpeningsInJoin.ForEach(x => { x.OpeningInfo.SetTopPoint(_frameVectors.BottomToTop); });
        }
        catch
        {
        }

        var inBetweens = OpeningJoinAnalyzer.AnalyzeJoins(jOpening, _frameVectors, _doc, this, _frame, _frameHost);
        var list = new List<InBetweenVerticalOpeningJoin>();

        for (var i = 0; i < inBetweens.Count; i++)
        {
            CommonVerticalSegmentsBetweenJoinedOpenings inBetween = inBetweens[i];

            var b = new InBetweenVerticalOpeningJoin { InBetween = inBetween };

            // With a single gap only this branch runs, so that gap is marked most-left and never
            // most-right. Left trimmer settings are converted with true, and right ones with
            // false.
            if (i == 0)
            {
                b.Config = JoinedOpeningConfig.ConvertFrom(
                    jOpening.GetTrimmerSettings(FrameSide.Left, _frame, _frameHost), GetConfig(inBetween, jOpening,
                        takeConfigsFromOpenings), true);
                b.IsMostLeftInBetweenInJoinedOpening = true;
            }
            else if (i == inBetweens.Count - 1)
            {
                b.Config = JoinedOpeningConfig.ConvertFrom(
                    jOpening.GetTrimmerSettings(FrameSide.Right, _frame, _frameHost),
                    GetConfig(inBetween, jOpening, takeConfigsFromOpenings), false);
                b.IsMostRightInBetweenInJoinedOpening = true;
            }
            else
            {
                // Inner gaps keep the plain config and get InsertFromRight when the opening on
                // their left is a door.
                b.Config = GetConfig(inBetween, jOpening, takeConfigsFromOpenings);
                b.InsertFromRight = LeftSideOfInBetweenIsDoor(inBetween, jOpening);
            }

            list.Add(b);
        }

        ResetOpeningOffsetsInGapsIfGapIsZero(list);

        return list;
    }

    private void ResetOpeningOffsetsInGapsIfGapIsZero(List<InBetweenVerticalOpeningJoin> inBetweens)
    {
        var tolerance = 0.0;
        try
        {
            // Only inner gaps are checked. A gap width of zero or less, compared against a
            // tolerance of 0.0, turns off the opening side offsets.
            foreach (var inBetween in inBetweens.Where(x =>
                         !x.IsMostLeftInBetweenInJoinedOpening && !x.IsMostRightInBetweenInJoinedOpening &&
                         DoubleUtilities.IsLessOrEqual(x.InBetween.GapWidth, tolerance)))
            {
                if (inBetween.Config?.Trimmer != null)
                {
                    inBetween.Config.Trimmer.IncludeOpeningSideOffsets = false;
                }
            }
        }
        catch
        {
        }
    }

    public JoinedOpeningConfig GetConfig(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
        JoinedFrameOpening jOpening, bool takeConfigsFromOpenings = false)
    {
        try
        {
            // Openings are looked up by the UIDs held on each side of the gap, and any failure
            // gives null.
            FrameOpening leftOpening = jOpening.FindFrameOpening(inBetween.Left.Item);
            FrameOpening rightOpening = jOpening.FindFrameOpening(inBetween.Right.Item);
            return GetConfig(leftOpening, rightOpening, jOpening, takeConfigsFromOpenings);
        }
        catch
        {
        }

        return null;
    }

    public JoinedOpeningConfig GetConfig(FrameOpening leftOpening, FrameOpening rightOpening,
        JoinedFrameOpening jOpening, bool takeConfigsFromOpenings = false)
    {
        // A config stored on the joined opening wins unless takeConfigsFromOpenings is set. It is
        // matched on both UIDs when both openings exist, and otherwise on the one side that does.
        if (jOpening?.InBetweens?.InBetweens != null && !takeConfigsFromOpenings)
        {
            InBetweenVerticalOpeningJoin found = null;
            if (leftOpening != null && rightOpening != null)
            {
                found = jOpening.InBetweens.InBetweens.Find(x =>
                    x.InBetween.Left.Item == leftOpening.OpeningInfo.OpeningUID &&
                    x.InBetween.Right.Item == rightOpening.OpeningInfo.OpeningUID);
            }
            else if (leftOpening != null)
            {
                found = jOpening.InBetweens.InBetweens.Find(x => x.InBetween.Left.Item == leftOpening.OpeningInfo.OpeningUID);
            }
            else if (rightOpening != null)
            {
                found = jOpening.InBetweens.InBetweens.Find(x => x.InBetween.Right.Item == rightOpening.OpeningInfo.OpeningUID);
            }

            if (found?.Config != null)
            {
                return found.Config;
            }
        }

        // The default is based on a door when there is one. The left opening is kept only if it is
        // a door; otherwise the right opening is used when present. Example: window left and door
        // right picks the door, while door left and window right keeps the left door.
        var tmpOpening = leftOpening;
        if (leftOpening == null)
        {
            tmpOpening = rightOpening;
        }

        var iClass = tmpOpening.OpeningInfo.GetOpening(_doc);

        if (iClass.Category.Id.IntOrLong() != (int)BuiltInCategory.OST_Doors)
        {
            if (rightOpening != null)
            {
                iClass = rightOpening.OpeningInfo.GetOpening(_doc);
                tmpOpening = rightOpening;
            }
        }

        var width = FrameOpeningUtils.GetWidth(iClass, _frameHost);

        // With openings on both sides, the width becomes the gap between them. It is the distance
        // along LeftToRight from the start of the left opening's offset right curve to the start
        // of the right opening's offset left curve. If that fails, the chosen opening's own width
        // stays.
        if (leftOpening != null && rightOpening != null)
        {
            try
            {
                Line leftLine = leftOpening.OpeningInfo.GetRightCurveWithOpeningOffset(_frameVectors, leftOpening);
                var pStart = CurveUtils.GetEndPoint(
                    rightOpening.OpeningInfo.GetLeftCurveWithOpeningOffset(_frameVectors, rightOpening), 0);
                var pEnd = CurveUtils.GetEndPoint(leftLine, 0);
                width = pStart.GetDistance(pEnd, _frameVectors.LeftToRight);
            }
            catch
            {
            }
        }

        // Configuration data is always requested for the window opening type. The chosen opening
        // and the width are what the default joined-opening settings receive.
        var data = _frame.GetFrameConfigurationData(_frameHost, WallOpeningType.Window);
        return _frame.DefaultFrameInfo.GetDefaultJoindedOpeningSettings(data, tmpOpening, _doc, width);
    }

    public bool IsDoorConfig(FrameOpening fOpening)
    {
        try
        {
            // Any failure, including a null opening, returns false, so openings that cannot be
            // resolved count as non-doors.
            return fOpening.OpeningInfo.GetOpening(_doc).Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors;
        }
        catch
        {
        }

        return false;
    }

    protected bool LeftSideOfInBetweenIsDoor(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
        JoinedFrameOpening jOpening)
    {
        try
        {
            return IsDoorConfig(jOpening.FindFrameOpening(inBetween.Left.Item));
        }
        catch
        {
        }

        return false;
    }

    protected bool RightSideOfInBetweenIsDoor(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
        JoinedFrameOpening jOpening)
    {
        try
        {
            return IsDoorConfig(jOpening.FindFrameOpening(inBetween.Right.Item));
        }
        catch
        {
        }

        return false;
    }

    protected bool AnySideOfInBetweenIsDoor(CommonVerticalSegmentsBetweenJoinedOpenings inBetween,
        JoinedFrameOpening jOpening)
    {
        return LeftSideOfInBetweenIsDoor(inBetween, jOpening) ||
               RightSideOfInBetweenIsDoor(inBetween, jOpening);
    }
}
