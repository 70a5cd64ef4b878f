/*
 * Groups door and window openings that sit in the same wall-like host and stores those groups on
 * the host as XML in extensible storage. It also writes each group's marks into a "Joined Opening"
 * parameter on every member opening. In the manual path the user picks openings; the code checks
 * they are distinct and share one host, loads the stored groups, adds the new group, merges
 * overlapping groups, saves them and sets the parameters. In the auto path the host is disjoined
 * first, then openings sorted left to right are paired when they are close enough, and the pairs
 * are merged and pruned of stacked openings before saving. Most failures are caught and swallowed
 * silently.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    using Ac.Mui;
    using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
    using LanmeNo.CompoundStructureExtensions.Classes;
    using LanmeNo.CompoundStructureExtensions.Utilities;
    using LanmeNo.ElementExtentions;
    using LanmeNo.ElementUtils;
    using static LanmeNo.ElementUtils.SelectionFilter;
    using LanmeNo.Geometry;
    using LanmeNo.Geometry.Comparers;
    using LanmeNo.Revit.Extentions.Utilities;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Profile;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
    using LanmeNo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
    using LanmeNo.Revit.FramingExtensions4D.Frame;
    using LanmeNo.Utilities;
    using LanmeNo.Utilities.SerializationUtils;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.UI;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;

    /// <summary>
    /// Class for managing the joining process of openings
    /// </summary>
    public class JoinedOpeningManager
    {
        /// <summary>
        /// The joins
        /// </summary>
        public List<JoinedOpenig> OpeningJoins = new List<JoinedOpenig>();

        /// <summary>
        /// Handles the joining process by storing the join in BuildingPro extenrded data of FrameHost
        /// and adding shared parameter "Joined Opening" to each Frame Opening in the OpeningJoin
        /// </summary>
        /// <param name="uiDoc">the uidocument</param>
        /// <returns>the result of operation</returns>
        public static Result PromtToJoinOpenings(UIDocument uiDoc)
        {
            // The result stays Cancelled unless a join is saved. Because exceptions are swallowed,
            // whatever result had been reached is returned.
            Result result = Result.Cancelled;
            try
            {
                // Uses the current selection when it passes the filter, and otherwise prompts the
                // user to pick openings.
                List<Element> openings = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, new OpeningSelectionFilter(true, false), Localization.GetString("messageSelectOpening"));
                if (openings.Count > 0)
                {
                    // When only one opening was picked, the selection is cleared and the user is
                    // prompted again, so more openings can be added to that one.
                    if (openings.Count == 1)
                    {
                        SelectionUtils.ClearSelection(uiDoc);
                        openings.AddRange(SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, new OpeningSelectionFilter(true, false), Localization.GetString("messageSelectOpening")));
                    }
                    // Duplicates are detected by comparing the count after Distinct with the raw
                    // count. For example, picking A and then A again gives 1 against 2, which
                    // leads to the different-openings warning.
                    if (openings.Distinct(new ElementComparer<Element>()).ToList().Count == openings.Count)
                    {
                        // If the second prompt added nothing, the count is still 1, so nothing is
                        // joined and the result stays Cancelled.
                        if (openings.Count > 1)
                        {
                            // Holds the first opening's host; every later opening's host Id must
                            // equal it.
                            Element host = null;
                            foreach (Element opening in openings)
                            {
                                Element openingHost = opening.GetHostElement();
                                // A single opening without a host rejects the whole selection.
                                if (openingHost == null)
                                {
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOpeningsFromSameFrame"), MessageBoxIcon.Warning, true, false);
                                    return Result.Cancelled;
                                }
                                if (host == null)
                                {
                                    host = openingHost;
                                    continue;
                                }
                                if (host.Id != openingHost.Id)
                                {
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOpeningsFromSameFrame"), MessageBoxIcon.Warning, true, false);
                                    return Result.Cancelled;
                                }
                            }
                            if (host != null)
                            {
                                FramingHost frameHost = new FramingHost(host);
                                // Loads the groups already stored on the host, so the new group is
                                // merged into them instead of replacing them.
                                JoinedOpeningManager jom = GetPersisted(frameHost);
                                // The groups are saved before the parameters are written; both
                                // steps run only when JoinOpenings reports success.
                                if (jom.JoinOpenings(openings))
                                {
                                    jom.PersistOn(frameHost);
                                    jom.SetInfoParameters(host.Document);
                                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageOpeningsSuccessfullyJoined"), MessageBoxIcon.Warning, true, false);
                                    result = Result.Succeeded;
                                }
                            }
                            else
                            {
                                MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectOpeningsFromSameFrame"), MessageBoxIcon.Warning, true, false);
                            }
                        }
                    }
                    else
                    {
                        MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageSelectDifferentOpenings"), MessageBoxIcon.Warning, true, false);
                        return Result.Cancelled;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Runs an automatic join on each selected wall, rebuilding that wall's groups from the
        /// opening geometry.
        /// </summary>
        public static Result PromtToAutoJoinOpenings(UIDocument uiDoc)
        {
            // Starts as Succeeded, so an empty selection also returns Succeeded. A user cancel
            // gives Cancelled, and any other exception gives Failed and shows its message.
            Result result = Result.Succeeded;
            try
            {
                // Restricts picking to the walls category; the picked elements are then cast to
                // HostObject.
                LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter selFilter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(BuiltInCategory.OST_Walls, null, false);
                List<HostObject> selectedHosts = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, selFilter, Localization.GetString("globalCaptionSelectFrameHostToJoinOpenings")).Cast<HostObject>().ToList();
                if (selectedHosts.Count > 0)
                {
                    foreach (var host in selectedHosts)
                    {
                        // Each host is handled on its own; AutoJoinFrameHostOpenings catches its
                        // own exceptions, so one failing host does not stop the others.
                        AutoJoinFrameHostOpenings(new FramingHost(host), uiDoc);
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                result = Result.Cancelled;
            }
            catch (Exception ex)
            {
                result = Result.Failed;
                MessageBoxUtilities.ShowMessage1(ex.Message, MessageBoxIcon.Error, true, false);
            }

            return result;
        }

        /// <summary>
        /// Replaces a host's stored groups with groups found from geometry. The old groups are kept
        /// in memory so they can be restored if anything throws.
        /// </summary>
        public static void AutoJoinFrameHostOpenings(FramingHost frameHost, UIDocument uiDoc)
        {
            // Read before Disjoin runs, because Disjoin deletes the stored entity.
            JoinedOpeningManager previousJoins = GetPersisted(frameHost);
            try
            {
                // Clears the parameters and the stored groups so the auto join starts from
                // nothing. If no pair is found later, the host is left with no groups.
                Disjoin(uiDoc.Document, frameHost);
                FrameVectors frameVectors = frameHost.Fv;
                List<List<string>> openingsToJoin = new List<List<string>>();
                // The infos come back sorted along LeftToRight, so in the pair loop below opening
                // j is never to the left of opening i.
                List<FrameOpeningInfo> openingInfos = GetFrameOpeningInfos(frameHost, frameVectors);
                OpeningsInSameHoleManager os = new OpeningsInSameHoleManager(frameHost.Fv);
                openingInfos = os.FilterOutOpeningsInSameHoleAndWithVerticalJoins(openingInfos);
                openingInfos = FilterOutOpeningsWithComplexHeaders(openingInfos);
                // Pairing needs at least two openings that are left after filtering.
                if (openingInfos.Count > 1)
                {
                    // Each delta is the largest To value among the configured ranges for the
                    // host's bearing type.
                    GetAutoJoinDeltas(frameHost, out double autoJoinWindowDoorDelta, out double autoJoinWindowWindowDelta);
                    // Compares every opening i with every later opening j, so each unordered pair
                    // is tested once.
                    for (int i = 0; i < openingInfos.Count - 1; i++)
                    {
                        Line currentOpeningRight = openingInfos[i].GetRightCurveWithOpeningOffset(frameVectors, null, false, true); //getting right of the current opening
                        for (int j = i + 1; j < openingInfos.Count; j++)
                        {
                            Line nextOpeningLeft = openingInfos[j].GetLeftCurveWithOpeningOffset(frameVectors, null, false, true); //getting left of the next opening
                            // Vector from the start of i's right edge to the start of j's left
                            // edge.
                            XYZ vectorBetweenOpenings = VectorUtils.GetVector(CurveUtils.GetEndPoint(currentOpeningRight, 0), CurveUtils.GetEndPoint(nextOpeningLeft, 0)); //vector that joins right and left openings
                            // The pair qualifies only if j lies to the right, exactly at the same
                            // point, or straight above or below i, and GetCommonLine finds a
                            // shared line for the two edge curves.
                            if ((VectorUtils.IsVectorPointingToSide(vectorBetweenOpenings, frameVectors.LeftToRight, 0) ||
                                PointUtils.IsTwoPointsEqual(vectorBetweenOpenings, XYZ.Zero) ||  //check that they are either in vertical line
                                VectorUtils.IsVectorsEqualAnySide(vectorBetweenOpenings, frameHost.Fv.BottomToTop)) && //or next opening is to the right of the current opening
                                LineUtils.GetCommonLine(currentOpeningRight, nextOpeningLeft, frameVectors.Normal, frameVectors.LeftToRight, false) != null) //and lines are aligned
                            {
                                // The door delta applies when either opening is a door. For
                                // example, a window beside a door is tested against
                                // autoJoinWindowDoorDelta.
                                double deltaToCompare = openingInfos[i].IsDoor || openingInfos[j].IsDoor ? autoJoinWindowDoorDelta : autoJoinWindowWindowDelta;
                                // The gap is measured only along LeftToRight, so vertical offset
                                // does not count.
                                double leftRightDelta = PointUtils.GetDistance(CurveUtils.GetEndPoint(nextOpeningLeft, 0), CurveUtils.GetEndPoint(currentOpeningRight, 0), frameVectors.LeftToRight, 0);
                                // The test is inclusive, with a tolerance. For example, with a
                                // delta of 0.5 a gap of 0.5 joins but a gap of 0.51 does not.
                                if (leftRightDelta < deltaToCompare || DoubleUtilities.IsDoublesEqual(leftRightDelta, deltaToCompare)) //check distance if it's les than range
                                {
                                    // Each qualifying pair becomes its own group, and Merge later
                                    // chains them. For example, pairs (A,B) and (B,C) end up as
                                    // one group {A,B,C}.
                                    List<string> openings = new List<string>() { openingInfos[i].OpeningUID, openingInfos[j].OpeningUID };
                                    openingsToJoin.Add(openings); //Creating opening joins, two opening in each join
                                }
                            }
                        }
                    }
                    if (openingsToJoin.Any())
                    {
                        // Because Disjoin deleted the entity, this normally reads back an empty
                        // manager that only the new pairs fill.
                        JoinedOpeningManager joinManager = GetPersisted(frameHost);
                        openingsToJoin.ForEach(x =>
                        {
                            joinManager.JoinOpenings(x);
                        });

                        foreach (List<string> possibleOpeningAboveOpening in joinManager.OpeningJoins.Where(x => x.JoinedOpenings.Count >= 3).Select(x => x.JoinedOpenings).ToList())
                        {
                            List<string> belowOpeningInJoinedOpenings = new List<string>();
                            for (int i = 0; i < possibleOpeningAboveOpening.Count - 1; i++)
                            {
                                FrameOpeningInfo currentOpening = openingInfos.Find(x => x.OpeningUID == possibleOpeningAboveOpening[i]);
                                for (int j = i + 1; j < possibleOpeningAboveOpening.Count; j++)
                                {
                                    FrameOpeningInfo nextOpening = openingInfos.Find(x => x.OpeningUID == possibleOpeningAboveOpening[j]);

                                    #region Left
                                    Line currentLeft = currentOpening.GetLeftCurveWithOpeningOffset(frameVectors, null, false, true);
                                    Line nextLeft = nextOpening.GetLeftCurveWithOpeningOffset(frameVectors, null, false, true);
                                    XYZ leftVertex1 = CurveUtils.GetMiddlePointOfCurve(currentLeft);
                                    XYZ leftVertex2 = CurveUtils.GetMiddlePointOfCurve(nextLeft);
                                    // Left-edge midpoints less than 0.01 apart along LeftToRight
                                    // mean the two openings line up vertically, one above the
                                    // other.
                                    double leftDistance = PointUtils.GetDistance(leftVertex1, leftVertex2, frameHost.Fv.LeftToRight, 0);
                                    if (leftDistance < 0.01)
                                    {
                                        // If the vector from current to next points up, current is
                                        // the lower one and is marked. For example, a current
                                        // midpoint at height 1 and a next at height 3 marks
                                        // current; otherwise next is marked.
                                        if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(leftVertex1, leftVertex2),
                                            frameHost.Fv.BottomToTop, 0))
                                        {
                                            belowOpeningInJoinedOpenings.Add(currentOpening.OpeningUID);
                                        }
                                        else
                                        {
                                            belowOpeningInJoinedOpenings.Add(nextOpening.OpeningUID);
                                        }
                                    }
                                    #endregion

                                    #region Right
                                    // The same test is repeated on the right edges. An opening can
                                    // be marked twice, which has no effect because removal only
                                    // checks membership.
                                    Line currentRight = currentOpening.GetRightCurveWithOpeningOffset(frameVectors, null, false, true);
                                    Line nextRight = nextOpening.GetRightCurveWithOpeningOffset(frameVectors, null, false, true);

                                    XYZ rightVertex1 = CurveUtils.GetMiddlePointOfCurve(currentRight);
                                    XYZ rightVertex2 = CurveUtils.GetMiddlePointOfCurve(nextRight);
                                    double rightDistance = PointUtils.GetDistance(rightVertex1, rightVertex2, frameHost.Fv.LeftToRight, 0);
                                    if (rightDistance < 0.01)
                                    {
                                        if (VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(rightVertex1, rightVertex2),
                                            frameHost.Fv.BottomToTop, 0))
                                        {
                                            belowOpeningInJoinedOpenings.Add(currentOpening.OpeningUID);
                                        }
                                        else
                                        {
                                            belowOpeningInJoinedOpenings.Add(nextOpening.OpeningUID);
                                        }
                                    }
                                    #endregion
                                }
                            }

                            // Marked lower openings are removed from every group, not only from
                            // the group being examined.
                            joinManager.OpeningJoins.ForEach((jOp) =>
                            {
                                jOp.JoinedOpenings.RemoveAll(x => belowOpeningInJoinedOpenings.Contains(x));
                            });
                            // Groups left with one opening or none no longer join anything and are
                            // dropped.
                            joinManager.OpeningJoins.RemoveAll(x => x.JoinedOpenings.Count <= 1);
                        }

                        // Saving and parameter writing happen only when at least one pair was
                        // found.
                        joinManager.PersistOn(frameHost);
                        joinManager.SetInfoParameters(frameHost.Document);
                    }
                }
            }
            catch (Exception)
            {
                // On failure the earlier groups are written back, but only if there were any;
                // otherwise the host stays disjoined.
                if (previousJoins.OpeningJoins.Any())
                {
                    previousJoins.PersistOn(frameHost);
                    previousJoins.SetInfoParameters(frameHost.Document);
                }
            }
        }

        /// <summary>
        /// Removes, in place, openings whose profile has more than one top curve. Openings without
        /// a profile are kept, and the same list instance is returned.
        /// </summary>
        private static List<FrameOpeningInfo> FilterOutOpeningsWithComplexHeaders(List<FrameOpeningInfo> openingInfos)
        {
            openingInfos.RemoveAll(x => x.ProfileOfOpening != null && x.ProfileOfOpening.TopCurves.Count > 1);
            return openingInfos;
        }

        /// <summary>
        /// Reads the auto-join distances from the frame configuration that matches the host type
        /// and its core layer. On an empty Ranges list, Max throws InvalidOperationException, which
        /// the caller catches before restoring the earlier groups.
        /// </summary>
        private static void GetAutoJoinDeltas(FramingHost frameHost, out double autoJoinWindowDoorDelta, out double autoJoinWindowWindowDelta)
        {
            HostObjectAttrbutesAndLayerInfo hostInfo =
                    HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                       HostObjectUtilities.GetHostObjectType(frameHost.ParentHost), null);
            CompoundStructureLayerInfo coreLayerInfo = HostObjectProfileUtilities.GetCoreLayer(frameHost.ParentHost, false, false);
            HostObjectLayerConfigVM hostObjLayerConfig = hostInfo.FindInConfig(frameHost.Document, coreLayerInfo);
            FrameConfigurationInfo frameConfigInfo = WallPlusConfigRepository.GetConfigurationsRepository().GetConfiguration(hostObjLayerConfig);
            // Bearing walls use the BearingWalls ranges; every other bearing type uses the
            // NonBearingWalls ranges.
            if (BearingTypeUtilities.GetBearingType(frameHost.ParentHost) == BearingTypeUtilities.BearingType.HostObjetIsBearingWall)
            {
                autoJoinWindowDoorDelta = frameConfigInfo.DoorWindowJoinRanges.BearingWalls.Ranges.Max(x => x.To);
                autoJoinWindowWindowDelta = frameConfigInfo.WindowWindowJoinRanges.BearingWalls.Ranges.Max(x => x.To);
            }
            else
            {
                autoJoinWindowDoorDelta = frameConfigInfo.DoorWindowJoinRanges.NonBearingWalls.Ranges.Max(x => x.To);
                autoJoinWindowWindowDelta = frameConfigInfo.WindowWindowJoinRanges.NonBearingWalls.Ranges.Max(x => x.To);
            }


        }

        /// <summary>
        /// Builds a FrameOpeningInfo for each opening of the host, all against one datum plane
        /// taken from the host's plane.
        /// </summary>
        private static List<FrameOpeningInfo> GetFrameOpeningInfos(FramingHost frameHost, FrameVectors frameVectors)
        {
            List<Element> openings = FrameOpeningUtils.GetFrameHostOpenings(frameHost, true);
            FrameDatumPlane commonPlane = new FrameDatumPlane(frameHost, HostObjectUtilities.GetHostObjectPlane(frameHost.ParentHost));
            List<FrameOpeningInfo> openingInfos = new List<FrameOpeningInfo>();
            openings.ForEach((currentOpening) =>
            {
                openingInfos.Add(new FrameOpeningInfo(currentOpening, commonPlane, null, frameHost));
            });
            XYZ_ByDirectionComparer xyZ_ByDirectionComparer = new XYZ_ByDirectionComparer(frameVectors.LeftToRight);
            // Orders by location point using a comparer along LeftToRight; the pairing logic in
            // AutoJoinFrameHostOpenings depends on this order.
            openingInfos = openingInfos.OrderBy(x => x.LocationPoint.GetXYZ(), xyZ_ByDirectionComparer).ToList();
            return openingInfos;
        }

        /// <summary>
        /// For each group, looks up the openings by UniqueId and writes the same text to all of
        /// them. The text is their marks, each followed by ", ", so marks W1 and W2 give "W1, W2,
        /// ". With clear set to true, an empty string is written instead. An exception ends the
        /// loop silently, so the remaining groups are left unchanged.
        /// </summary>
        private void SetInfoParameters(Document doc, bool clear = false)
        {
            try
            {
                foreach (JoinedOpenig jOp in OpeningJoins)
                {
                    List<Element> openings = new List<Element>();
                    jOp.JoinedOpenings.ForEach(x => openings.Add(CollectorUtils.GetElement(doc, x)));
                    string info = "";
                    if (!clear)
                    {
                        openings.ForEach(x => info += ParameterUtilsAc.GetParameterValueString(x, BuiltInParameter.ALL_MODEL_MARK) + ", ");
                    }
                    openings.ForEach(x => ParameterUtilsAc.SetParameterValue(x, "Joined Opening", info));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one group made of the elements' UniqueIds and merges it into the existing groups.
        /// Returns true unless the list is null or an exception occurs.
        /// </summary>
        private bool JoinOpenings(List<Element> openings)
        {
            bool result = false;
            try
            {
                if (openings != null)
                {
                    JoinedOpenig joinedOpenings = new JoinedOpenig();
                    openings.ForEach(x => joinedOpenings.JoinedOpenings.Add(x.UniqueId));
                    OpeningJoins.Add(joinedOpenings);
                    Merge();
                    result = true;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Same as the element overload, but takes UniqueIds directly; the auto-join pairs use this
        /// one.
        /// </summary>
        private bool JoinOpenings(List<string> openingUids)
        {
            bool result = false;
            try
            {
                if (openingUids != null)
                {
                    JoinedOpenig joinedOpenings = new JoinedOpenig();
                    joinedOpenings.JoinedOpenings.AddRange(openingUids);
                    OpeningJoins.Add(joinedOpenings);
                    Merge();
                    result = true;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Combines groups that share an id until no two groups overlap. For each group i, it
        /// absorbs every later group that overlaps it and repeats the pass, because absorbing one
        /// group can create overlap with a group checked earlier. For example, {A,B},{C,D},{B,C}:
        /// on the first pass i=0 takes {B,C} to become {A,B,C}; on the second pass it takes {C,D}
        /// to become {A,B,C,D}.
        /// </summary>
        private void Merge()
        {
            try
            {
                for (int i = 0; i < OpeningJoins.Count; i++)
                {
                    if (OpeningJoins[i].JoinedOpenings.Count > 0)
                    {
                        bool changed;
                        do
                        {
                            changed = false;
                            for (int j = i + 1; j < OpeningJoins.Count; j++)
                            {
                                if (OpeningJoins[j].JoinedOpenings.Count > 0)
                                {
                                    if (OpeningJoins[j].JoinedOpenings.Any(x => OpeningJoins[i].JoinedOpenings.Contains(x)))
                                    {
                                        // Union removes duplicate ids. The absorbed group is
                                        // emptied rather than removed, so the indices stay valid
                                        // during the loop.
                                        OpeningJoins[i].JoinedOpenings = OpeningJoins[i].JoinedOpenings.Union(OpeningJoins[j].JoinedOpenings).ToList();
                                        OpeningJoins[j].JoinedOpenings.Clear();
                                        changed = true;
                                    }
                                }
                            }
                        } while (changed);
                    }
                }
                // Emptied groups are removed only after all passes are done.
                OpeningJoins.RemoveAll(x => x.JoinedOpenings.Count == 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes ids that match no FrameOpening by IsEqualOpenings, then drops groups left empty.
        /// The loop runs backwards so that RemoveAt does not skip any entries.
        /// </summary>
        internal void ClearNonExistingopenings(List<FrameOpening> frameHostOpenings)
        {
            try
            {
                for (int i = OpeningJoins.Count - 1; i >= 0; i--)
                {
                    JoinedOpenig jOpening = OpeningJoins[i];
                    jOpening.JoinedOpenings.RemoveAll(x => !frameHostOpenings.Any(y => y.IsEqualOpenings(x)));
                    if (jOpening.JoinedOpenings.Count < 1)
                    {
                        OpeningJoins.RemoveAt(i);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Serializes the whole manager to XML and stores it under the key FieldName in the string
        /// map of the host's entity. An existing entity and map are reused, so other keys in the
        /// map are kept.
        /// </summary>
        private void PersistOn(FramingHost element)
        {
            try
            {
                Schema schema = FrameHostJoinedOpeningsExtendedData.GetOrCreateSchema();
                if (schema != null)
                {
                    Entity ent = new Entity(schema);
                    Entity entity = element.ParentHost.GetEntity(schema);
                    IDictionary<string, string> dictionary = new Dictionary<string, string>();
                    Field field = schema.GetField(FrameHostJoinedOpeningsExtendedData.FieldName);
                    if (entity.IsValid())
                    {
                        ent = entity;
                        dictionary = ent.Get<IDictionary<string, string>>(field);
                    }

                    if (dictionary.ContainsKey(FrameHostJoinedOpeningsExtendedData.FieldName))
                    {
                        dictionary[FrameHostJoinedOpeningsExtendedData.FieldName] = LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this);
                    }
                    else
                    {
                        dictionary.Add(new KeyValuePair<string, string>(FrameHostJoinedOpeningsExtendedData.FieldName, LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(this)));
                    }
                    ent.Set(field, dictionary);
                    element.ParentHost.SetEntity(ent);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Falls back to a new empty manager when the host is null, the schema or entity is absent,
        /// or deserialization throws. Readers use GetSchema, so reading never creates the schema.
        /// </summary>
        public static JoinedOpeningManager GetPersisted(FramingHost element)
        {
            JoinedOpeningManager jom = new JoinedOpeningManager();
            try
            {
                if (element != null)
                {
                    Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
                    if (schema != null)
                    {
                        Entity entity = element.ParentHost.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            IDictionary<string, string> dictionary = entity.Get<IDictionary<string, string>>(FrameHostJoinedOpeningsExtendedData.FieldName);
                            try
                            {
                                jom = LanmeNo.Utilities.SerializationUtils.Serializer.DeserializeXml(dictionary[FrameHostJoinedOpeningsExtendedData.FieldName], typeof(JoinedOpeningManager), true) as JoinedOpeningManager;
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return jom;
        }

        /// <summary>
        /// True when the element carries a valid entity of the joined-openings schema. It serves as
        /// the selection predicate for disjoining.
        /// </summary>
        public static bool HasPersisted(Element element)
        {
            try
            {
                if (element != null)
                {
                    Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
                    if (schema != null)
                    {
                        Entity entity = element.GetEntity(schema);
                        if (entity != null && entity.IsValid())
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;

        }

        /// <summary>
        /// Disjoins every selected host that has stored groups. The result is Succeeded and the
        /// message is shown once at least one host was selected.
        /// </summary>
        public static Result PromtToDisJoinOpenings(UIDocument uiDoc)
        {
            Result result = Result.Cancelled;
            try
            {
                PredicateSelectionFilter selFilter = new PredicateSelectionFilter(HasPersisted);
                List<Element> selectedFrameHosts = SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, selFilter, Localization.GetString("globalMessageSelectFrameHostToDisJoinOpenings"));
                if (selectedFrameHosts.Count > 0)
                {
                    foreach (Element frameHost in selectedFrameHosts)
                    {
                        Disjoin(uiDoc.Document, new FramingHost(frameHost));
                    }

                    result = Result.Succeeded;
                    MessageBoxUtilities.ShowMessage1(Localization.GetString("globalMessageOpeningsSuccsessfullyDisjoined"), System.Windows.Forms.MessageBoxIcon.Warning, true, false);
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Clears the parameters first, because that needs the stored groups to know which openings
        /// to reset. Deleting the entity first would lose that list.
        /// </summary>
        private static void Disjoin(Document doc, FramingHost frameHost)
        {
            try
            {
                GetPersisted(frameHost).SetInfoParameters(doc, true);
                Schema schema = FrameHostJoinedOpeningsExtendedData.GetSchema();
                if (schema != null)
                {
                    frameHost.ParentHost.DeleteEntity(schema);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
