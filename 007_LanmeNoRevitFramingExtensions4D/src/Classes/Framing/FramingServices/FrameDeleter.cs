/*
 * Removes every generated member of a wall frame from a Revit document by walking the frame's
 * object graph and handing each group to a matching Delete overload. Most overloads drill down to
 * a ProfileCurve and call RemoveAllBeams on it. The flat element-list path instead deletes each
 * element's hosted elements and then the element itself. Almost every overload wraps its work in
 * an empty catch, so a failure inside a step stops only that step or loop.
 * Delete(TotalFrame) checks the progress bar after most groups and returns early when the user has
 * cancelled.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public class FrameDeleter
    {
        /// <summary>
        /// Document used by the instance entry point Delete(TotalFrame); the static overloads
        /// ignore it and take the document as a parameter.
        /// </summary>
        private Document _doc;

        public FrameDeleter(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Delete a TotalFrame from Revit Model
        /// </summary>
        /// <param name="frame">The <see cref="TotalFrame"/> to delete</param>
        public void Delete(TotalFrame frame)
        {
            // Any exception escaping a group is passed on to the caller, since some members may
            // still be in the model.
            try
            {
                // A null frame makes the whole call a no-op.
                if (frame != null)
                {
                    // Top and bottom plates are deleted back to back with no cancel check between
                    // them, so a cancel during the top plates still lets the bottom plates go.
                    Delete<FamilyInstance>(frame.GetAllTopPlateBeams(_doc), _doc);
                    Delete<FamilyInstance>(frame.GetAllBottomPlateBeams(_doc), _doc);
                    // Cancellation is only seen while the progress bar is shown; returning here
                    // leaves every later group, from side segments to external elements, in the
                    // model.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;


                    if (frame.SideSegments != null)
                    {
                        Delete(frame.SideSegments, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }

                    if (frame.VerticalSegmentGroups != null)
                    {
                        Delete(frame.VerticalSegmentGroups, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }

                    // This step has no cancel check after it, so the openings step runs even if
                    // the user cancelled during the middle studs.
                    if (frame.MiddleStudManager != null)
                        Delete(frame.MiddleStudManager.Segment, _doc);

                    // Openings are gated by HasFrameOpenings rather than a null test, so an
                    // opening list that is present but not reported by that call is skipped.
                    if (frame.HasFrameOpenings())
                    {
                        Delete(frame.FrameOpenings, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }

                    if (frame.TJoinsManger != null)
                    {
                        this.Delete(frame.TJoinsManger, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }

                    if (frame.TopProfileNodes != null)
                    {
                        Delete(frame.TopProfileNodes, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }

                    if (frame.BottomProfileNodes != null)
                    {
                        Delete(frame.BottomProfileNodes, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }


                    // The cancel check sits inside the loop, so a cancel is honoured between
                    // nogging managers and not only after all of them.
                    foreach (var noggingsManager in frame.GetNoggingManagers())
                    {
                        Delete(noggingsManager, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }

                    if (frame.AdditionalElementsManager != null)
                    {
                        Delete(frame.AdditionalElementsManager, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }


                    if (frame.BracingManager != null)
                    {
                        Delete(frame.BracingManager, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }    
                    
                    if (frame.BracingGroupManager != null)
                    {
                        this.Delete(frame.BracingGroupManager, _doc);
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                            return;
                    }



                    // From here to the end there are no cancel checks, so once reached, holes,
                    // details and external elements are always attempted. A null holes manager is
                    // handled by its overload; null details managers end up in that overload's
                    // catch.
                    Delete(frame.VerticalHoleManager, _doc);

                    Delete(frame.DetailsOnHorizontalManager, _doc);

                    Delete(frame.DetailsOnStudsJoistsManager, _doc);

                    Delete(frame.AdditionalDetailsManager, _doc);

                    // The null-forgiving operator only silences the compiler; a null
                    // CopiedFrameElements reaches the list overload, whose foreach throws into its
                    // own catch and deletes nothing.
                    if (frame.ExternalAdditionalFrameElements != null)
                        Delete<FamilyInstance>(frame.ExternalAdditionalFrameElements?.CopiedFrameElements!, _doc);
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }


        /// <summary>
        /// The list is reset to empty only after the deletion call returns. If that call throws,
        /// the reset is skipped and the manager keeps its old entries. A null manager throws at
        /// once and is caught.
        /// </summary>
        public static void Delete(AdditionalDetailsManager holeManager, Document doc)
        {
            try
            {
                DocumentUtils.DeleteElements(holeManager.GetAllBeams(doc), doc);
                holeManager.AdditionalDetails = new();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Same order as the details overload: delete first, then clear InsertedDetails, so a
        /// failed deletion leaves the list untouched. Unlike that overload, a null manager is
        /// tested and skipped.
        /// </summary>
        public static void Delete(VerticalHolesManager holeManager, Document doc)
        {
            try
            {
                if (holeManager != null)
                {
                    DocumentUtils.DeleteElements(holeManager.GetAllBeams(doc), doc);
                    holeManager.InsertedDetails = new();
                }
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// A null provider yields a null list through ?., which the list overload below turns into
        /// a caught exception, so nothing is deleted and nothing is thrown.
        /// </summary>
        public static void Delete<T>(IBeamProvider<T> beamProvider, Document doc) where T : Element
        {
            Delete(beamProvider?.GetAllBeams(doc), doc);
        }


        /// <summary>
        /// For each element, its hosted elements are found through HostUtils, with
        /// ElementInfoCS.GetHostElement as the host lookup. They are deleted before the element
        /// itself, since that lookup needs the host still in place. A null list throws on
        /// enumeration and is caught. An exception on one element skips that element, and the
        /// loop moves on to the rest.
        /// </summary>
        public static void Delete<T>(List<T> elements, Document doc) where T : Element
        {
            try
            {
                foreach (var beam in elements)
                {
                    try
                    {
                        DocumentUtils.DeleteElements(
                            HostUtils.GetHostedElements(beam, ElementInfoCS.GetHostElement),
                            doc);

                        DocumentUtils.DeleteElement(beam);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Only the segment's ProfileCurve is handled, through the ProfileCurve overload; a null
        /// segment throws here and is caught.
        /// </summary>
        private static void Delete(FrameSegment frameSegment, Document doc)
        {
            try
            {
                Delete(frameSegment.ProfileCurve, doc);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A null curve throws on the call and is caught, so segments without a curve are skipped
        /// silently.
        /// </summary>
        private static void Delete(ProfileCurve profileCurve, Document doc)
        {
            try
            {
                profileCurve.RemoveAllBeams(doc);
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Braces is a list of DiagonalFrameSegment, handled by the list overload below, which
        /// skips a null list.
        /// </summary>
        public static void Delete(BracingManager bracingManager, Document doc)
        {
            try
            {
                Delete(bracingManager.Braces, doc);
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Instance member only because it calls the instance overload for brace groups; it reads
        /// no field.
        /// </summary>
        public void Delete(BraceGroupManager bracingGroupManager, Document doc)
        {
            try
            {
                this.Delete(bracingGroupManager.Groups, doc);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The inner try isolates each group: if one group's items throw, the loop still moves on
        /// to the next group. The outer try only catches a null list or a failure while enumerating
        /// it.
        /// </summary>
        public void Delete(List<BraceGroup> braceGroups, Document doc)
        {
            try
            {
                foreach (var brace in braceGroups)
                {
                    try
                    {
                        foreach (var profileSegment in brace.Items)
                        {
                            Delete(profileSegment, doc);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Each brace is deleted by whichever single-item overload its static type selects; a
        /// throwing brace ends the loop for the rest.
        /// </summary>
        private static void Delete(List<DiagonalFrameSegment> braces, Document doc)
        {
            try
            {
                if (braces != null)
                {
                    foreach (var brace in braces)
                    {
                        Delete(brace, doc);
                    }
                }
            }
            catch (Exception e)
            {
            }
        }


        /// <summary>
        /// Both nogging lists are deleted in turn. If the first throws, the second is not
        /// attempted.
        /// </summary>
        public static void Delete(NoggingsManager noggingsManager, Document doc)
        {
            try
            {
                if (noggingsManager != null)
                {
                    Delete(noggingsManager.Noggings, doc);
                    Delete(noggingsManager.Noggings2, doc);
                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// The work is split into two try blocks, so the details on the vertical face are still
        /// deleted when any step in the first block fails. Note this DeleteElements call takes the
        /// document first, unlike the other calls in this class.
        /// </summary>
        public static void Delete(AdditionalElementManager addManager, Document doc)
        {
            try
            {
                // Order within this block matters on failure. For example, a null
                // AdditionalVerticalBlocksManager throws only after horizontal, vertical and
                // support-stud members have already been removed.
                Delete(addManager.GetAllHorizontal(), doc);
                Delete(addManager.Vertical, doc);
                Delete(addManager.VerticalSupportStuds, doc);
                Delete(addManager.AdditionalVerticalBlocksManager.Blocks, doc);
            }
            catch
            {
            }

            try
            {
                DocumentUtils.DeleteElements(doc, addManager.DetailsOnVericalFace);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null-safe list walk; each entry goes to an overload chosen by its type, and a throw ends
        /// the remaining entries.
        /// </summary>
        private static void Delete(List<AdditionalVerticalAdditionalStudCreateData> list, Document doc)
        {
            try
            {
                if (list != null)
                    foreach (var segment in list)
                        Delete(segment, doc);
            }
            catch
            {
            }
        }

        private static void Delete(List<AdditionalVerticalCreateData> list, Document doc)
        {
            try
            {
                if (list != null)
                    foreach (var segment in list)
                        Delete(segment, doc);
            }
            catch
            {
            }
        }

        private static void Delete(List<AdditionalVerticalBlock> list, Document doc)
        {
            try
            {
                if (list != null)
                    foreach (var segment in list)
                        Delete(segment, doc);
            }
            catch
            {
            }
        }


        /// <summary>
        /// The whole chain is null-conditional, so a segment never created, or one with no curve,
        /// is skipped without an exception.
        /// </summary>
        private static void Delete(AdditionalVerticalCreateData segment, Document doc)
        {
            try
            {
                segment?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same null-conditional chain as the vertical create-data overload, applied to a block's
        /// created segment.
        /// </summary>
        private static void Delete(AdditionalVerticalBlock segment, Document doc)
        {
            try
            {
                segment?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
            }
            catch
            {
            }
        }


        /// <summary>
        /// A null list is skipped. Because the single-item overload has no try of its own, an
        /// exception there ends this loop and later segments stay in the model.
        /// </summary>
        public static void Delete(List<AdditionalElementCreateData> horizontalSegments, Document doc)
        {
            try
            {
                if (horizontalSegments != null)
                {
                    foreach (var segment in horizontalSegments)
                    {
                        Delete(segment, doc);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// There is no try block here; failures propagate to the list overload's catch.
        /// </summary>
        private static void Delete(AdditionalElementCreateData segment, Document doc)
        {
            if (segment?.CreatedSegment?.ProfileCurve != null)
            {
                // Segments not added as external elements go through their own DeleteAllBeams.
                // External ones instead call Remove on each beam their curve reports, so the two
                // kinds are removed by different calls.
                if (segment?.HorizontalAdditionalElementType !=
                    AdditionalHorizontalElementType.AddedAsExternalElement)
                    segment.DeleteAllBeams(doc);
                else
                    segment.CreatedSegment.ProfileCurve.GetAllBeams(doc).ForEach(x => DocumentUtils.DeleteElement(x));
            }
        }

        /// <summary>
        /// Null list is skipped; each node goes to the single-node overload that its static type
        /// selects.
        /// </summary>
        public static void Delete(List<BottomProfileNode>? nodes, Document doc)
        {
            try
            {
                if (nodes != null)
                {
                    foreach (var beam in nodes)
                    {
                        Delete(beam, doc);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Only the node's Ridge is passed on, through the overload matching Ridge's type.
        /// </summary>
        public static void Delete(ProfileNode node, Document doc)
        {
            try
            {
                if (node != null)
                {
                    Delete(node.Ridge, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors the bottom-node overload for top nodes: null list skipped, one throw ends the
        /// loop.
        /// </summary>
        public static void Delete(List<TopProfileNode>? nodes, Document doc)
        {
            try
            {
                if (nodes != null)
                {
                    foreach (var beam in nodes)
                    {
                        Delete(beam, doc);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Both the manager and its TJoins list are null-checked. A throw from enumeration ends the
        /// loop, but TJoinInfo failures are caught inside that overload.
        /// </summary>
        private void Delete(TJoinManager tJoinManager, Document doc)
        {
            try
            {
                if (tJoinManager != null && tJoinManager.TJoins != null)
                {
                    foreach (var tJoin in tJoinManager.TJoins)
                        Delete(tJoin, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only CenterSegment is deleted for each T-join.
        /// </summary>
        public static void Delete(TJoinInfo tJoinInfo, Document doc)
        {
            try
            {
                if (tJoinInfo != null)
                {
                    Delete(tJoinInfo.CenterSegment, doc);
                }
            }
            catch
            {
            }
        }

        #region Frame Openings

        /// <summary>
        /// Each opening has its own catch inside the single-opening overload, so one broken opening
        /// does not stop the rest. Only a null list reaches this catch.
        /// </summary>
        public static void Delete(List<FrameOpening> frameOpenings, Document doc)
        {
            try
            {
                foreach (var frameOpening in frameOpenings)
                {
                    Delete(frameOpening, doc);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Parts are deleted in a fixed order: king studs, header, top support header, sill,
        /// trimmers, top and bottom trimmers, cripples, header and sill frames, then the joined
        /// opening. Most sub-calls catch their own errors, so a later part is rarely skipped.
        /// </summary>
        private static void Delete(FrameOpening fOpening, Document doc)
        {
            try
            {
                if (fOpening != null)
                {
                    if (fOpening.KingStudsManager != null)
                        Delete(fOpening.KingStudsManager, doc);

                    if (fOpening.OpeningHeader != null)
                        Delete(fOpening.OpeningHeader, doc);

                    if (fOpening.TopSupportHeader != null)
                        Delete(fOpening.TopSupportHeader, doc);

                    // Sills are gated by HasSills, and top trimmers by HasTopTrimmers, rather than
                    // by null tests like the other parts.
                    if (fOpening.HasSills())
                        Delete(fOpening.OpeningSill, doc);

                    // Trimmer beams are collected with GetAllBeams and go through the element-list
                    // overload, so their hosted elements are deleted along with them.
                    if (fOpening.TrimmerStudsManager != null)
                        Delete(fOpening.TrimmerStudsManager.GetAllBeams(doc, null), doc);

                    if (fOpening.HasTopTrimmers())
                        Delete(fOpening.TopTrimmerStudsManager, doc);

                    if (fOpening.BottomTrimmerStudsManager != null)
                        Delete(fOpening.BottomTrimmerStudsManager, doc);

                    if (fOpening.BottomCrippleStudsManager != null)
                        Delete(fOpening.BottomCrippleStudsManager, doc);

                    if (fOpening.TopCrippleStudsManager != null)
                        Delete(fOpening.TopCrippleStudsManager, doc);

                    // The same helper handles both the header frame and the sill frame, since both
                    // are OpeningHeaderFrame values.
                    DeleteSillHeaderFrames(fOpening.HeaderFrame, doc);
                    
                    DeleteSillHeaderFrames(fOpening.SillFrame, doc);


                    if (fOpening.JoinedOpening != null)
                        Delete(fOpening.JoinedOpening, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each single header frame is deleted first, then TopCripleRidges. A null frame is
        /// skipped.
        /// </summary>
        private static void DeleteSillHeaderFrames(OpeningHeaderFrame sillHeaderFrame, Document doc)
        {
            try
            {
                if (sillHeaderFrame != null)
                {
                    foreach (var headerFrame in sillHeaderFrame.GetSingleHeaderFrames())
                        Delete(headerFrame, doc);

                    Delete(sillHeaderFrame.TopCripleRidges, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// These steps share one try block. Any null manager or pool throws and skips every step
        /// after it. For example, a null HeaderPool leaves the top support, sill pools, other
        /// trimmers and cripples in place.
        /// </summary>
        private static void Delete(JoinedFrameOpening joinedFrameOpening, Document doc)
        {
            try
            {
                // Left and right trimmer beams go through the element-list overload, which also
                // deletes elements hosted on them.
                Delete(joinedFrameOpening.LeftTrimmerManager.GetAllBeams(doc, null), doc);
                Delete(joinedFrameOpening.RightTrimmerManager.GetAllBeams(doc, null), doc);
                Delete(joinedFrameOpening.LeftTrimmerManager, doc);
                Delete(joinedFrameOpening.LeftKingManager, doc);
                Delete(joinedFrameOpening.RightKingManager, doc);
                Delete(joinedFrameOpening.HeaderPool, doc);
                Delete(joinedFrameOpening.TopSupportPool, doc);
                Delete(joinedFrameOpening.SillPool, doc);
                // OtherTrimmerManagers is walked four times, removing every Left member, then
                // every Middle, Right and RotatedCenter. An exception in any pass escapes ForEach
                // and ends the rest.
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x =>
                {
                    Delete(x.Left, doc);
                });
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x =>
                {
                    Delete(x.Middle, doc);
                });
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x =>
                {
                    Delete(x.Right, doc);
                    ;
                });
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x =>
                {
                    Delete(x.RotatedCenter, doc);
                    ;
                });

                // Bottom and top trimmer managers and bottom and top cripple managers are each
                // cleared with one full pass per list.
                joinedFrameOpening.BottomTrimmerManagers.ForEach(x =>
                {
                    Delete(x, doc);
                    ;
                });
                joinedFrameOpening.TopTrimmerManagers.ForEach(x =>
                {
                    Delete(x, doc);
                    ;
                });
                joinedFrameOpening.BottomCrippleManagers.ForEach(x =>
                {
                    Delete(x, doc);
                    ;
                });
                joinedFrameOpening.TopCrippleManagers.ForEach(x =>
                {
                    Delete(x, doc);
                    ;
                });
            }
            catch
            {
            }
        }


        /// <summary>
        /// Only the Sill of each shared segment is deleted; a null list or entry throws and is
        /// caught.
        /// </summary>
        private static void Delete(SharedSills sharedSills, Document doc)
        {
            try
            {
                sharedSills.SharedSegments.ForEach(x =>
                {
                    Delete(x.Sill, doc);
                    ;
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Two passes: all headers first, then all top support headers, so a failing header stops
        /// every top support header as well.
        /// </summary>
        private static void Delete(SharedHeaders sharedHeaders, Document doc)
        {
            try
            {
                sharedHeaders.SharedSegments.ForEach(x =>
                {
                    Delete(x.Header, doc);
                    ;
                });
                sharedHeaders.SharedSegments.ForEach(x =>
                {
                    Delete(x.TopSupportHeader, doc);
                    ;
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Like the shared-headers overload but with headers only, since these segments have no top
        /// support.
        /// </summary>
        private static void Delete(SharedHeadersSimple sharedHeaders, Document doc)
        {
            try
            {
                sharedHeaders.SharedSegments.ForEach(x =>
                {
                    Delete(x.Header, doc);
                    ;
                });
            }
            catch
            {
            }
        }

        

        /// <summary>
        /// Horizontal segments under Segments.Segments go first, then the segments of each vertical
        /// group. Each level is null-checked. A throwing segment ends the whole method because the
        /// single-segment overloads have no try.
        /// </summary>
        public static void Delete(OpeningHeaderFrame openingHeaderFrame, Document doc)
        {
            try
            {
                if (openingHeaderFrame != null)
                {
                    if (openingHeaderFrame.Segments != null && openingHeaderFrame.Segments.Segments != null)
                        foreach (var segment in openingHeaderFrame.Segments.Segments)
                        {
                            Delete(segment, doc);
                        }

                    if (openingHeaderFrame.VerticalSegmentGroups != null)
                    {
                        foreach (var vsg in openingHeaderFrame.VerticalSegmentGroups)
                        {
                            if (vsg != null && vsg.Segments != null)
                            {
                                foreach (var segment in vsg.Segments)
                                {
                                    Delete(segment, doc);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Passes the segment's curve to the ProfileCurve overload; a null segment throws here and
        /// is caught.
        /// </summary>
        private static void Delete(BottomProfileSegment seg, Document doc)
        {
            try
            {
                Delete(seg.ProfileCurve, doc);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Left studs are deleted before right studs; if the left call throws, the right studs
        /// stay.
        /// </summary>
        private static void Delete(KingStudManager kingStudManager, Document doc)
        {
            try
            {
                if (kingStudManager != null)
                {
                    Delete(kingStudManager.LeftStuds, doc);
                    Delete(kingStudManager.RightStuds, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same left-then-right order as the king-stud overload, applied to trimmer studs.
        /// </summary>
        public static void Delete(TrimmerStudManager trimmerStudManager, Document doc)
        {
            try
            {
                if (trimmerStudManager != null)
                {
                    Delete(trimmerStudManager.LeftStuds, doc);
                    Delete(trimmerStudManager.RightStuds, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes only the CrippleRidges collection of the manager.
        /// </summary>
        public static void Delete(TopRidgeCrippleManager crippleRidgeManager, Document doc)
        {
            try
            {
                if (crippleRidgeManager != null)
                {
                    Delete(crippleRidgeManager.CrippleRidges, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only BottomSegment is removed for a sill.
        /// </summary>
        public static void Delete(OpeningSill openingSill, Document doc)
        {
            try
            {
                if (openingSill != null)
                {
                    Delete(openingSill.BottomSegment, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The curve is not null-checked; a segment without one throws and is caught.
        /// </summary>
        private static void Delete(BottomFrameOpeningSegment bottomFrameOpeningSegment, Document doc)
        {
            try
            {
                if (bottomFrameOpeningSegment != null)
                {
                    bottomFrameOpeningSegment.ProfileCurve.RemoveAllBeams(doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only TopSegment is removed for a header.
        /// </summary>
        public static void Delete(OpeningHeader openingHeader, Document doc)
        {
            try
            {
                if (openingHeader != null)
                {
                    Delete(openingHeader.TopSegment, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// As with the bottom opening segment, a missing curve throws into the catch.
        /// </summary>
        private static void Delete(TopFrameOpeningSegment topFrameOpeningSegment, Document doc)
        {
            try
            {
                if (topFrameOpeningSegment != null)
                {
                    topFrameOpeningSegment.ProfileCurve.RemoveAllBeams(doc);
                }
            }
            catch
            {
            }
        }

        #endregion

        /// <summary>
        /// Null groups are skipped here and again inside the single-group overload. A null list
        /// throws on enumeration and is caught.
        /// </summary>
        private static void Delete(List<VerticalFrameSegmentGroup> verticalSegmentGroup, Document doc)
        {
            try
            {
                foreach (var curveLoop in verticalSegmentGroup)
                {
                    if (curveLoop != null)
                        Delete(curveLoop, doc);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// A group's Segments list is handled by the vertical-segment list overload.
        /// </summary>
        private static void Delete(VerticalFrameSegmentGroup vsg, Document doc)
        {
            try
            {
                if (vsg != null)
                {
                    Delete(vsg.Segments, doc);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each segment goes to the public single-segment overload, which has no try, so one
        /// failing segment ends this loop.
        /// </summary>
        private static void Delete(List<VerticalFrameSegment> verticalSegments, Document doc)
        {
            try
            {
                if (verticalSegments != null)
                {
                    foreach (var segment in verticalSegments)
                    {
                        Delete(segment, doc);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Null list skipped. Because the single-segment overload has no try, a throw ends the
        /// loop.
        /// </summary>
        public static void Delete(List<HorizontalFrameSegment> horizontalSegments, Document doc)
        {
            try
            {
                if (horizontalSegments != null)
                {
                    foreach (var segment in horizontalSegments)
                    {
                        Delete(segment, doc);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Segments or curves that are null are skipped. Errors from RemoveAllBeams propagate to
        /// the caller.
        /// </summary>
        private static void Delete(HorizontalFrameSegment segment, Document doc)
        {
            if (segment != null && segment.ProfileCurve != null)
            {
                segment.ProfileCurve.RemoveAllBeams(doc);
            }
        }

        /// <summary>
        /// Public and without a try, so callers such as the header-frame overload lose their
        /// remaining work if this throws.
        /// </summary>
        public static void Delete(VerticalFrameSegment segment, Document doc)
        {
            if (segment?.ProfileCurve != null)
            {
                segment.ProfileCurve.RemoveAllBeams(doc);
            }
        }

        /// <summary>
        /// Null entries and entries without a curve are skipped inline. A throw from RemoveAllBeams
        /// ends the loop.
        /// </summary>
        private static void Delete(List<EndFrameSegment> verticalSegments, Document doc)
        {
            try
            {
                if (verticalSegments != null)
                {
                    foreach (var segment in verticalSegments)
                    {
                        if (segment != null && segment.ProfileCurve != null)
                        {
                            segment.ProfileCurve.RemoveAllBeams(doc);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        

        /// <summary>
        /// Null entries and null curves are skipped through ?., so only an exception from
        /// RemoveAllBeams can stop the loop.
        /// </summary>
        public static void Delete(List<ProfileSegment> segments, Document doc)
        {
            try
            {
                if (segments != null)
                {
                    foreach (ProfileSegment segment in segments)
                    {
                        segment?.ProfileCurve?.RemoveAllBeams(doc);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
