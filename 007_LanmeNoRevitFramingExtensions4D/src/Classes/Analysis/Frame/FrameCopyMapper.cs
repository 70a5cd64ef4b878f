/*
 * Repairs the stored identity links of a framed host after it and its framing are copied, so that
 * the copy's frame data points at the copied elements rather than the originals. Each candidate
 * element is read once into a BeamAndStudInfo holding its persisted stud and opening identity.
 * Every TotalFrame on the host is then walked, and each stored UID that equals an identity on a
 * candidate is replaced by that candidate's UniqueId and written back to the element and the host.
 * A transform found by comparing the original host's profile with the copy's moves stored profile
 * curves into place.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame.ProfileComparison;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Serialization;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.ElementUtils.Utils;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Analysis.Frame;

/*
 * Framing beam exist with identity,  this file automatically fix all beam with worng identities and fis the 
 * host copy
 */
public class FrameCopyMapper
{
    /// <summary>
    /// Pairs a candidate element with the identity data read from it, so later steps can match old
    /// UIDs and then change and persist that same data back on the element.
    /// </summary>
    private class BeamAndStudInfo
    {
        public Element Beam;
        public StudInfo PersistedStudInfo;
        public FrameOpeningidentityInfo PersisteOpeningInfo;
    }

    /// <summary>
    /// Candidates are the elements that CollectorUtils finds in the host's bounding box after
    /// Expand3 grows it by 5. A null host does nothing, and exceptions are swallowed.
    /// </summary>
    private static void FixFramesInSelectedFrameHost(FramingHost frameHost)
    {
        try
        {
            if (frameHost != null)
            {
                var bb =
                    LanmeNo.Geometry.BoundingBoxUtils.GetBoundingBox(frameHost.DirectFrameHost);
                BoundingBoxUtils.Expand3(bb, 5);
                var beamsNear = CollectorUtils.GetElementsByBoundingBoxXYZ(frameHost.Document, bb);
                FixFramesInSelectedFrameHost(frameHost, beamsNear);
            }
        }
        catch
        {

        }
    }

    public static List<TotalFrame> FixFramesInSelectedFrameHost(FramingHost frameHost, List<Element> beamsNear)
    {
        var outStr = string.Empty;
        return FixFramesInSelectedFrameHost(frameHost, beamsNear, out outStr);
    }


    /// <summary>
    /// The out value is the WallUID stored in the last frame before the fix overwrote it, or empty
    /// when the host has no frames.
    /// </summary>
    public static List<TotalFrame> FixFramesInSelectedFrameHost(FramingHost frameHost, List<Element> beamsNear, out string frameHostUidInFramePriorToFix)
    {
        frameHostUidInFramePriorToFix = string.Empty;
        var frames = frameHost.GetTotalFramesFromElement();
        // Identity data is read once and shared by every frame, so a UID rewritten while fixing
        // one frame is what later frames see.
        var beamAndStudInfos = beamsNear.Select(x => new BeamAndStudInfo
        {
            Beam = x,
            PersistedStudInfo = StudInfo.GetStudInfoFromElement(x),
            PersisteOpeningInfo = FrameOpeningidentityInfo.GetStudInfoFromElement(x)
        }).ToList();

        Transform transformFromOriginalWall = null;
        foreach (var frame in frames)
        {
            // This is read before the per-frame fix, because that fix replaces WallUID with the
            // new host's UniqueId.
            frameHostUidInFramePriorToFix = frame?.CommonWallFrameInfo?.WallUID;
            // The transform comes from the first frame that yields one, and that frame's own wall
            // info still names the original host at this point. A null result is retried on the
            // next frame. Once a transform is found, it is reused for all later frames.
            if (transformFromOriginalWall == null)
            {
                transformFromOriginalWall = GetTransformFormOriginalToNewHost(frameHost, frame);
            }

            FixFramesInSelectedFrameHost(frameHost, frame, beamAndStudInfos, transformFromOriginalWall);
        }

        return frames;
    }

