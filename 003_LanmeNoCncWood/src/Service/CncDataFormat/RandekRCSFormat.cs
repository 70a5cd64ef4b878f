/*
 * Turns parsed wall frames into lists of RCS command models and later writes them out as text
 * files. FormatDataForPersistance walks each frame's framing layers, builds one RCSModel per beam
 * with a part mark and optional position markings, merges identical models into one with a piece
 * count, numbers them and queues them in JobsForPersistance under the host's sort mark.
 * PersistData must run after that; it resolves a folder per analyzer configuration through the
 * cached provider, creates a subfolder per job and writes each model's commands line by line into
 * its own file. A static helper decides from cut positions whether a beam needs a half-turn
 * rotation.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.RCS;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Comparers;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    public class RandekRCSFormat : ICncFormat
    {
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// Resolves the output folder for each job from its FrameAnalyzerConfiguration; shared by
        /// all jobs in PersistData.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// FileName, FrameAnalyzerConfiguration, RCSModel
        /// </summary>
        public List<Tuple<string, FrameAnalyzerConfiguration, List<RCSModel>>> JobsForPersistance { get; set; } = new List<Tuple<string, FrameAnalyzerConfiguration, List<RCSModel>>>();

        /// <summary>
        /// Only stores the document container and folder provider; nothing is computed until
        /// FormatDataForPersistance is called.
        /// </summary>
        public RandekRCSFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;

        }

        /// <summary>
        /// Returns false if any exception is thrown. Otherwise returns whether JobsForPersistance
        /// holds any job, which also counts jobs queued by earlier calls because the list is never
        /// cleared here.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrames))
                {
                    foreach (var newFrame in parsedFrames)
                    {
                        // The host's sort mark names both the job folder and the prefix of every
                        // file in it; several layers of one frame queue separate jobs with the
                        // same name.
                        var fileName = CNCElementCollection.Get_FMSortMark(newFrame.Frame.GetHostElement());
                        foreach (var parsedLayer in newFrame.ParsedLayers)
                        {
                            // Only framing layers that actually hold parsed beams produce a job;
                            // other layer types are skipped.
                            if (parsedLayer is ParsedFaramingLayer { } pfl && !CollectionUtils.IsNullOrEmptyIList(pfl.ParsedBeams))
                            {
                                List<RCSModel> modelsForPersistance = new List<RCSModel>();

                                foreach (IParsedBeamWithCuts analyzedBeam in pfl.ParsedBeams)
                                {
                                    var fittingModel = new RCSModel(analyzedBeam, DocH);
                                    string partMark = GerPartMark(analyzedBeam, newFrame.Frame.FrameAnalyzerConfig);

                                    List<double>? positionMarkings = null;
                                    var markingConfig = newFrame.Frame.FrameAnalyzerConfig.MarkingConfig;
                                    // Position markings are computed only when the stud or plate
                                    // rule asks to print member positions and the beam carries
                                    // markings; otherwise null is handed to FillCommands.
                                    if (markingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions || markingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                                    {
                                        if (!CollectionUtils.IsNullOrEmptyIList(((IParsedElement)analyzedBeam.ParsedBeam).BeamMarkings()))
                                        {
                                            positionMarkings = CalculatePositionMarkings(analyzedBeam, newFrame.Frame.FrameAnalyzerConfig);
                                        }
                                    }
                                    fittingModel.FillCommands(partMark, positionMarkings);
                                    // Models that end up with no commands are dropped here, so
                                    // they are never aggregated, numbered or written.
                                    if (!CollectionUtils.IsNullOrEmptyIList(fittingModel.Commands))
                                    {
                                        modelsForPersistance.Add(fittingModel);
                                    }


                                }
                                if (!CollectionUtils.IsNullOrEmptyIList(modelsForPersistance))
                                {
                                    List<RCSModel> allModels = AgregatePartsForQuantity(modelsForPersistance, newFrame.Frame.GetHostElement());
                                    if (!CollectionUtils.IsNullOrEmptyIList(allModels))
                                    {

                                        // A count mismatch means at least two models were merged,
                                        // so each survivor's second command is rewritten with its
                                        // piece count; this relies on FillCommands placing that
                                        // line at index 1.
                                        if (allModels.Count != modelsForPersistance.Count)
                                        {
                                            foreach (var item in allModels)
                                            {
                                                item.Commands[1] = $"fdtNr_Of_Pieces_To_Cut := {item.fdtNr_Of_Pieces_To_Cut}";
                                            }
                                        }

                                        // Sequence number shared by all models of the job, padded
                                        // to three digits below 1000: the 7th model gets
                                        // "<mark>.007", the 1000th gets "<mark>.1000".
                                        int s = 0;
                                        foreach (var model in allModels)
                                        {
                                            s++;
                                            if (!CollectionUtils.IsNullOrEmptyIList(model.Commands))
                                            {
                                                model.FileName = fileName;
                                                if (s < 1000)
                                                {
                                                    model.FileName += $".{s.ToString("D3")}";
                                                }
                                                else
                                                {
                                                    model.FileName += $".{s}";
                                                }
                                            }
                                        }

                                        JobsForPersistance.Add(Tuple.Create(fileName, newFrame.Frame.FrameAnalyzerConfig, allModels));
                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                // Any failure aborts the whole run: jobs queued before the exception stay in
                // JobsForPersistance but false is returned.
                System.Diagnostics.Trace.TraceError(ex.ToString());
                return false;
            }

            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Collects, for each marking on the beam, the distance from the beam's start plane to the
        /// midpoint of the marking's first perpendicular curve, and returns them sorted ascending.
        /// </summary>
        private List<double> CalculatePositionMarkings(IParsedBeamWithCuts analyzedBeam, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var markings = new List<double>();
            foreach (MarkingInfo? item in ((IParsedElement)analyzedBeam.ParsedBeam).BeamMarkings())
            {
                if (item != null && !CollectionUtils.IsNullOrEmptyIList(item.PerpedicularCurvesToLc))
                {
                    // Since && binds tighter than ||, a marking counts if its marked member is a
                    // stud and studs print positions, or if plates print positions, in which case
                    // every marking counts whatever the member type.
                    if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((IParsedElement)item.Beam).E) && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions
                        || frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                    {
                        var centerOfCurve = item.PerpedicularCurvesToLc.FirstOrDefault()!.GetMiddlePointOfCurve();
                        var dist = CutParsingHelperUtils.DistanceFromStart(centerOfCurve, ((IParsedElement)analyzedBeam.ParsedBeam).BP.StartPlaneForDistance);
                        markings.Add(dist);
                    }

                }
            }
            if (!CollectionUtils.IsNullOrEmptyIList(markings))
            {
                markings = markings.OrderBy(x => x).ToList();
            }

            return markings;
        }

        /// <summary>
        /// Groups models that PartsAreSame treats as equal, keeping the first of each group with
        /// fdtNr_Of_Pieces_To_Cut set to the group size. Example: parts A, B, A2 where A equals A2
        /// give [A with 2, B with 1]; index 2 is skipped because it was marked counted while
        /// grouping A.
        /// </summary>
        private List<RCSModel> AgregatePartsForQuantity(List<RCSModel> parts, Element host)
        {
            List<RCSModel> agregatedModels = new List<RCSModel>();
            try
            {
                List<int> counted = new List<int>();
                for (int i = 0; i < parts.Count; i++)
                {
                    // Indexes already absorbed into an earlier group are skipped so each group is
                    // reported once.
                    if (!counted.Any(index => index == i))
                    {
                        counted.Add(i);
                        List<RCSModel> similarParts = new List<RCSModel>();
                        for (int k = 0; k < parts.Count; k++)
                        {
                            if (k == i)
                            {
                                similarParts.Add(parts[i]);
                            }
                            else
                            {
                                if (PartsAreSame(parts[i], parts[k]))
                                {
                                    counted.Add(k);
                                    similarParts.Add(parts[k]);
                                }
                            }
                        }
                        parts[i].fdtNr_Of_Pieces_To_Cut = similarParts.Count;
                        agregatedModels.Add(parts[i]);

                    }
                }
            }
            catch
            {
                // On an exception the ungrouped input is used instead, so counts set before the
                // failure may remain on some models.
                agregatedModels = parts;
            }
            // Hosts other than schedules are ordered by fdtHeader using AlphanumComparatorFast;
            // for a ViewSchedule the first-seen order is kept.
            if (host is not ViewSchedule)
            {
                return agregatedModels.OrderBy(x => x.fdtHeader, new AlphanumComparatorFast<string>(false)).ToList();
            }
            else
            {
                return agregatedModels;
            }
        }

        /// <summary>
        /// Two models match when neither they nor their command lists are null, both have the same
        /// number of commands and the same fdtHeader, and every command of p1 equals some command
        /// of p2 ignoring case. Order is ignored and repeats are not matched one to one: commands
        /// ["a","a"] and ["A","b"] count as the same. Any exception yields false.
        /// </summary>
        private bool PartsAreSame(RCSModel p1, RCSModel p2)
        {
            try
            {
                if (p1 != null && p2 != null && p1.Commands != null && p2.Commands != null &&
                    p1.Commands.Count == p2.Commands.Count &&
                    p1.fdtHeader == p2.fdtHeader)
                {
                    if (p1.Commands.All(x => p2.Commands.Any(y => x.ToLower() == y.ToLower())))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Starts from the element's sort mark or mark with spaces removed, falling back to its CNC
        /// part number or id when that is blank; a non-blank mark generated by the plate or stud
        /// naming rule then replaces it.
        /// </summary>
        private string GerPartMark(IParsedBeamWithCuts analyzedBeam, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            string partMark = BeamUtils.GetFMSortMarkOrMark(((IParsedElement)analyzedBeam.ParsedBeam).E).Replace(" ", "");
            if (string.IsNullOrWhiteSpace(partMark))
            {
                partMark = ((IParsedElement)analyzedBeam.ParsedBeam).BeamCNCPartNumberOrId();
            }

            if (frameAnalyzerConfig?.MarkingConfig is { } mc)
            {
                var element = ((IParsedElement)analyzedBeam.ParsedBeam).E;
                string generatedMark = "";

                // The plate test runs first, so an element matching both tests is named by the
                // plate rules.
                if (TotalFrameHelperUtils.IsPlateByContains(element))
                {
                    generatedMark = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateMarkName(element);
                }
                else if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(element))
                {
                    generatedMark = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateMarkName(element);

                }

                if (!string.IsNullOrWhiteSpace(generatedMark))
                {
                    partMark = generatedMark;
                }

            }
            return partMark;
        }

        /// <summary>
        /// Writes every queued job and returns true if at least one file exists afterwards; jobs
        /// whose folder is blank or missing are skipped, since the folder is not created here.
        /// </summary>
        public bool PersistData()
        {
            bool somethingPersisted = false;
            // The logger is initialised before the loop and then records the path of each file
            // found after writing.
            LoggerByDataTable.Init(false);
            foreach (var item in JobsForPersistance)
            {
                var fileNameProvider = _fileNameAndFolderCachedProvider.Provide(item.Item2);
                var folder = fileNameProvider.FolderCreator.Create();
                if (!string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder))
                {
                    string fileNameCleared = item.Item1.FixFileNameValid();
                    var fullPath = Path.Combine(folder, fileNameCleared);
                    // fullPath is passed by ref so the helper can change the directory it creates;
                    // the job's files go under whatever path it leaves, and nothing is written for
                    // the job if it returns false.
                    if (InputOutputUtilities.CreateDirectoryWithNumber(ref fullPath))
                    {
                        foreach (var model in item.Item3)
                        {
                            var fp = Path.Combine(fullPath, model.FileName.FixFileNameValid());
                            // Files whose full path fails the length check are skipped silently.
                            if (InputOutputUtilities.CheckFilePathLength(fp, true))
                            {

                                // append is false, so an existing file with the same name is
                                // overwritten.
                                using (StreamWriter outputFile = new StreamWriter(fp, false))
                                {
                                    foreach (string commands in model.Commands)
                                    {
                                        outputFile.WriteLine(commands);
                                    }
                                }
                                if (InputOutputUtilities.FileExists(fp))
                                {
                                    somethingPersisted = true;
                                    LoggerByDataTable.WriteLine(fp);
                                }
                            }

                        }
                    }
                }
            }

            return somethingPersisted;
        }


        /// <summary>
        /// Returns false for a null beam, a beam without initial cutouts, or when its cuts fall on
        /// both the top and the bottom; otherwise true. Cuts from marking curves, manual cuts and
        /// cuts with fewer than two faces are ignored.
        /// </summary>
        public static bool CheckForOpositeCutsAndCheckIfRotationNeeded(IParsedBeam? beamModel, ref Transform? rotationTransform)
        {
            if (beamModel != null && !CollectionUtils.IsNullOrEmptyIList(((IParsedElement)beamModel).InitialCutouts))
            {
                bool plus = false;
                bool minus = false;
                foreach (var item in ((IParsedElement)beamModel).InitialCutouts)
                {
                    if (item != null && item.Type != CutType.FromMarkingCurves && item.Type != CutType.Manual && item.CutFaces != null && item.CutFaces.Count > 1)
                    {
                        var positions = item.HostSolidData.BF.FindCutPositions(item.CutFaces);
                        // Cuts touching top, bottom and a side together are left out of the
                        // top/bottom tally.
                        if (!(positions.Contains(CutPosition.Top) && positions.Contains(CutPosition.Bottom) && (positions.Contains(CutPosition.Right) || positions.Contains(CutPosition.Left))))
                        {
                            if (positions.Contains(CutPosition.Top))
                            {
                                plus = true;
                            }

                            if (positions.Contains(CutPosition.Bottom))
                            {
                                minus = true;
                            }

                            // As soon as top and bottom cuts have both been seen the method
                            // returns false, leaving rotationTransform unchanged.
                            if (plus && minus)
                            {
                                return false;
                            }
                        }
                    }
                }
                // Only bottom cuts lead to a rotation: a half turn about the right face normal,
                // about the family instance origin when the element is one, else about the
                // coordinate origin. With only top cuts the method returns true and
                // rotationTransform keeps its incoming value.
                if (minus)
                {
                    if (((IParsedElement)beamModel).E is FamilyInstance beamFi)
                    {
                        var t = beamFi.GetTransform();

                        rotationTransform = Transform.CreateRotationAtPoint(((IParsedElement)beamModel).BP.Right.Normal, Math.PI, t.Origin);
                    }
                    else
                    {
                        rotationTransform = Transform.CreateRotation(((IParsedElement)beamModel).BP.Right.Normal, Math.PI);
                    }



                }
                return true;
            }

            return false;
        }
    }
}
