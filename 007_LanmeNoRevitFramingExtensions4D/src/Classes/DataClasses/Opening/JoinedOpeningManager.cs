namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
{
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using Ac.Mui;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Geometry.Comparers;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Revit.FramingExtensions4D.Frame;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using LanmeNo.Utilities.SerializationUtils;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using Autodesk.Revit.UI;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using System;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    using System.Windows.Forms;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    /// <summary>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    /// Class for managing the joining process of openings
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    /// </summary>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    public class JoinedOpeningManager
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// <summary>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// The joins
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// </summary>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public List<JoinedOpenig> OpeningJoins = new List<JoinedOpenig>();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// <summary>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// Handles the joining process by storing the join in BuildingPro extenrded data of FrameHost
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// and adding shared parameter "Joined Opening" to each Frame Opening in the OpeningJoin
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// </summary>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// <param name="uiDoc">the uidocument</param>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        /// <returns>the result of operation</returns>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public static Result PromtToJoinOpenings(UIDocument uiDoc)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            Result result = Result.Cancelled;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                List<Element> openings = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, new OpeningSelectionFilter(true, false), Localization.GetString("messageSelectOpening"));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (openings.Count > 0)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (openings.Count == 1)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        SelectionUtils.ClearSelection(uiDoc);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        openings.AddRange(SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, new OpeningSelectionFilter(true, false), Localization.GetString("messageSelectOpening")));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (openings.Distinct(new ElementComparer<Element>()).ToList().Count == openings.Count)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        if (openings.Count > 1)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            Element host = null;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            foreach (Element opening in openings)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                Element temp = opening.GetHostElement();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                if (temp == null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOpeningsFromSameFrame"), MessageBoxIcon.Warning, true, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    return Result.Cancelled;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                if (host == null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    host = temp;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    continue;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                if (host.Id != temp.Id)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOpeningsFromSameFrame"), MessageBoxIcon.Warning, true, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    return Result.Cancelled;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            if (host != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                FramingHost frameHost = new FramingHost(host);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                JoinedOpeningManager jom = GetPersisted(frameHost);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                if (jom.JoinOpenings(openings))
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    jom.PersistOn(frameHost);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    jom.SetInfoParameters(host.Document);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageOpeningsSuccessfullyJoined"), MessageBoxIcon.Warning, true, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    result = Result.Succeeded;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            else
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOpeningsFromSameFrame"), MessageBoxIcon.Warning, true, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    else
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectDifferentOpenings"), MessageBoxIcon.Warning, true, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        return Result.Cancelled;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return result;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public static Result PromtToAutoJoinOpenings(UIDocument uiDoc)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            Result result = Result.Succeeded;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter selFilter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_Walls, null, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                List<HostObject> selectedHosts = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, selFilter, Localization.GetString("globalCaptionSelectFrameHostToJoinOpenings")).Cast<HostObject>().ToList();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (selectedHosts.Count > 0)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    foreach (var host in selectedHosts)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        AutoJoinFrameHostOpenings(new FramingHost(host), uiDoc);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return result;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public static void AutoJoinFrameHostOpenings(FramingHost frameHost, UIDocument uiDoc)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                Disjoin(uiDoc.Document, frameHost);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                FrameVectors frameVectors = frameHost.Fv;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                List<List<string>> openingsToJoin = new List<List<string>>();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                List<FrameOpeningInfo> openingInfos = GetFrameOpeningInfos(frameHost, frameVectors);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                OpeningsInSameHoleManager os = new OpeningsInSameHoleManager(frameHost.Fv);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                openingInfos = os.FilterOutOpeningsInSameHoleAndWithVerticalJoins(openingInfos);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                openingInfos = FilterOutOpeningsWithComplexHeaders(openingInfos);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (openingInfos.Count > 1)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    GetAutoJoinDeltas(frameHost, out double autoJoinWindowDoorDelta, out double autoJoinWindowWindowDelta);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    for (int i = 0; i < openingInfos.Count - 1; i++)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        Line currentOpeningRight = openingInfos[i].GetRightCurveWithOpeningOffset(frameVectors, null, false, true); //getting right of the current opening
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        for (int j = i + 1; j < openingInfos.Count; j++)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            Line nextOpeningLeft = openingInfos[j].GetLeftCurveWithOpeningOffset(frameVectors, null, false, true); //getting left of the next opening
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            XYZ vectorBetweenOpenings = VectorUtils.GetVector(CurveUtils.GetEndPoint(currentOpeningRight, 0), CurveUtils.GetEndPoint(nextOpeningLeft, 0)); //vector that joins right and left openings
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            if ((VectorUtils.IsVectorPointingToSide(vectorBetweenOpenings, frameVectors.LeftToRight, 0) ||
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                PointUtils.IsTwoPointsEqual(vectorBetweenOpenings, XYZ.Zero) ||  //check that they are either in vertical line
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                VectorUtils.IsVectorsEqualAnySide(vectorBetweenOpenings, frameHost.Fv.BottomToTop)) && //or next opening is to the right of the current opening
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                LineUtils.GetCommonLine(currentOpeningRight, nextOpeningLeft, frameVectors.Normal, frameVectors.LeftToRight, false) != null) //and lines are aligned
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                double deltaToCompare = openingInfos[i].IsDoor || openingInfos[j].IsDoor ? autoJoinWindowDoorDelta : autoJoinWindowWindowDelta;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                double leftRightDelta = PointUtils.GetDistance(CurveUtils.GetEndPoint(nextOpeningLeft, 0), CurveUtils.GetEndPoint(currentOpeningRight, 0), frameVectors.LeftToRight, 0);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                if (leftRightDelta < deltaToCompare || DoubleUtilities.IsDoublesEqual(leftRightDelta, deltaToCompare)) //check distance if it's les than range
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    List<string> openings = new List<string>() { openingInfos[i].OpeningUID, openingInfos[j].OpeningUID };
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    openingsToJoin.Add(openings); //Creating opening joins, two opening in each join
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (openingsToJoin.Any())
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        JoinedOpeningManager joinManager = GetPersisted(frameHost);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        openingsToJoin.ForEach(x =>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            joinManager.JoinOpenings(x);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        });
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        foreach (List<string> possibleOpeningAboveOpening in joinManager.OpeningJoins.Where(x => x.JoinedOpenings.Count >= 3).Select(x => x.JoinedOpenings).ToList())
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            List<string> belowOpeningInJoinedOpenings = new List<string>();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            for (int i = 0; i < possibleOpeningAboveOpening.Count - 1; i++)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                FrameOpeningInfo currentOpening = openingInfos.Find(x => x.OpeningUID == possibleOpeningAboveOpening[i]);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                for (int j = i + 1; j < possibleOpeningAboveOpening.Count; j++)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    FrameOpeningInfo nextOpening = openingInfos.Find(x => x.OpeningUID == possibleOpeningAboveOpening[j]);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    #region Left
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    Line currentLeft = currentOpening.GetLeftCurveWithOpeningOffset(frameVectors, null, false, true);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    Line nextLeft = nextOpening.GetLeftCurveWithOpeningOffset(frameVectors, null, false, true);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    XYZ leftVertex1 = CurveUtils.GetMiddlePointOfCurve(currentLeft);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    XYZ leftVertex2 = CurveUtils.GetMiddlePointOfCurve(nextLeft);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    double leftDistance = PointUtils.GetDistance(leftVertex1, leftVertex2, frameHost.Fv.LeftToRight, 0);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    if (leftDistance < 0.01)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(leftVertex1, leftVertex2),
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                            frameHost.Fv.BottomToTop, 0))
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                            belowOpeningInJoinedOpenings.Add(currentOpening.OpeningUID);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        else
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                            belowOpeningInJoinedOpenings.Add(nextOpening.OpeningUID);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    #endregion
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    #region Right
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    Line currentRight = currentOpening.GetRightCurveWithOpeningOffset(frameVectors, null, false, true);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    Line nextRight = nextOpening.GetRightCurveWithOpeningOffset(frameVectors, null, false, true);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    XYZ rightVertex1 = CurveUtils.GetMiddlePointOfCurve(currentRight);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    XYZ rightVertex2 = CurveUtils.GetMiddlePointOfCurve(nextRight);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    double rightDistance = PointUtils.GetDistance(rightVertex1, rightVertex2, frameHost.Fv.LeftToRight, 0);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    if (rightDistance < 0.01)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(rightVertex1, rightVertex2),
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                            frameHost.Fv.BottomToTop, 0))
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                            belowOpeningInJoinedOpenings.Add(currentOpening.OpeningUID);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        else
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                            belowOpeningInJoinedOpenings.Add(nextOpening.OpeningUID);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    #endregion
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            joinManager.OpeningJoins.ForEach((jOp) =>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                jOp.JoinedOpenings.RemoveAll(x => belowOpeningInJoinedOpenings.Contains(x));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            });
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            joinManager.OpeningJoins.RemoveAll(x => x.JoinedOpenings.Count <= 1);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        joinManager.PersistOn(frameHost);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        joinManager.SetInfoParameters(frameHost.Document);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private static List<FrameOpeningInfo> FilterOutOpeningsWithComplexHeaders(List<FrameOpeningInfo> openingInfos)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            openingInfos.RemoveAll(x => x.ProfileOfOpening != null && x.ProfileOfOpening.TopCurves.Count > 1);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return openingInfos;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private static void GetAutoJoinDeltas(FramingHost frameHost, out double autoJoinWindowDoorDelta, out double autoJoinWindowWindowDelta)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            HostObjectAttrbutesAndLayerInfo hostInfo =
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                       HostObjectUtilities.GetHostObjectType(frameHost.ParentHost), null);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            CompoundStructureLayerInfo coreLayerInfo = HostObjectProfileUtilities.GetCoreLayer(frameHost.ParentHost, false, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            HostObjectLayerConfigVM hostObjLayerConfig = hostInfo.FindInConfig(frameHost.Document, coreLayerInfo);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            FrameConfigurationInfo frameConfigInfo = WallPlusConfigRepository.GetConfigurationsRepository().GetConfiguration(hostObjLayerConfig);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            if (BearingTypeUtilities.GetBearingType(frameHost.ParentHost) == BearingTypeUtilities.BearingType.HostObjetIsBearingWall)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                autoJoinWindowDoorDelta = frameConfigInfo.DoorWindowJoinRanges.BearingWalls.Ranges.Max(x => x.To);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                autoJoinWindowWindowDelta = frameConfigInfo.WindowWindowJoinRanges.BearingWalls.Ranges.Max(x => x.To);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            else
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                autoJoinWindowDoorDelta = frameConfigInfo.DoorWindowJoinRanges.NonBearingWalls.Ranges.Max(x => x.To);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                autoJoinWindowWindowDelta = frameConfigInfo.WindowWindowJoinRanges.NonBearingWalls.Ranges.Max(x => x.To);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private static List<FrameOpeningInfo> GetFrameOpeningInfos(FramingHost frameHost, FrameVectors frameVectors)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            List<Element> openings = FrameOpeningUtils.GetFrameHostOpenings(frameHost, true);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            FrameDatumPlane commonPlane = new FrameDatumPlane(frameHost, HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            List<FrameOpeningInfo> openingInfos = new List<FrameOpeningInfo>();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            openings.ForEach((currentOpening) =>
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                openingInfos.Add(new FrameOpeningInfo(currentOpening, commonPlane, null, frameHost));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            });
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            XYZ_ByDirectionComparer xyZ_ByDirectionComparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            openingInfos = openingInfos.OrderBy(x => x.LocationPoint.GetXYZ(), xyZ_ByDirectionComparer).ToList();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return openingInfos;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private void SetInfoParameters(Document doc, bool clear = false)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                foreach (JoinedOpenig jOp in OpeningJoins)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    List<Element> openings = new List<Element>();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    jOp.JoinedOpenings.ForEach(x => openings.Add(CollectorUtils.GetElement(doc, x)));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    string info = "";
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (!clear)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        openings.ForEach(x => info += ParameterUtilsAc.GetParameterValueString(x, BuiltInParameter.ALL_MODEL_MARK) + ", ");
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    openings.ForEach(x => ParameterUtilsAc.SetParameterValue(x, "Joined Opening", info));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private bool JoinOpenings(List<Element> openings)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            bool result = false;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (openings != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    JoinedOpenig joinedOpenings = new JoinedOpenig();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    openings.ForEach(x => joinedOpenings.JoinedOpenings.Add(x.UniqueId));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    OpeningJoins.Add(joinedOpenings);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Merge();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    result = true;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return result;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private bool JoinOpenings(List<string> openingUids)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            bool result = false;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (openingUids != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    JoinedOpenig joinedOpenings = new JoinedOpenig();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    joinedOpenings.JoinedOpenings.AddRange(openingUids);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    OpeningJoins.Add(joinedOpenings);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Merge();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    result = true;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return result;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private void Merge()
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                for (int i = 0; i < OpeningJoins.Count; i++)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (OpeningJoins[i].JoinedOpenings.Count > 0)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        bool changed;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        do
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            changed = false;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            for (int j = i + 1; j < OpeningJoins.Count; j++)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                if (OpeningJoins[j].JoinedOpenings.Count > 0)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    if (OpeningJoins[j].JoinedOpenings.Any(x => OpeningJoins[i].JoinedOpenings.Contains(x)))
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        OpeningJoins[i].JoinedOpenings = OpeningJoins[i].JoinedOpenings.Union(OpeningJoins[j].JoinedOpenings).ToList();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        OpeningJoins[j].JoinedOpenings.Clear();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                        changed = true;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        } while (changed);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                OpeningJoins.RemoveAll(x => x.JoinedOpenings.Count == 0);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        internal void ClearNonExistingopenings(List<FrameOpening> frameHostOpenings)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                for (int i = OpeningJoins.Count - 1; i >= 0; i--)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    JoinedOpenig jOpening = OpeningJoins[i];
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    jOpening.JoinedOpenings.RemoveAll(x => !frameHostOpenings.Any(y => y.IsEqualOpenings(x)));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (jOpening.JoinedOpenings.Count < 1)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        OpeningJoins.RemoveAt(i);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private void PersistOn(FramingHost element)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                Schema schema = FrameHostJoinedOpeningsExtendedData.GetOrCreateSchema();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (schema != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Entity ent = new Entity(schema);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Entity entity = element.ParentHost.GetEntity(schema);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    IDictionary<string, string> dictionary = new Dictionary<string, string>();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Field field = schema.GetField(FrameHostJoinedOpeningsExtendedData.FieldName);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (entity.IsValid())
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        ent = entity;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        dictionary = ent.Get<IDictionary<string, string>>(field);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (dictionary.ContainsKey(FrameHostJoinedOpeningsExtendedData.FieldName))
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        dictionary[FrameHostJoinedOpeningsExtendedData.FieldName] = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    else
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        dictionary.Add(new KeyValuePair<string, string>(FrameHostJoinedOpeningsExtendedData.FieldName, LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this)));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    ent.Set(field, dictionary);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    element.ParentHost.SetEntity(ent);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public static JoinedOpeningManager GetPersisted(FramingHost element)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            JoinedOpeningManager jom = new JoinedOpeningManager();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (element != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (schema != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        Entity entity = element.ParentHost.GetEntity(schema);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        if (entity != null && entity.IsValid())
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            IDictionary<string, string> dictionary = entity.Get<IDictionary<string, string>>(FrameHostJoinedOpeningsExtendedData.FieldName);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                                jom = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(dictionary[FrameHostJoinedOpeningsExtendedData.FieldName], typeof(JoinedOpeningManager), true) as JoinedOpeningManager;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return jom;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public static bool HasPersisted(Element element)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (element != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    if (schema != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        Entity entity = element.GetEntity(schema);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        if (entity != null && entity.IsValid())
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                            return true;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return false;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        public static Result PromtToDisJoinOpenings(UIDocument uiDoc)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            Result result = Result.Cancelled;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                PredicateSelectionFilter selFilter = new PredicateSelectionFilter(HasPersisted);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                List<Element> selectedFrameHosts = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, selFilter, Localization.GetString("globalMessageSelectFrameHostToDisJoinOpenings"));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (selectedFrameHosts.Count > 0)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    foreach (Element frameHost in selectedFrameHosts)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                        Disjoin(uiDoc.Document, new FramingHost(frameHost));
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    result = Result.Succeeded;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageOpeningsSuccsessfullyDisjoined"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            return result;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        private static void Disjoin(Document doc, FramingHost frameHost)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            try
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                GetPersisted(frameHost).SetInfoParameters(doc, true);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                if (schema != null)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                    frameHost.DirectFrameHost.DeleteEntity(schema);
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
                }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            catch (Exception)
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            {
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
            }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
        }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
    }
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
}
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