    /// <summary>
    /// Resolves the host that the frame's stored wall info names, then compares its profile with
    /// the new host's profile to get the mapping between them. The result is null if that host is
    /// missing or the comparison throws.
    /// </summary>
    private static Transform GetTransformFormOriginalToNewHost(FramingHost newHost, TotalFrame frame)
    {
        Transform transformFromOriginalWall = null;
        try
        {
            var frameHostOld = frame.CommonWallFrameInfo.GetFrameHost(newHost.Document);
            if (frameHostOld != null)
            {
                transformFromOriginalWall = ProfileComparer.GetFromToTransform(new ProfileComparerData(frameHostOld),
                    new ProfileComparerData(newHost));
            }


        }
        catch
        {

        }
        return transformFromOriginalWall;
    }

    /// <summary>
    /// Matches openings by geometry. RemapOpeningElements gives each matching destination opening
    /// the source opening's identity, and those openings are added to the candidates. Frame data
    /// that still holds the source opening UIDs is then retargeted to the destination openings.
    /// </summary>
    public static void FixFramesInSelectedFrameHost(FramingHost frameHost, TotalFrame frame, List<Element> beamsNear, Transform transformFromOriginalWall,
        ProfileComparerData sourceData, ProfileComparerData destinationData)
    {
        var openingsElementId = RemapOpeningElements(sourceData, destinationData);
        var totalBeamNear = new List<Element>();
        totalBeamNear.AddRange(beamsNear);
        totalBeamNear.AddRange(openingsElementId);
        var beamAndStudInfos = totalBeamNear.Select(x => new BeamAndStudInfo
        {
            Beam = x,
            PersistedStudInfo = StudInfo.GetStudInfoFromElement(x),
            PersisteOpeningInfo = FrameOpeningidentityInfo.GetStudInfoFromElement(x)
        }).ToList();
        FixFramesInSelectedFrameHost(frameHost, frame, beamAndStudInfos, transformFromOriginalWall);
        //note: special for copied openings where we identify location in wall always beforfe fixinh identities
        RemapOpeningElements(beamAndStudInfos);
    }

    /// <summary>
    /// Order matters here. Segment and opening UIDs are matched against the persisted identities
    /// before RemapOpeningElements and RemapFramingBeams overwrite those identities with new
    /// UniqueIds, after which the old UIDs would no longer match. An exception skips all remaining
    /// steps, including the final save on the main layer.
    /// </summary>
    private static void FixFramesInSelectedFrameHost(FramingHost frameHost, TotalFrame frame, List<BeamAndStudInfo> beamsAndStudInfo,
        Transform transformFromOriginalWall)
    {
        try
        {
            frame.CommonWallFrameInfo.WallUID = frameHost.UniqueId;
            //fix profiles
            foreach (var seg in frame
                                    .FindPropertiesOfType<LineBeamAndSegmentUID>())
            {
                // If several candidates carry the same old StudUid, the last one found sets the
                // segment's UID.
                foreach (var beam in beamsAndStudInfo.FindAll(x =>
                    x.PersistedStudInfo != null && !string.IsNullOrWhiteSpace(x.PersistedStudInfo.StudUid) &&
                    x.PersistedStudInfo.StudUid == seg.SegmentBeamUID))
                {
                    seg.SegmentBeamUID = beam.Beam.UniqueId;
                }
            }
            //openings
            foreach (var seg in frame
                                    .FindPropertiesOfType<FrameOpeningInfo>())
            {
                foreach (var beam in beamsAndStudInfo.FindAll(x =>
                    x.PersisteOpeningInfo != null && !string.IsNullOrWhiteSpace(x.PersisteOpeningInfo.OpeningUID) &&
                    x.PersisteOpeningInfo.OpeningUID == seg.OpeningUID))
                {
                    seg.OpeningUID = beam.Beam.UniqueId;
                }
            }

            RemapOpeningElements(beamsAndStudInfo);

            RemapFramingBeams(frame, frameHost, beamsAndStudInfo);

            RemapProfileCurves(frameHost.Document, frame, transformFromOriginalWall);

            try
            {
                // Refreshes each opening's stored location from the opening element it now
                // references. A null location keeps the old value. An exception stops the refresh
                // for the remaining openings but not the rest of the fix.
                foreach (var opening in frame.FrameOpenings)
                {
                    var newLoc = opening.OpeningInfo.GetOpening(frameHost.Document).GetLocationPointPoint();
                    if (newLoc != null)
                    {
                        opening.OpeningInfo.LocationPoint = new LanmeNo.Revit.Extentions.Serialization.XYZ(newLoc);
                    }
                }
            }
            catch
            {

            }

            // This runs after RemapFramingBeams, so it compares against StudUid values as that
            // rewrite left them.
            RemapAdditionalDetailsOnVerticalFace(frame, frameHost, beamsAndStudInfo);


            frame.PersistOn(frameHost, frame.LayerInfo.MainLayer);
        }
        catch
        {

        }
    }

