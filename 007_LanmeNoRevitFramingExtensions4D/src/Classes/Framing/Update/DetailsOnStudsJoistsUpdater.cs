/*
 * Places detail cut-ins (VerticalHoleInstance objects) on the vertical studs of a wall frame
 * wherever those studs cross a horizontal member: the bottom and top profile, additional
 * horizontals, headers, sills and noggings. CreateUpdateHoles runs one pass for the main
 * vertical-hole settings and one for each additional tab. Each pass stores its settings in the
 * shared VertHoleSettings, starts a fresh Holes list and calls the base CreateUpdateHolesInner.
 * The Cut* overrides each gather intersection tuples from a CalculatedOuterProfile and choose a
 * support beam. Every stud then goes through the same chain: resolve the stud, pick a face, find
 * the neighbour index, check distance and openings, compute and project the insert point, validate
 * it, insert the hole and record it.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Details;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Geometry.Extensions;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.InsertLocationUtils;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingBeamUtils;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils;
using static LanmeNo.ElementUtils.ParameterUtilsAc;
using LanmeNo.Revit.Extentions.Calculate.Intersections;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update
{

    /// <summary>
    /// Класс обновления деталей на вертикальных стойках/балках каркаса.
    /// </summary>
    public class DetailsOnStudsJoistsUpdater : DetailsUpdaterBase
    {

        /// <summary>
        /// Forwards every argument to the base updater and passes a fixed false in the fourth
        /// position, so this updater never sets that base flag itself.
        /// </summary>
        public DetailsOnStudsJoistsUpdater(FrameDatumPlane datumPlane, TotalFrame frame, FramingHost frameHost, bool isRunningFromSeparateAddDetailsCommand) : base(datumPlane, frame, frameHost, false, isRunningFromSeparateAddDetailsCommand)
        {
        }


        /// <summary>
        /// Fills frame.DetailsOnStudsJoistsManager.InsertedDetails with the holes produced for each
        /// settings tab; openingBoxes and openingBoxesRealHeight are accepted but not read in this
        /// method body.
        /// </summary>
        public void CreateUpdateHoles(Document doc, HostObjectProfileInLayer wallsProfile, FramingUpdater framingUpdater, List<OrientedXYZBox> openingBoxes = null, List<OrientedXYZBox> openingBoxesRealHeight = null)
        {
            // Any exception that escapes the per-pass handling is discarded, and the remaining
            // passes are then skipped.
            try
            {
                // Stores the datum plane's bottom-to-top direction before any pass runs, because
                // the cut methods measure stud offsets along the frame's bottom-to-top direction.
                frameBottomToTopDirection = framingUpdater._frameManager.DatumPlane.BottomToTop;
                // The additional tabs are initialised before they are enumerated on the next line,
                // so the loop sees the prepared collection.
                frame.DetailsOnStudsJoistsManager.VertHoleSettings.InitAdditionalTabs(true, true);
                // The main settings come first, followed by each additional tab; for example, a
                // main tab plus two extra tabs gives three independent passes.
                foreach (var vertHole in new[] { frame.DetailsOnStudsJoistsManager.VertHoleSettings }.Concat(frame.DetailsOnStudsJoistsManager.VertHoleSettings.AdditionalTabs))
                {
                    // Every Cut* and InsertDetails* method reads this shared field, so it has to
                    // be assigned before CreateUpdateHolesInner is called for this pass.
                    this.VertHoleSettings = vertHole;
                    // The stud type is forced to DetailsOnStud on every pass, including additional
                    // tabs that may hold a different value.
                    this.VertHoleSettings.StudsType = StudType.DetailsOnStud;
                    // Adjusts the open/closed options of the settings to suit the stud type that
                    // was just set, before any geometry is computed.
                    InsertLocationUtils.FixOpenClosed(this.VertHoleSettings, this.VertHoleSettings.StudsType);
                    // A new list per pass keeps each tab's holes separate until they are appended
                    // to InsertedDetails at the end of the pass.
                    this.Holes = new List<VerticalHoleInstance>();

                    // A failure inside one pass is discarded here, so the dictionary reset and the
                    // AddRange below still run and the next tab is still processed.
                    try
                    {
                        // Runs the base pass that drives the Cut* overrides below, with the
                        // settings assigned above.
                        CreateUpdateHolesInner(doc, wallsProfile, framingUpdater);
                        // копируем параметры
                        CopyParameters(null);
                    }
                    catch { }

                    // Both maps are reset only after this pass's CopyParameters call, so the next
                    // pass starts with empty maps.
                    this.createdBeamsAndHosts = new Dictionary<Element, List<Element>>();
                    this.createdBeamsAndVertical = new Dictionary<Element, List<Element>>();
                    // The holes collected so far are appended even when the pass threw partway, so
                    // a partial pass still contributes whatever it inserted before the failure.
                    frame.DetailsOnStudsJoistsManager.InsertedDetails.AddRange(Holes);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Врезки в вертикальные стойки в данном проеме снизу 
        /// </summary>
        /// <param name="calculated"></param>
        public override void CutBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            // The whole bottom cut is skipped when the current settings have CutBottom off.
            if (this.VertHoleSettings.CutBottom)
            {
                // Each tuple pairs a bottom profile segment with the list of (intersection point,
                // vertical segment) pairs where studs cross it.
                foreach (var topSeg in calculated.GetBottomIntersections())
                {
                    // A segment that no stud crosses produces no work.
                    if (topSeg.Item2.Count > 0)
                    {
                        // Gets the uppermost beams lying on this bottom segment; a null result
                        // skips the segment.
                        var tempRes = TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, topSeg.Item1.Seg, true);
                        if (tempRes != null)
                        {
                            foreach (var beam in tempRes)
                            {
                                // Every beam that passes the top/bottom filter becomes its own
                                // support beam, so a segment with two valid beams runs the stud
                                // loop twice.
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    // Bottom cuts use BottomInsertLocation to place and orient the
                                    // detail.
                                    this.InsertDetailsBottom(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, topSeg, new VirtualBeam(beam), this.VertHoleSettings.BottomInsertLocation);
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Врезки в вертикальные стойки в данном проеме сверху 
        /// </summary>
        /// <param name="calculated"></param>
        public override void CutTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            // The whole top cut is skipped when CutTop is off in the current settings.
            if (this.VertHoleSettings.CutTop)
            {
                // Each top profile segment comes with the studs that cross it, in the same tuple
                // shape as the bottom case.
                foreach (var topSeg in calculated.GetTopIntersections())
                {
                    if (topSeg.Item2.Count > 0)
                    {
                        // The lowest beams on the top segment act as supports; this mirrors the
                        // bottom case, which takes the uppermost beams.
                        var tempRes = TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, topSeg.Item1.Seg, true);
                        if (tempRes != null)
                        {
                            foreach (var beam in tempRes)
                            {
                                // The same top/bottom validity filter is applied to each
                                // candidate, and every accepted beam triggers a separate
                                // InsertDetailsTop run.
                                if (IsValidForTopBottomCut(beam, VertHoleSettings))
                                {
                                    // Top cuts use TopInsertLocation.
                                    this.InsertDetailsTop(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, topSeg, new VirtualBeam(beam), this.VertHoleSettings.TopInsertLocation);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Врезки в горизонтальные элементы 
        /// </summary>
        /// <param name="calculated"></param>
        public override void CutHorAdditional(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ vecOfLeft)
        {
            // An exception outside the per-stud handling abandons all remaining
            // additional-horizontal cuts for this pass.
            try
            {
                // The wall frame's start-to-end direction is needed to pick the stud face to
                // insert on.
                XYZ _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                // Runs only when CutAdditionalHor is on in the current settings.
                if (this.VertHoleSettings.CutAdditionalHor)
                {
                    // Item1.Item1 of each tuple is the horizontal element, and Item2 lists the
                    // stud crossings along it.
                    foreach (var addInfo in calculated.GetAddhorIntersections(totalWallFrame,doc))
                    {
                        if (addInfo.Item2.Count > 0)
                        {
                            // The horizontal element is wrapped as the support beam shared by
                            // every stud crossing on it.
                            var tempRes = new VirtualBeam(addInfo.Item1.Item1);
                            if (tempRes != null)
                            {
                                // Offsets along the stud are measured along the frame's
                                // bottom-to-top direction, which replaces the incoming argument.
                                vecOfLeft = FrameBottomToTopDirection;
                                // The index i is kept because GetNextIndex and
                                // IsValidDistanceLength work on the crossing's position within the
                                // list.
                                for (int i = 0; i < addInfo.Item2.Count; i++)
                                {
                                    // Each stud has its own try, so a failure on one crossing
                                    // skips only that crossing.
                                    try
                                    {
                                        var verticalSeg = addInfo.Item2[i];
                                        // Resolves the stud family instance from the crossing; a
                                        // null result is rejected by IsHostStudValid.
                                        FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, verticalSeg, doc);
                                        if (IsHostStudValid(verticalBeam))
                                        {
                                            // сначала вычисляем точку вставки трубки, чтобы отразить ее относительно нужной грани
                                            XYZ vecOfLookin;
                                            // Chooses the stud face for the hole from the
                                            // additional-horizontal insert location and returns
                                            // the look-in direction, which CalculateInsertPoint
                                            // later uses as its face-search direction.
                                            FaceAndTransfom faceForInsert = PickFaceForInsert(verticalBeam, this.VertHoleSettings.AdditionalHorInsertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, addInfo.Item2[i].Item1, out vecOfLookin);
                                            OffsetFromType offsetFromLeftRight;
                                            int indexPow;
                                            // Returns the neighbour index used for spacing and
                                            // also outputs the offset side (left/right/center) and
                                            // a second neighbour index, indexPow.
                                            int nextPowIndex = GetNextIndex(i, addInfo.Item2.Count, tempRes, vecOfLeft, out offsetFromLeftRight, out indexPow, StudType.DetailsOnStud);
                                            // Checks the required minimum gap between this
                                            // crossing point and the neighbour crossing chosen
                                            // above.
                                            bool isValidMinCloseDistance = this.IsValidMinDistance(verticalSeg.Item1, addInfo.Item2, nextPowIndex, VertHoleSettings);
                                            // Checks openings using this stud's segment together
                                            // with the segments at both neighbour indices, so both
                                            // indices must be valid positions in the list.
                                            bool isValidCrossingOpenings = this.IsValidCrossOpenings(verticalSeg.Item2, addInfo.Item2[nextPowIndex].Item2, addInfo.Item2[indexPow].Item2, VertHoleSettings);
                                            if (isValidMinCloseDistance && isValidCrossingOpenings)
                                            {
                                                TwoBoundingPlanesOfElement boundary;

                                                // faceForInsert is passed by ref, so the face can be
                                                // swapped here for edge locations before the
                                                // projection below uses it.
                                                XYZ insertPoint = this.CalculateInsertPoint(vecOfLeft, addInfo.Item2, verticalSeg, tempRes, doc, this.VertHoleSettings.AdditionalHorInsertLocation, out boundary, offsetFromLeftRight, ref faceForInsert, vecOfLookin);
                                                // Checks this crossing's distance and length rule
                                                // for the chosen offset side before the point is
                                                // projected.
                                                if (IsValidDistanceLength(VertHoleSettings, addInfo.Item2, i, offsetFromLeftRight, true))
                                                {
                                                    // Snaps the computed point onto the chosen host
                                                    // face, so the validity checks below test the final
                                                    // position.
                                                    insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, tempRes, VertHoleSettings.AdditionalHorInsertLocation);
                                                    // проеверяем есть ли стойка или первая опорная точка +-offset под которую можно вставить в зазор
                                                    if (IsValidInsertPoint(insertPoint, faceForInsert, offsetFromLeftRight, tempRes, verticalBeam, this.VertHoleSettings.AdditionalHorInsertLocation, vecOfLeft)
                                                        && this.IsBeamLcIntersectingFaceFlane(tempRes, faceForInsert, verticalBeam, boundary, insertPoint, this.VertHoleSettings.AdditionalHorInsertLocation, StudType.INVALID))
                                                    {
                                                        // Inserts the hole and records it against the stud
                                                        // in the created-elements map.
                                                        AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, verticalSeg.Item2.Seg.UID, verticalBeam, faceForInsert, verticalSeg, insertPoint, vecOfLeft, offsetFromLeftRight, tempRes, true, this.VertHoleSettings.AdditionalHorInsertLocation), verticalBeam);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch { }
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
        /// Врезки в вертикальные стойки в данном перемычке 
        /// </summary>
        /// <param name="calculated"></param>
        public override void CutHeader(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ vecOfLeft, StudType headerStudType)
        {
            // The start-to-end direction is needed by PickFaceForInsert for each stud.
            XYZ _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

            // Requires that the settings cut this header stud type and also that openings are
            // included at all.
            if ((VertHoleSettings.IsSetToCut(headerStudType)) && VertHoleSettings.IncludeOpenings)
            {
                // The flag is true only when offsets are measured from the open face; it controls
                // how GetHeaderIntersections treats saw cuts.
                bool noCalculateOnSawCuts = VertHoleSettings.OffsetFrom == OffsetFromType.FromOpenFace;
                // Different header stud types can use different insert locations, so the location
                // is resolved once per call.
                InsertLocation headerInserLocation = VertHoleSettings.GetHeaderInsertLocation(headerStudType);
                // Each tuple pairs the header element (Item1) with the studs that cross it.
                foreach (var topSeg in calculated.GetHeaderIntersections(totalWallFrame,doc, headerStudType, noCalculateOnSawCuts))
                {
                    if (topSeg.Item2.Count > 0)
                    {
                        // The header itself is the support beam for every stud crossing it.
                        var tempRes = new VirtualBeam(topSeg.Item1);
                        // Unlike CutHorAdditional, the header must also pass the top/bottom
                        // validity filter before any stud on it is processed.
                        if (tempRes != null && IsValidForTopBottomCut(tempRes.Beam, VertHoleSettings))
                        {
                            // Offsets along the stud use the frame's bottom-to-top direction.
                            vecOfLeft = FrameBottomToTopDirection;
                            for (int i = 0; i < topSeg.Item2.Count; i++)
                            {
                                // A failure on one stud is discarded, and the loop goes on to the
                                // next crossing.
                                try
                                {
                                    var verticalSeg = topSeg.Item2[i];
                                    FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, verticalSeg, doc);
                                    if (IsHostStudValid(verticalBeam))
                                    {
                                        // сначала вычисляем точку вставки трубки, чтобы отразить ее относительно нужной грани
                                        XYZ vecOfLookin;
                                        // Face choice uses the header-specific insert location
                                        // instead of one of the fixed settings locations.
                                        FaceAndTransfom faceForInsert = PickFaceForInsert(verticalBeam, headerInserLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out vecOfLookin);
                                        OffsetFromType offsetType;
                                        int indexPow;
                                        // Gives the neighbour indices and the offset side used by
                                        // the spacing and openings checks that follow.
                                        int nextPowIndex = GetNextIndex(i, topSeg.Item2.Count, tempRes, vecOfLeft, out offsetType, out indexPow, StudType.DetailsOnStud);
                                        bool isValidMinCloseDistance = this.IsValidMinDistance(verticalSeg.Item1, topSeg.Item2, nextPowIndex, VertHoleSettings);
                                        // Both neighbour indices are read from the same crossing
                                        // list, so this line depends on GetNextIndex returning
                                        // in-range values.
                                        bool isVilidCrossingOpenings = this.IsValidCrossOpenings(verticalSeg.Item2, topSeg.Item2[nextPowIndex].Item2, topSeg.Item2[indexPow].Item2, VertHoleSettings);
                                        if (isValidMinCloseDistance && isVilidCrossingOpenings)
                                        {
                                            TwoBoundingPlanesOfElement boundary;
                                            // The boundary output describes the header's two side
                                            // planes and is checked later by
                                            // IsBeamLcIntersectingFaceFlane.
                                            XYZ insertPoint = this.CalculateInsertPoint(vecOfLeft, topSeg.Item2, verticalSeg, tempRes, doc, headerInserLocation, out boundary, offsetType, ref faceForInsert, vecOfLookin);
                                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetType, true))
                                            {
                                                // The point is projected onto the host face only
                                                // after the distance/length rule has passed.
                                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, tempRes, headerInserLocation);
                                                // проеверяем есть ли стойка или первая опорная точка +-offset под которую можно вставить в зазор
                                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetType, tempRes, verticalBeam, headerInserLocation, vecOfLeft) && this.IsBeamLcIntersectingFaceFlane(tempRes, faceForInsert, verticalBeam, boundary, insertPoint, headerInserLocation, StudType.INVALID))
                                                {
                                                    // A hole is created only when the insert point and
                                                    // the face-plane intersection checks both pass.
                                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, verticalSeg.Item2.Seg.UID, verticalBeam, faceForInsert, verticalSeg, insertPoint, vecOfLeft, offsetType, tempRes, true, headerInserLocation), verticalBeam);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Врезки в вертикальные стойки в данный подоконный брус 
        /// </summary>
        /// <param name="calculated"></param>
        public override void CutSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            // Sill cuts need both CutSill and IncludeOpenings to be on.
            if (this.VertHoleSettings.CutSill && this.VertHoleSettings.IncludeOpenings)
            {
                bool noCalculateOnSawCuts = this.VertHoleSettings.OffsetFrom == OffsetFromType.FromClosedFace ? true : true;
                // Each tuple pairs a sill opening segment with the studs that cross it.
                foreach (var topSeg in calculated.GetSillIntersections(totalWallFrame, doc, noCalculateOnSawCuts))
                {
                    if (topSeg.Item2.Count > 0)
                    {
                        // Only the first lowest beam of the segment is used; if there is none, the
                        // segment is skipped.
                        FamilyInstance tempRes = TotalFrameUtils.GetSegmentMostBottomBeam(doc, topSeg.Item1.Seg).FirstOrDefault();
                        if (tempRes != null && IsValidForTopBottomCut(tempRes, VertHoleSettings))
                        {
                            // Sill cuts use SillInsertLocation and share the per-stud chain in
                            // InsertDetailsSill.
                            InsertDetailsSill(doc, totalWallFrame, framingSymbol, _frameStartToEndDir, topSeg, new VirtualBeam(tempRes), this.VertHoleSettings.SillInsertLocation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the per-stud insertion chain for the studs crossing one sill segment, with
        /// supportBeam as the horizontal member; InsertDetailsTop and InsertDetailsBottom follow
        /// the same steps for their own segment types.
        /// </summary>
        protected void InsertDetailsSill(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft, Tuple<CurveAndFrameOpeningSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, VirtualBeam supportBeam, InsertLocation insertLocation)
        {

            // Offsets along the stud are taken along the frame's bottom-to-top direction, which
            // replaces the argument.
            vecOfLeft = FrameBottomToTopDirection;
            XYZ _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            // The crossings are processed in list order, because neighbour lookups depend on each
            // crossing's index.
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                // A failing stud is skipped silently, and the remaining crossings are still
                // handled.
                try
                {
                    var verticalSeg = topSeg.Item2[i];
                    FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, verticalSeg, doc);
                    if (IsHostStudValid(verticalBeam))
                    {
                        // сначала вычисляем точку вставки трубки, чтобы отразить ее относительно нужной грани
                        XYZ vecOfLookin;
                        // The face and look-in direction come from the sill insert location passed
                        // in by CutSill.
                        FaceAndTransfom faceForInsert = PickFaceForInsert(verticalBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out vecOfLookin);
                        OffsetFromType offsetType;
                        int indexPow;
                        // The sill beam is passed as the reference beam when the neighbour
                        // crossing and offset side are determined.
                        int nextPowIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out offsetType, out indexPow, StudType.DetailsOnStud);
                        bool isValidMinCloseDistance = this.IsValidMinDistance(verticalSeg.Item1, topSeg.Item2, nextPowIndex, VertHoleSettings);
                        bool isVilidCrossingOpenings = this.IsValidCrossOpenings(verticalSeg.Item2, topSeg.Item2[nextPowIndex].Item2, topSeg.Item2[indexPow].Item2, VertHoleSettings);
                        if (isValidMinCloseDistance && isVilidCrossingOpenings)
                        {
                            TwoBoundingPlanesOfElement boundary;
                            // Computes the raw insert point relative to the sill's side faces and
                            // the settings offset.
                            XYZ insertPoint = this.CalculateInsertPoint(vecOfLeft, topSeg.Item2, verticalSeg, supportBeam, doc, insertLocation, out boundary, offsetType, ref faceForInsert, vecOfLookin);
                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetType, true))
                            {
                                // Moves the computed point onto the selected host face before the
                                // point checks.
                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                                // Confirms that the projected point fits against the sill and the
                                // stud, and that the support beam meets the face plane within the
                                // computed boundary.
                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetType, supportBeam, verticalBeam, insertLocation, vecOfLeft) && this.IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, verticalBeam, boundary, insertPoint, insertLocation, StudType.INVALID))
                                {
                                    // The new hole is keyed to the stud it was cut into.
                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, verticalSeg.Item2.Seg.UID, verticalBeam, faceForInsert, verticalSeg, insertPoint, vecOfLeft, offsetType, supportBeam, true, insertLocation), verticalBeam);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }




        /// <summary>
        /// Врезки в стойки в верх
        /// </summary>
        /// <param name="totalWallFrame"></param>
        /// <param name="framingSymbol"></param>
        /// <param name="vecOfLeft"></param>
        /// <param name="topSeg"></param>
        /// <param name="supportBeam"></param>
        public void InsertDetailsTop(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft, Tuple<CurveAndTopProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, VirtualBeam supportBeam, InsertLocation insertLocation)
        {
            // Measures the offset along the frame's bottom-to-top direction; the passed-in value
            // is not used past this point.
            vecOfLeft = FrameBottomToTopDirection;
            XYZ _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

            // Index order matters because GetNextIndex and IsValidDistanceLength look at
            // neighbouring crossings.
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                // A failure here affects only the current stud.
                try
                {
                    var verticalSeg = topSeg.Item2[i];
                    FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, verticalSeg, doc);
                    // Studs that are null, or that lack the left/right flag when the settings
                    // require it, are skipped.
                    if (IsHostStudValid(verticalBeam))
                    {
                        // сначала вычисляем точку вставки трубки, чтобы отразить ее относительно нужной грани
                        XYZ vecOfLookin;
                        // Picks the stud face for a top cut, using the insert location passed by
                        // CutTop.
                        FaceAndTransfom faceForInsert = PickFaceForInsert(verticalBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out vecOfLookin);
                        OffsetFromType offsetType;
                        int indexPow;
                        // The top support beam decides which neighbour crossing is used and which
                        // side the offset is measured from.
                        int nextPowIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out offsetType, out indexPow, StudType.DetailsOnStud);
                        bool isValidMinCloseDistance = this.IsValidMinDistance(verticalSeg.Item1, topSeg.Item2, nextPowIndex, VertHoleSettings);
                        // Both the next and the indexPow crossings take part in the openings
                        // check.
                        bool isVilidCrossingOpenings = this.IsValidCrossOpenings(verticalSeg.Item2, topSeg.Item2[nextPowIndex].Item2, topSeg.Item2[indexPow].Item2, VertHoleSettings);
                        if (isValidMinCloseDistance && isVilidCrossingOpenings)
                        {
                            TwoBoundingPlanesOfElement boundary;
                            // The top support beam's side faces define the boundary and the
                            // starting point of the offset.
                            XYZ insertPoint = this.CalculateInsertPoint(vecOfLeft, topSeg.Item2, verticalSeg, supportBeam, doc, insertLocation, out boundary, offsetType, ref faceForInsert, vecOfLookin);
                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetType, true))
                            {
                                // Projection comes after the distance/length rule so that invalid
                                // crossings do no projection work.
                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetType, supportBeam, verticalBeam, insertLocation, vecOfLeft) && this.IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, verticalBeam, boundary, insertPoint, insertLocation, StudType.INVALID))
                                {
                                    // Each accepted top cut is inserted and recorded against its
                                    // stud.
                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, verticalSeg.Item2.Seg.UID, verticalBeam, faceForInsert, verticalSeg, insertPoint, vecOfLeft, offsetType, supportBeam, true, insertLocation), verticalBeam);
                                }
                            }
                        }
                    }
                }
                catch { }
            }
        }



        /// <summary>
        /// Врезки в стойки в низ
        /// </summary>
        /// <param name="totalWallFrame"></param>
        /// <param name="framingSymbol"></param>
        /// <param name="vecOfLeft"></param>
        /// <param name="topSeg"></param>
        /// <param name="supportBeam"></param>
        protected void InsertDetailsBottom(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, XYZ vecOfLeft, Tuple<CurveAndBottomProfileSegment, List<Tuple<XYZ, CurveAndVerticalSegment>>> topSeg, VirtualBeam supportBeam, InsertLocation insertLocation)
        {

            // The bottom-to-top frame direction is used as the offset axis.
            vecOfLeft = FrameBottomToTopDirection;
            XYZ _frameStartToEndDir = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
            // Crossings are walked by index for the neighbour lookups below.
            for (int i = 0; i < topSeg.Item2.Count; i++)
            {
                // Per-stud isolation: an exception skips only this crossing.
                try
                {
                    var verticalSeg = topSeg.Item2[i];
                    FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, verticalSeg, doc);
                    if (IsHostStudValid(verticalBeam))
                    {
                        // сначала вычисляем точку вставки трубки, чтобы отразить ее относительно нужной грани
                        XYZ vecOfLookin;
                        // Picks the stud face for a bottom cut with the location supplied by
                        // CutBottom.
                        FaceAndTransfom faceForInsert = PickFaceForInsert(verticalBeam, insertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, _frameStartToEndDir, topSeg.Item2[i].Item1, out vecOfLookin);
                        OffsetFromType offsetType;
                        int indexPow;
                        // Gets the neighbour index, the offset side and indexPow relative to the
                        // bottom support beam.
                        int nextPowIndex = GetNextIndex(i, topSeg.Item2.Count, supportBeam, vecOfLeft, out offsetType, out indexPow, StudType.DetailsOnStud);

                        bool isValidMinCloseDistance = this.IsValidMinDistance(verticalSeg.Item1, topSeg.Item2, nextPowIndex, VertHoleSettings);
                        bool isVilidCrossingOpenings = this.IsValidCrossOpenings(verticalSeg.Item2, topSeg.Item2[nextPowIndex].Item2, topSeg.Item2[indexPow].Item2, VertHoleSettings);
                        // Both the spacing check and the openings check must pass before any point
                        // is computed.
                        if (isValidMinCloseDistance && isVilidCrossingOpenings)
                        {
                            TwoBoundingPlanesOfElement boundary;
                            // Computes the insert point against the bottom support beam's faces.
                            XYZ insertPoint = this.CalculateInsertPoint(vecOfLeft, topSeg.Item2, verticalSeg, supportBeam, doc, insertLocation, out boundary, offsetType, ref faceForInsert, vecOfLookin);
                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetType, true))
                            {
                                // Places the point on the chosen host face.
                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, supportBeam, insertLocation);
                                // Checks that the point fits and that the support beam crosses the
                                // face plane inside the boundary.
                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetType, supportBeam, verticalBeam, insertLocation, vecOfLeft) && this.IsBeamLcIntersectingFaceFlane(supportBeam, faceForInsert, verticalBeam, boundary, insertPoint, insertLocation, StudType.INVALID))
                                {
                                    // Adds the created bottom detail to the created-elements map
                                    // under its stud.
                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, verticalSeg.Item2.Seg.UID, verticalBeam, faceForInsert, verticalSeg, insertPoint, vecOfLeft, offsetType, supportBeam, true, insertLocation), verticalBeam);
                                }
                            }
                        }
                    }
                }
                catch {}
            }
        }



        #region CutStub

        /// <summary>
        /// Врезки в вертикальные стойки в ригелях (ноггингах)
        /// </summary>
        /// <param name="calculated"></param>
        public override void CutNogging(Document doc, TotalFrame totalWallFrame, FamilySymbol framingSymbol, CalculatedOuterProfile calculated, XYZ _frameStartToEndDir)
        {
            // Nogging cuts run only when CutNogging is on.
            if (this.VertHoleSettings.CutNogging)
            {
                // Offsets are measured along the frame's bottom-to-top direction.
                XYZ vecOfLeft = FrameBottomToTopDirection;
                // The wall start-to-end direction is used to choose the stud face.
                XYZ vecStartToEnd = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                // The look-in direction is declared once and overwritten by PickFaceForInsert for
                // each stud.
                XYZ vecOfLookin;
                // Collects every nogging segment of the frame; the profile then intersects them
                // with the studs.
                var nogs = SegmentsInFameExtensions.GetAllNoggingSegments(totalWallFrame, null);
                // Each tuple holds a nogging segment and the studs that cross it.
                foreach (var topSeg in calculated.GetNoggingsIntersections(nogs))
                {
                    if (topSeg.Item2.Count > 0)
                    {
                        // Only the first beam found on the nogging segment acts as the support; a
                        // segment without beams is skipped.
                        var tempRes = topSeg.Item1.GetAllBeams(doc).FirstOrDefault();
                        if (tempRes != null)
                        {
                            // One VirtualBeam wraps the nogging and is reused for all of its stud
                            // crossings.
                            VirtualBeam nogBeam = new VirtualBeam(tempRes);
                            for (int i = 0; i < topSeg.Item2.Count; i++)
                            {
                                // An exception on one stud is discarded and the loop moves on.
                                try
                                {
                                    var verticalSeg = topSeg.Item2[i];
                                    FamilyInstance verticalBeam = GetVerticalBeam(vecOfLeft, verticalSeg, doc);
                                    // The stud must exist and meet the left/right requirement
                                    // before any geometry is computed.
                                    if (IsHostStudValid(verticalBeam))
                                    {
                                        // сначала вычисляем точку вставки трубки, чтобы отразить ее относительно нужной грани
                                        FaceAndTransfom faceForInsert = PickFaceForInsert(verticalBeam, this.VertHoleSettings.NoggingInsertLocation, totalWallFrame.CommonWallFrameInfo.FrameV, vecStartToEnd, topSeg.Item2[i].Item1, out vecOfLookin);
                                        OffsetFromType offsetType;
                                        int indexPow;
                                        // The nogging beam is the reference for the neighbour and
                                        // offset-side logic.
                                        int nextPowIndex = GetNextIndex(i, topSeg.Item2.Count, nogBeam, vecOfLeft, out offsetType, out indexPow, StudType.DetailsOnStud);

                                        bool isValidMinCloseDistance = this.IsValidMinDistance(verticalSeg.Item1, topSeg.Item2, nextPowIndex, VertHoleSettings);
                                        // Openings are checked using this stud and the two
                                        // neighbour crossings.
                                        bool isVilidCrossingOpenings = this.IsValidCrossOpenings(verticalSeg.Item2, topSeg.Item2[nextPowIndex].Item2, topSeg.Item2[indexPow].Item2, VertHoleSettings);
                                        if (isValidMinCloseDistance && isVilidCrossingOpenings)
                                        {
                                            TwoBoundingPlanesOfElement boundary;
                                            // Computes the insert point using the nogging's side
                                            // faces and NoggingInsertLocation.
                                            XYZ insertPoint = this.CalculateInsertPoint(vecOfLeft, topSeg.Item2, verticalSeg, nogBeam, doc, this.VertHoleSettings.NoggingInsertLocation, out boundary, offsetType, ref faceForInsert, vecOfLookin);
                                            if (IsValidDistanceLength(VertHoleSettings, topSeg.Item2, i, offsetType, true))
                                            {
                                                // Projects the point onto the chosen stud face.
                                                insertPoint = ProjectInsertPointOnHostFace(faceForInsert, insertPoint, nogBeam, VertHoleSettings.NoggingInsertLocation);
                                                // проеверяем есть ли стойка или первая опорная точка +-offset под которую можно вставить в зазор
                                                if (IsValidInsertPoint(insertPoint, faceForInsert, offsetType, nogBeam, verticalBeam, this.VertHoleSettings.NoggingInsertLocation, vecOfLeft) 
                                                    && this.IsBeamLcIntersectingFaceFlane(nogBeam, faceForInsert, verticalBeam, boundary, insertPoint,this.VertHoleSettings.NoggingInsertLocation, StudType.INVALID))
                                                {
                                                    // Inserts and records the nogging cut for this stud.
                                                    AddToCreatedDictionary(InsertHole(doc, totalWallFrame, framingSymbol, verticalSeg.Item2.Seg.UID, verticalBeam, faceForInsert, verticalSeg, insertPoint, vecOfLeft, offsetType, nogBeam, true, this.VertHoleSettings.NoggingInsertLocation), verticalBeam);
                                                }
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Рассчитывает точку вставки под деталь в стойке
        /// а также проеверяет есть ли стойка или первая опорная точка +- offset под которую можно вставить в зазор
        /// </summary>
        /// <param name="vecOfLeft"></param>
        /// <param name="topSeg"></param>
        /// <param name="intersect"></param>
        /// <param name="supportBeam"></param>
        /// <param name="doc"></param>      
        public XYZ CalculateInsertPoint(XYZ vecOfLeft, List<Tuple<XYZ, CurveAndVerticalSegment>> topSeg, Tuple<XYZ, CurveAndVerticalSegment> intersect, VirtualBeam supportBeam, Document doc, InsertLocation insertLocation, out TwoBoundingPlanesOfElement boundary,
           OffsetFromType offsetTypeLeftRightOrCenter, ref FaceAndTransfom faceForInsert, XYZ faceSearchDirection)
        {
            // boundary stays null when supportBeam is null, and verticalBeamTEMP is cleared so
            // that no earlier support beam remains in it during this computation.
            boundary = null;
            this.verticalBeamTEMP = null;

            // Starts from the raw crossing point; each branch below may replace it with a point on
            // a face or a shifted point.
            var point = intersect.Item1;
            // The stud is resolved again from the crossing so that face intersections can be taken
            // on it.
            var verticalBeam = GetVerticalBeam(vecOfLeft, intersect, doc);
            // вычисляем границы стойки, чтобы не вставить трубку слишком близко к краю

            if (supportBeam != null)
            {
                Transform transfFaceAndBeams = null;
                // Gets every face of the support beam together with the transform into model
                // coordinates.
                var leftRightBoundaryFaces = FaceUtils.GetFacesAll(supportBeam.Beam, out transfFaceAndBeams, true);
                // Faces whose normals follow the support beam's facing orientation form one side,
                // and the negated orientation gives the other side.
                XYZ vecToFind = supportBeam.GetFacingOrientation();
                var leftBoundaryFaces = DetailsUpdaterBase.FindPlannarFacesByDirection(doc, ref vecToFind, transfFaceAndBeams, leftRightBoundaryFaces, false);
                vecToFind = supportBeam.GetFacingOrientation().Negate();
                var rightBoundaryFaces = DetailsUpdaterBase.FindPlannarFacesByDirection(doc, ref vecToFind, transfFaceAndBeams, leftRightBoundaryFaces, false);
                // Sorting by area and taking Last picks the largest face on each side; if a side
                // has no matching face, Last throws and the caller's per-stud catch skips the
                // stud.
                leftBoundaryFaces = leftBoundaryFaces.OrderBy(x => x.Area).ToList();
                rightBoundaryFaces = rightBoundaryFaces.OrderBy(x => x.Area).ToList();
                PlanarFace leftfaceMost = leftBoundaryFaces.Last();
                PlanarFace rightFaceMost = rightBoundaryFaces.Last();
                XYZ vecOfLeftBeamNormal, leftFaceRe;
                // Face normals and origins are converted to model coordinates so they can be
                // compared with vecOfLeft and intersected with the stud.
                DetailsUpdaterBase.GetFaceNormalAndOriginInModelCoordinates(transfFaceAndBeams, leftfaceMost, out vecOfLeftBeamNormal, out leftFaceRe);
                XYZ vecOfRightBeamNormal, rightFaceRe;
                DetailsUpdaterBase.GetFaceNormalAndOriginInModelCoordinates(transfFaceAndBeams, rightFaceMost, out vecOfRightBeamNormal, out rightFaceRe);

                // The two side planes form the boundary output that IsBeamLcIntersectingFaceFlane
                // later checks.
                boundary = new TwoBoundingPlanesOfElement(new PlannarFaceData(vecOfLeftBeamNormal, leftFaceRe), new PlannarFaceData(vecOfRightBeamNormal, rightFaceRe));




                // With the location-line option on, the start point is the intersection on the
                // stud along vecOfLeft, and the support beam's faces are not used for it.
                if (VertHoleSettings.OffsetFromLocationLine)
                {
                    point = DetailsUpdaterBase.GetIntersectionPointOnFaceByLine(verticalBeam, vecOfLeft, point);
                }
                else if ((leftfaceMost != null))
                {
                    // Web-face mode snaps the point directly onto one of the support beam's side
                    // faces where that face meets the stud.
                    if (VertHoleSettings.ConnectToWebFaces)
                    {
                        // Checks whether the "left" face's normal points along vecOfLeft; this
                        // picks which of the two face choices below applies.
                        if (VectorUtils.IsVectorPointingToSide(vecOfLeftBeamNormal, vecOfLeft, 0))
                        {
                            // LEFT
                            // Левый offset - от левого края
                            // Правый offset - от правого края
                            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                            {
                                // от правого края стойки
                                leftfaceMost = rightFaceMost;
                                // Switches to the opposite side face and recomputes its normal and
                                // origin in model coordinates, so the point lands on the far side
                                // of the support beam.
                                DetailsUpdaterBase.GetFaceNormalAndOriginInModelCoordinates(transfFaceAndBeams, leftfaceMost, out vecOfLeftBeamNormal, out leftFaceRe);
                                // Intersects the stud with the plane of the face now selected.
                                point = this.GetIntersectionPointOnFace(verticalBeam, vecOfLeftBeamNormal, leftFaceRe);

                            }
                            else
                            {
                                // от левого края
                                point = this.GetIntersectionPointOnFace(verticalBeam, vecOfLeftBeamNormal, leftFaceRe);
                            }
                        }
                        else
                        {
                            // Не LEFT. Зеркало от предидушего случая
                            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromCenter)
                            {
                                // от правого края стойки
                                leftfaceMost = rightFaceMost;
                                // In the mirrored orientation the opposite face is taken for the
                                // FromCenter side instead of FromLeft.
                                DetailsUpdaterBase.GetFaceNormalAndOriginInModelCoordinates(transfFaceAndBeams, leftfaceMost, out vecOfLeftBeamNormal, out leftFaceRe);
                                // The stud is intersected with that replacement face.
                                point = this.GetIntersectionPointOnFace(verticalBeam, vecOfLeftBeamNormal, leftFaceRe);
                            }
                            else
                            {
                                // от левого края
                                point = this.GetIntersectionPointOnFace(verticalBeam, vecOfLeftBeamNormal, leftFaceRe);
                            }
                        }
                    }
                    else
                    {
                        // Without web faces, the point starts on the first side face and may then
                        // be pushed across the support beam by the value from GetB.
                        var pointOnCurve = this.GetIntersectionPointOnFace(verticalBeam, vecOfLeftBeamNormal, leftFaceRe);
                        // Uses the smallest angle between the support beam's location curve and
                        // the frame's start-to-end direction, so a sloped support moves the point
                        // further.
                        double supportBeamAngle = AngleUtils.GetMinAngle(supportBeam.GetVectorOfLocationCurve(), this.FrameStartToEndDirection);
                        // Gives the shift direction: against vecOfLeft when the left face points
                        // along it, and along vecOfLeft in the mirrored case.
                        if (VectorUtils.IsVectorPointingToSide(vecOfLeftBeamNormal, vecOfLeft, 0))
                        {
                            // LEFT 
                            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
                            {
                                // A support perpendicular to the frame direction needs no slope
                                // correction.
                                if (AngleUtils.IsAnglePerpendicular(supportBeamAngle))
                                {

                                    // Moves the point against vecOfLeft by exactly the value from
                                    // GetB.
                                    point = pointOnCurve + vecOfLeft.Negate() * (supportBeam.GetB());
                                }
                                else
                                {
                                    // A sloped support divides by the cosine, for example 0.3 at a
                                    // 30° angle (π/6 rad): 0.3 / 0.866 ≈ 0.346.
                                    point = pointOnCurve + vecOfLeft.Negate() * (supportBeam.GetB() / Math.Cos(supportBeamAngle));
                                }
                            }
                            else
                            {
                                // For the other offset sides the point stays on the first side
                                // face.
                                point = pointOnCurve;
                            }
                        }
                        else
                        {
                            // Не LEFT. Зеркало от предидушего случая
                            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromCenter)
                            {
                                // In the mirrored case the shift applies for FromCenter and goes
                                // along vecOfLeft.
                                if (AngleUtils.IsAnglePerpendicular(supportBeamAngle))
                                {
                                    // Perpendicular support: a plain shift by the value from GetB
                                    // along vecOfLeft.
                                    point = pointOnCurve + vecOfLeft * (supportBeam.GetB());
                                }
                                else
                                {
                                    // Sloped support: the same cosine correction as the left-side
                                    // branch.
                                    point = pointOnCurve + vecOfLeft * (supportBeam.GetB() / Math.Cos(supportBeamAngle));
                                }
                            }
                            else
                            {
                                // Other offset sides keep the face point unchanged.
                                point = pointOnCurve;
                            }
                        }
                    }
                }
            }

            // The support beam is stored in the shared field, which is null if no support beam was
            // passed, for code that runs after this computation.
            this.verticalBeamTEMP = supportBeam;

            // Adds the settings offset along vecOfLeft; with Offset 0.1 and a point at height 10
            // on an upward vecOfLeft, the result is 10.1.
            XYZ insertPointRes = point + vecOfLeft * (VertHoleSettings.Offset);
            // FromLeft reverses the offset, so the same example gives 9.9.
            if (offsetTypeLeftRightOrCenter == OffsetFromType.FromLeft)
            {
                insertPointRes = point + vecOfLeft.Negate() * (VertHoleSettings.Offset);
            }

            XYZ facingOfDetailsMustPointTo = null;
            // The extra shift toward an edge is applied only for insert locations that lie on an
            // edge.
            if (insertLocation.IsLocationOnEdge())
            {
                // Edge locations start from the direction opposite to FacingOfDetailsMustPointTo.
                facingOfDetailsMustPointTo = FacingOfDetailsMustPointTo.Negate();
                if (insertLocation.IsLocationOnFrontEdge())
                {
                    // The front edge flips it back, so front-edge details move along
                    // FacingOfDetailsMustPointTo and other edges move against it.
                    facingOfDetailsMustPointTo = facingOfDetailsMustPointTo.Negate();
                }
          

                // The shift is half of the stud dimension that lies along that direction, using
                // GetB when the stud's facing is parallel to it (either sign) and GetH otherwise.
                if (VectorUtils.IsVectorsEqualAnySide(verticalBeam.GetFacingOrientation(), facingOfDetailsMustPointTo))
                {
                    // For example, a GetB value of 0.15 moves the point 0.075 toward the edge.
                    insertPointRes = insertPointRes + facingOfDetailsMustPointTo * verticalBeam.GetB() / 2;
                }
                else
                {
                    insertPointRes = insertPointRes + facingOfDetailsMustPointTo * verticalBeam.GetH() / 2;
                }
            }

            // Adjusts the point for the stud's and support beam's top justification, with the flag
            // set to true.
            insertPointRes = MoveInsertPointIfTopJustigication(verticalBeam, supportBeam, insertPointRes, true);
      
            
            // Пересчет плоскости вставки под корректировку положения надреза если выбрано расположение на фланце
            DetailsUpdaterBase.IfOnEdgeRecalculateFace(doc, insertLocation, ref faceForInsert, verticalBeam, insertPointRes, faceSearchDirection, facingOfDetailsMustPointTo);




            // By this point, for edge locations, faceForInsert may already have been recomputed by
            // the call above, and the caller projects this point onto that face.
            return insertPointRes;
        }

        #endregion

        /// <summary>
        /// Returns false for a null stud; when the settings require left/right studs, it also needs
        /// the stud's LEFT_SIDE or RIGHT_SIDE parameter to read true, and otherwise any non-null
        /// stud qualifies.
        /// </summary>
        private bool IsHostStudValid(FamilyInstance hostStud)
        {
            return hostStud != null && (!VertHoleSettings.AddDetailsOnlyIfVerticalElementHasLeftRight || GetParameterValueAsBooleanNotNullable(hostStud, GLOBAL_PARAMETERS.LEFT_SIDE) || GetParameterValueAsBooleanNotNullable(hostStud, GLOBAL_PARAMETERS.RIGHT_SIDE));
        }

    }
}
