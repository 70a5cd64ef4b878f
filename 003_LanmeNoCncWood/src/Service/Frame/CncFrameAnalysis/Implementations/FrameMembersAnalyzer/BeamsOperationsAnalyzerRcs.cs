/*
 * Turns frame members into parsed beams with their cuts and reports progress for each one. For
 * each member, a parser chosen by the provider builds the beam and the start-plane callback
 * receives its bounding planes. Initial cuts are then collected and linked back to the beam. An
 * opposite-cuts check either rejects the beam with a warning or supplies a transform, and the
 * member is then parsed again with it. Beams that parse to null are dropped from the result.
 */
using Ac.Mui;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.DataService;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BeamParserProviders;
using LanmeNo.CncWood.Service.Frame.LayeredFrame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Service.ProgressMessages;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.FrameMembersAnalyzer
{
    public class BeamsOperationsAnalyzerRcs : BeamsOperationsAnalyzer
    {
        /// <summary>
        /// The last base argument is a cutting-detail faces parser built on the same document
        /// container.
        /// </summary>
        public BeamsOperationsAnalyzerRcs(DocumentContainer docH, FrameAnalyzerConfiguration frameAnalyzerConfig, IBeamParserProvider parsedBeamProviderProvider, ICutsPrecollector initialCutsCollector, IMarkingInfoCollector markingCollector, ICutsByDetailOnBeamCollector cutsByDetailOnBeamEndsCollector, ICutsByDetailOnBeamCollector cutsByDetailOnBeamCollector, IConnectedParsedBeamsCollector beamConnectedElementsCollector, IMarkingInfoCollector topPlatesExternalIntersectionsMarkingsProvider, IParsedElementBoundaryPointsCalculatorByFrame boundaryPointsCalculator, IChainedCutsParser cutsParser, IParsedBeamCutsFactory parsedBeamFactory, Action<BoundingPlanes> setStartPlaneFunc) : base(docH, frameAnalyzerConfig, parsedBeamProviderProvider, initialCutsCollector, markingCollector, cutsByDetailOnBeamEndsCollector, cutsByDetailOnBeamCollector, beamConnectedElementsCollector, topPlatesExternalIntersectionsMarkingsProvider, boundaryPointsCalculator, cutsParser, parsedBeamFactory, setStartPlaneFunc, new CuttingDetailFacesParserByDetailDelete(docH))
        {
        }

        /// <summary>
        /// The returned list holds one entry per member that parsed to a beam, so it can be shorter
        /// than members.
        /// </summary>
        public override List<IParsedBeamWithCuts> AnalyzeMembers(IParsedHost parsedFrame, FrameLayerM layer, List<Element> members, string progressMlCode)
        {
            var parsedBeams = new List<IParsedBeamWithCuts>();
            var index = 0;
            foreach (var member in members)
            {
                // Pre-increment makes the counter 1-based, so the first of five members reports 1
                // and 5 together with its element id.
                ProgressUtilities.SetComment(ProgressMessagesService.GetFormatMessageMessage(progressMlCode, new List<object>
                {
                    ++index, members.Count, member.Id.IntOrLong()
                }));

                // The first parse uses the identity transform and asks for the rotation check.
                var parsedBeam = ParseBeam(parsedFrame, member, Transform.Identity, true);
                if (parsedBeam != null)
                {
                    var parsedBeamWithCuts = AnalyzeBeamModelForCuts(parsedBeam);
                    parsedBeams.Add(parsedBeamWithCuts);
                }
            }
            // Clears the progress comment once every member has been handled.
            ProgressUtilities.SetComment("");

            return parsedBeams;
        }

        /// <summary>
        /// Returns null when the parser yields nothing or the opposite-cuts check fails; otherwise
        /// returns the beam, or the result of a reparse when a transform comes back.
        /// </summary>
        IParsedBeam ParseBeam(IParsedHost parsedFrame, Element member, Transform transform, bool checkForRotation)
        {
            try
            {
                var parser = _parsedBeamProviderProvider.Provide(new BeamParserProviderArgs(parsedFrame, member));
                var parsedBeam = parser.Parse(member, transform);
                if (parsedBeam != null)
                {
                    // The callback runs before cut collection, so it sees this beam's bounding
                    // planes first.
                    _setStartPlaneFunc.Invoke(parsedBeam.BP);
                    parsedBeam.InitialCutouts = _initialCutsCollector.CollectPossibleCuts(parsedBeam, parsedBeam.Faces);
                    // A null collection becomes an empty list so later code can iterate it without
                    // checks.
                    if (parsedBeam.InitialCutouts == null)
                    {
                        parsedBeam.InitialCutouts = new List<CutInfo>();
                    }

                    // Every initial cut gets a back-reference to the beam that owns it.
                    parsedBeam.InitialCutouts?.ForEach(x => x.HostSolidData = parsedBeam);

                    Transform? transformTemp = null;
                    // transformTemp starts as null and is only non-null if the check sets it
                    // through ref; a false result marks the beam invalid.
                    var isValid = RandekRCSFormat.CheckForOpositeCutsAndCheckIfRotationNeeded(parsedBeam, ref transformTemp);

                    if (!isValid)
                    {
                        // Records whether progress was visible so it can be restored after the
                        // modal warning closes.
                        var wasProgressShown = ProgressUtilities.IsShown();
                        ProgressUtilities.Hide();
                        try
                        {                            
                            // Errors while showing or selecting the element are ignored, so the
                            // warning still appears.
                            LanmeNo.ElementUtils.ViewUtils.ShowAndSelectElement(parsedBeam.E);
                        }
                        catch
                        {
                        }
                        Revit.Extentions.Utilities.MessageBoxUtilities.ShowMessageWithTitle(string.Format(Localization.GetString("messageOppositeCutsAreNotValidBeamInvalid"), parsedBeam.E.Id.IntOrLong()),
                            Localization.GetString("cExportBeam"), System.Windows.Forms.MessageBoxIcon.Warning, true, true);

                        if (wasProgressShown)
                        {
                            ProgressUtilities.Show();
                        }
                        // Returning null makes AnalyzeMembers skip this member.
                        return null;
                    }

                    if (transformTemp != null)
                    {
                        // Reparses the original member with the new transform and false as the
                        // last argument, and returns that result unchanged.
                        return ParseBeam(parsedFrame, member, transformTemp, false);
                    }

                    return parsedBeam;
                }
            }
            catch
            {
                throw;
            }

            // Reached only when the parser returns null.
            return null;
        }
    }
}
