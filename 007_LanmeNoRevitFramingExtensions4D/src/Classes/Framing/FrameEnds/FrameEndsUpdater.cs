/*
 * Keeps a frame end's beams in step with the wall's opening protection zones and with the frame
 * end's connection settings. For one beam slot, CreateBeamOrSetCommonParameters deletes, moves or
 * creates the beam depending on its lock state and whether its insert line crosses an opening. It
 * records the opening element that displaced the first beam. It then deletes the separate opening
 * elements that the line crosses. SetBuildInPlaceAnLinkToWallParameters writes build-in-place and
 * link-to-wall flags on the segment's beams, from custom join items or from the connection config.
 * Failures in the helper methods are swallowed.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.FramingJoins;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public class FrameEndsUpdater
    {
        /// <summary>
        /// beam is passed by ref, so the caller gets back the new beam, null after a deletion, or
        /// the unchanged input. totalCounter is the slot index in the segment's FramingBeams.
        /// </summary>
        internal static void CreateBeamOrSetCommonParameters(FramingHost frameHost, Document doc, EndFrameSegment segment, FamilySymbol fs, Level l, TotalFrame frame, Line insertLine, ref Element beam, int totalCounter, ProtectionZones protectionBounds, bool isYRotated, bool disallowJoins)
        {
            // uid is the id of the crossed opening element, used only when intersects is true.
            var intersects = protectionBounds.IntersectsOpeningElements(insertLine, fs, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), out string uid, isYRotated);
            //теперь надо не только проверить пересечение, но и залочена ли бема. В этом случае не трогаем её. 
            if (!BeamCreator.IsBeamLocked(beam))
            {
                // Reached only for an unlocked beam; a locked beam keeps its geometry and the
                // segment's displaced marker stays untouched.
                if (beam != null)
                {
                    if (intersects)
                    {
                        beam.DeleteElement();
                        beam = null;
                    }
                    else
                    {
                        // An existing beam that clears the openings is moved onto the new insert
                        // line rather than recreated.
                        UtilsWallPlus.AssignLocationCurve(beam, insertLine, fs, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                    }

                }
                else
                {
                    if (!intersects)
                    {
                        beam = BeamCreator.CreateBeam(frame.GetCreateBeamData(), frameHost.UniqueId, doc, fs, l, insertLine, disallowJoins);
                        // The new beam replaces the entry at slot totalCounter so later lookups by
                        // index find it.
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[totalCounter] = new FramingBeam(beam);
                    }
                }

                // The displaced marker is always rewritten here: taken from the opening when
                // crossing, emptied otherwise.
                if (intersects)
                {
                    OnFrameEndCrossedOpening(frame, frameHost, segment, uid, totalCounter);
                }
                else
                {
                    segment.ThisElementUidDeletedThisFrameEndBeams = "";
                }
            }
            // Runs even when the beam is locked, so crossed separate opening elements are removed
            // either way.
            DeleteOpeningElementsIfNeeded(protectionBounds, insertLine, fs, frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), isYRotated, doc);
        }
        /// <summary>
        /// Deletes every member of each crossed separate opening element. A throw stops the loop,
        /// and members already deleted stay deleted.
        /// </summary>
        static void DeleteOpeningElementsIfNeeded(ProtectionZones protectionBounds, Line insertLine, FamilySymbol fs, XYZ leftToRight, bool isYRotated, Document doc)
        {
            try
            {
                var openings = protectionBounds.GetIntersectedSeparateOpeningElements(insertLine, fs, leftToRight, isYRotated);
                foreach (var item in openings)
                {
                    item.members.ForEach(m => doc.DeleteElement(m.ElemenUid));
                }
            }
            catch { }
        }
        /// <summary>
        /// Only nulls the beam's insert left/right parameters through BeamCreator.
        /// </summary>
        public static void SetInsertLeftRight(Element beam, CustomJoinItemWithType customJoinItem)
        {
            BeamCreator.NullifyInsertLeftRightParameters(beam);
        }
        public static void SetBuildInPlaceAnLinkToWallParameters(EndFrameSegment segment, Document doc)
        {
            try
            {
                // For custom joins the binder maps beam indices to custom join items, and each
                // bound beam takes both flags from its item's BuildInPlaceSettings.
                if (segment.EndType.IsCustomJoin())
                {
                    var beams = segment.GetAllBeams(doc);
                    var pateitnedBeams = CustomJoinToBeamsBinder.BindBeamsToCustomJoinItems(beams, segment.ConnectionConfig.CustomConnection);
                    foreach (var item in pateitnedBeams)
                    {
                        BeamCreator.SetBuildInPlace(beams[item.Key], item.Value.BuildInPlaceSettings.BuildInPlace);
                        BeamCreator.SetLinkToConnectedWall(beams[item.Key], item.Value.BuildInPlaceSettings.LinkToConnectedWall);
                    }
                }
                else
                {
                    var beams = segment.GetAllBeams(doc);
                    for (int i = 0; i < beams.Count; i++)
                    {
                        // Only the first NumberOfElementsInLinkOrBuild beams can get a flag. For
                        // example, with 3 beams, a count of 2 and BuildInPlace true,
                        // build-in-place comes out true, true, false.
                        var bip = segment.ConnectionConfig.BuildInPlace && i < segment.ConnectionConfig.NumberOfElementsInLinkOrBuild;
                        var ltw = segment.ConnectionConfig.LinkToWall && i < segment.ConnectionConfig.NumberOfElementsInLinkOrBuild;

                        BeamCreator.SetBuildInPlace(beams[i], bip);
                        BeamCreator.SetLinkToConnectedWall(beams[i], ltw);

                    }
                }
            }
            catch { }

        }
        /// <summary>
        /// Acts only for slot 0 with a non-blank opening uid. It lists the opening's trimmer and
        /// king beams on the segment's side from inside to outside and stores the outermost one's
        /// UniqueId on the segment.
        /// </summary>
        static void OnFrameEndCrossedOpening(TotalFrame totalWallFrame, FramingHost frameHost, EndFrameSegment segment, string intersectingOpeningUid, int frameEndBeamIndex)
        {
            try
            {
                if (frameEndBeamIndex == 0 && segment != null && !string.IsNullOrWhiteSpace(intersectingOpeningUid))
                {
                    var opening = totalWallFrame.SearchOpening(intersectingOpeningUid, frameHost);
                    var leftTrimmerAndKingsBeamsIds = new List<FamilyInstance>();

                    // A joined opening supplies its beams through its JoinedOpening instead of
                    // itself.
                    if (opening.IsJoinedOpening())
                    {
                        leftTrimmerAndKingsBeamsIds = opening.JoinedOpening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(frameHost.Document, segment.Side);
                    }
                    else
                    {
                        leftTrimmerAndKingsBeamsIds = opening.GetTrimmerAndKingBeamsFromInsideOfOpeningToOutside(frameHost.Document, segment.Side);
                    }
                    var outsideTrimmerOrKing = leftTrimmerAndKingsBeamsIds.LastOrDefault();
                    if (outsideTrimmerOrKing != null)
                    {
                        segment.ThisElementUidDeletedThisFrameEndBeams = outsideTrimmerOrKing.UniqueId;
                    }
                }
            }
            catch { }
        }
    }
}