    /// <summary>
    /// Replaces each stored detail UID with the UniqueId of the first candidate whose persisted
    /// StudUid equals it. Entries with no match keep their value.
    /// </summary>
    private static void RemapAdditionalDetailsOnVerticalFace(TotalFrame frame, FramingHost frameHost,
        List<BeamAndStudInfo> beamsAndStudInfo)
    {
        try
        {
            //DetailsOnVericalFace
            if (frame?.AdditionalElementsManager?.DetailsOnVericalFace?.Any() == true)
            {
                for (int i = 0; i < frame.AdditionalElementsManager.DetailsOnVericalFace.Count; i++)
                {
                    var originalCopy = frame.AdditionalElementsManager.DetailsOnVericalFace[i];
                    var beanInfo = beamsAndStudInfo.Find(x => x.PersistedStudInfo?.StudUid == originalCopy);
                    if (beanInfo != null)
                    {
                        frame.AdditionalElementsManager.DetailsOnVericalFace[i] = beanInfo.Beam.UniqueId;
                    }
                }
            }
           
        }
        catch
        {

        }
    }

    /// <summary>
    /// For each candidate that carries an opening identity, sets the OpeningUID of every stud that
    /// referenced that opening to the opening element's UniqueId. It then rewrites the opening's
    /// own identity the same way and persists both. A second run writes the same values again.
    /// </summary>
    private static void RemapOpeningElements(List<BeamAndStudInfo> beamsAndStudInfo)
    {
        //opening def
        foreach (var op in beamsAndStudInfo.FindAll(x =>
                     x.PersisteOpeningInfo != null && !string.IsNullOrWhiteSpace(x.PersisteOpeningInfo.OpeningUID)))
        {
            beamsAndStudInfo.FindAll(x =>
                x.PersistedStudInfo != null && x.PersistedStudInfo.OpeningUID == op.PersisteOpeningInfo.OpeningUID)
                .ForEach(x =>
                {
                    x.PersistedStudInfo.OpeningUID = op.Beam.UniqueId;
                    x.PersistedStudInfo.PersistOn(x.Beam);
                });
            op.PersisteOpeningInfo.OpeningUID = op.Beam.UniqueId;
            op.PersisteOpeningInfo.PersistOn(op.Beam);
        }
    }

