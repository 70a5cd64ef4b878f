/*
 * Splits a sheathing part in ordered rounds chosen by each division curve's Tag. Tag "0" splits
 * the original part. Then "1" or "SplitOnOpeningSide", then "2", then "3" split every part whose
 * most-parent part is the original, each curve first trimmed to that part's profile. Curves with
 * any other tag are not used. After the tagged rounds, a smart-walls pass splits those descendants
 * again through NRoundsPartSpliter, but only when the split settings defer it and the split tab is
 * enabled. Split wraps Revit's PartUtils.DivideParts and regenerates the document, and failures in
 * splitting, trimming and the smart-walls pass are swallowed.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.InsertElements;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.PartIntersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.SmartWalls;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.PartSplitter;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;

public class PartSplitTwoRoundsByPriority
{
    private readonly FramingHost FrameHost;
    /// <summary>
    /// Passed unchanged into the SmartWallsIntegration built after the tagged rounds.
    /// </summary>
    readonly Func<SheathingOpeningType, Dictionary<SheathingOpeningType, SheathingOpeningLayerSettings>, double, string, OpeningWidthSettings> _getOpeningSettings;
    private readonly Document Doc;
    public PartSplitTwoRoundsByPriority(FramingHost frameHost, Func<SheathingOpeningType, Dictionary<
                                            SheathingOpeningType, SheathingOpeningLayerSettings>, double, string,
                                            OpeningWidthSettings> getOpeningSettings)
    {
        FrameHost=frameHost;
        Doc=FrameHost.Document;
        _getOpeningSettings=getOpeningSettings;
    }

    public void TwoRoundsByPriority(Part sheetingPart, PartJoinInfo partJoinInfo,
                                    XYZ starToEndDirection,
                                    SheathingLayout sheathingLayout,
                                    PartConnectionSettings startConnectionSettings,
                                    PartConnectionSettings endConnectionSettings,
                                    List<SplittingCurve> divisionCurves,
                                    PartOrSheathingConfiguration sheathingConfig)
    {
        // Removes curves that SplittingCurveComparer treats as equal, so the same cut is not
        // requested twice in a round.
        divisionCurves = divisionCurves.Distinct(new
                                          SplittingCurveComparer()).ToList();


        var firstRoundSplitCurves =divisionCurves.Where(x => x.Tag == "0").ToList();
        bool isFirstRoundCurves = firstRoundSplitCurves.Any();

        var secondRoundCurves =
            divisionCurves.Where(x => x.Tag == "1" || x.Tag == "SplitOnOpeningSide").ToList();
        var isSecondRoundCurves = secondRoundCurves.Any();


        var thirdRoundCurves =
            divisionCurves.Where(x => x.Tag == "2").ToList();
        var isThirdRoundCurves = thirdRoundCurves.Any();

        var fourthRoundCurves =
            divisionCurves.Where(x => x.Tag == "3").ToList();
        var isFourthRoundCurves = fourthRoundCurves.Any();

        if (isFirstRoundCurves)
        {
            // The first round divides the original part directly; later rounds work on the pieces
            // that descend from it.
            Split(sheetingPart, firstRoundSplitCurves);

            // Division profiles are applied only to the first-round cuts, and only when the layout
            // asks for profiles taken from the split stud.
            if (sheathingLayout.ApplyDivisionProfileFromSplitStud)
            {
                var divisionProfileSplit =
                    new PartDivisionProfilesOnSides(sheetingPart, FrameHost.Fv,
                                                    FrameHost.ParentHost.GetHostObjectOrigin());
                divisionProfileSplit.ApplyDifferentDivisionProfilesOnSides(firstRoundSplitCurves);
            }

            SetBuildInPlaceForSplitterPart(sheetingPart, starToEndDirection, startConnectionSettings,
                                           endConnectionSettings, partJoinInfo);
        }

        if (isSecondRoundCurves)
        {
            // Selects every host part whose most-parent part is the original, which is how the
            // pieces from earlier rounds are reached.
            var secondLayerSheathingParts = FrameHost.ParentHost.GetAllParts().Where(
                                                         x => x.GetPartsMostParentPart().Id ==
                                                              sheetingPart.Id);

            foreach (var second in secondLayerSheathingParts)
            {
                // Each descendant gets its own trimmed copies of the round's curves, because a
                // curve that misses one piece may cross another.
                var validSecondRoundCurvers = GetValidCurvers(second, secondRoundCurves);

                // Gap and division profile are not set for this round, unlike rounds three and
                // four.
                Split(second, validSecondRoundCurvers);
                SetBuildInPlaceForSplitterPart(second, starToEndDirection, startConnectionSettings,
                                               endConnectionSettings, partJoinInfo);
            }
        }

        if (isThirdRoundCurves)
        {

            var thirdlSheathingParts = FrameHost.ParentHost.GetAllParts().Where(
                                                    x => x.GetPartsMostParentPart().Id ==
                                                         sheetingPart.Id);
            
            foreach (var third in thirdlSheathingParts)
            {
                var validThirdRoundCurvers = GetValidCurvers(third, thirdRoundCurves);

                var partMaker = Split(third, validThirdRoundCurvers);
                SetBuildInPlaceForSplitterPart(third, starToEndDirection, startConnectionSettings,
                                               endConnectionSettings, partJoinInfo);

                // All returns true for an empty list. A piece with no valid curves therefore takes
                // the horizontal branch, with the null PartMaker that Split returns for no curves.
                if (validThirdRoundCurvers.All(splitCurve =>
                                                   VectorUtils.IsVectorsEqualAnySide(
                                                       VectorUtils.GetVectorOfCurve(
                                                           splitCurve.SplitCurve),
                                                       FrameHost.Fv.LeftToRight)))
                {
                    // All cuts run parallel to left-to-right in either sense, so they are treated
                    // as horizontal joints.
                    PartSplittingUtils.SetHorizontalGapAndDivisionProfile(partMaker, sheathingLayout);
                }
                else
                {
                    PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker,
                                                                        sheathingLayout);
                }
            }
        }

        if (isFourthRoundCurves)
        {
            var fourthSheathingParts = FrameHost.ParentHost.GetAllParts().Where(
                                                    x => x.GetPartsMostParentPart().Id ==
                                                         sheetingPart.Id);
            
            foreach (var fourth in fourthSheathingParts)
            {
                var validFourthRoundCurvers = GetValidCurvers(fourth, fourthRoundCurves);
                var partMaker = Split(fourth, validFourthRoundCurvers);
                SetBuildInPlaceForSplitterPart(fourth, starToEndDirection, startConnectionSettings,
                                               endConnectionSettings, partJoinInfo);
                if (validFourthRoundCurvers.All(splitCurve =>
                                                    VectorUtils.IsVectorsEqualAnySide(
                                                        VectorUtils.GetVectorOfCurve(
                                                            splitCurve.SplitCurve),
                                                        FrameHost.Fv.LeftToRight)))
                {
                    PartSplittingUtils.SetHorizontalGapAndDivisionProfile(partMaker, sheathingLayout);
                }
                else
                {
                    PartSplittingUtils.SetVerticalGapAndDivisionProfile(partMaker, sheathingLayout);
                }
            }
        }
        
        
        // Built fresh from the configuration's split settings, independently of the integration
        // used while the curves were generated.
        var smartWallsIntegration=new SmartWallsIntegration(sheathingConfig.GetSplitSettings(), Doc, _getOpeningSettings);



        // Runs only when smart-walls splitting was deferred until frame splitting finished;
        // PartSplitByBeamsOneGo skips these curves in that case.
        if (smartWallsIntegration.Settings?.SplitBySmartWallsLogicAfterFrameFinishedSplitting==true)
        {
            if (smartWallsIntegration.Settings?.IsSplitTabEnabled==true)
            {
                try
                {
                    GlobalTransaction.CommitTransactionWallPlus();
                    // ToList fixes the set of pieces before splitting starts, so pieces created
                    // inside the loop are not split again here.
                    var partsToSplit = FrameHost.ParentHost.GetAllParts()
                                                .Where(x => x.GetPartsMostParentPart().Id == sheetingPart.Id)
                                                .ToList();


                    foreach (var part in partsToSplit)
                    {
                        // The part's bounding planes along bottom-to-top supply both the start
                        // origin and the bounds for the smart-walls curves.
                        var bp = part.GetFromElementByDirection(FrameHost.Fv.BottomToTop);
                        var smartSplits = smartWallsIntegration.
                            SplitBySmartWallsSettings(part, bp.Plane1.Origin,bp);


                        // A new splitter per part, using the layout variant returned by
                        // GetModifiedSheathingLayoutForMerger.
                        var partSplitter=new NRoundsPartSpliter(FrameHost, startConnectionSettings,
                                                                endConnectionSettings, partJoinInfo,
                                                                starToEndDirection,
                                                                sheathingLayout.
                                                                    GetModifiedSheathingLayoutForMerger());

                        
                        partSplitter.SplitNRounds(part, smartSplits, SplitPriorityMode.VerticaFirst);
                    }
                    
                }
                catch
                {
                    
                }
            }
        }



    }

    /// <summary>
    /// Keeps only the curves that lie inside the part's profile, each replaced by a clone stretched
    /// to the start and end points the intersector reports. On any exception, returns the full,
    /// untrimmed input list.
    /// </summary>
    List<SplittingCurve> GetValidCurvers(Part secondRoundPart, List<SplittingCurve> secondRoundCurves)
    {
        try
        {
            var secondRoundIntercector=new PartPofileIntersector(secondRoundPart, FrameHost.Fv);

            var validCurves = new List<SplittingCurve>();
            foreach (var splitCurve in secondRoundCurves)
            {

                if (secondRoundIntercector.IsCurveInsideProfile(splitCurve.SplitCurve, out var start,
                                                                out var end))
                {
                    // Cloning leaves the shared round curve unchanged, so the next part is tested
                    // against the original geometry rather than a curve already fitted to this
                    // one.
                    var clonedSplitCurve = splitCurve.CloneSplittingCurve();
                    clonedSplitCurve.SplitCurve = CurveUtils.LenthenCurve(splitCurve.SplitCurve, start, end);
                    validCurves.Add(clonedSplitCurve);
                }
            }

            return validCurves;
        }
        catch
        {
            
        }

        return secondRoundCurves;
    }

    /// <summary>
    /// Divides one part by the given curves and returns the resulting PartMaker. Returns null when
    /// the list is empty or when dividing throws.
    /// </summary>
    PartMaker Split(Part sheetingPart, List<SplittingCurve> divisionCurves)
    {
        PartMaker? partMaker = null;

        try
        {
            if (divisionCurves.Any())
            {
                // Left empty, so the division uses only the sketched curves and no intersecting
                // reference elements.
                var idsToSplit = new List<ElementId>();

                // The sketch plane has the frame normal as its normal and passes through the host
                // origin, so the curves are projected onto the frame's face plane.
                var dsp = PartUtilities.GetPartDivisionSketchPlane(Doc,PlaneUtils.NewPlane(FrameHost.Fv.Normal,
                                                                                           FrameHost.ParentHost.
                                                                                               GetHostObjectOrigin()));
                var partIds=new List<ElementId>{sheetingPart.Id};
                partMaker = PartUtils.DivideParts(Doc, partIds,
                                                  idsToSplit,
                                                  PartSplitter.GetDivisionCurves(divisionCurves),
                                                  dsp.Id);

                // Regenerating makes the new pieces and their geometry available to the next
                // round's part lookup and profile intersection.
                DocumentRefreshUtils.RegenerateDocument(Doc);
            }
        }
        catch
        {

        }

        return partMaker;
    }
}
