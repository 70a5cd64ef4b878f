/*
 * Creates or refreshes the trimmer managers for each gap (in-between) of a joined opening, and
 * builds the header and sill pieces plus the data those steps rely on. CalculateIntermediateData
 * must run first, because it fills _inBetweens and _calculationModel, which CreateUpdateTrimmer
 * and CreateUpdateHeaderSill read. In CreateUpdateTrimmer, the first and last in-betweens drive
 * the joined opening's outer left and right MainTrimmerStudManagers. Each inner in-between drives
 * an InBetweenTrimmers group of left, right, center and rotated center managers. Every manager is
 * configured, laid out against a header and sill segment found in jOpening.HeaderPool and
 * SillPool, and then given start and end connection data. The bool methods return true only when
 * the user cancels through the progress bar, and exceptions are swallowed.
 */
using LanmeNo.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using LanmeNo.ProgressBar;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using DefaultConfig = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;

public partial class JoinedOpeningUpdater : InBetweenBase
{
    #region trimmers

    /// <summary>
    /// For n in-betweens, index 0 is the outer left trimmer, index n-1 is the outer right trimmer,
    /// and each inner index i uses slot i-1 of OtherTrimmerManagers, so n-2 groups are kept.
    /// </summary>
    private bool CreateUpdateTrimmer(JoinedFrameOpening jOpening)
    {
        try
        {
            //for several trimmers between - like more door at one frame
            if (jOpening.OtherTrimmerManagers == null)
            {
                jOpening.OtherTrimmerManagers = new List<InBetweenTrimmers>();
            }
            else if (jOpening.OtherTrimmerManagers.Count > _inBetweens.Count - 2)
            {
                var from = _inBetweens.Count - 2;
                var to = jOpening.OtherTrimmerManagers.Count - from;

                //delete some
                for (var i = from; i < jOpening.OtherTrimmerManagers.Count; i++)
                {
                    _doc.DeleteElements(jOpening.OtherTrimmerManagers[i].GetAllBeams(_doc));
                }

                jOpening.OtherTrimmerManagers.RemoveRange(from, to);
            }

            for (var index = 0; index < _inBetweens.Count; index++)
            {
                //for in between trimmers
                if (index != 0 && index != _inBetweens.Count - 1)
                {
                    var isNew = true;
                    var inBetweenTrimmer = new InBetweenTrimmers();

                    //find if we already have in between
                    if (jOpening.OtherTrimmerManagers.Count >= index)
                    {
                        inBetweenTrimmer = jOpening.OtherTrimmerManagers[index - 1];
                        isNew = false;
                    }

                    inBetweenTrimmer.Uid = _inBetweens[index].Uid;
                    var joinedInBetweenMiddle = _inBetweens[index];

                    //middle
                    var sillMiddle = jOpening.SillPool.FindSegmentByInBetween(joinedInBetweenMiddle);
                    var headerMiddle = jOpening.HeaderPool.FindSegmentByInBetween(joinedInBetweenMiddle);

                    //left - part
                    var l = joinedInBetweenMiddle.InBetween.Left.Line.GetLine();

                    //left - manager for pool
                    var leftStudManager = inBetweenTrimmer.Left;

                    // A new manager gets a segment on the left opening's line with side Right. An
                    // existing manager only has its curve replaced, which keeps the beams already
                    // linked to it.
                    if (leftStudManager == null)
                    {
                        leftStudManager = new SingleTrimmerStudManager();

                        //new vertical segment on Left
                        var segment = new VerticalFrameSegment(l, 0, FrameSide.Right);
                        leftStudManager.LeftStuds.Segments.Add(segment);
                    }
                    else
                    {
                        leftStudManager.GetLeftSegment().ProfileCurve.SetCurve(l);
                    }

                    inBetweenTrimmer.Left = leftStudManager;


                    leftStudManager.InBetweenUid = joinedInBetweenMiddle.Uid;
                    leftStudManager.AttachedToOpeningUid = joinedInBetweenMiddle.InBetween.Left.Item;

                    var configLeft = joinedInBetweenMiddle.Config.Trimmer.LeftCustom;


                    // The left trimmer uses the first sill segment and the right trimmer the last
                    // one. sillLeftSecond is the sill used by both center managers.
                    var sillLeft = sillMiddle.First();
                    var sillLeftSecond = sillMiddle.First();
                    var sillRight = sillMiddle.Last();
                    var headerLeft = headerMiddle.First();

                    var r = joinedInBetweenMiddle.InBetween.Right.Line.GetLine();

                    // Inserting from the right swaps the left and right custom configs. If the
                    // swapped config has a BottomFrameToSill position, the left segment is cut to
                    // start at the projection of r's start onto l, and it keeps its beams manager.
                    // The center managers and the right trimmer then use the last sill segment.
                    if (joinedInBetweenMiddle.InsertFromRight)
                    {
                        configLeft = joinedInBetweenMiddle.Config.Trimmer.RightCustom;

                        //value is in vertical frame coordinate
                        if (configLeft.ContainsTrimmerPosition(TrimmerType.BottomFrameToSill))
                        {
                            //value is in vertical frame coordinate
                            var newSegment = new VerticalFrameSegment(
                                LineUtils.NewLineBound(l.GetPointProjected(r.GetEndPoint(0)), l.GetEndPoint(1)),
                                0, FrameSide.Left);

                            newSegment.ProfileCurve.FramingBeamsMngr =
                                leftStudManager.GetLeftSegment().ProfileCurve.FramingBeamsMngr;

                            leftStudManager.LeftStuds.Segments.Clear();
                            leftStudManager.LeftStuds.Segments.Add(newSegment);
                        }

                        //left - unite third and fourth
                        sillLeftSecond = sillMiddle.Last();
                        sillRight = sillMiddle.Last();
                    }

                    var isPreassembled = joinedInBetweenMiddle.Config.Trimmer.IsPreassembled;

                    //left - update
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    // The config is applied before the layer update, so the layout uses the
                    // current trimmer type.
                    DefaultConfig.TrimmerVM.UpdateTrimmerManager(leftStudManager, configLeft, _doc, _frame,
                        isPreassembled);

                    UpdateSingleTrimmerLayer(leftStudManager.GetLeftSegment(), leftStudManager,
                        headerLeft,
                        sillLeft,
                        _frameVectors.LeftToRight,
                        jOpening.OpeningUid);

                    //connection
                    TrimmerStartEndDataSetter.SetForTrimmerManager(leftStudManager, headerLeft, sillLeft, _doc,
                        _frameVectors.Normal);

                    //right - part
                    var rightStudManager = inBetweenTrimmer.Right;
                    if (rightStudManager == null)
                    {
                        //new left
                        rightStudManager = new SingleTrimmerStudManager();


                        var segment = new VerticalFrameSegment(r, 0, FrameSide.Left);
                        rightStudManager.LeftStuds.Segments.Add(segment);
                    }
                    else
                    {
                        //update left
                        rightStudManager.GetLeftSegment().ProfileCurve.SetCurve(r);
                    }

                    inBetweenTrimmer.Right = rightStudManager;

                    rightStudManager.AttachedToOpeningUid = joinedInBetweenMiddle.InBetween.Right.Item;


                    var configRight = joinedInBetweenMiddle.Config.Trimmer.RightCustom;

                    //value is in vertical frame coordinate
                    if (joinedInBetweenMiddle.InsertFromRight)
                    {
                        configRight = joinedInBetweenMiddle.Config.Trimmer.LeftCustom;
                    }
                    else
                    {
                        // When inserting from the left and the right side is a door whose config
                        // has BottomFrameToSill, the right segment is cut to start at the
                        // projection of l's start onto r, keeps its beams manager, and switches to
                        // the left sill segment.
                        if (RightSideOfInBetweenIsDoor(joinedInBetweenMiddle.InBetween, jOpening))
                            if (configRight.ContainsTrimmerPosition(TrimmerType.BottomFrameToSill))
                            {
                                //value is in vertical frame coordinate
                                var newSegment = new VerticalFrameSegment(
                                    LineUtils.NewLineBound(r.GetPointProjected(l.GetEndPoint(0)), r.GetEndPoint(1)),
                                    0, FrameSide.Right);

                                newSegment.ProfileCurve.FramingBeamsMngr =
                                    rightStudManager.GetLeftSegment().ProfileCurve.FramingBeamsMngr;

                                rightStudManager.LeftStuds.Segments.Clear();
                                rightStudManager.LeftStuds.Segments.Add(newSegment);
                                sillRight = sillLeft;
                            }
                    }

                    //right -update
                    DefaultConfig.TrimmerVM.UpdateTrimmerManager(rightStudManager, configRight, _doc, _frame,
                        isPreassembled, false);

                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    // The right trimmer and both center managers use the last header segment,
                    // while the left trimmer uses the first one.
                    var head = headerMiddle.Last();
                    UpdateSingleTrimmerLayer(rightStudManager.GetLeftSegment(), rightStudManager, head, sillRight,
                        _frameVectors.LeftToRight.Negate(),
                        jOpening.OpeningUid);

                    //connection
                    TrimmerStartEndDataSetter.SetForTrimmerManager(rightStudManager, head,
                        sillRight, _doc, _frameVectors.Normal);

                    //middle - part

                    var centerStudManager = inBetweenTrimmer.Middle;

                    var m = joinedInBetweenMiddle.InBetween.Common.Line.GetLine();
                    if (centerStudManager == null)
                    {
                        var segment = new VerticalFrameSegment(m, 0, FrameSide.Left);
                        //middle

                        centerStudManager = new SingleTrimmerStudManager();
                        centerStudManager.LeftStuds.Segments.Add(segment);
                    }
                    else
                    {
                        centerStudManager.GetLeftSegment().ProfileCurve.SetCurve(m);
                    }


                    inBetweenTrimmer.Middle = centerStudManager;

                    var configCenter = joinedInBetweenMiddle.Config.Trimmer.CenterCustom;

                    //value is in vertical frame coordinate
                    DefaultConfig.TrimmerVM.UpdateTrimmerManager(centerStudManager, configCenter, _doc, _frame,
                        isPreassembled, false);


                    //position in horizontal direction
                    var halfInbetween = joinedInBetweenMiddle.InBetween.GapWidth / 2d;
                    // offsetLeft works out to left width + config distance - gap/2, because the
                    // two half center widths cancel. For example, a left width of 0.1, a distance
                    // of 0.05 and a gap of 0.4 give offsetLeft = -0.05.
                    var leftTrimmerSidePositionFromLeftCenter = leftStudManager.GetWidthLeft() +
                                                                joinedInBetweenMiddle.Config.Trimmer
                                                                    .GetDistanceFromSideOuterToOuterMiddle(
                                                                        _frameVectors, joinedInBetweenMiddle, _doc,
                                                                        _coreLayerWidth) +
                                                                centerStudManager.GetWidthLeft() / 2d - halfInbetween;
                    var offsetCenterLayerCenterTrimmer = -(centerStudManager.GetWidthLeft() / 2d);
                    var offsetLeft = leftTrimmerSidePositionFromLeftCenter + offsetCenterLayerCenterTrimmer;

                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    //project to frame area - should be always from inbetween setting --- perpendicular is calculated in UpdateLayer
                    UpdateSingleTrimmerLayer(centerStudManager.GetLeftSegment(), centerStudManager, head, sillLeftSecond,
                        _frameVectors.LeftToRight, jOpening.OpeningUid, offsetLeft);

                    //connection
                    TrimmerStartEndDataSetter.SetForTrimmerManager(centerStudManager, head,
                        sillLeftSecond, _doc, _frameVectors.Normal);


                    //middle rotated no sill -only on start
                    var rotatedCenterStudManager = inBetweenTrimmer.RotatedCenter;

                    // The rotated center shares the common line m with the center manager, and it
                    // is offset by minus half of its own first item width on the left.
                    if (rotatedCenterStudManager == null)
                    {
                        //middle
                        var segment = new VerticalFrameSegment(m, 0, FrameSide.Left);

                        rotatedCenterStudManager = new SingleTrimmerStudManager();
                        rotatedCenterStudManager.LeftStuds.Segments.Add(segment);
                    }
                    else
                    {
                        rotatedCenterStudManager.GetLeftSegment().ProfileCurve.SetCurve(m);
                    }

                    inBetweenTrimmer.RotatedCenter = rotatedCenterStudManager;

                    // The group is appended only after all four managers are set, so the list
                    // never holds a half-built group.
                    if (isNew)
                    {
                        //trimmerManager is reference
                        jOpening.OtherTrimmerManagers.Add(inBetweenTrimmer);
                    }


                    var configCenterRotated = joinedInBetweenMiddle.Config.Trimmer.CenterCustomRotated;

                    DefaultConfig.TrimmerVM.UpdateTrimmerManager(rotatedCenterStudManager, configCenterRotated, _doc,
                        _frame, isPreassembled);

                    var offsetCenterLayerCenterTrimmerRotated =
                        -(rotatedCenterStudManager.GetFirstItemDimension(FrameSide.Left) / 2d);
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    //project to frame area - should be always from inbetween setting --- perpendicular is calculated in UpdateLayer
                    UpdateSingleTrimmerLayer(rotatedCenterStudManager.GetLeftSegment(), rotatedCenterStudManager, head,
                        sillLeftSecond,
                        _frameVectors.LeftToRight, jOpening.OpeningUid,
                        offsetCenterLayerCenterTrimmerRotated);
                    
                    TrimmerStartEndDataSetter.SetForTrimmerManager(rotatedCenterStudManager, head,
                        sillLeftSecond, _doc, _frameVectors.Normal);
                }
                //left trimmer
                else if (index == 0)
                {
                    // The outer left trimmer sits on the right line of the first in-between, with
                    // side Left. Its config comes from the joined opening's left trimmer settings,
                    // and its layer is driven along the negated LeftToRight vector.
                    var joinedInBetweenMiddle = _inBetweens[index];

                    var config =
                        jOpening.GetTrimmerSettings(FrameSide.Left, _frame,
                            _frameHost);
                    var r = joinedInBetweenMiddle.InBetween.Right.Line.GetLine();


                    //left manager for pool
                    if (jOpening.LeftTrimmerManager == null)
                    {
                        var newSegment = new VerticalFrameSegment(r, 0, FrameSide.Left);
                        jOpening.LeftTrimmerManager =
                            new MainTrimmerStudManager(MainTrimmerStudManager.CountOfTrimmerManagers);
                        jOpening.LeftTrimmerManager.LeftStuds.Segments.Add(newSegment);
                    }
                    else
                    {
                        jOpening.LeftTrimmerManager.GetLeftSegment().ProfileCurve.SetCurve(r);
                    }

                    jOpening.LeftTrimmerManager.CustomTrimmerType = config;
                    jOpening.LeftTrimmerManager.AttachedToOpeningUid = joinedInBetweenMiddle.InBetween.Right.Item;

                    DefaultConfig.TrimmerVM.UpdateTrimmerManager(jOpening.LeftTrimmerManager, config, _doc, _frame,
                        false);

                    var sill = jOpening.SillPool.FindSegmentByInBetween(joinedInBetweenMiddle);
                    // Header and sill come from the first segment found for this in-between.
                    var head = jOpening.HeaderPool.FindSegmentByInBetween(joinedInBetweenMiddle).First();

                    var sillSegment = sill.First();

                    //left - update
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    UpdateSingleTrimmerLayer(jOpening.LeftTrimmerManager.GetLeftSegment(), jOpening.LeftTrimmerManager,
                        head, sillSegment,
                        _frameVectors.LeftToRight.Negate(),
                        jOpening.OpeningUid);

                    //connection
                    TrimmerStartEndDataSetter.SetForTrimmerManager(jOpening.LeftTrimmerManager, head,
                        sillSegment, _doc, _frameVectors.Normal);


                    // After the update, the beams of every child manager are deleted from the
                    // document. The Children collection itself is left unchanged here.
                    if (jOpening.LeftTrimmerManager.Children != null)
                        foreach (var ch in jOpening.LeftTrimmerManager.Children)
                        {
                            _frameHost.Document.DeleteElements(ch.GetAllBeams(_frameHost.Document));
                        }
                }
                //right trimmer
                else if (index == _inBetweens.Count - 1)
                {
                    // The outer right trimmer mirrors the left one. It sits on the left line of
                    // the last in-between with side Right, uses the last header and sill segments,
                    // and is laid out along LeftToRight.
                    var joinedInBetweenMiddle = _inBetweens[index];

                    var config =
                        jOpening.GetTrimmerSettings(FrameSide.Right, _frame,
                            _frameHost);
                    var l = joinedInBetweenMiddle.InBetween.Left.Line.GetLine();

                    if (jOpening.RightTrimmerManager == null)
                    {
                        //left
                        var newSegment = new VerticalFrameSegment(l, 0, FrameSide.Right);

                        jOpening.RightTrimmerManager =
                            new MainTrimmerStudManager(MainTrimmerStudManager.CountOfTrimmerManagers);
                        jOpening.RightTrimmerManager.LeftStuds.Segments.Add(newSegment);
                    }
                    else
                    {
                        jOpening.RightTrimmerManager.GetLeftSegment().ProfileCurve.SetCurve(l);
                    }

                    jOpening.RightTrimmerManager.CustomTrimmerType = config;
                    jOpening.RightTrimmerManager.AttachedToOpeningUid = joinedInBetweenMiddle.InBetween.Left.Item;
                    DefaultConfig.TrimmerVM.UpdateTrimmerManager(jOpening.RightTrimmerManager, config, _doc, _frame,
                        false, true);

                    var sill = jOpening.SillPool.FindSegmentByInBetween(joinedInBetweenMiddle);

                    var head = jOpening.HeaderPool.FindSegmentByInBetween(joinedInBetweenMiddle).Last();

                    var sillSegment = sill.Last();

                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;

                    UpdateSingleTrimmerLayer(jOpening.RightTrimmerManager.GetLeftSegment(),
                        jOpening.RightTrimmerManager,
                        head,
                        sillSegment,
                        _frameVectors.LeftToRight,
                        jOpening.OpeningUid);

                    //connection
                    TrimmerStartEndDataSetter.SetForTrimmerManager(jOpening.RightTrimmerManager, head,
                        sillSegment, _doc, _frameVectors.Normal);

                    if (jOpening.RightTrimmerManager.Children != null)
                        foreach (var ch in jOpening.RightTrimmerManager.Children)
                        {
                            _frameHost.Document.DeleteElements(ch.GetAllBeams(_frameHost.Document));
                        }
                }
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    #endregion

    /// <summary>
    /// When in-betweens are missing or empty, they are always rebuilt with the wall-link flag
    /// false. Otherwise they are recomputed only when updateInBetweens is set, using
    /// _jOpening.UpdateOpeningByWallLink. The result is cached in _inBetweens and a new calculation
    /// model is built from it.
    /// </summary>
    public void CalculateIntermediateData(JoinedFrameOpening jOpening, bool updateInBetweens = true)
    {
        if (jOpening.InBetweens == null || jOpening.InBetweens?.InBetweens.Count == 0)
        {
            jOpening.InBetweens = new JoinedOpeningInBetweens();
            jOpening.InBetweens.InBetweens = GetInBetweens(jOpening, false);
        }
        else if (updateInBetweens)
        {
            var inBetweens =
                GetInBetweens(jOpening, _jOpening.UpdateOpeningByWallLink);

            jOpening.InBetweens.InBetweens = inBetweens;
        }

        _inBetweens = jOpening.InBetweens.InBetweens;

        _calculationModel = new JoinedOpeningCalculationModel(jOpening, _inBetweens, _frameVectors, _coreLayerWidth,
            this);
    }


    /// <summary>
    /// The sill is built only when the model's bottom is valid, and the header plus top support
    /// header only when its top is valid. Cancellation is checked between the steps, and the
    /// document is regenerated last so that later steps see the new geometry.
    /// </summary>
    public bool CreateUpdateHeaderSill(JoinedFrameOpening jOpening)
    {
        try
        {
            //opening sill
            if (_calculationModel.IsBottomValid())
                CreateUpdateOpeningSill(jOpening);


            if (Progress.IsShown)
                if (Progress.WasTerminatedByUser)
                    return true;

            //opening header
            if (_calculationModel.IsTopValid())
            {
                CreateUpdateOpeningHeader(jOpening, StudType.HeaderStud);
                CreateUpdateOpeningTopSupportHeader(jOpening, StudType.TopSupportHeaderStud);
            }


            if (Progress.IsShown)
                if (Progress.WasTerminatedByUser)
                    return true;

            _doc.RegenerateDocument();
        }
        catch
        {
            // ignored
        }

        return false;
    }

    /// <summary>
    /// The join config is chosen from the last opening of the left shared segment and the first
    /// opening of the right one. The result is null when lookup or config resolution throws.
    /// </summary>
    public JoinedOpeningConfig GetJoinConfig(SharedBetweenOpenings<Line> fromRight,
        SharedBetweenOpenings<Line> fromLeft)
    {
        JoinedOpeningConfig config = null!;
        try
        {
            var leftInJoinUid = fromLeft.SharedBetween.Last();
            var rightInJoinUid = fromRight.SharedBetween.First();


            config = GetJoinConfig(leftInJoinUid, rightInJoinUid);
        }
        catch
        {
            // ignore
        }

        return config;
    }

    /// <summary>
    /// Both uids are resolved against the _jOpening field, not a parameter, before GetConfig is
    /// called with false.
    /// </summary>
    private JoinedOpeningConfig GetJoinConfig(string leftInJoinUid, string rightInJoinUid)
    {
        JoinedOpeningConfig config = null!;
        try
        {
            var leftFrameOpening = _jOpening.FindFrameOpening(leftInJoinUid);
            var rightFrameOpening = _jOpening.FindFrameOpening(rightInJoinUid);

            config = GetConfig(leftFrameOpening, rightFrameOpening, _jOpening, false);
        }
        catch
        {
            // ignore
        }

        return config;
    }


    /// <summary>
    /// Each header in the new or updated pool is created or updated. The pool is stored in
    /// jOpening.HeaderPool only after the loop finishes, so a cancellation or exception leaves the
    /// previous pool in place.
    /// </summary>
    private bool CreateUpdateOpeningHeader(JoinedFrameOpening jOpening,
        StudType headerStudType)
    {
        try
        {
            var joinsList = GetNewOrUpdatedSharedHeaders(jOpening, headerStudType);

            foreach (var joined in joinsList.SharedSegments)
            {
                CreateUpdateOpeningHeader(jOpening.OpeningUid, StudType.HeaderStud, joined.Header, joined);

                if (Progress.IsShown)
                    if (Progress.WasTerminatedByUser)
                        return true;
            }


            jOpening.HeaderPool = joinsList;
        }
        catch
        {
            // ignore
        }

        return false;
    }


    /// <summary>
    /// Runs only when the top is valid. It re-runs the header update just for pool segments whose
    /// custom connection has an item in a diagonal brace group.
    /// </summary>
    private bool CreateUpdateOpeningHeaderDiagonalBraces(JoinedFrameOpening jOpening)
    {
        try
        {
            if (_calculationModel.IsTopValid())
                foreach (var t in jOpening.HeaderPool.SharedSegments.Where(
                             e => e.HeaderSettings.CustomConnection.Definition.Items.Any(
                                 x => x.JoinItemDefinition.IsDiagonalBraceGroup)))
                {
                    CreateUpdateOpeningHeader(jOpening.OpeningUid, StudType.HeaderStud, t.Header, t);

                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                            return true;
                }
        }
        catch
        {
            // ignored
        }

        return false;
    }
}