    /// <summary>
    /// For each destination opening, finds the source opening that IsEqual to it once both are
    /// brought to zero with their TransformToZero. It copies that source opening's identity info
    /// onto the destination element and returns the destination openings that received it. Both ids
    /// are looked up in the destination host's document.
    /// </summary>
    private static List<Element> RemapOpeningElements(ProfileComparerData sourceData, ProfileComparerData destinationData)
    {
        var res = new List<Element>();
        try
        {
            //opening def
            foreach (var destOpeningData in destinationData.OpeningsData)
            {
                var destOpening = CollectorUtils.GetElement(destinationData.Host.Document, destOpeningData.OpeningId);
                if (destOpening != null)
                {
                    var openingData = sourceData.OpeningsData.Find(x =>
                        x.IsEqual(destOpeningData, sourceData.TransformToZero, destinationData.TransformToZero));
                    if (openingData != null)
                    {
                        var sourceOpening =
                            CollectorUtils.GetElement(destinationData.Host.Document, openingData.OpeningId);
                        if (sourceOpening != null)
                        {
                            var studInfo = FrameOpeningidentityInfo.GetStudInfoFromElement(sourceOpening);
                            studInfo.PersistOn(destOpening);
                            res.Add(destOpening);
                        }
                    }
                }
            }
        }
        catch
        {

        }
        return res;

    }

    /// <summary>
    /// Maps each stored profile curve through the transform. CopyFrameFixedThis marks a curve as
    /// done so that a repeated fix does not move it twice. Without a transform, nothing changes.
    /// </summary>
    private static void RemapProfileCurves(Document doc, TotalFrame frame, Transform transformFromOriginalWall)
    {
        try
        {
            if (transformFromOriginalWall != null)
            {
                foreach (var profileCur in frame
                                               .FindPropertiesOfType<ProfileCurve>())
                {
                    var ogCurve = profileCur.GetCurve();
                    if (ogCurve != null && !profileCur.CopyFrameFixedThis)
                    {
                        var nCur = ogCurve.CreateTransformed(transformFromOriginalWall);
                        profileCur.SetCurve(nCur);
                        profileCur.CopyFrameFixedThis = true;
                    }
                }
            }
        }
        catch
        {

        }
    }


    /// <summary>
    /// Each candidate whose StudUid matches a FramingBeam's UID gets StudUid set to its own
    /// UniqueId and FrameUID set to this host. The FramingBeam gets the same UniqueId, and the
    /// identity is persisted on the element.
    /// </summary>
    private static void RemapFramingBeams(TotalFrame frame, FramingHost frameHost, List<BeamAndStudInfo> beamsAndStudInfo)
    {
        //framing beams
        foreach (var fb in frame
                           .FindPropertiesOfType<FramingBeam>())
        {
            foreach (var beam in beamsAndStudInfo.FindAll(x =>
                         x.PersistedStudInfo != null && !string.IsNullOrWhiteSpace(x.PersistedStudInfo.StudUid) &&
                         x.PersistedStudInfo.StudUid == fb.UID))
            {
                beam.PersistedStudInfo.StudUid = beam.Beam.UniqueId;
                beam.PersistedStudInfo.FrameUID = frameHost.UniqueId;
                fb.UID = beam.Beam.UniqueId;
                beam.PersistedStudInfo.PersistOn(beam.Beam);
            }

        }
    }

    /// <summary>
    /// Fixes each selected or prompted-for element that FramedHostObjectSelectionFilter accepts,
    /// using the bounding-box overload.
    /// </summary>
    public void PromptToSelectAndFix(Autodesk.Revit.UI.UIDocument uiDoc)
    {
        try
        {
            var filter = new FramedHostObjectSelectionFilter();
            foreach (var sel in uiDoc.GetSelectedElementsOrPrompt(filter,
                         FramingLocalizationUtils.GetString("messageSelectFrameHostToFixCopy")))
            {
                FixFramesInSelectedFrameHost(new FramingHost(sel));
            }
        }
        catch
        {

        }
    }

    internal static void CopyFrameExtendedDataIfNull(FramingHost copiedFrameHost, FramingHost mainFrameHost)
    {
        copiedFrameHost.CopyFrameExtendedDataIfNull(mainFrameHost);
    }
}
