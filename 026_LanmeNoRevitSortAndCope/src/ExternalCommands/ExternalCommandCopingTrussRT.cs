/*
 * Clears earlier cuts and joint settings from the members of selected trusses, then either writes
 * cope and cut values into web parameters or cuts, copes and extends members where they meet.
 * Members are grouped into nodes (ZaltezaHub). At each node, webs are split from chords, one web is
 * made main, its left and right neighbours are picked by intersection angle, and depths and angles
 * are written per web end. The geometric path runs a chord pass and a web pass that share a
 * dictionary of member pairs, so whichever pass reaches a pair first decides which member cuts the
 * other. Member-level SubTransactions need an open Revit Transaction around every entry point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Licensing.Product;
using LanmeNo.Revit.MenuBuilder;
using LanmeNo.Revit.SortAndCope.Classes;
using LanmeNo.Revit.SortAndCope.Core;
using LanmeNo.Revit.SortAndCope.Forms;
using LanmeNo.Revit.SortAndCope.Properties;
using LanmeNo.Revit.SortAndCope.Utilities;
using LanmeNo.Survey;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

using LanmeNo.Revit.UnitUtilities;
namespace LanmeNo.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Instance methods use the stored document for SubTransactions, Regenerate and cuts. The
    /// static slope and flange setters work only through the elements they are given, so they can
    /// be called without an instance.
    /// </summary>
    public class ExternalCommandCopingTrussRT
    {
        /// <summary>
        /// Length factor for IsElementVolumeZero: a member counts as short when its location curve
        /// is no longer than Length_Const times its beam H. For example, H 0.5 gives a limit of
        /// 0.6. The field is public, static and writable, so a change affects every later check in
        /// the process.
        /// </summary>
        public static double Length_Const = 1.2;

        public enum CutCopeOperation
        {
            None = 0,
            Cut = 1,
            Cope = 2,
        }

        private UIApplication _uiApp;
        private Autodesk.Revit.ApplicationServices.Application _applicationServices;
        private Document _document;
        /// <summary>
        /// Parameter names read by CheckForLeftRightChords. Two chords match only when both carry a
        /// yes/no parameter of the same one of these names set to 1.
        /// </summary>
        public string ParameterName_Left = "Left";
        public string ParameterName_Right = "Right";

        public ExternalCommandCopingTrussRT(UIApplication uiApp)
        {
            // Document and application are taken once from the active UI document. When no
            // document is active, ActiveUIDocument is null and construction throws. A document
            // switched to afterwards is not followed.
            _uiApp = uiApp;
            _applicationServices = uiApp.ActiveUIDocument.Document.Application;
            _document = uiApp.ActiveUIDocument.Document;
        }

        #region Slope setters definition


        #region Slope setter functions


        /// <summary>
        /// Walks each truss. Web curves get a slope against the horizontal, then every node joining
        /// two or more elements is split into webs and chords, and each web at a node with at least
        /// one chord gets its end slope and flange copied from those chords. That per-node part
        /// only runs when the truss has zero-volume members; otherwise only the whole-web slopes
        /// are set. A failure at one node skips that node, while a failure elsewhere silently ends
        /// the loop over the remaining trusses.
        /// </summary>
        public static void SetSlopesForMembersOfTrusses(List<Truss> selectedTrusses)
        {
            try
            {
                for (int i = 0; i < selectedTrusses.Count; i++)
                {
                    //find truss location plane for measuring angles
                    Plane trussLcPlane = TrussUtils.GetTrussLocationLinePlane(selectedTrusses[i]);


                    var isMetalTruss = TrussUtils.IsMetalTrussByMetalTrussParam(selectedTrusses[i].TrussType);

                    List<FamilyInstance> allMembers;
                    List<FamilyInstance> webs;
                    List<FamilyInstance> chords;

                    List<long> chordsIds;

                    List<FamilyInstance> zeroVolumeMembers;

                    // Fills all five lists at once. chordsIds is what later separates chords from
                    // webs at each node, and zeroVolumeMembers only gates the per-node step below.
                    TrussUtils.GetTrussMembers(selectedTrusses[i], out allMembers, out webs, out chords, out chordsIds,
                        out zeroVolumeMembers);

                    List<FamilyInstanceCurve> webCurves = null;
                    // Nodes are built from the webs only, and webCurves receives each web with its
                    // location curve measured against the truss plane.
                    var nodesWithMembers = TrussUtils.CollectAllTrussJunctions(webs, ref webCurves, trussLcPlane);

                    if (webCurves != null && webCurves.Count > 0)
                    {
                        foreach (var item in webCurves)
                        {
                            // Each web gets its slope angle from its own curve, independent of the
                            // chords it meets.
                            item.SetSlopeAngleForInstanceByHorizontalPlane();
                        }
                    }


                    if (nodesWithMembers != null && nodesWithMembers.Count > 0)
                    {
                        XYZ planeNormal = VectorUtils.GetCrossProduct(
                            VectorUtils.GetVectorOfCurve(
                                LocationUtils.GetLocationCurveCurve(selectedTrusses[i]))
                            , XYZ.BasisZ);


                        // Id-to-curve lookup that AddMissingLocationLine can extend. A repeated id
                        // makes ToDictionary throw, and the outer catch then silently ends the
                        // work for the remaining trusses.
                        var memeberIdCurveDic = webCurves.ToDictionary(x => x.InstanceElement.Id.IntOrLong(), y => y.CurveOfInstance);

                        foreach (var node in nodesWithMembers)
                        {
                            // A node with one element is a free member end, so there is nothing
                            // for the web to take a slope from.
                            if (node.ElementsInHub != null && node.ElementsInHub.Count > 1)
                            {
                                try
                                {
                                    List<FamilyInstance> chordsForProcessing = new List<FamilyInstance>();
                                    List<FamilyInstance> websForProcessing = new List<FamilyInstance>();

                                    // The lists are created fresh for each node because
                                    // ExtractWebsAndChords only appends.
                                    ExtractWebsAndChords(selectedTrusses[i], chordsIds, node, ref websForProcessing, ref chordsForProcessing);

                                    // Webs are handled only at nodes that also hold a chord;
                                    // web-to-web nodes get no end slope here.
                                    if (websForProcessing != null && websForProcessing.Count > 0 && chordsForProcessing != null
                                        && chordsForProcessing.Count > 0)
                                    {
                                        foreach (var web in websForProcessing)
                                        {
                                            if (zeroVolumeMembers != null && zeroVolumeMembers.Count > 0)
                                            {
                                                // AddMissingLocationLine makes sure the web has an
                                                // entry in the lookup and may add one, hence the
                                                // ref. When it returns false, the end-specific slope
                                                // is skipped, but the top or bottom slope below is
                                                // still written.
                                                if (IntersectionInfo.AddMissingLocationLine(web, ref memeberIdCurveDic))
                                                {
                                                    // Tells which end of the web's curve lies at the
                                                    // node point, so that the Start or End parameters
                                                    // receive the values.
                                                    var lineConn = IntersectionInfo.GetPointConnectionTypeFromPoint(node.Point, memeberIdCurveDic[web.Id.IntOrLong()]);

                                                    switch (lineConn)
                                                    {
                                                        // A web whose both ends report the node point gets
                                                        // no end-specific values.
                                                        case LineConection.Both:
                                                            break;

                                                        case LineConection.Start:
                                                            SetWebEndPointSlope(web, chordsForProcessing, trussLcPlane, "Start Slope");
                                                            SetWebEndPointFlange(web, chordsForProcessing, "Start Flange");
                                                            break;

                                                        case LineConection.End:
                                                            SetWebEndPointSlope(web, chordsForProcessing, trussLcPlane, "End Slope");
                                                            SetWebEndPointFlange(web, chordsForProcessing, "End Flange");
                                                            break;

                                                        default:
                                                            break;
                                                    }

                                                }

                                                // Written for every web at the node, whether or not
                                                // the end-specific step ran. The parameter is Top
                                                // Slope or Bottom Slope, depending on the chords
                                                // present.
                                                SetWebEndPointSlope(selectedTrusses[i], web, chordsForProcessing);

                                            }
                                        }
                                    }
                                }
                                catch
                                {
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
        /// Picks the slope parameter from the kinds of chords at the node. All top chords, or top
        /// without bottom, give Top Slope; all bottom chords, or bottom without top, give Bottom
        /// Slope; a mix of top and bottom falls through to the last branch and gives Top Slope.
        /// Example: chords [top, bottom] fail the first four tests, match the fifth and write Top
        /// Slope. When no chord is top or bottom, nothing is written.
        /// </summary>
        public static void SetWebEndPointSlope(Truss truss, FamilyInstance web, List<FamilyInstance> chords)
        {
            try
            {
                // The truss plane is looked up again here because this overload receives only the
                // truss.
                Plane trussLcPlane = TrussUtils.GetTrussLocationLinePlane(truss);

                if (chords != null && chords.Count > 0)
                {
                    if (chords.All(x => TrussUtils.IsTopChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLcPlane, "Top Slope");
                    }
                    else if (chords.All(x => TrussUtils.IsBottomChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLcPlane, "Bottom Slope");

                    }
                    else if (chords.Any(x => TrussUtils.IsTopChord(truss, x))
                        && !chords.Any(x => TrussUtils.IsBottomChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLcPlane, "Top Slope");
                    }
                    else if (!chords.Any(x => TrussUtils.IsTopChord(truss, x))
                        && chords.Any(x => TrussUtils.IsBottomChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLcPlane, "Bottom Slope");
                    }
                    else if (chords.Any(x => TrussUtils.IsTopChord(truss, x)))
                    {
                        SetWebEndPointSlope(web, chords, trussLcPlane, "Top Slope");
                    }


                }

            }
            catch
            {
            }
        }


        /// <summary>
        /// Measures each chord's angle against the truss plane and writes the first non-zero one,
        /// in chord order, to the named web parameter. If every chord is level, the parameter is
        /// set to 0. Example: chord angles 0 and 0.26 rad write 0.26. The HorizontalSlopeAngle on
        /// the extracted curve objects is overwritten by this measurement. Errors are swallowed, so
        /// a web may keep its old value.
        /// </summary>
        public static void SetWebEndPointSlope(FamilyInstance web, List<FamilyInstance> chords, Plane trussLcPlane, string slopeParameterName)
        {
            try
            {
                var chordsWithCurves = TrussUtils.ExtractLocationCurvesForTrussMembers(chords, trussLcPlane);

                if (chordsWithCurves != null && chordsWithCurves.Count > 0)
                {
                    chordsWithCurves.ForEach(x => x.HorizontalSlopeAngle =
                        AngleUtils.GetAngleWithPlain(x.CurveOfInstance as Line, trussLcPlane, true));

                    double horizSlopeToSet = 0;

                    // Zero is compared within the DoubleUtilities tolerance, so nearly level
                    // chords count as level.
                    if (chordsWithCurves.Any(x => !DoubleUtilities.IsDoublesEqual(x.HorizontalSlopeAngle, 0)))
                    {
                        horizSlopeToSet = chordsWithCurves.Where(x => !DoubleUtilities.IsDoublesEqual(x.HorizontalSlopeAngle, 0))
                            .Select(x => x.HorizontalSlopeAngle).FirstOrDefault();
                    }


                    ParameterUtilsAc.SetParameterValue(web, slopeParameterName, horizSlopeToSet);
                }
            }
            catch
            {
            }

        }


        /// <summary>
        /// Copies the flange value of the first chord in the list only, so when several chords meet
        /// the web, their order decides which value is used. Nothing is written for a null web or
        /// an empty chord list.
        /// </summary>
        public static void SetWebEndPointFlange(FamilyInstance web, List<FamilyInstance> chords, string flangeParameterName)
        {
            try
            {
                if (web != null && !chords.IsNullOrEmptyIList() && chords.Count > 0)
                {

                    var chordFlangeValue = TrussUtils.GetFlangeValue(chords.First());

                    ParameterUtilsAc.SetParameterValue(web, flangeParameterName, chordFlangeValue);
                }
            }
            catch
            {
            }

        }



        #endregion

        #endregion


        #region Extending, copeing and cutting of web ends


        #region Main functions Extending, copeing and cutting of web ends

        /// <summary>
        /// Command entry. Every selected element must be a truss, or the command stops with
        /// message001 before touching the model; an empty selection stops with message002. The
        /// coping distance is offered in display units, converted back to internal units, saved for
        /// the next run and passed on with the selected trusses.
        /// </summary>
        public Result CopingAlong()
        {
            Result result = Result.Succeeded;

            Dictionary<string, object> copingParameters = new Dictionary<string, object>();

            List<Truss> selectedTrusses = new List<Truss>();

            foreach (Element element in SelectionUtils.GetSelectionElements(_uiApp.ActiveUIDocument))
            {
                // A single non-truss element cancels the whole command, even when trusses were
                // selected too.
                if (element is Truss)
                {
                    selectedTrusses.Add(element as Truss);
                }
                else
                {
                    UtilitiesSortCope.ShowMessage("message001", Core.Core.FormProgressTitle);
                    return Result.Cancelled;
                }
            }

            if (selectedTrusses.Count > 0)
            {
                // The saved value is in internal units, with 0 as the default when nothing was
                // saved yet. It is converted to display units for the form.
                copingParameters["CopingDistanceTo"] = UnitsFromApiConversionExtensionMethods.Document_Length_DUT_FromApi(
                    Convert.ToDouble(RegistryConfig.LoadLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", "0")),
                    _uiApp.ActiveUIDocument.Document, -1);

                GetCopingDistanceForm copingDistanceForm = new GetCopingDistanceForm(_uiApp.ActiveUIDocument.Document, ref copingParameters);

                copingDistanceForm.ShowDialog();

                // The form's own dictionary is read back after it closes, so values edited in the
                // form are the ones used.
                copingParameters = copingDistanceForm.m_params;

                // Closing the form any way other than OK leaves both the model and the saved value
                // unchanged.
                if (copingDistanceForm.DialogResult != DialogResult.OK)
                {
                    return Result.Cancelled;
                }

                // Converting back before saving keeps the stored value in internal units, which
                // matches the FromApi conversion done on load.
                copingParameters["CopingDistanceTo"] = UnitsToApiConversionExtensionMethods.Document_Length_DUT_ToApi(
                    Convert.ToDouble(copingParameters["CopingDistanceTo"]), _uiApp.ActiveUIDocument.Document);

                RegistryConfig.SaveLastValue(Resources.SoftwareName, "SetDefaultCopingDistanceTo", Convert.ToString(copingParameters["CopingDistanceTo"]));

                MakeCoping(selectedTrusses, (double)copingParameters["CopingDistanceTo"], false, true, false, true);
            }
            else
            {
                UtilitiesSortCope.ShowMessage("message002", CurrentComponent.Component.DisplayName);
                return Result.Cancelled;
            }

            return result;
        }

        /// <summary>
        /// True only when all three hold: the element has a computed-volume parameter, its location
        /// curve is no longer than Length_Const times beam H, and the volume has no value or is
        /// exactly 0. Example: H 0.3 gives a limit of 0.36, so a 0.3-long member with volume 0
        /// counts, while a 2.0-long member with volume 0 does not. Any exception, such as an
        /// element without a location curve, gives false.
        /// </summary>
        public static bool IsElementVolumeZero(Element element)
        {
            bool isVolumeZero = false;

            try
            {
                Parameter volumeParameter = ParameterUtilsAc.GetParameter(element, BuiltInParameter.HOST_VOLUME_COMPUTED);

                if (volumeParameter != null)
                {
                    double beamH = BeamUtils.GetBeamH(element);

                    // Short is measured on the location curve's approximate length against
                    // Length_Const times beam H.
                    bool isShortMember = LocationUtils.GetLocationCurveCurve(element).ApproximateLength <= Length_Const * beamH;

                    if (!volumeParameter.HasValue & isShortMember)
                    {
                        isVolumeZero = true;
                    }
                    else if (volumeParameter.AsDouble() == 0 & isShortMember)
                    {
                        isVolumeZero = true;
                    }
                }
            }
            catch
            {
            }

            return isVolumeZero;
        }

        /// <summary>
        /// Does nothing unless cutting or coping is asked for. For each truss it gathers members,
        /// optionally removes all existing cuts between them, and runs the chord pass and the web
        /// pass with one shared pair dictionary that starts empty. Order matters: the first pass
        /// records the pairs it handles and the second skips them, so cutWebsFirst decides whether
        /// web-to-web joints or chord joints win where both apply. The web pass is given
        /// zeroVolumeMembers as its member list.
        /// </summary>
        public void MakeCoping(List<Truss> selectedTrusses, double copingDistance, bool cutTrussMembers = false,
            bool copeTrussMembers = false, bool cutWebsFirst = false, bool removeCuts = true)
        {
            if (cutTrussMembers | copeTrussMembers)
            {
                for (int i = 0; i < selectedTrusses.Count; i++)
                {
                    List<FamilyInstance> allMembers;
                    List<FamilyInstance> webs;
                    List<FamilyInstance> chords;

                    List<long> chordsIds;

                    List<FamilyInstance> zeroVolumeMembers;

                    TrussUtils.GetTrussMembers(selectedTrusses[i], out allMembers, out webs, out chords, out chordsIds,
                        out zeroVolumeMembers);

                    if (removeCuts)
                    {
                        RemoveCutsFromAllBeams(allMembers);
                    }

                    // Directed record from each main member to the members it cut or coped;
                    // CheckIfNotAlreadyCopedCuted reads it in both directions.
                    Dictionary<long, List<long>> memberCopingMembers = new Dictionary<long, List<long>>();
                    Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(selectedTrusses[i]);

                    if (cutWebsFirst)
                    {
                        MakeCopingMembers(ref memberCopingMembers, zeroVolumeMembers, chordsIds, copingDistance,
                            trussLocationLinePlane, cutTrussMembers, copeTrussMembers);

                        MakeCopingCords(ref memberCopingMembers, selectedTrusses[i], chords, chordsIds, webs, copingDistance,
                            cutTrussMembers, copeTrussMembers, true, false);
                    }
                    else
                    {
                        MakeCopingCords(ref memberCopingMembers, selectedTrusses[i], chords, chordsIds, webs, copingDistance,
                            cutTrussMembers, copeTrussMembers, true, false);

                        MakeCopingMembers(ref memberCopingMembers, zeroVolumeMembers, chordsIds, copingDistance,
                            trussLocationLinePlane, cutTrussMembers, copeTrussMembers);
                    }
                }
            }
        }

        /// <summary>
        /// Parameter-based path. For each truss it removes all cuts, resets the twelve cope and cut
        /// parameters, regenerates, then writes cope values for webs node by node. For trusses not
        /// flagged as metal, chords then cut their neighbours geometrically: cutting on, coping
        /// off, no unbounded extension, and only chords are cut by a chord unless the cut is
        /// reversed. Both steps share membersIdsCapedCut, so member pairs already given parameter
        /// values are not cut again by the chord pass.
        /// </summary>
        public void MakeCopingByParameters(List<Truss> selectedTrusses, double copingDistance, bool verticalWebConnection)
        {
            for (int i = 0; i < selectedTrusses.Count; i++)
            {
                var isMetalTruss = TrussUtils.IsMetalTrussByMetalTrussParam(selectedTrusses[i].TrussType);

                List<FamilyInstance> allMembers;
                List<FamilyInstance> webs;
                List<FamilyInstance> chords;

                List<long> chordsIds;

                List<FamilyInstance> zeroVolumeMembers;

                TrussUtils.GetTrussMembers(selectedTrusses[i], out allMembers, out webs, out chords, out chordsIds,
                    out zeroVolumeMembers);

                //remove cuts from all
                RemoveCutsFromAllBeams(allMembers);

                try
                {
                    ResetParameters(allMembers);

                    // Regenerate updates the model after the reset, before nodes and angles are
                    // measured. A failure here is ignored and coping goes on.
                    _document.Regenerate();
                }
                catch
                {
                }

                Dictionary<long, List<long>> membersIdsCapedCut = new Dictionary<long, List<long>>();
                Plane trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(selectedTrusses[i]);


                //cope webs first
                CopeWebEndsByParametersWithGrouping(isMetalTruss, selectedTrusses[i], webs, chordsIds,
                    ref membersIdsCapedCut, verticalWebConnection, trussLocationLinePlane);

                //cope the rest cords
                if (!isMetalTruss)
                {
                    MakeCopingCords(ref membersIdsCapedCut, selectedTrusses[i], chords,
                      chordsIds, webs, copingDistance, true, false, false, true);
                }
            }
        }

        /// <summary>
        /// Sets both cut flags to false and all ten depth and angle parameters to 0 on each member.
        /// ComputeAndSetParameterValues writes only the keys it needs, so every member starts from
        /// these values. A failure on one member is swallowed, and the rest are still reset.
        /// </summary>
        private void ResetParameters(List<FamilyInstance> membersTmp)
        {
            try
            {
                Dictionary<string, object> parametersToSet = new Dictionary<string, object>
            {
                { "Cut_Start_HO", false },
                { "Cut_End_HO", false },
                { "B_Start", (double) 0 },
                { "B_End", (double) 0 },
                { "Ch_LSA", (double) 0 },
                { "Ch_LEA", (double) 0 },
                { "Ch_RSA", (double) 0 },
                { "Ch_REA", (double) 0 },
                { "B_Left_Start", (double) 0 },
                { "B_Left_End", (double) 0 },
                { "B_Right_Start", (double) 0 },
                { "B_Right_End", (double) 0 },
            };


                foreach (var member in membersTmp)
                {
                    try
                    {
                        if (member != null)
                        {
                            ParameterUtilsAc.SetParameterValues(member, parametersToSet);
                        }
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
        /// Builds nodes from the given members, sets each member's slope against the horizontal,
        /// builds the id-to-curve lookup and hands every node to ProceedNodeJunctionsForWebs.
        /// Nothing happens when no node is found.
        /// </summary>
        private void CopeWebEndsByParametersWithGrouping(bool isMetalTruss, Truss truss, List<FamilyInstance> members,
            List<long> chordsIds,
            ref Dictionary<long, List<long>> memberCopingMembers, bool verticalWebConnection, Plane trussLocationLinePlane)
        {
            List<FamilyInstanceCurve> memberCurves = null;
            List<ZaltezaHub> trussNodes = TrussUtils.CollectAllTrussJunctions(members, ref memberCurves, trussLocationLinePlane);

            if (memberCurves != null && memberCurves.Count > 0)
            {
                foreach (var item in memberCurves)
                {
                    item.SetSlopeAngleForInstanceByHorizontalPlane();
                }
            }

            if (trussNodes != null && trussNodes.Count > 0)
            {
                // Lookup from member id to curve. It is passed on by ref so AddMissingLocationLine
                // can extend it while nodes are processed.
                Dictionary<long, Curve> memeberIdCurveDic = memberCurves.ToDictionary(x => x.InstanceElement.Id.IntOrLong(), y => y.CurveOfInstance);

                ProceedNodeJunctionsForWebs(isMetalTruss, truss, trussNodes, memeberIdCurveDic, chordsIds, ref memberCopingMembers, verticalWebConnection);
            }
        }

        /// <summary>
        /// Numbers nodes in list order starting at 10. The number is written into a parameter of
        /// each node's reference point and the count of elements in the node into its comments. A
        /// missing number parameter is skipped, and a failure writing the count is swallowed.
        /// </summary>
        private void NumberAndCountElements(List<ZaltezaHub> trussNodes)
        {
            int i = 10;
            foreach (var node in trussNodes)
            {
                node.NodeNumber = i;

                var parameter = ParameterUtilsAc.GetParameter(node.NodeReferencePoint,
                    (BuiltInParameter)(-1013446));

                if (parameter != null)
                {
                    parameter.Set(i);
                }

                var countParameter = ParameterUtilsAc.GetParameter(node.NodeReferencePoint,
                    BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS);

                try
                {
                    countParameter.Set(node.ElementsInHub.Count().ToString());
                }
                catch
                {

                }

                i += 1;
            }
        }

        /// <summary>
        /// At each node, every web with a known curve gets its slopes and flange, an
        /// IntersectionInfo with its direction from the node, and a container of neighbours. One
        /// web per node is then marked main, by rules that depend on how many webs meet and whether
        /// a chord is present. Each web's left and right neighbours are then turned into parameter
        /// values. The shared dictionary collects every web–neighbour pair written here.
        /// </summary>
        private void ProceedNodeJunctionsForWebs(bool isMetalTruss, Truss truss, List<ZaltezaHub> trussNodes, Dictionary<long, Curve> memeberIdCurveDic,
            List<long> chordsIds,
            ref Dictionary<long, List<long>> memberCopingMembers, bool verticalWebConnection)
        {
            // Horizontal axis across the truss, used as the axis for signed angles in the truss
            // plane. For a truss line along X, X × Z gives (0, −1, 0).
            XYZ planeNormal = VectorUtils.GetCrossProduct(
                            VectorUtils.GetVectorOfCurve(
                                LocationUtils.GetLocationCurveCurve(truss))
                            , XYZ.BasisZ);

            foreach (var node in trussNodes)
            {
                // Nodes with a single element are member ends with no partner.
                if (node.ElementsInHub != null && node.ElementsInHub.Count > 1)
                {
                    try
                    {

                        // Fresh lists for each node, since ExtractWebsAndChords only appends.
                        List<FamilyInstance> chordsForProcessing = new List<FamilyInstance>();
                        List<FamilyInstance> websForProcessing = new List<FamilyInstance>();

                        ExtractWebsAndChords(truss, chordsIds, node, ref websForProcessing, ref chordsForProcessing);

                        List<IntersectionInfoContainer> iIContainerWebsToCope = new List<IntersectionInfoContainer>();

                        // Set when any web's direction from the node is vertical. It decides
                        // whether the two-web case may pick a main web in vertical-connection
                        // mode.
                        bool verticalWebFound = false;
                        // Holds the last web at this node whose IntersectionInfo got no direction
                        // from the node point.
                        IntersectionInfo webNotFromHub = null;

                        var trussLocationLinePlane = TrussUtils.GetTrussLocationLinePlane(truss);

                        foreach (var web in websForProcessing)
                        {
                            // Webs whose curve cannot be put into the lookup are left out of the
                            // node entirely.
                            if (IntersectionInfo.AddMissingLocationLine(web, ref memeberIdCurveDic))
                            {
                                if (chordsForProcessing != null && chordsForProcessing.Count > 0)
                                {
                                    // Top or Bottom Slope is only written when the node holds a
                                    // chord to take it from.
                                    SetWebEndPointSlope(truss, web, chordsForProcessing);
                                }


                                IntersectionInfo iI = new IntersectionInfo();
                                iI.Beam = web;

                                // Fills iI by ref with which end of the web lies at the node
                                // (StartPoint) and with the direction away from the node.
                                IntersectionInfo.GetVectorByHubPoint(node.Point, memeberIdCurveDic[web.Id.IntOrLong()], ref iI, planeNormal, true);


                                

                                // Start or End parameters are chosen by which end of the web is at
                                // the node.
                                SetWebEndPointSlope(web, chordsForProcessing, trussLocationLinePlane, iI.StartPoint ? "Start Slope" : "End Slope");
                                SetWebEndPointFlange(web, chordsForProcessing, iI.StartPoint ? "Start Flange" : "End Flange");

                                // A web without a direction from the node is kept aside instead of
                                // being coped here. Later it acts as the member the other webs are
                                // grouped around.
                                if (iI.VectorFromHubNormalized == null)
                                {

                                    webNotFromHub = iI;
                                    continue;
                                }

                                // Vertical webs are flagged, so vertical-connection handling is
                                // never passed on for them in the neighbour collection below.
                                if (iI.VectorFromHubNormalized.IsVertical())
                                {
                                    iI.IsVertical = true;
                                    verticalWebFound = true;
                                }

                                var containerItem = new IntersectionInfoContainer(iI);

                                // The first call passes the node's chords together with
                                // neighbourChords, and the second passes the node's webs together
                                // with neighbourWithOtherBeams; both calls also receive
                                // neighbourBeams.
                                IntersectionInfo.CollectDirectionAndAngleInformation(planeNormal
                                    , node.Point, iI, chordsForProcessing, true, ref memeberIdCurveDic,
                                    iI.IsVertical ? false : verticalWebConnection, ref containerItem.neighbourBeams,
                                    ref containerItem.neighbourChords);
                                IntersectionInfo.CollectDirectionAndAngleInformation(planeNormal
                                    , node.Point, iI, websForProcessing, false, ref memeberIdCurveDic,
                                    iI.IsVertical ? false : verticalWebConnection, ref containerItem.neighbourBeams,
                                    ref containerItem.neighbourWithOtherBeams);

                                // Only webs with a direction from the node reach the list used to
                                // pick the main web.
                                iIContainerWebsToCope.Add(containerItem);
                            }
                        }
                        if (iIContainerWebsToCope != null && iIContainerWebsToCope.Count > 0)
                        {

                            #region sort the info list

                            // True exactly when no chord is at the node.
                            bool maxWebsDistanceExceded = chordsForProcessing == null || chordsForProcessing != null
                                            && chordsForProcessing.Count == 0;

                            bool returnFalse = false;

                            // At a chordless node with a web not from the hub, webs are grouped on
                            // each side of that web and a main web is chosen per side.
                            if (maxWebsDistanceExceded && webNotFromHub != null)
                            {
                                returnFalse = SetMainWebs(webNotFromHub, ref iIContainerWebsToCope, memeberIdCurveDic, planeNormal, trussLocationLinePlane);
                            }
                            else if (iIContainerWebsToCope.Count == 1)
                            {
                                if (iIContainerWebsToCope[0].neighbourWithOtherBeams.Count == 0)
                                {
                                    iIContainerWebsToCope[0].MainBeam.isMainBeam = true;
                                }
                            }
                            else if (iIContainerWebsToCope.Count == 2)
                            {
                                // In vertical-connection mode, two webs get a main web only if one
                                // of them is vertical; otherwise neither is marked main.
                                if (!verticalWebConnection || (verticalWebConnection && verticalWebFound))
                                {
                                    SetMainWebByAngleOrCenterMember(ref iIContainerWebsToCope, memeberIdCurveDic, trussLocationLinePlane);
                                }
                            }
                            else if (iIContainerWebsToCope.Count > 2)
                            {
                                // More than two webs go through SetMainWebByAngleOrCenterMember:
                                // exactly three use the centre rule, more use the angle ordering.
                                SetMainWebByAngleOrCenterMember(ref iIContainerWebsToCope, memeberIdCurveDic, trussLocationLinePlane);
                            }


                            #endregion


                            // Every web at the node, main or not, gets its values written.
                            foreach (var iIContainer in iIContainerWebsToCope)
                            {
                                // When SetMainWebs returned true, the web not from the hub is
                                // moved from a main web's neighbourBeams into its neighbourChords.
                                // The main web is then sided and coped against it the same way it
                                // would be against a chord.
                                if (iIContainer.MainBeam.isMainBeam & returnFalse && webNotFromHub != null)
                                {
                                    iIContainer.neighbourChords = iIContainer.neighbourBeams.Where(w => w.Beam.Id == webNotFromHub.Beam.Id).Select(w => w).ToList();
                                    iIContainer.neighbourBeams.RemoveAll(w => w.Beam.Id == webNotFromHub.Beam.Id);
                                }

                                // Vertical-connection values are used only at a two-web node
                                // without a vertical web; all other nodes compute ordinary cope
                                // angles.
                                AssignLeftRightBeamsAndSetComputedParameters(truss, iIContainer.MainBeam, iIContainer.neighbourBeams,
                                   iIContainer.neighbourChords, ref memberCopingMembers, (iIContainerWebsToCope.Count == 2 && !verticalWebFound) ? verticalWebConnection : false);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Picks at most one left and one right neighbour for the web end at the node and passes
        /// them on. Main webs look at chords first and fall back to other neighbours only when no
        /// chord is present; non-main webs choose from all neighbours. With several candidates, the
        /// smallest IntersectionAngle goes left and the largest right at a start end, mirrored at
        /// an end end. Example at a start end: angles 0.8 and 4.0 put 0.8 left and 4.0 right.
        /// </summary>
        private void AssignLeftRightBeamsAndSetComputedParameters(Truss truss, IntersectionInfo iI, List<IntersectionInfo> neighbourBeams,
            List<IntersectionInfo> neighbourChords,
            ref Dictionary<long, List<long>> memberCopingMembers, bool verticalWebConnection)
        {
            IntersectionInfo leftItem = null;
            IntersectionInfo rightItem = null;

            // A main web is sided by chords when any are present, so other webs at the same node
            // only count when the node has no chord.
            if (iI.isMainBeam)
            {
                //Cope first main beams
                if (iI.StartPoint)
                {
                    //by chords
                    if (neighbourChords != null && neighbourChords.Count > 0)
                    {
                        if (neighbourChords.Count > 1)
                        {
                            leftItem = neighbourChords.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourChords.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourChords[0]);
                        }

                    }
                    //by beams
                    else if (neighbourBeams != null && neighbourBeams.Count > 0)
                    {
                        if (neighbourBeams.Count > 1)
                        {
                            leftItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourBeams[0]);
                        }

                    }
                }
                else
                {
                    //by chords
                    if (neighbourChords != null && neighbourChords.Count > 0)
                    {
                        if (neighbourChords.Count > 1)
                        {
                            leftItem = neighbourChords.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourChords.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourChords[0]);
                        }

                    }
                    //by beams
                    else if (neighbourBeams != null && neighbourBeams.Count > 0)
                    {
                        if (neighbourBeams.Count > 1)
                        {
                            leftItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                            rightItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                        }
                        else
                        {
                            AssignApropriateSideByOneBeam(iI, ref leftItem, ref rightItem, neighbourBeams[0]);
                        }

                    }
                }
            }
            else
            {
                // A non-main web with one neighbour gets it on both sides, which the check below
                // reduces to one side.
                if (neighbourBeams != null && neighbourBeams.Count > 0)
                {
                    if (iI.StartPoint)
                    {
                        leftItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                        rightItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                    }
                    else
                    {
                        leftItem = neighbourBeams.OrderByDescending(x => x.IntersectionAngle).FirstOrDefault();
                        rightItem = neighbourBeams.OrderBy(x => x.IntersectionAngle).FirstOrDefault();
                    }


                }
            }


            // The same member on both sides, or neighbour directions reported parallel, leaves
            // only one side through RemoveRedundantNeighbour.
            if (leftItem != null && rightItem != null)
            {
                if (leftItem.Beam.Id.IntOrLong() == rightItem.Beam.Id.IntOrLong() ||
                    VectorUtils.AreParallel(leftItem.VectorFromHub, rightItem.VectorFromHub))
                {
                    RemoveRedundantNeighbour(iI, ref leftItem, ref rightItem);
                }
            }

            // Runs even when no neighbour was found; in that case an empty set of values is
            // written.
            ComputeAndSetParameterValues(truss, iI, leftItem, rightItem, ref memberCopingMembers, verticalWebConnection);
        }

        /// <summary>
        /// Places a single neighbour by its IntersectionAngle. At a start end, an angle in (π, 2π]
        /// goes right and any other angle goes left; at an end end, an angle in [0, π] goes right
        /// and any other goes left. Example: an angle of 1.2 lands left at a start end and right at
        /// an end end. The slot not chosen is left as it was.
        /// </summary>
        private void AssignApropriateSideByOneBeam(IntersectionInfo iI, ref IntersectionInfo leftItem, ref IntersectionInfo rightItem, IntersectionInfo otherBeamInfo)
        {
            if (iI.StartPoint)
            {
                if (otherBeamInfo.IntersectionAngle > Math.PI
                    && otherBeamInfo.IntersectionAngle <= 2 * Math.PI)
                {
                    rightItem = otherBeamInfo;
                }
                else
                {
                    leftItem = otherBeamInfo;
                }
            }
            else
            {
                if (otherBeamInfo.IntersectionAngle >= 0
                    && otherBeamInfo.IntersectionAngle <= Math.PI)
                {
                    rightItem = otherBeamInfo;
                }
                else
                {
                    leftItem = otherBeamInfo;
                }
            }
        }

        /// <summary>
        /// Keeps the side with the smaller RealAngle and clears the other. On equal angles, as when
        /// both sides hold the same member, the right side is kept.
        /// </summary>
        private void RemoveRedundantNeighbour(IntersectionInfo iI, ref IntersectionInfo leftItem, ref IntersectionInfo rightItem)
        {
            if (leftItem.RealAngle < rightItem.RealAngle)
            {
                rightItem = null;
            }
            else
            {
                leftItem = null;
            }
        }

        /// <summary>
        /// Turns the chosen neighbours into cope and cut parameters for the web end at the node,
        /// records each pair, and writes everything in one call. A perpendicular neighbour gives a
        /// full end depth (B_Start or B_End) when the other side is empty or also perpendicular,
        /// and a side depth plus a cut flag otherwise. A sloped neighbour gives a side depth and an
        /// angle of π/2 minus RealAngle; for example, RealAngle 1.0 rad gives 0.5708. Keys not set
        /// here keep the values from ResetParameters.
        /// </summary>
        private void ComputeAndSetParameterValues(Truss truss, IntersectionInfo iI, IntersectionInfo leftItem,
            IntersectionInfo rightItem, ref Dictionary<long, List<long>> memberCopingMembers, bool verticalWebCheck)
        {
            Dictionary<string, object> parameterValueDictionary
                = new Dictionary<string, object>();

            bool isStartCut = false;
            bool isEndCut = false;

            if (leftItem != null)
            {
                var depth = IntersectionInfo.GetDepth(truss, iI, leftItem);

                AddCutCopeMemeberForBeam(ref memberCopingMembers, iI.Beam, leftItem.Beam);

                if (leftItem.Perpendicular)
                {
                    if (rightItem == null) //if there is no matching on the right cope ends 
                    {
                        if (iI.StartPoint)
                        {
                            parameterValueDictionary["B_Start"] = depth; //Auto cut
                        }
                        else
                        {
                            parameterValueDictionary["B_End"] = depth; //Auto cut
                        }
                    }
                    else if (rightItem != null && rightItem.Perpendicular)
                    {
                        if (iI.StartPoint)
                        {
                            parameterValueDictionary["B_Start"] = depth;
                        }
                        else
                        {
                            parameterValueDictionary["B_End"] = depth;
                        }
                    }
                    else if (iI.StartPoint)
                    {
                        // A chord neighbour only gets a depth; the cut flag is raised only when
                        // the neighbour is a web.
                        if (leftItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_Start_HO"] = true; //cut 
                            isStartCut = true;
                        }

                        parameterValueDictionary["B_Left_Start"] = depth;
                    }
                    else
                    {
                        if (leftItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_End_HO"] = true; //cut
                            isEndCut = true;
                        }

                        parameterValueDictionary["B_Left_End"] = depth;
                    }
                }
                else
                {
                    // For a sloped neighbour, the stored angle is the complement of its RealAngle.
                    double ch_S_or_E_Angle = Math.PI / 2 - leftItem.RealAngle;

                    // In vertical-connection mode, a web neighbour uses VerticalCutAngle instead,
                    // and the depth is dropped to 0.
                    if (leftItem.isChord == false && verticalWebCheck)
                    {
                        ch_S_or_E_Angle = Math.PI / 2 - leftItem.VerticalCutAngle;

                        depth = 0;
                    }


                    if (iI.StartPoint)
                    {
                        if (leftItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_Start_HO"] = true; //cut
                            isStartCut = true;
                        }

                        // A main web with nothing on the right and an angle below 0.001 writes to
                        // the right side instead, as an absolute value. Example: RealAngle 2.0
                        // gives π/2 − 2.0 ≈ −0.43, so 0.43 goes into Ch_RSA and the depth into
                        // B_Right_Start.
                        if (iI.isMainBeam && rightItem == null && ch_S_or_E_Angle < 0.001)
                        {
                            parameterValueDictionary["B_Right_Start"] = depth;
                            parameterValueDictionary["Ch_RSA"] = Math.Abs(ch_S_or_E_Angle);
                        }
                        else
                        {
                            parameterValueDictionary["B_Left_Start"] = depth;
                            parameterValueDictionary["Ch_LSA"] = ch_S_or_E_Angle;
                        }
                    }
                    else
                    {
                        if (leftItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_End_HO"] = true; //cut
                            isEndCut = true;
                        }

                        if (iI.isMainBeam && rightItem == null && ch_S_or_E_Angle < 0.001)
                        {
                            parameterValueDictionary["B_Right_End"] = depth;
                            parameterValueDictionary["Ch_REA"] = Math.Abs(ch_S_or_E_Angle);
                        }
                        else
                        {
                            parameterValueDictionary["B_Left_End"] = depth;
                            parameterValueDictionary["Ch_LEA"] = ch_S_or_E_Angle;
                        }
                    }
                }
            }

            // Mirror of the left-side handling, with left and right swapped. It runs after the
            // left side, so any key set by both sides ends with the right side's value.
            if (rightItem != null)
            {
                var depth = IntersectionInfo.GetDepth(truss, iI, rightItem);

                AddCutCopeMemeberForBeam(ref memberCopingMembers, iI.Beam, rightItem.Beam);

                if (rightItem.Perpendicular)
                {
                    if (leftItem == null) //if there is no matching on the left cope ends 
                    {
                        if (iI.StartPoint)
                        {
                            parameterValueDictionary["B_Start"] = depth; //Auto cut
                        }
                        else
                        {
                            parameterValueDictionary["B_End"] = depth; //Auto cut
                        }
                    }
                    else if (leftItem != null && leftItem.Perpendicular)
                    {
                        if (iI.StartPoint)
                        {
                            parameterValueDictionary["B_Start"] = depth;
                        }
                        else
                        {
                            parameterValueDictionary["B_End"] = depth;
                        }
                    }
                    else if (iI.StartPoint)
                    {
                        if (rightItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_Start_HO"] = true; //cut 
                            isStartCut = true;
                        }

                        parameterValueDictionary["B_Right_Start"] = depth;
                    }
                    else
                    {
                        if (rightItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_End_HO"] = true; //cut 
                            isEndCut = true;
                        }

                        parameterValueDictionary["B_Right_End"] = depth;
                    }
                }
                else
                {
                    double ch_S_or_E_Angle = Math.PI / 2 - rightItem.RealAngle;

                    if (rightItem.isChord == false && verticalWebCheck)
                    {
                        ch_S_or_E_Angle = Math.PI / 2 - rightItem.VerticalCutAngle;

                        depth = 0;
                    }

                    if (iI.StartPoint)
                    {
                        if (rightItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_Start_HO"] = true; //cut 
                            isStartCut = true;
                        }

                        // A main web with nothing on the left and an angle below 0.001 writes to
                        // the left side as an absolute value, mirroring the fallback above.
                        if (iI.isMainBeam && leftItem == null && ch_S_or_E_Angle < 0.001)
                        {
                            parameterValueDictionary["B_Left_Start"] = depth;
                            parameterValueDictionary["Ch_LSA"] = Math.Abs(ch_S_or_E_Angle);
                        }
                        else
                        {
                            parameterValueDictionary["B_Right_Start"] = depth;
                            parameterValueDictionary["Ch_RSA"] = ch_S_or_E_Angle;
                        }
                    }
                    else
                    {
                        if (rightItem.isChord == false)
                        {
                            parameterValueDictionary["Cut_End_HO"] = true; //cut
                            isEndCut = true;
                        }

                        if (iI.isMainBeam && leftItem == null && ch_S_or_E_Angle < 0.001)
                        {
                            parameterValueDictionary["B_Left_End"] = depth;
                            parameterValueDictionary["Ch_LEA"] = Math.Abs(ch_S_or_E_Angle);
                        }
                        else
                        {
                            parameterValueDictionary["B_Right_End"] = depth;
                            parameterValueDictionary["Ch_REA"] = ch_S_or_E_Angle;
                        }
                    }
                }
            }

            // With neighbours on both sides and at least one of them sloped, the end is always
            // flagged as cut, even when both neighbours were chords and no flag was raised above.
            if (leftItem != null && rightItem != null)
            {
                if (!leftItem.Perpendicular || !rightItem.Perpendicular)
                {
                    if (iI.StartPoint)
                    {
                        if (!isStartCut)
                        {
                            parameterValueDictionary["Cut_Start_HO"] = true; //cut 
                        }
                    }
                    else
                    {
                        if (!isEndCut)
                        {
                            parameterValueDictionary["Cut_End_HO"] = true; //cut
                        }
                    }
                }
            }

            ParameterUtilsAc.SetParameterValues(iI.Beam, parameterValueDictionary);
        }




        #region Special case setters

        /// <summary>
        /// Cuts the end of iI at the node against a perpendicular web: the end's cut flag is raised
        /// and the depth from GetDepth goes into its left-side depth. Nothing happens when either
        /// info is null.
        /// </summary>
        private void ComputeAndSetParameterValuesForPerpendicularWebIntersectinWebNotFromHub(Truss truss, IntersectionInfo iI,
            IntersectionInfo connectedToWeb, ref Dictionary<long, List<long>> memberCopingMembers)
        {
            if (connectedToWeb != null && iI != null)
            {


                Dictionary<string, object> parameterValueDictionary
                        = new Dictionary<string, object>();

                var depth = IntersectionInfo.GetDepth(truss, iI, connectedToWeb);

                AddCutCopeMemeberForBeam(ref memberCopingMembers, iI.Beam, connectedToWeb.Beam);

                if (iI.StartPoint)
                {
                    parameterValueDictionary["Cut_Start_HO"] = true; //cut 
                    parameterValueDictionary["B_Left_Start"] = depth;

                }
                else
                {
                    parameterValueDictionary["Cut_End_HO"] = true; //cut 
                    parameterValueDictionary["B_Left_End"] = depth;

                }

                ParameterUtilsAc.SetParameterValues(iI.Beam, parameterValueDictionary);
            }
        }

        /// <summary>
        /// Exactly three webs use the centre-member rule. Any other count orders the webs by
        /// GetAngleWithPlain against the truss plane, largest first, and marks the first as main.
        /// The caller's list is replaced by the ordered one, which leaves out webs missing from the
        /// curve lookup. A failure, such as an empty list when no web has a curve, is swallowed and
        /// no main web is set.
        /// </summary>
        private void SetMainWebByAngleOrCenterMember(ref List<IntersectionInfoContainer> websToProceed,
    Dictionary<long, Curve> memeberIdCurveDic, Plane trussLocationLinePlane)
        {
            try
            {
                // The centre rule may leave all three webs unmarked.
                if (websToProceed.Count == 3)
                {
                    SetMainWebForCenterBeam(websToProceed);
                }
                else
                {
                    OrderWebsByMostVertical(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);

                    // The first web after ordering, which has the largest angle value, is made
                    // main.
                    websToProceed[0].MainBeam.isMainBeam = true;
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Splits the webs at a chordless node into the two sides of the web not from the hub. The
        /// side test is whether the signed angle from that web's direction to each web's direction,
        /// around planeNormal, is below π. On each side, the web most perpendicular to the
        /// reference becomes main, and on a side with more than three webs the non-main webs are
        /// cut down to two neighbours each. Returns true once sides were processed, and false when
        /// an argument is null or there are no webs to group.
        /// </summary>
        private bool SetMainWebs(IntersectionInfo webNotFromHub, ref List<IntersectionInfoContainer> websToProceed,
             Dictionary<long, Curve> memeberIdCurveDic, XYZ planeNormal, Plane trussLocationLinePlane)
        {
            if (webNotFromHub != null && websToProceed != null && planeNormal != null)
            {
                XYZ vectorOfTwoPointVector = VectorUtils.GetVectorOfCurve(webNotFromHub.LocationCurve);

                // Groups are ordered false before true, so the side with angles of π and above is
                // handled first.
                var websGroupedByAngle = websToProceed.GroupBy(
                    w => vectorOfTwoPointVector.AngleOnPlaneTo(w.MainBeam.VectorFromHubNormalized, planeNormal) < Math.PI).OrderBy(
                        groupedByAngle => groupedByAngle.Key);

                if (websGroupedByAngle != null && websGroupedByAngle.Count() > 0)
                {
                    foreach (var itemGrouped in websGroupedByAngle)
                    {
                        var websToProceedFromGroup = itemGrouped.ToList();


                        OrderWebsByMostPerpendicular(ref websToProceedFromGroup, vectorOfTwoPointVector, planeNormal);

                        // One main web per side.
                        websToProceedFromGroup[0].MainBeam.isMainBeam = true;

                        IntersectionInfoContainer mainWeb = null;

                        // The same container objects live in both lists, so this loop finds the
                        // chosen web in the caller's list for the neighbour step.
                        foreach (var itemSelectedForProcessingOrdered in websToProceed)
                        {
                            if (itemSelectedForProcessingOrdered.MainBeam.Beam.Id == websToProceedFromGroup[0].MainBeam.Beam.Id)
                            {
                                itemSelectedForProcessingOrdered.MainBeam.isMainBeam = true;

                                mainWeb = itemSelectedForProcessingOrdered;

                                break;
                            }
                        }

                        // Neighbour trimming on a crowded side. Webs are ordered by angle from the
                        // reference web; the two outermost keep only the main web and the
                        // reference web, and each inner one keeps the main web and its next
                        // neighbour outward. Example with order A, B, M, C, D and M as main: A
                        // keeps M and the reference web, B keeps M and A, C keeps M and D, and D
                        // keeps M and the reference web.
                        if (websToProceedFromGroup.Count > 3 && mainWeb != null)
                        {
                            #region post fix the webs relations with new main web

                            //remove the neighbour members, since it is already set
                            List<IntersectionInfoContainer> websToProceedOrdered =
                                websToProceedFromGroup.OrderBy(w =>
                                vectorOfTwoPointVector.AngleOnPlaneTo(w.MainBeam.VectorFromHubNormalized, planeNormal)).ToList();

                            #endregion

                            // Position of the main web in angle order, used to tell on which side
                            // of it each inner web lies.
                            int currentMainBeamIndex = websToProceedOrdered.FindIndex(x => x.MainBeam.isMainBeam);

                            for (int i = 0; i < websToProceedOrdered.Count; i++)
                            {
                                foreach (var itemSelectedForProcessingOrdered in websToProceed)
                                {
                                    if (!itemSelectedForProcessingOrdered.MainBeam.isMainBeam &&
                             websToProceedOrdered[i].MainBeam.Beam.Id == itemSelectedForProcessingOrdered.MainBeam.Beam.Id)
                                    {
                                        //initialize and fill neighbours

                                        if (i == 0 || i == websToProceedOrdered.Count - 1)
                                        {
                                            itemSelectedForProcessingOrdered.neighbourBeams =
                                                itemSelectedForProcessingOrdered.neighbourBeams.Where(
                                                x => x.Beam.Id == mainWeb.MainBeam.Beam.Id || x.Beam.Id == webNotFromHub.Beam.Id).Select(x => x).ToList();
                                        }
                                        else
                                        {
                                            if (i != currentMainBeamIndex)
                                            {
                                                if (i < currentMainBeamIndex)
                                                {
                                                    itemSelectedForProcessingOrdered.neighbourBeams =
                                                        itemSelectedForProcessingOrdered.neighbourBeams.Where(
                                                        x => x.Beam.Id == mainWeb.MainBeam.Beam.Id || x.Beam.Id == websToProceedOrdered[i - 1].MainBeam.Beam.Id).Select(x => x).ToList();


                                                }
                                                else if (i > currentMainBeamIndex)
                                                {
                                                    itemSelectedForProcessingOrdered.neighbourBeams = itemSelectedForProcessingOrdered.neighbourBeams.Where(
                                                        x => x.Beam.Id == mainWeb.MainBeam.Beam.Id || x.Beam.Id == websToProceedOrdered[i + 1].MainBeam.Beam.Id).Select(x => x).ToList();


                                                }
                                            }
                                        }

                                    }
                                }


                            }



                        }
                    }



                    return true;
                }
                else
                {
                    SetMainWebByAngleOrCenterMember(ref websToProceed, memeberIdCurveDic, trussLocationLinePlane);
                }

            }
            return false;
        }

        /// <summary>
        /// Reorders webs by the absolute dot product of the reference direction with each web's
        /// direction from the node, smallest first, so the web closest to perpendicular comes
        /// first. Example: dot values 0.1 and 0.9 put the 0.1 web first. The caller's list is
        /// replaced.
        /// </summary>
        private void OrderWebsByMostPerpendicular(ref List<IntersectionInfoContainer> websToProceedFromGroup,
            XYZ referenceVector, XYZ planeNormal)
        {
            Dictionary<IntersectionInfoContainer, double> tmp = new Dictionary<IntersectionInfoContainer, double>();

            foreach (var item in websToProceedFromGroup)
            {
                tmp.Add(item, Math.Abs(referenceVector.DotProduct(item.MainBeam.VectorFromHubNormalized)));
            }

            tmp = tmp.OrderBy(x => x.Value).ToDictionary(x => x.Key, y => y.Value);

            websToProceedFromGroup = tmp.Keys.ToList();
        }

        /// <summary>
        /// Centre rule for three webs. Each web's two non-chord neighbours give a smaller and a
        /// larger RealAngle, and the main web is the one holding both the least smaller angle and
        /// the least larger angle. Example: X has 0.6 and 0.7, Y has 0.6 and 1.3, Z has 0.7 and
        /// 1.3; the minima are 0.6 and 0.7, so X is main. If any web lacks exactly two such
        /// neighbours, or no web holds both minima, no main web is set.
        /// </summary>
        private static void SetMainWebForCenterBeam(List<IntersectionInfoContainer> websToProceed)
        {

            //Collect min valus of two neighbours
            List<Tuple<IntersectionInfoContainer, double, double>> beamsWithAngles = new List<Tuple<IntersectionInfoContainer, double, double>>();

            foreach (var item in websToProceed)
            {
                try
                {
                    // Chords are left out, so the rule compares webs with webs only.
                    var neighbourBeamList =
                     item.neighbourBeams.Where(info => !info.isChord).ToList();

                    if (neighbourBeamList != null && neighbourBeamList.Count == 2)
                    {
                        //smaller angle, bigger angle
                        beamsWithAngles.Add(new Tuple<IntersectionInfoContainer, double, double>(item, neighbourBeamList[0].RealAngle < neighbourBeamList[1].RealAngle ? neighbourBeamList[0].RealAngle : neighbourBeamList[1].RealAngle,
                        neighbourBeamList[0].RealAngle > neighbourBeamList[1].RealAngle ? neighbourBeamList[0].RealAngle : neighbourBeamList[1].RealAngle));
                    }
                }
                catch
                {

                }

            }



            if (beamsWithAngles != null && beamsWithAngles.Count == 3)
            {
                // Values are compared with IsDoublesEqual; if two webs both qualify, the first in
                // list order wins.
                var main = beamsWithAngles.Where(t => t.Item2.IsDoublesEqual(
                    beamsWithAngles.Min(x => x.Item2)) && t.Item3.IsDoublesEqual(
                    beamsWithAngles.Min(x => x.Item3))).Select(t => t.Item1).FirstOrDefault();


                if (main != null)
                {
                    foreach (var item in websToProceed)
                    {
                        if (item.MainBeam.Beam.Id.IntOrLong() == main.MainBeam.Beam.Id.IntOrLong())
                        {
                            item.MainBeam.isMainBeam = true;
                            break;
                        }
                    }
                }
            }




        }

        /// <summary>
        /// Orders by GetAngleWithPlain against the truss plane, largest first. Webs whose id is not
        /// in the curve lookup are dropped from the result, which replaces the caller's list.
        /// </summary>
        private void OrderWebsByMostVertical(ref List<IntersectionInfoContainer> websToProceed,
            Dictionary<long, Curve> memeberIdCurveDic, Plane trussLocationLinePlane)
        {
            Dictionary<IntersectionInfoContainer, double> tmp = new Dictionary<IntersectionInfoContainer, double>();

            foreach (var item in websToProceed)
            {
                if (memeberIdCurveDic.ContainsKey(item.MainBeam.Beam.Id.IntOrLong()))
                {
                    tmp.Add(item, AngleUtils.GetAngleWithPlain(memeberIdCurveDic[item.MainBeam.Beam.Id.IntOrLong()] as Line, trussLocationLinePlane, false));
                }
            }

            tmp = tmp.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, y => y.Value);

            websToProceed = tmp.Keys.ToList();
        }

        /// <summary>
        /// Same ordering for plain family instances, again dropping members without a curve in the
        /// lookup.
        /// </summary>
        private void OrderWebsByMostVertical(ref List<FamilyInstance> webs,
            Dictionary<long, Curve> memeberIdCurveDic, Plane trussLocationLinePlane)
        {
            Dictionary<FamilyInstance, double> tmp = new Dictionary<FamilyInstance, double>();

            foreach (var item in webs)
            {
                if (memeberIdCurveDic.ContainsKey(item.Id.IntOrLong()))
                {
                    tmp.Add(item, AngleUtils.GetAngleWithPlain(memeberIdCurveDic[item.Id.IntOrLong()] as Line, trussLocationLinePlane, false));
                }
            }

            tmp = tmp.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, y => y.Value);

            webs = tmp.Keys.ToList();
        }


        #endregion


        /// <summary>
        /// Sorts the node's elements. Elements that are not FamilyInstance beams are ignored; ids
        /// listed in chordsIds go to chords and the rest to webs. Both lists are appended to, never
        /// cleared.
        /// </summary>
        public static void ExtractWebsAndChords(Truss truss, List<long> chordsIds, ZaltezaHub hub,
ref List<FamilyInstance> webs, ref List<FamilyInstance> chords)
        {
            foreach (var item in hub.ElementsInHub)
            {
                FamilyInstance member = item as FamilyInstance;

                if (member != null && Core.Core.isBeam(member))
                {
                    if (chordsIds.Contains(member.Id.IntOrLong()))
                    {
                        chords.Add(member);
                    }
                    else
                    {
                        webs.Add(member);
                    }
                }
            }
        }

        /// <summary>
        /// True for angles from 0 through π inclusive; negative values and values above π give
        /// false.
        /// </summary>
        private static bool IsIAndIIGroup(double angle)
        {
            bool isInGroup = false;

            if (angle >= 0 && angle <= Math.PI)
            {
                isInGroup = true;
            }

            return isInGroup;
        }

        /// <summary>
        /// True for angles above π up to 2π inclusive. π itself belongs to the other group, and
        /// values above 2π or below 0 fit neither.
        /// </summary>
        private static bool IsIIIAndIVGroup(double angle)
        {
            bool isInGroup = false;

            if (angle > Math.PI && angle <= 2 * Math.PI)
            {
                isInGroup = true;
            }

            return isInGroup;
        }

        #endregion

        #region Chords

        /// <summary>
        /// Chord pass. Each chord is taken in turn as the main member, in its own SubTransaction,
        /// and joined against all given beams. Copings added to chord neighbours are collected and
        /// removed only after every chord has been processed. Each recorded extension parameter is
        /// then set to that member's beam H.
        /// </summary>
        public void MakeCopingCords(ref Dictionary<long, List<long>> memberCopingMembers, Truss truss, List<FamilyInstance> cords, List<long> cordsIds,
            List<FamilyInstance> allBeams,
          double copingDistance, bool cutTrussMembers = false,
            bool copeTrussMembers = false, bool unboundWithWeb = true, bool onlyWithChordOrInverseWithBeams = false)
        {
            List<CopingInfo> copings2Remove = new List<CopingInfo>();

            ParameterInfoList removeParameterList = new ParameterInfoList();


            foreach (var item in cords)
            {
                // Each chord's joins are committed separately; a SubTransaction needs an enclosing
                // Transaction to start.
                SubTransaction st = new SubTransaction(_document);

                st.Start();


                MakeCopingTrussChord(ref memberCopingMembers, truss, item, cordsIds, allBeams, copingDistance,
                    ref copings2Remove, ref removeParameterList, cutTrussMembers, copeTrussMembers, onlyWithChordOrInverseWithBeams, unboundWithWeb);

                st.Commit();
            }


            foreach (var cope in copings2Remove)
            {
                cope.CutBeam.RemoveCoping(cope.MainBeam);
            }

            if (removeParameterList != null && removeParameterList.Parameters != null)
            {
                foreach (var parameter in removeParameterList.Parameters)
                {
                    var height = BeamUtils.GetBeamH(parameter.Element);

                    ParameterUtilsAc.SetParameterValue(parameter.Element, parameter.ParameterName, height);
                }
            }

        }

        /// <summary>
        /// Joins one main member with every other beam. It finds where their location lines meet,
        /// extends the neighbour's end on the main line by a length derived from both widths and
        /// their angle, then copes or cuts the pair. Chord neighbours are considered only when the
        /// main member is itself a chord, and then only for the two member-type keys tested below.
        /// Each neighbour is handled in its own try, so a failure skips only that neighbour.
        /// </summary>
        public void MakeCopingTrussChord(ref Dictionary<long, List<long>> memberCopingMembers, Truss truss, FamilyInstance oMainBeam, List<long> cordsIds, List<FamilyInstance> allBeams, double copingDistance,
            ref List<CopingInfo> copings2Remove, ref ParameterInfoList removeParameterInfoList, bool cutTrussMembers = false, bool copeTrussMembers = false,
            bool onlyWithChordOrInverseWithBeams = false, bool unboundWithWeb = true)
        {
            if (!Core.Core.isBeam(oMainBeam))
            {
                return;
            }


            LocationCurve oMainBeamLocationCurve = oMainBeam.Location as LocationCurve;

            Line oMainLine = null;

            XYZ oMainBeamStartPoint = null;
            XYZ oMainBeamEndPoint = null;

            //make width half
            var tmpBeamW = BeamUtils.GetBeamBTransformed(oMainBeam) / 2;

            // For a location that is not a line, the main line and its end points stay null.
            if (oMainBeamLocationCurve.Curve is Line)
            {
                oMainLine = oMainBeamLocationCurve.Curve as Line;

                oMainBeamStartPoint = oMainLine.GetEndPoint(0);
                oMainBeamEndPoint = oMainLine.GetEndPoint(1);
            }

            bool oMainBeamIsChord = false;

            try
            {
                // The main member counts as a chord only when its type key is 1; a failed lookup
                // leaves it a non-chord.
                if (truss.GetTrussMemberInfo(oMainBeam.Id).memberTypeKey == (TrussMemberType)1)
                {
                    oMainBeamIsChord = true;
                }
            }
            catch
            {
            }

            foreach (var itemBeam in allBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(itemBeam))
                    {
                        continue;
                    }

                    // Pairs recorded in either direction are skipped.
                    if (CheckIfNotAlreadyCopedCuted(memberCopingMembers, oMainBeam, itemBeam))
                    {
                        continue;
                    }

                    bool testItemChord = false;
                    bool testItemRightLeftChord = false;

                    //here is decition if neighbour element is the same as cope cut member or not
                    if (cordsIds != null && cordsIds.Count > 0 && itemBeam != null && itemBeam.Id != null
                            && cordsIds.Contains(itemBeam.Id.IntOrLong()))
                    {
                        // A chord next to a non-chord main member is skipped. Webs skip this whole
                        // block and go straight to the geometry tests.
                        if (oMainBeamIsChord && cordsIds.Contains(itemBeam.Id.IntOrLong()))
                        {
                            try
                            {
                                var memberTypeInfo = truss.GetTrussMemberInfo(itemBeam.Id);

                                // Only type keys 1 and 2 are joined to a chord main member.
                                if (memberTypeInfo.memberTypeKey != (TrussMemberType)2
                                    && memberTypeInfo.memberTypeKey != (TrussMemberType)1)
                                {
                                    continue;
                                }

                                // A key-1 neighbour must be a different element with TrussChord
                                // usage, and it then goes through the end-point test below. A
                                // key-2 TrussChord neighbour is tested later for matching Left or
                                // Right flags.
                                if (memberTypeInfo.memberTypeKey == (TrussMemberType)1
                                    && itemBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                {
                                    if (oMainBeam.Id == itemBeam.Id)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        testItemRightLeftChord = true;
                                    }
                                }
                                else if (memberTypeInfo.memberTypeKey == (TrussMemberType)2
                                    && itemBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                {
                                    testItemChord = true;
                                }
                            }
                            catch
                            {
                                continue;
                            }

                        }
                        else
                        {
                            continue;
                        }
                    }


                    if (itemBeam.Location is LocationCurve)
                    {
                        LocationCurve itemBeanLoc = itemBeam.Location as LocationCurve;

                        if (itemBeanLoc.Curve is Line)
                        {
                            Line itemLine = itemBeanLoc.Curve as Line;

                            // Bounded-line intersection first; when the lines do not meet, the
                            // point from the closest end points is used instead.
                            XYZ intersectionPoint = IntersectionUtils.GetLinesIntersectionPoint(oMainLine, itemLine, 9);

                            if (intersectionPoint == null)
                            {
                                intersectionPoint = IntersectionUtils.GetIntersectionPointByMinimumDistanceBetweenEndPoints(oMainLine, itemLine);
                            }

                            bool chordsIntersectByFilter = false;

                            // Two key-1 chords that meet only at an end of the main line, or not
                            // at all, are skipped unless the element intersection filter finds
                            // that their solids touch. The filter is asked only when no point was
                            // found.
                            if (oMainBeamIsChord & testItemRightLeftChord)
                            {
                                if (intersectionPoint == null)
                                {
                                    chordsIntersectByFilter = CheckIfChordsIntersectByElementIntersectionFilter(oMainBeam, itemBeam);
                                }

                                if (intersectionPoint == null
                                    || (intersectionPoint != null && (PointUtils.IsTwoPointsEqual(oMainBeamStartPoint, intersectionPoint)
                                        || PointUtils.IsTwoPointsEqual(oMainBeamEndPoint, intersectionPoint)))
                                    || (intersectionPoint != null && !(oMainBeamStartPoint.DistanceTo(intersectionPoint) > 0.0001)
                                        && !(oMainBeamEndPoint.DistanceTo(intersectionPoint) > 0.0001)))
                                {
                                    if (!chordsIntersectByFilter)
                                    {
                                        continue;
                                    }
                                }
                            }

                            // With unboundWithWeb, a web that stops short of the main line is
                            // joined where one of its ends lies on the extended main line.
                            if (unboundWithWeb && intersectionPoint == null && itemBeam.StructuralUsage == StructuralInstanceUsage.TrussWeb)
                            {
                                intersectionPoint = GetIntersectionPointByLenghteningLinesByMinimalDistance(oMainLine, itemLine);
                            }

                            bool leftRightChordsIntersect = false;

                            // Key-2 chords with no line point are joined only if they share a Left
                            // or Right flag and their solids intersect.
                            if (intersectionPoint == null & oMainBeamIsChord & testItemChord)
                            {
                                leftRightChordsIntersect = CheckForLeftRightChords(oMainBeam, itemBeam);

                                if (leftRightChordsIntersect)
                                {
                                    leftRightChordsIntersect = CheckIfChordsIntersectByElementIntersectionFilter(oMainBeam, itemBeam);
                                }
                            }

                            // A pair is joined when a line point was found or, without one, when a
                            // chord-to-chord solid test passed.
                            if (intersectionPoint != null || intersectionPoint == null & leftRightChordsIntersect
                                || intersectionPoint == null & chordsIntersectByFilter)
                            {
                                string startExtensionParameterName = null;
                                double startExtensionValue = 0;
                                // Current extension names and values are read before any change,
                                // so they can be queued with a chord's later coping removal.
                                SortCopeUtilities.GetStartExtension(itemBeam, ref startExtensionParameterName, ref startExtensionValue);

                                string endExtensionParameterName = null;
                                double endExtensionValue = 0;
                                SortCopeUtilities.GetEndExtension(itemBeam, ref endExtensionParameterName, ref endExtensionValue);

                                double extension = 0;

                                // Extension for the neighbour's end. The angle is folded to at
                                // most π/2, then the extension is half the main width over sin
                                // plus half the neighbour's width over tan. Example: half main
                                // width 0.25, neighbour width 0.2, angle 60° gives 0.25/0.866 +
                                // 0.1/1.732 ≈ 0.289 + 0.058 = 0.346. A right angle, within 0.001,
                                // gives just the half width.
                                var angle = BeamUtils.Angle(oMainBeam, itemBeam);

                                if (Math.Abs(angle - Math.PI / 2) > 0.001)
                                {
                                    if (angle > Math.PI / 2)
                                    {
                                        angle = Math.PI - angle;
                                    }

                                    var itemBeamB = BeamUtils.GetBeamBTransformed(itemBeam);

                                    extension = tmpBeamW / Math.Sin(angle) + itemBeamB / 2 / Math.Tan(angle);
                                }
                                else
                                {
                                    extension = tmpBeamW;
                                }

                                // The extension goes on whichever neighbour end lies on the main
                                // line within 0.001, start end first. If neither end does, the
                                // pair is handled only when cutting.
                                if (Math.Abs(oMainLine.Project(CurveUtils.GetEndPoint(itemLine, 0)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetStartExtension(itemBeam, extension);
                                }
                                else if (Math.Abs(oMainLine.Project(CurveUtils.GetEndPoint(itemLine, 1)).Distance) < 0.001)
                                {
                                    SortCopeUtilities.SetEndExtension(itemBeam, extension);
                                }
                                else if (!cutTrussMembers)
                                {
                                    continue;
                                }

                                //do copeing
                                if (copeTrussMembers)
                                {
                                    // The neighbour is coped by the main member, and the pair is
                                    // recorded as neighbour to main.
                                    itemBeam.AddCoping(oMainBeam);
                                    AddCutCopeMemeberForBeam(ref memberCopingMembers, itemBeam, oMainBeam);

                                    // Copes on chord neighbours are queued for removal in
                                    // MakeCopingCords, together with their extension parameters.
                                    if (itemBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
                                    {
                                        copings2Remove.Add(new CopingInfo(itemBeam, oMainBeam));
                                        removeParameterInfoList.AddParameter(itemBeam, startExtensionParameterName, startExtensionValue);
                                        removeParameterInfoList.AddParameter(itemBeam, endExtensionParameterName, endExtensionValue);
                                    }

                                    // The coping distance goes into this built-in parameter of the
                                    // neighbour when it exists.
                                    var copingDistanceParameter = ParameterUtilsAc.GetParameter(itemBeam, (BuiltInParameter)(-1001559));

                                    if (copingDistanceParameter != null)
                                    {
                                        copingDistanceParameter.Set(copingDistance);
                                    }
                                }
                                else if (cutTrussMembers)
                                {
                                    // CheckForReverseCutting is true when the neighbour passes
                                    // through the meeting point with both ends away from it; then
                                    // the neighbour cuts the main member. Otherwise the main
                                    // member cuts the neighbour, limited to chords when
                                    // onlyWithChordOrInverseWithBeams is set.
                                    if (!CheckForReverseCutting(oMainLine, itemLine, itemBeam))
                                    {
                                        if (!onlyWithChordOrInverseWithBeams || cordsIds.Contains(itemBeam.Id.IntOrLong()))
                                        {
                                            CutBeams(oMainBeam, itemBeam);
                                            AddCutCopeMemeberForBeam(ref memberCopingMembers, oMainBeam, itemBeam);
                                        }

                                    }
                                    else
                                    {
                                        CutBeams(itemBeam, oMainBeam);
                                        AddCutCopeMemeberForBeam(ref memberCopingMembers, itemBeam, oMainBeam);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// True when either element passes an ElementIntersectsElementFilter built from the other;
        /// any exception gives false.
        /// </summary>
        private static bool CheckIfChordsIntersectByElementIntersectionFilter(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool chordsIntersect = false;

            try
            {
                if (new ElementIntersectsElementFilter(oBeam).PassesFilter(oMainBeam))
                {
                    chordsIntersect = true;
                }
                else if (new ElementIntersectsElementFilter(oMainBeam).PassesFilter(oBeam))
                {
                    chordsIntersect = true;
                }
            }
            catch
            {
                chordsIntersect = false;
            }

            return chordsIntersect;
        }

        /// <summary>
        /// True when both members carry a yes/no parameter named by ParameterName_Left set to 1,
        /// or, failing that, both carry one named by ParameterName_Right set to 1. A member with
        /// only one of them set, or with a parameter of that name that is not yes/no, gives false.
        /// </summary>
        private bool CheckForLeftRightChords(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool isLeftRightChord = false;

            try
            {
                Parameter beamLeftParameter = ParameterUtilsAc.GetParameter(oBeam, ParameterName_Left);
                Parameter mainBeamLeftParameter = ParameterUtilsAc.GetParameter(oMainBeam, ParameterName_Left);

                if (beamLeftParameter != null && beamLeftParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo
                    && mainBeamLeftParameter != null && mainBeamLeftParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo
                    && beamLeftParameter.AsInteger() == 1 && mainBeamLeftParameter.AsInteger() == 1)
                {
                    isLeftRightChord = true;
                }

                if (!isLeftRightChord)
                {
                    Parameter beamRightParameter = ParameterUtilsAc.GetParameter(oBeam, ParameterName_Right);
                    Parameter mainBeamRightParameter = ParameterUtilsAc.GetParameter(oMainBeam, ParameterName_Right);

                    if (beamRightParameter != null && beamRightParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo
                        && mainBeamRightParameter != null && mainBeamRightParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo
                        && beamRightParameter.AsInteger() == 1 && mainBeamRightParameter.AsInteger() == 1)
                    {
                        isLeftRightChord = true;
                    }
                }
            }
            catch
            {
            }

            return isLeftRightChord;
        }

        /// <summary>
        /// Extends the main line without bounds and returns the end of the other line that lies on
        /// it within 0.001, start end first. Returns null if neither end does or on error. Example:
        /// main line along X through the origin, other line from (5, 0.0005, 0) to (5, 3, 0); the
        /// start is 0.0005 off the line, so (5, 0.0005, 0) is returned.
        /// </summary>
        private XYZ GetIntersectionPointByLenghteningLinesByMinimalDistance(Line oMainLine, Line oLine)
        {
            XYZ intersectionPoint = null;

            try
            {
                Line unboundMainLine = LineUtils.MakeLineUnbound(oMainLine);

                XYZ lineStartPoint = LineUtils.GetEndPoint(oLine, 0);
                XYZ lineEndPoint = LineUtils.GetEndPoint(oLine, 1);

                XYZ projectedStartPoint = ProjectionUtils.GetPointProjectedPerpendicular(unboundMainLine, lineStartPoint);
                XYZ projectedEndPoint = ProjectionUtils.GetPointProjectedPerpendicular(unboundMainLine, lineEndPoint);

                if (projectedStartPoint != null && projectedEndPoint != null)
                {
                    if (lineStartPoint.DistanceTo(projectedStartPoint) < 0.001)
                    {
                        intersectionPoint = lineStartPoint;
                    }
                    else if (lineEndPoint.DistanceTo(projectedEndPoint) < 0.001)
                    {
                        intersectionPoint = lineEndPoint;
                    }
                }
            }
            catch
            {
                intersectionPoint = null;
            }

            return intersectionPoint;
        }






        #endregion

        #region Helpers methods

        /// <summary>
        /// True only for two truss webs whose lines are perpendicular, with oMainLine vertical and
        /// the intersection within 0.0001 of one of its ends. MakeCoping4Selected passes its
        /// neighbour as oMainBeam, so the test is on the neighbour's line.
        /// </summary>
        private static bool CheckIfReversedCopeCutNeeded(XYZ intersectionPoint, FamilyInstance oBeam, Line oLine, FamilyInstance oMainBeam, Line oMainLine)
        {
            bool reverseCopeCut = false;

            if (oBeam.StructuralUsage == StructuralInstanceUsage.TrussWeb &&
                                        oMainBeam.StructuralUsage == StructuralInstanceUsage.TrussWeb
                                        && oLine.IsLinesPerpendicular(oMainLine)
                                        && oMainLine.IsCurveVertical())
            {
                if (intersectionPoint.DistanceTo(oMainLine.GetEndPoint(0)) < 0.0001 ||
                   intersectionPoint.DistanceTo(oMainLine.GetEndPoint(1)) < 0.0001)
                {
                    reverseCopeCut = true;
                }
            }

            return reverseCopeCut;
        }

        /// <summary>
        /// Web pass. Every member not listed as a chord is processed as the main member, in its own
        /// SubTransaction, against the same list.
        /// </summary>
        public void MakeCopingMembers(ref Dictionary<long, List<long>> memberCopingMembers, List<FamilyInstance> allBeams, List<long> cordsIds,
           double copingDistance, Plane trussLocationLinePlane, bool cutTrussMembers = false, bool copeTrussMembers = false)
        {
            foreach (var oBeam in allBeams)
            {
                if (cordsIds != null && cordsIds.Count > 0 && oBeam != null && oBeam.Id != null
                    && cordsIds.Contains(oBeam.Id.IntOrLong()))
                {
                    continue;
                }

                SubTransaction st = new SubTransaction(_document);

                st.Start();

                MakeCoping4Selected(ref memberCopingMembers, oBeam, copingDistance, allBeams, trussLocationLinePlane, cutTrussMembers, copeTrussMembers);

                st.Commit();
            }
        }

        /// <summary>
        /// Joins one web with every other web it meets. Webs whose angle to the truss plane is π/2,
        /// within 0.001, are skipped as main members. A neighbour is handled only when its own
        /// angle to the plane is at least this web's angle, so of two webs, the one with the larger
        /// angle copes or cuts the other unless the reverse test says otherwise. Errors are caught
        /// per neighbour.
        /// </summary>
        private void MakeCoping4Selected(ref Dictionary<long, List<long>> memberCopingMembers, FamilyInstance oBeam, double copingDistance, List<FamilyInstance> lstBeams, Plane trussLocationLinePlane, bool cutTrussMembers = false, bool copeTrussMembers = false)
        {
            if (!Core.Core.isBeam(oBeam))
            {
                return;
            }

            if (oBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
            {
                return;
            }

            if (cutTrussMembers && oBeam.StructuralUsage == StructuralInstanceUsage.TrussChord)
            {
                return;
            }

            var tmpMainBeamAngle = AngleUtils.GetAngleWithPlain(oBeam, trussLocationLinePlane);

            // Such a web is not processed as a main member here.
            if (Math.Abs((Math.PI / 2) - tmpMainBeamAngle) < 0.001)
            {
                return;
            }


            LocationCurve oBeamLocationCurve = oBeam.Location as LocationCurve;

            Line oLine = null;

            XYZ oBeamStartPoint = null;
            XYZ oBeamEndPoint = null;

            if (oBeamLocationCurve.Curve is Line)
            {
                oLine = oBeamLocationCurve.Curve as Line;

                oBeamStartPoint = oLine.GetEndPoint(0);
                oBeamEndPoint = oLine.GetEndPoint(1);
            }


            foreach (var itemBeam in lstBeams)
            {
                try
                {
                    if (!Core.Core.isBeam(itemBeam))
                    {
                        continue;
                    }

                    // Only web-to-web joints are made in this pass.
                    if (itemBeam.StructuralUsage != StructuralInstanceUsage.TrussWeb)
                    {
                        continue;
                    }

                    if (CheckIfNotAlreadyCopedCuted(memberCopingMembers, oBeam, itemBeam))
                    {
                        continue;
                    }

                    if (itemBeam.Location is LocationCurve)
                    {
                        LocationCurve itemBeanLoc = itemBeam.Location as LocationCurve;

                        if (itemBeanLoc.Curve is Line)
                        {
                            Line itemLine = itemBeanLoc.Curve as Line;

                            // Line intersection first, then the closest end points as a fallback.
                            XYZ intersectionPoint = IntersectionUtils.GetLinesIntersectionPoint(itemLine, oLine);

                            if (intersectionPoint == null)
                            {
                                intersectionPoint = IntersectionUtils.GetIntersectionPointByMinimumDistanceBetweenEndPoints(itemLine, oLine);
                            }

                            if (intersectionPoint != null)
                            {
                                double testAngle = AngleUtils.GetAngleWithPlain(itemBeam, trussLocationLinePlane);
                                // A neighbour with a smaller angle is skipped here; it is reached
                                // from the other side, when it is the main member.
                                if (tmpMainBeamAngle > testAngle)
                                {
                                    continue;
                                }

                                // The reverse test is on the neighbour: a vertical neighbour
                                // perpendicular to this web and met at one of its ends is the one
                                // coped or cut instead.
                                bool reversedCopeCutNeeded =
                                                CheckIfReversedCopeCutNeeded(intersectionPoint, oBeam, oLine, itemBeam, itemLine);

                                //do copeing
                                if (copeTrussMembers)
                                {
                                    var mainBeamB = BeamUtils.GetBeamBTransformed(itemBeam) / 2;

                                    double addDistancePartA = 0;
                                    double addDistancePartB = 0;
                                    double addDistance = 0;

                                    var angle = BeamUtils.Angle(itemBeam, oBeam);

                                    if (Math.Abs(angle - Math.PI / 2) > 0.001)
                                    {
                                        if (angle > Math.PI / 2)
                                        {
                                            angle = Math.PI - angle;
                                        }

                                        var secondaryBeamB = BeamUtils.GetBeamBTransformed(oBeam);

                                        addDistancePartA = mainBeamB / Math.Sin(angle);
                                        addDistancePartB = secondaryBeamB / 2 / Math.Tan(angle);

                                        addDistance = addDistancePartA + addDistancePartB;
                                    }

                                    // Only the normal direction is recorded in the dictionary; a
                                    // reversed cope is not recorded.
                                    if (!reversedCopeCutNeeded)
                                    {
                                        oBeam.AddCoping(itemBeam);
                                        AddCutCopeMemeberForBeam(ref memberCopingMembers, oBeam, itemBeam);
                                    }
                                    else
                                    {
                                        itemBeam.AddCoping(oBeam);
                                    }

                                    // The coping distance is set on this web even when the
                                    // neighbour was the one coped.
                                    var parameter2SetMainBeam = ParameterUtilsAc.GetParameter(oBeam, (BuiltInParameter)(-1001559));

                                    if (parameter2SetMainBeam != null)
                                    {
                                        parameter2SetMainBeam.Set(copingDistance);
                                    }
                                }
                                else if (cutTrussMembers)
                                {
                                    // Normally the neighbour cuts this web; when reversed, this
                                    // web cuts the neighbour. Both directions are recorded with
                                    // the cutter first.
                                    if (!reversedCopeCutNeeded)
                                    {
                                        CutBeams(itemBeam, oBeam);
                                        AddCutCopeMemeberForBeam(ref memberCopingMembers, itemBeam, oBeam);
                                    }
                                    else
                                    {
                                        CutBeams(oBeam, itemBeam);
                                        AddCutCopeMemeberForBeam(ref memberCopingMembers, oBeam, itemBeam);
                                    }



                                }
                            }
                        }
                    }
                }
                catch (Exception f)
                {

                }
            }

        }


        #endregion

        #endregion

        #region Remove cuts from allBeams

        /// <summary>
        /// Removes every solid-solid cut, or failing that any instance void cut, between each
        /// ordered pair of members, each removal in its own SubTransaction. Pairs are visited in
        /// both orders, so a cut removed from one side is simply not found from the other. The
        /// first exception ends the sweep; only the open SubTransaction is rolled back, and
        /// removals already committed stay.
        /// </summary>
        private void RemoveCutsFromAllBeams(List<FamilyInstance> members)
        {
            SubTransaction st = null;

            try
            {
                foreach (var itemOut in members)
                {

                    foreach (var itemInt in members)
                    {
                        // Every ordered pair of distinct members is checked.
                        if (itemOut != null && itemInt != null && itemOut.Id.IntOrLong() != itemInt.Id.IntOrLong())
                        {
                            bool firstCutsSecond = false;

                            if (SolidSolidCutUtils.CutExistsBetweenElements(itemOut, itemInt, out firstCutsSecond))
                            {
                                st = new SubTransaction(_document);

                                st.Start();

                                RemoveCutBetweenBeams(itemOut, itemInt, firstCutsSecond);

                                st.Commit();
                            }
                            else if (InstanceVoidCutUtils.InstanceVoidCutExists(itemOut, itemInt))
                            {
                                st = new SubTransaction(_document);

                                st.Start();

                                RemoveVoidCutBetweenBeams(itemOut, itemInt);

                                st.Commit();
                            }
                        }
                    }
                }
            }
            catch
            {
                if (st != null && st.GetStatus() == TransactionStatus.Started)
                {
                    st.RollBack();
                }
            }
        }

        /// <summary>
        /// Narrower form: only solid-solid cuts between a zero-volume member and any other member
        /// are removed, with the same stop-on-first-error behaviour.
        /// </summary>
        private void RemoveCutsFromAllBeams(List<FamilyInstance> zeroVolumeMembers, List<FamilyInstance> allMembers)
        {
            SubTransaction st = null;

            try
            {
                foreach (var itemOut in zeroVolumeMembers)
                {

                    foreach (var itemInt in allMembers)
                    {
                        if (itemOut != null && itemInt != null && itemOut.Id.IntOrLong() != itemInt.Id.IntOrLong())
                        {
                            bool firstCutsSecond = false;

                            if (SolidSolidCutUtils.CutExistsBetweenElements(itemOut, itemInt, out firstCutsSecond))
                            {
                                st = new SubTransaction(_document);

                                st.Start();

                                RemoveCutBetweenBeams(itemOut, itemInt, firstCutsSecond);

                                st.Commit();
                            }

                        }
                    }
                }
            }
            catch
            {
                if (st != null && st.GetStatus() == TransactionStatus.Started)
                {
                    st.RollBack();
                }
            }
        }


        /// <summary>
        /// Collects the id values of the given chords, skipping null members; a null list gives an
        /// empty result.
        /// </summary>
        private static List<long> CollectCordsIds(List<FamilyInstance> cords)
        {
            List<long> cordsIds = new List<long>();

            if (cords != null)
            {
                foreach (var item in cords)
                {
                    if (item != null && item.Id != null)
                        cordsIds.Add(item.Id.IntOrLong());
                }
            }
            return cordsIds;
        }




        #endregion

        #region Middle part of HOM

        /// <summary>
        /// Records, under oMainBeam's id, that oMainBeam cut or coped oBeam. The dictionary and the
        /// list are created when needed, and repeats are ignored. The ref lets a newly created
        /// dictionary reach the caller.
        /// </summary>
        private void AddCutCopeMemeberForBeam(ref Dictionary<long, List<long>> memberCopingMembers, FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            try
            {
                if (memberCopingMembers == null)
                {
                    memberCopingMembers = new Dictionary<long, List<long>>();
                }


                if (!memberCopingMembers.ContainsKey(oMainBeam.Id.IntOrLong()))
                {
                    memberCopingMembers.Add(oMainBeam.Id.IntOrLong(), new List<long>());
                }

                if (!memberCopingMembers[oMainBeam.Id.IntOrLong()].Contains(oBeam.Id.IntOrLong()))
                {
                    memberCopingMembers[oMainBeam.Id.IntOrLong()].Add(oBeam.Id.IntOrLong());
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns true when the pair is recorded in either direction, so callers skip on true
        /// whichever member did the cutting. Errors give false.
        /// </summary>
        private bool CheckIfNotAlreadyCopedCuted(Dictionary<long, List<long>> memberCopingMembers, FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool isAlreadyCopeCut = false;
            try
            {
                if (memberCopingMembers != null && memberCopingMembers.ContainsKey(oMainBeam.Id.IntOrLong())
                    && memberCopingMembers[oMainBeam.Id.IntOrLong()] != null && memberCopingMembers[oMainBeam.Id.IntOrLong()].Count > 0
                    && memberCopingMembers[oMainBeam.Id.IntOrLong()].Contains(oBeam.Id.IntOrLong()))
                {
                    isAlreadyCopeCut = true;
                }

                if (!isAlreadyCopeCut && memberCopingMembers != null && memberCopingMembers.ContainsKey(oBeam.Id.IntOrLong())
                    && memberCopingMembers[oBeam.Id.IntOrLong()] != null && memberCopingMembers[oBeam.Id.IntOrLong()].Count > 0
                    && memberCopingMembers[oBeam.Id.IntOrLong()].Contains(oMainBeam.Id.IntOrLong()))
                {
                    isAlreadyCopeCut = true;
                }

            }
            catch
            {

            }

            return isAlreadyCopeCut;
        }

        /// <summary>
        /// True when both location curves are lines and Line.Intersect reports Overlap for them.
        /// </summary>
        private static bool CheckIfChordsOvelap(Line oMainLine, FamilyInstance oBeam)
        {
            if (oBeam.Location is LocationCurve)
            {
                LocationCurve itemBeanLoc = oBeam.Location as LocationCurve;

                if (itemBeanLoc.Curve is Line)
                {
                    Line itemLine = itemBeanLoc.Curve as Line;

                    if (oMainLine.Intersect(itemLine) == SetComparisonResult.Overlap)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True when the other line crosses the main line away from both of its ends: both end
        /// points must be at least half of oBeam's beam H from the intersection point, with
        /// equality counting. The intersection uses the bounded main line first, then the extended
        /// main line. Example: H 0.4 gives 0.2; a 5-long line met at its middle has both ends 2.5
        /// away, so the result is true, while one met 0.1 from its start gives false. No
        /// intersection or an error gives false.
        /// </summary>
        private bool CheckForReverseCutting(Line oMainLine, Line oLine, FamilyInstance oBeam)
        {
            bool reverseCutting = false;

            try
            {
                double beamW = BeamUtils.GetBeamH(oBeam);

                //make width half
                beamW /= 2;

                XYZ lineIntersectionPoint = IntersectionUtils.GetLinesIntersectionPoint(oMainLine, oLine);

                if (lineIntersectionPoint == null)
                {
                    lineIntersectionPoint = IntersectionUtils.GetLinesIntersectionPoint(oMainLine.MakeLineUnbound(), oLine);
                }


                if (lineIntersectionPoint != null)
                {
                    XYZ tmpLineStartPoint = oLine.GetEndPoint(0);
                    XYZ tmpLineEndPoint = oLine.GetEndPoint(1);

                    if (tmpLineStartPoint.DistanceTo(lineIntersectionPoint) > beamW
                        || tmpLineStartPoint.DistanceTo(lineIntersectionPoint).IsDoublesEqual(beamW))
                    {
                        if (tmpLineEndPoint.DistanceTo(lineIntersectionPoint) > beamW
                            || tmpLineEndPoint.DistanceTo(lineIntersectionPoint).IsDoublesEqual(beamW))
                        {
                            reverseCutting = true;
                        }
                    }
                }


            }
            catch
            {

            }
            return reverseCutting;
        }

        #endregion

        #region Cut / copeing help methods


        /// <summary>
        /// Makes oMainBeam cut oBeam. An instance void cut is tried first when
        /// BeamUtils.CantCutVoids returns true. If it returns false, or the void cut throws, a
        /// solid-solid cut is added instead, but only when CanElementCutElement says oMainBeam can
        /// cut oBeam. Errors in the fallback are swallowed, so the pair may stay uncut.
        /// </summary>
        private void CutBeams(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            bool reverseCut = false;

            try
            {
                if (BeamUtils.CantCutVoids(oBeam, oMainBeam))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(_document, oBeam, oMainBeam);
                }
                else
                {
                    reverseCut = true;
                }
            }
            catch
            {
                reverseCut = true;
            }

            if (reverseCut)
            {
                //check cutting conditions 
                try
                {
                    CutFailureReason reasonOut;

                    bool firstElemCanCutSecond = SolidSolidCutUtils.CanElementCutElement(oMainBeam, oBeam, out reasonOut);

                    if (firstElemCanCutSecond)
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(_document, oBeam, oMainBeam, false);
                    }
                }
                catch
                {
                }
            }
        }

        #endregion

        #region Cut / copeing remove helper methods


        /// <summary>
        /// firstCutsSecond, as reported by CutExistsBetweenElements, sets the argument order for
        /// RemoveCutBetweenSolids; errors are swallowed.
        /// </summary>
        private void RemoveCutBetweenBeams(FamilyInstance oMainBeam, FamilyInstance oBeam, bool firstCutsSecond)
        {
            try
            {
                if (firstCutsSecond)
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oMainBeam, oBeam);
                }
                else
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oBeam, oMainBeam);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Removes the void cut that oBeam makes in oMainBeam, using the same argument order as
        /// InstanceVoidCutExists in RemoveCutsFromAllBeams; errors are swallowed.
        /// </summary>
        private void RemoveVoidCutBetweenBeams(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            try
            {
                InstanceVoidCutUtils.RemoveInstanceVoidCut(_document, oMainBeam, oBeam);
            }
            catch
            {

            }
        }



        /// <summary>
        /// Checks for a solid-solid cut between the two first and removes it in the direction
        /// reported; does nothing when there is none.
        /// </summary>
        private void RemoveCutBetweenBeamsWithCheck(FamilyInstance oMainBeam, FamilyInstance oBeam)
        {
            try
            {
                bool firstCutsSecond = false;

                if (SolidSolidCutUtils.CutExistsBetweenElements(oMainBeam, oBeam, out firstCutsSecond))
                {
                    if (firstCutsSecond)
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oMainBeam, oBeam);
                    }
                    else
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(_document, oBeam, oMainBeam);
                    }
                }
            }
            catch
            {

            }
        }

        #endregion
    }
}
