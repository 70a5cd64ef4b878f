/*
 * Brings the stored left-side stud group of an opening's header frame into line with a newly
 * calculated group, then moves or creates a Revit beam for each stud. Update matches stored and
 * needed segments by list position. Surplus stored segments lose their beams and are cut off,
 * missing ones are added with an empty framing-beam entry, and each stored segment is then
 * replaced by a clone of the needed one before UpdateVertical runs on it. UpdateVertical resolves
 * the stud's end joins through the callback given at construction, moves or creates the beam, and
 * then sets parameters, rotation, roof slope and bottom bracing slope.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame
{
    public class HeaderFrameStudUpdater
    {
        private readonly WallFramingManager _framingManager;
        private readonly Document _doc;
        private readonly FrameVectors _fv;
        private readonly FamilySymbol _fs;
        private DataClasses.Opening.FrameOpening _fOpening;
        /// <summary>
        /// Callback that turns a profile-line UID into the element and point that a stud end joins
        /// to; it is called with a segment's BottomUID for the start and its TopUID for the end.
        /// </summary>
        private Func<string, PointAndElement> _findJoinsToOnEnd;
        /// <summary>
        /// The header frame whose VerticalSegmentGroups holds the stored studs; Update adds a Left
        /// group to it when none exists.
        /// </summary>
        private OpeningHeaderFrame _fOpeningHeaderFrame;
        private List<OrientedBoundingBoxFromElements> _protectionBoxesDoNotPlaceStuds;

        public HeaderFrameStudUpdater(WallFramingManager framingManager, DataClasses.Opening.FrameOpening fOpening, Func<string, PointAndElement> findJoinsToOnEnd, OpeningHeaderFrame fOpeningHeaderFrame)
        {
            _findJoinsToOnEnd = findJoinsToOnEnd;
            _fOpening = fOpening;
            _framingManager = framingManager;
            _doc = _framingManager.FrameHost.Document;
            _fv = _framingManager.Frame.CommonWallFrameInfo.FrameV;
            // Every stud created or moved here uses the framing manager's vertical stud symbol.
            _fs = _framingManager.FramingSymbols.VerticalStudSymbol.Symbol;
            _fOpeningHeaderFrame = fOpeningHeaderFrame;
        }

        /// <summary>
        /// Only the Left group is ever read or written, whatever side neededGroup carries, and new
        /// segments take the stored group's side.
        /// </summary>
        public void Update(VerticalFrameSegmentGroup neededGroup)
        {
             try
            {
                
                // find left side or make one
                var side = _fOpeningHeaderFrame.VerticalSegmentGroups.FirstOrDefault(x => x.Side == Frame.FrameSide.Left);
                if (side == null)
                {
                    side = new VerticalFrameSegmentGroup(Frame.FrameSide.Left, 0);
                    _fOpeningHeaderFrame.VerticalSegmentGroups.Add(side);
                }
                if (neededGroup == null || neededGroup.Segments == null)
                {
                    return;
                }
                //remove extra segments
                if (side.Segments != null)
                {
                    if (side.Segments.Count > 0)
                    {
                        // Surplus segments are those past the needed count. With 5 stored and 3
                        // needed, indexes 3 and 4 have the beams of their first framing-beam entry
                        // removed from the document, and then RemoveRange(3, 2) drops them from
                        // the list.
                        for (int i = neededGroup.Segments.Count; i < side.Segments.Count; i++)
                        {
                            if (side.Segments[i].ProfileCurve.HasFramingBeams())
                            {
                                side.Segments[i].ProfileCurve.FramingBeamsMngr.FramingBeams[0].RemoveAll(_doc);
                            }
                        }
                        //cut side list
                        if (neededGroup.Segments.Count < side.Segments.Count)
                        {
                            side.Segments.RemoveRange(neededGroup.Segments.Count, side.Segments.Count - neededGroup.Segments.Count);
                        }
                    }

                }

                //add new items if we need more
                if (side.Segments != null)
                {
                    // A new segment starts from the needed line and uses its list position as its
                    // index. Its framing-beam list is reset and given one empty entry, so
                    // UpdateVertical has an entry to visit, and a null element there leads to beam
                    // creation.
                    for (int i = side.Segments.Count; i < neededGroup.Segments.Count; i++)
                    {
                        var vert = new VerticalFrameSegment(neededGroup.Segments[i].ProfileCurve.GetLine(), i, side.Side);
                        vert.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                        vert.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
                        side.Segments.Add(vert);
                    }
                }


                //update each one
                for (int i = 0; i < side.Segments.Count; i++)
                {
                    // The stored segment is passed to CloneWithUID and the result replaces it in
                    // the list, so UpdateVertical works on the clone and on whatever framing beams
                    // the clone carries.
                    side.Segments[i] = neededGroup.Segments[i].CloneWithUID(side.Segments[i]);
                    UpdateVertical(side.Segments[i]);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Moves or creates the Revit beam for each framing-beam entry of one stud segment; beams
        /// that BeamCreator reports as locked are left untouched, including their joins.
        /// </summary>
        private void UpdateVertical(VerticalFrameSegment verticalSegment)
        {
            try
            {
                if (verticalSegment != null && verticalSegment.ProfileCurve.HasFramingBeams())
                {
                    foreach (var fb in verticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams)
                    {
                        if (fb != null)
                        {
                            var line = verticalSegment.ProfileCurve.GetLine();
                            var ele = fb.GetBeam(_doc);

                            if (!Utils.BeamCreator.IsBeamLocked(ele))
                            {
                                // Joins are resolved before moving or creating, so the stud's
                                // start goes to the element behind BottomUID and its end to the
                                // element behind TopUID.
                                fb.JoinstoOnStart = _findJoinsToOnEnd.Invoke(verticalSegment.BottomUID);
                                fb.JoinstoOnEnd = _findJoinsToOnEnd.Invoke(verticalSegment.TopUID);

                                var dissalowJoins = _framingManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;


                                // An entry with an existing element only gets the new location
                                // line. An entry with no element, such as the empty one added in
                                // Update, leads to a new beam tagged with the host UID and the
                                // opening UID.
                                if (ele != null)
                                {
                                    Utils
                                        .UtilsWallPlus
                                        .AssignLocationCurve(
                                            ele,
                                            line as Line,
                                            _fs,
                                            verticalSegment.ProfileCurve.FramingBeamsMngr,
                                            dissalowJoins
                                            );
                                }
                                else
                                {
                                    ele = LanmeNo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator.CreateBeam(
                                _framingManager.Frame.GetCreateBeamData(),
                                _framingManager.FrameHost.UniqueId,
                                _doc,
                                _fs,
                                _framingManager.FrameHostLevel,
                                line as Line,
                                dissalowJoins,
                                false,
                                _fOpening.OpeningInfo.OpeningUID);

                                    if (ele != null)
                                    {
                                        // After creation the list is replaced by a single entry
                                        // for the new beam; the loop keeps running over the
                                        // earlier list, which stays as it was.
                                        verticalSegment.ProfileCurve.FramingBeamsMngr.FramingBeams = new List<FramingBeam>();
                                        verticalSegment.ProfileCurve.FramingBeamsMngr.AddFramingBeam(new FramingBeam(ele));
                                    }
                                }

                                if (ele != null)
                                {
                                    
                                    // Common parameters are set on moved beams and new beams
                                    // alike.
                                    BeamCreator.SetCenterAndOtherCommonParameters(ele, _framingManager.Frame.GetCreateBeamData());

                                    // Rotation runs in its own try, so a failure there still lets
                                    // the roof slope and bracing slope be applied.
                                    try
                                    {
                                      
                                        // The rotate vector is taken at the line's first end,
                                        // which the calculators set as the bottom.
                                        var vector = _framingManager.DatumPlane.GetRotateVector(line.GetEndPoint(0));
                                        
                                        // Rotation is applied only when the frame has default
                                        // vertical-stud info.
                                        if (_framingManager.Frame.GetDefaultFrameInfo() != null && _framingManager.Frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo != null)
                                        {
                                            _framingManager.Frame.GetDefaultFrameInfo().DefaultVerticalStudsInfo.RotateBeams(
                                            _framingManager.Frame.GetCreateBeamData(),
                                            new List<FamilyInstance>() { ele as FamilyInstance },
                                            vector);
                                        }

                                    }
                                    catch
                                    {
                                    }

                                    // The roof slope is set from the segment with the default
                                    // extend-ends data.
                                    BeamCreator.SetRoofSlope(
                                          ele,
                                          verticalSegment,
                                          _framingManager.Frame,
                                          Classes.Joins.CustomFramingJoins.ViewModel.ExtendEndsData.GetDefault());


                                    // The bracing bottom slope uses fb, the entry whose joins were
                                    // set at the start of this pass, and it runs only when the
                                    // start join has an element.
                                    if (fb.JoinstoOnStart != null && fb.JoinstoOnStart.Element != null)
                                    {
                                        Framing.Bracing.Brace.BraceUpdater.SetBracingBottomSlope(ele, fb.JoinstoOnStart.Element as FamilyInstance, _framingManager.Frame);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }

        }
       
    }
    
}
