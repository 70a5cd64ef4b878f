/*
 * Represents one vertical frame member as a profile curve with a side, a number and, by UID, links
 * to the top and bottom profile segments it joins. Insertion lines start from the profile line,
 * which may be pushed sideways. They are then snapped to the top and bottom segments that
 * caller-supplied search functions return, and shortened by top and bottom offsets taken from the
 * frame. Clone helpers copy the segment but take its UID and framing-beam list from another
 * instance. Other members write or read Left/Right flags on Revit beams, build an oriented opening
 * box around the curve, and reach the framing beams through the profile curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.ExtensionMethods;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Line = Autodesk.Revit.DB.Line;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class VerticalFrameSegment : IProfileCurve
{
    /// <summary>
    /// Marked [XmlIgnore], so XmlSerializer neither writes nor reads it; the same holds for each
    /// [XmlIgnore] property below.
    /// </summary>
    [XmlIgnore]
    public EndLengthen CurveFacePlane;

    [XmlIgnore]
    public string TMP_TAG
    {
        get;
        set;
    }
    [XmlIgnore]
    public string TMP_TAG2
    {
        get;
        set;
    }

    [XmlIgnore]
    public string TMP_TAG3
    {
        get;
        set;
    }

    [XmlIgnore] 
    public string ComputationalUidOfCopiedSource
    {
        get;
        set;
    }

    [XmlIgnore] 
    public FrameSide FrameSideForBridazo
    {
        get;
        set;
    }
    [XmlIgnore]
    public string ComputationalUID
    {
        get;
        set;
    }

    /// <summary>
    /// Keys given to the search functions in FindJoinsToTopSegment/FindJoinsToBottomSegment and to
    /// the frame lookups in GetCutLength. A null or blank value means no joined segment is looked
    /// up.
    /// </summary>
    public string TopUID { get; set; }
    public string BottomUID { get; set; }
    /// <summary>
    /// CloneWithUID overwrites this with the UID of the additionalData instance.
    /// </summary>
    public string UID { get; set; }
    /// <summary>
    /// SetSideParameterToBeam(Element) writes this value onto a beam as the LEFT_SIDE/RIGHT_SIDE
    /// flags.
    /// </summary>
    public FrameSide Side { get; set; }
    public LanmeNo.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve ProfileCurve { get; set; }
    public int Number { get; set; }

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor; ProfileCurve and all UIDs stay null
    /// here.
    /// </summary>
    public VerticalFrameSegment()
    {
    }
    /// <summary>
    /// Shares the source's ProfileCurve object instead of copying it, and a null source leaves
    /// ProfileCurve null. ComputationalUID is not set by this constructor.
    /// </summary>
    public VerticalFrameSegment(IProfileCurve profileCurve, string uid)
    {
        ProfileCurve = profileCurve?.ProfileCurve;
        UID = uid;
    }
    public VerticalFrameSegment(Curve curve) : this(curve, 0, FrameSide.Undefined)
    {
    }
    /// <summary>
    /// Each call makes a fresh GUID and uses it for both UID and ComputationalUID.
    /// </summary>
    public VerticalFrameSegment(Curve curve, int number, FrameSide side)
    {
        ProfileCurve = new LanmeNo.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve(curve);
        Number = number;
        Side = side;
        UID = Guid.NewGuid().ToString();
        ComputationalUID = UID;
    }

    /// <summary>
    /// Builds a Left segment with number 0 from the beam's location curve and shares the source's
    /// FramingBeamsMngr. When a UID is given, it instead works on an XML clone of that manager,
    /// cleared and refilled with only what Find returns for the UID, so the source manager's list
    /// is left as it was. Any exception gives null.
    /// </summary>
    public static VerticalFrameSegment Convert(FamilyInstance beam, IProfileCurve profileCurveImplementation, string takeOnlySignleFramingBeamWithUid ="")
    {
        try
        {
            var seg = new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left);
            seg.ProfileCurve.FramingBeamsMngr = profileCurveImplementation.ProfileCurve.FramingBeamsMngr;
            if (!string.IsNullOrWhiteSpace(takeOnlySignleFramingBeamWithUid))
            {
                seg.ProfileCurve.FramingBeamsMngr = seg.ProfileCurve.FramingBeamsMngr.CloneXML();
                seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Clear();
                var bm = profileCurveImplementation.ProfileCurve.FramingBeamsMngr.Find(takeOnlySignleFramingBeamWithUid);
                seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(bm);
            }
            return seg;
        }
        catch
        {
            // ignore
        }
        return null;
    }

    public VerticalFrameSegment CloneWithUID(VerticalFrameSegment additionalData)
    {
        // MemberwiseClone is shallow, so ProfileCurve is replaced by an XML clone to stop the two
        // segments sharing it. The framing-beam list is then taken by reference from
        // additionalData, so those two share their list.
        var retVal = MemberwiseClone() as VerticalFrameSegment;
        retVal.ProfileCurve = ProfileCurve.CloneXML();
        retVal.UID = additionalData.UID;
        retVal.ProfileCurve.FramingBeamsMngr.FramingBeams = additionalData.ProfileCurve.FramingBeamsMngr.FramingBeams;
        return retVal;
    }

    public EndFrameSegment CloneWithUID(EndFrameSegment additionalData)
    {
        // This instance must be an EndFrameSegment at runtime: MemberwiseClone keeps the runtime
        // type, and the as-cast gives null for any other type.
        var retVal = MemberwiseClone() as EndFrameSegment;
        retVal.ProfileCurve = ProfileCurve.CloneXML();
        retVal.UID = additionalData.UID;
        retVal.ProfileCurve.FramingBeamsMngr.FramingBeams = additionalData.ProfileCurve.FramingBeamsMngr.FramingBeams;
        retVal.Rotate180 = additionalData.Rotate180;
        // f stays true unless the two disagree on F-split flipping. It turns false when this clone
        // is flipped but additionalData is not, or when this clone has an F-split join type and
        // additionalData is flipped.
        var f = true;
        if (retVal.IsFSplitedEndAndFlippedToOpposite)
        {
            if (!additionalData.IsFSplitedEndAndFlippedToOpposite)
            {
                f = false;
            }
        }
        else if (WallJoinTypeUtils.IsFSplittedJoin(retVal.JoinType) && additionalData.IsFSplitedEndAndFlippedToOpposite)
        {
            f = false;
        }
        // ConnectionConfig, and EndType for non-triangle ends, come from additionalData only when
        // f holds and both JoinTypes match; otherwise the cloned values stay.
        if (f && additionalData.JoinType == retVal.JoinType)
        {
            retVal.ConnectionConfig = additionalData.ConnectionConfig;

            if (!retVal.IsTriangle())
            {
                retVal.EndType = additionalData.EndType;
            }
        }

        // Like Rotate180, this is copied from additionalData whatever the join checks decided.
        retVal.PreviousSheathingState = additionalData.PreviousSheathingState;
        return retVal;
    }

    /// <summary>
    /// Forwards with topBottomOffsetToLastBeamExternal false and addTopBottomOffsets true, so only
    /// addBottomOffset and addTopOffset can turn the offsets off.
    /// </summary>
    public Line GetInsertCurve(FrameDatumPlane datumPlane, Line c, Document doc, TotalFrame frame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch, XYZ pushVector = null, double offset = 0, bool findIntersections = false, bool pushDownDirZ = false, bool addBottomOffset = true, bool addTopOffset = true)
    {
        return GetInsertCurve(datumPlane, doc, frame, topSearch, bottomSearch, pushVector, offset, c, findIntersections, false, true, pushDownDirZ, addBottomOffset, addTopOffset);
    }

    /// <summary>
    /// The starting line is c when given, else the profile line. A pushVector replaces it with the
    /// profile curve moved by offset, through the datum plane when one is given, so c has no effect
    /// whenever pushVector is set.
    /// </summary>
    public Line GetInsertCurve(FrameDatumPlane datumPlane, Document doc, TotalFrame frame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch, XYZ pushVector = null, double offset = 0, Line c = null, bool findIntersections = false, bool topBottomOffsetToLastBeamExternal = false, bool addTopBottomOffsets = true, bool pushDownDirZ = false, bool addBottomOffset = true, bool addTopOffset = true)
    {
        var orginalCurve = ProfileCurve.GetLine();
        if (c != null)
        {
            orginalCurve = c;
        }

        if (pushVector != null)
        {
            if (datumPlane != null)
            {
                orginalCurve = datumPlane.GetCurvePushedAlongsideCurve(ProfileCurve.GetCurve(), pushVector, offset) as Line;
            }
            else
            {
                orginalCurve = ProfileCurve.GetCurvePushed(pushVector, offset) as Line;
            }
        }
        // Turning off addTopBottomOffsets overrides both per-end flags.
        if (!addTopBottomOffsets)
        {
            addTopOffset = false;
            addBottomOffset = false;
        }
        var joinsToTopSegment = FindJoinsToTopSegment(topSearch);
        // The default offsets come from GetTopOffset/GetBottomOffset.
        // topBottomOffsetToLastBeamExternal swaps in the last-external-beam variants, and a
        // turned-off end is forced to zero after either choice.
        var offSetTop = ProfileTopOffsetCalculator.GetTopOffset(frame, joinsToTopSegment);
        if (topBottomOffsetToLastBeamExternal)
        {
            offSetTop = ProfileTopOffsetCalculator.GetTopOffsetoLastBeamExternal(frame, joinsToTopSegment);
        }
        if (!addTopOffset)
        {
            offSetTop = 0.0;
        }
        var joinsToBottomSegment = FindJoinsToBottomSegment(bottomSearch);
        var offSetBottom = ProfileBottomOffsetCalculator.GetBottomOffset(frame, joinsToBottomSegment);
        if (topBottomOffsetToLastBeamExternal)
        {
            offSetBottom = ProfileBottomOffsetCalculator.GetBottomOffsetToLastBeamExternal(frame, joinsToBottomSegment);
        }
        if (!addBottomOffset)
        {
            offSetBottom = 0;
        }

        // Snapping to the top and bottom segments runs only for a pushed curve or when
        // findIntersections is set; otherwise the line keeps its own ends.
        if (pushVector != null || findIntersections)
        {
            orginalCurve = LengthenCurveToProfileIntersections(joinsToTopSegment, joinsToBottomSegment, orginalCurve);
        }

        // The start moves forward by offSetBottom and the end moves back by offSetTop along the
        // line's direction, or along world Z with pushDownDirZ. Example with pushDownDirZ: ends at
        // z=0 and z=10 with offsets 0.5 and 1 give z=0.5 and z=9.
        var vector = orginalCurve.GetVectorOfCurve();
        if (pushDownDirZ)
            vector = XYZ.BasisZ;
        var retVal = LineUtils.NewLineBound(
            orginalCurve.GetEndPoint(0) + vector * offSetBottom,
            orginalCurve.GetEndPoint(1) + vector.Negate() * offSetTop
        );
        return retVal;
    }

    /// <summary>
    /// Unlike GetInsertCurve, the joined segments are passed in directly, snapping always runs and
    /// the last-external-beam offsets are never used. The offsets go negated to LengthenLine, which
    /// is skipped when both are zero.
    /// </summary>
    public Line GetInsertLine(Line line, TotalFrame frame, ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment)
    {
        var cutTop = ProfileTopOffsetCalculator.GetTopOffset(frame, joinsToTopSegment);

        var cutBottom = ProfileBottomOffsetCalculator.GetBottomOffset(frame, joinsToBottomSegment);

        line = LengthenCurveToProfileIntersections(joinsToTopSegment, joinsToBottomSegment, line);

        if (!DoubleUtilities.IsZero(cutTop) || !DoubleUtilities.IsZero(cutBottom))
        {
            line = line.LengthenLine(-cutBottom, -cutTop);
        }

        return line;
    }

    /// <summary>
    /// Intersects an unbounded line through the curve's start with unbounded copies of the joined
    /// segment curves. With both segments the result runs from the bottom hit to the top hit; with
    /// one segment only that end is replaced. With no hit, no segment or an exception, the input
    /// line comes back unchanged.
    /// </summary>
    private static Autodesk.Revit.DB.Line LengthenCurveToProfileIntersections(ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, Autodesk.Revit.DB.Line curve)
    {
        if (joinsToTopSegment != null && joinsToBottomSegment != null)
        {
            try
            {
                var cTop = joinsToTopSegment.ProfileCurve.GetCurve();
                var cBottom = joinsToBottomSegment.ProfileCurve.GetCurve();

                var actualProfCurveCurve = curve.GetEndPoint(0).NewLineUnbound(curve.GetVectorOfCurve());

                // Unbounding lets a hit be found even where the member line passes beyond, or
                // stops short of, the ends of the plate curve.
                cTop.MakeUnbound();
                cBottom.MakeUnbound();

                var pointsTop = actualProfCurveCurve.GetIntersectPoints(cTop);
                var pointsBottom = actualProfCurveCurve.GetIntersectPoints(cBottom);

                // Only the first intersection point of each is used, and both must exist before
                // the line is rebuilt.
                var pT = pointsTop.FirstOrDefault();
                var pB = pointsBottom.FirstOrDefault();

                if (pB != null && pT != null)
                {
                    curve = LineUtils.NewLineBound(
                        pB,
                        pT
                    );
                }
            }
            catch 
            {
                // ignore
            }
        }
        else if (joinsToTopSegment != null)
        {
            try
            {
                var cTop = joinsToTopSegment.ProfileCurve.GetCurve();
                var actualProfCurveCurve = curve.GetEndPoint(0).NewLineUnbound(curve.GetVectorOfCurve());

                cTop.MakeUnbound();

                var pt = actualProfCurveCurve.GetIntersectPoints(cTop).FirstOrDefault();

                if (pt != null)
                {
                    curve = LineUtils.NewLineBound(
                        curve.GetEndPoint(0),
                        pt
                    );
                }
            }
            catch 
            {
                // ignore
            }
        }
        else if (joinsToBottomSegment != null)
        {
            try
            {
                var cBottom = joinsToBottomSegment.ProfileCurve.GetCurve();
                var actualProfCurveCurve = curve.GetEndPoint(0).NewLineUnbound(curve.GetVectorOfCurve());

                cBottom.MakeUnbound();

                var pt = actualProfCurveCurve.GetIntersectPoints(cBottom).FirstOrDefault();

                if (pt != null)
                {
                    curve = LineUtils.NewLineBound(
                        pt,
                        curve.GetEndPoint(1)
                    );
                }
            }
            catch 
            {
               // ignore
            }
        }

        return curve;
    }

    /// <summary>
    /// Same as the full GetInsertCurve, with externalBeams (true by default) passed as
    /// topBottomOffsetToLastBeamExternal; findIntersections and c come in the opposite order here.
    /// </summary>
    public Line GetInsertCurveBetweenTopBottomExternal(FrameDatumPlane datumnPlane, Document doc, TotalFrame totalWallFrame, Func<string, ProfileSegment> topSearch, Func<string, ProfileSegment> bottomSearch, XYZ pushVector = null, double offset = 0, bool findIntersections = false, Line c = null, bool externalBeams = true)
    {
        return GetInsertCurve(datumnPlane, doc, totalWallFrame, topSearch, bottomSearch, pushVector, offset, c, findIntersections, externalBeams);
    }

    /// <summary>
    /// A null search function or a blank BottomUID gives null, and an exception thrown by the
    /// search is swallowed and also gives null.
    /// </summary>
    public ProfileSegment FindJoinsToBottomSegment(Func<string, ProfileSegment> bottomSearch)
    {
        ProfileSegment result = null;
        try
        {
            if (bottomSearch != null && !string.IsNullOrWhiteSpace(BottomUID))
            {
                result = bottomSearch(BottomUID);
            }
        }
        catch
        {
            // ignore
        }
        return result;
    }

    /// <summary>
    /// Mirrors FindJoinsToBottomSegment, using TopUID.
    /// </summary>
    public ProfileSegment FindJoinsToTopSegment(Func<string, ProfileSegment> topSearch)
    {
        ProfileSegment result = null;
        try
        {
            if (topSearch != null && !string.IsNullOrWhiteSpace(TopUID))
            {
                result = topSearch(TopUID);
            }
        }
        catch
        {
            // ignore
        }
        return result;
    }

    /// <summary>
    /// Returns a zero-point box when ProfileCurve is null or an error occurs. For a wall host, the
    /// start and end keep their XY with Z set to 1500 and -1500. For other hosts, start and end are
    /// moved by 1500 and -1500 along start.GetVector(end). The corners are then widened by width/2
    /// along direction and by 10 across it. ps/pe and p1P/p2P are diagonally opposite corners.
    /// </summary>
    public OrientedXYZBox GetOpeningBox(Document doc, XYZ direction, double width, XYZ boxFacingDirection, FramingHost frameHost)
    {
        var result = new OrientedXYZBox(XYZ.Zero, XYZ.Zero, XYZ.Zero, XYZ.Zero, boxFacingDirection, direction, false);
        try
        {
            if (ProfileCurve != null)
            {
                var dir = direction;
                var start = ProfileCurve.GetStartPoint();
                var end = ProfileCurve.GetEndPoint();
                if (frameHost.ParentHost is Wall)
                {
                    var boxDir = dir.CrossProduct(XYZ.BasisZ);
                    var ps = start.GetXYZWithZ(1500).Add(dir * (-width / 2.0)).Add(boxDir * 10.0);
                    var pe = end.GetXYZWithZ(-1500).Add(dir * (width / 2.0)).Add(boxDir.Negate() * 10.0);
                    var p1P = start.GetXYZWithZ(1500).Add(dir * (-width / 2.0)).Add(boxDir.Negate() * 10.0);
                    var p2P = end.GetXYZWithZ(-1500).Add(dir * (width / 2.0)).Add(boxDir * 10.0);
                    result = new OrientedXYZBox(ps, pe, p1P, p2P, boxFacingDirection, dir, false);
                }
                else
                {
                    var boxDir = dir.CrossProduct(frameHost.ParentHost.GetHostObjectNormal());
                    var dd = start.GetVector(end);
                    var ps = (start + dd * 1500.0).Add(dir * (-width / 2.0)).Add(boxDir * 10.0);
                    var pe = (end + dd * -1500.0).Add(dir * (width / 2.0)).Add(boxDir.Negate() * 10.0);
                    var p1P = (start + dd * 1500.0).Add(dir * (-width / 2.0)).Add(boxDir.Negate() * 10.0);
                    var p2P = (end + dd * -1500.0).Add(dir * (width / 2.0)).Add(boxDir * 10.0);
                    result = new OrientedXYZBox(ps, pe, p1P, p2P, boxFacingDirection, dir, false);
                }
            }
        }
        catch
        {
            // ignore
        }
        return result;
    }

    /// <summary>
    /// Writes this segment's own Side and ignores any error.
    /// </summary>
    public void SetSideParameterToBeam(Element beam)
    {
        try
        {
            SetSideParameterToBeam(beam, Side);
        }
        catch
        {
            // ignore
        }
    }

    /// <summary>
    /// Each flag is set independently from side, so Undefined clears both flags, giving the same
    /// result as the static SetSideParameterToBeam.
    /// </summary>
    public void SetBridazoSideParameterToBeam(Element beam, FrameSide side)
    {
        try
        {
            if (beam != null)
            {
                beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, side == FrameSide.Left);
                beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, side == FrameSide.Right);
            }
        }
        catch
        {
            //ignore
        }
    }

    /// <summary>
    /// Right reads RIGHT_SIDE; every other side, Undefined included, reads LEFT_SIDE.
    /// </summary>
    public static bool HasSide(Element beam, FrameSide side)
    {
        if (side == FrameSide.Right)
        {
            return beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.RIGHT_SIDE);
        }

        return beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.LEFT_SIDE);
    }

    /// <summary>
    /// Left or Right sets exactly one flag to true; any other value sets both flags to false.
    /// </summary>
    public static void SetSideParameterToBeam(Element beam, FrameSide side)
    {
        try
        {
            if (beam != null)
            {
                if (side == FrameSide.Left)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, true);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                }
                else if (side == FrameSide.Right)
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, true);
                }
                else
                {
                    beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, false);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, false);
                }
            }
        }
        catch
        {
            // ignore
        }
    }

    /// <summary>
    /// Gives false when ProfileCurve is null.
    /// </summary>
    public bool HasFramingBeams() => HasFramingBeams(this);

    public static bool HasFramingBeams(VerticalFrameSegment x)
    {
        return x.ProfileCurve != null && x.ProfileCurve.HasFramingBeams();
    }

    /// <summary>
    /// Passes true to ProfileCurve.GetAllBeams; without a ProfileCurve it returns a new empty list.
    /// </summary>
    public List<FamilyInstance> GetAllBeams(Document doc)
    {
        if (ProfileCurve != null)
        {
            return ProfileCurve.GetAllBeams(doc, true);
        }

        return new List<FamilyInstance>();
    }

    public void RemoveAllBeams(Document doc)
    {
        ProfileCurve?.RemoveAllBeams(doc);
    }

    /// <summary>
    /// Looks only at the first entry of the manager's list. It gives null when there are no framing
    /// beams, when the lookup throws, or when the element is not a FamilyInstance.
    /// </summary>
    public FamilyInstance GetFirstFramingBeam(Document doc)
    {
        if (ProfileCurve != null && ProfileCurve.HasFramingBeams())
        {
            try
            {
                return ProfileCurve.FramingBeamsMngr.FramingBeams[0].GetBeam(doc) as FamilyInstance;
            }
            catch
            {
                // ignore
            }
        }

        return null;
    }

    /// <summary>
    /// Subtracts half the top plate's last connectable element flange and half the bottom's, each
    /// only when that segment is found and has framing beams. Example: length 100 with flanges 4
    /// and 6 gives 100 - 2 - 3 = 95. If a lookup throws, any subtraction already made is kept.
    /// </summary>
    public double GetCutLength(double length, TotalFrame frame, Document doc)
    {
        try
        {
            var topSegment = frame.FindTopProfileSegment(TopUID);
            if (topSegment?.ProfileCurve != null && topSegment.ProfileCurve.HasFramingBeams())
            {
                length -= frame.GetLastConnectableElementFlangeTopPlate(topSegment, doc, true) / 2.0;
            }
            var bottomSegment = frame.FindBottomProfileSegment(BottomUID);
            if (bottomSegment?.ProfileCurve != null && bottomSegment.ProfileCurve.HasFramingBeams())
            {
                length -= BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, bottomSegment, true)/2.0;
            }
        }
        catch
        {
            // ignore
        }
        return length;
    }

    /// <summary>
    /// Gives false when ProfileCurve is null.
    /// </summary>
    public bool IsBeamPresent(string uid)
    {
        return ProfileCurve?.IsBeamPresent(uid) ?? false;
    }
}
