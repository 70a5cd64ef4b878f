/*
 * Turns parsed frames into EasyFrame batches and writes them as XML files.
 * FormatDataForPersistance must run before PersistData: it appends to JobsForPersistance one entry
 * (file name, batch, host) for each frame whose non-virtual framing layers yield parts. It builds
 * those parts through AnalyzeFraming and the part provider created in the constructor. When any
 * frame asks for one shared file and there is more than one entry, the entries are regrouped by a
 * split parameter or merged into one batch, and bundles with the same name are combined.
 * PersistData then serializes every entry into the folder given by its host's configuration,
 * converting to the EZX form for the cutter type.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrameEzx;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.GeometryAnalyzer.BIM.Beams;
using LanmeNo.GeometryAnalyzer.GeometryContainer.Ray;
using LanmeNo.GeometryAnalyzer.GeometryContainer.Sequences;
using LanmeNo.GeometryAnalyzer.GeometryCut.PartParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Utilities;
using EasyFrameEzf.EasyFrameEzf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.GeometryAnalyzer.GeometryContainer.Elements;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    public class EasyFrameFormat : ICncFormat
    {
        /// <summary>
        /// Passed to the marking rules, the part provider and the job-name provider as the document
        /// context.
        /// </summary>
        private DocumentContainer _docH { get; set; }
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider { get; set; }
        /// <summary>
        /// Created once in the constructor from the document container; AnalyzeFraming skips any
        /// null result it returns.
        /// </summary>
        private IBeamAsPartProvider<EasyFramePartWrapper> _beamAsPartProvider;
        /// <summary>
        /// Chooses the output form in PersistData: EasyFrameCutter writes EZX, and any other value
        /// writes the EZF batch as built. The planview shift in AnalyzeFraming reads Core.SawType,
        /// not this field.
        /// </summary>
        private CncType _sawType { get; set; }

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        /// <summary>
        /// Each entry holds the file name, the batch to write, and the host whose configuration
        /// supplies the output folder. After a join, the host is the first frame flagged for one
        /// file. FormatDataForPersistance appends to this list and never clears it first.
        /// </summary>
        public List<Tuple<string, Batch, IParsedHost>> JobsForPersistance { get; set; } = new List<Tuple<string, Batch, IParsedHost>>();
        
        /// <summary>
        /// sawType defaults to EasyFrameCnc, which makes PersistData write the EZF batch directly.
        /// </summary>
        public EasyFrameFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider, CncType sawType = CncType.EasyFrameCnc)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            _beamAsPartProvider = new BeamAsEasyFramePartProvider(docH);
            _sawType = sawType;
        }

        /// <summary>
        /// Returns false when no frame gives a job; an error in a frame reaches the caller
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            // A null or empty list adds nothing, so the result then depends only on entries left
            // from earlier calls.
            if (!parsedFrames.IsNullOrEmptyIList())
            {
                foreach (var fr in parsedFrames)
                {
                    var job = new Job();
                    // Job, bundle and component names all come from the frame's marking rules for
                    // its host element, each called with the fixed argument "0".
                    job.JobName = fr.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.GenerateFrameName(fr.Frame.GetHostElement(), "0", _docH);

                    var bundle = new Bundle() { BundleName = fr.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.GenerateMarkName(fr.Frame.GetHostElement(), "0", _docH) };
                    var buildingComponent = new BuildingComponent() { ComponentName = fr.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.GenerateComponentName(fr.Frame.GetHostElement(), "0", _docH) };
                    buildingComponent.Parts = new List<Part>();

                    foreach (var eo in fr.ParsedLayers)
                    {
                        // A layer flagged virtual in either of the two ways contributes no parts.
                        if (!eo.IsVirtualByCompoundLayerStructureInfo)
                        {
                            if (!eo.IsVirtual)
                            {
                                var parts = new List<Part>();

                                if (eo is ParsedFaramingLayer pf)
                                {
                                    parts = AnalyzeFraming(fr, eo, pf.ParsedBeams);
                                }

                                // A combined layer uses the beams of its framing part, which may
                                // be null. Paneling and CLT layers leave the loop before anything
                                // is added.
                                if (eo is ParsedLayerCombined lc)
                                {
                                    parts = AnalyzeFraming(fr, eo, lc.Framings?.ParsedBeams);
                                }
                                else if (eo is ParsedLayerPaneling || eo is ParsedLayerCLT)
                                    continue;

                                if (!parts.IsNullOrEmptyIList())
                                {
                                    buildingComponent.Parts.AddRange(parts);
                                }
                            }
                        }
                    }

                    // A frame whose layers give no parts produces no entry and therefore no file.
                    if (!buildingComponent.Parts.IsNullOrEmptyIList())
                    {
                        bundle.BuildingComponents = new List<EasyFrameEzf.EasyFrameEzf.BuildingComponent>() { buildingComponent };
                        job.Bundles = new List<Bundle>() { bundle };
                        var batch = new Batch();
                        batch.Jobs = new List<Job>() { job };

                        // The name comes from the file-name provider cached for this frame's
                        // configuration.
                        var fileName = _fileNameAndFolderCachedProvider.Provide(fr.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(fr);
                        JobsForPersistance.Add(new Tuple<string, EasyFrameEzf.EasyFrameEzf.Batch, IParsedHost>(fileName, batch, fr));
                    }
                }

                // Joining needs at least two entries, so a single entry keeps its own file name.
                // The flag is checked on every frame, and one flagged frame is enough to join all
                // entries.
                if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && JobsForPersistance.Count > 1)
                {
                    SplitAndJoinFrames(parsedFrames);
                }
            }

            // True when at least one entry exists, including entries from earlier calls.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Converts each parsed beam into a Part. An over-length beam is first rebuilt as plotting
        /// points when it has no original cuts and its body length matches its computed length.
        /// Null or empty input returns an empty list.
        /// </summary>
        private List<Part> AnalyzeFraming(IParsedHost frame, IParsedLayer layer, List<IParsedBeamWithCuts> parsedBeamsWithCuts)
        {
            var parts = new List<Part>();

            if (!parsedBeamsWithCuts.IsNullOrEmptyIList())
            {
                foreach (var pb in parsedBeamsWithCuts)
                {
                    if (!pb.Exceptions.IsNullOrEmptyIList())
                    {
                        try
                        {
                            if (pb.Exceptions.Contains(CutParsingException.ExceedsLength.GetDescription()))
                            {
                                var els = pb.ParsedBeam.Beam as Element3D;
                                // Rebuilds only an Element3D without original cuts whose body
                                // length agrees with its center line length within
                                // DoubleUtilities.Tolerance.
                                if (pb.OriginalBeam.Cuts.IsNullOrEmptyIList() && els != null && els.SoidInfo.BodyParams.Length.HasValue &&              
                                    Math.Abs(els.SoidInfo.BodyParams.Length.Value - pb.ParsedBeam.Beam.GetLength().PilotNumber) < DoubleUtilities.Tolerance)
                                {
                                    var points = new List<PointByPlotting>();

                                    // Marks the start point half the body height above and below
                                    // the center line. A start Z of 0 with height 140 gives Z 70
                                    // and Z -70. The end point gets only the lower mark.
                                    Point topPoint = new Point(els.CenterLineSequence.StartPoint)
                                    {
                                        X = els.CenterLineSequence.StartPoint.X,
                                        Y = els.CenterLineSequence.StartPoint.Y,
                                        Z = els.CenterLineSequence.StartPoint.Z + els.SoidInfo.BodyParams.Height.Value / 2
                                    };

                                    points.Add(new PointByPlotting(topPoint, new Vector(0, 0, 1))
                                    {
                                        OperationType = DrillingType.Plotting.GetDescription()
                                    });

                                    Point tp = new Point(els.CenterLineSequence.StartPoint)
                                    {
                                        X = els.CenterLineSequence.StartPoint.X,
                                        Y = els.CenterLineSequence.StartPoint.Y,
                                        Z = els.CenterLineSequence.StartPoint.Z - els.SoidInfo.BodyParams.Height.Value / 2
                                    };
                                    points.Add(new PointByPlotting(tp, new Vector(0, 0, 1))
                                    {
                                        OperationType = DrillingType.Plotting.GetDescription()
                                    });

                                    Point bp = new Point(els.CenterLineSequence.EndPoint)
                                    {
                                        X = els.CenterLineSequence.EndPoint.X,
                                        Y = els.CenterLineSequence.EndPoint.Y,
                                        Z = els.CenterLineSequence.EndPoint.Z - els.SoidInfo.BodyParams.Height.Value / 2
                                    };
                                    points.Add(new PointByPlotting(bp, new Vector(0, 0, 1))
                                    {
                                        OperationType = DrillingType.Plotting.GetDescription()
                                    });

                                    // Start of the center line, oriented along its start
                                    // direction.
                                    points.Add(new PointByPlotting(pb.ParsedBeam.Beam.CenterLineSequence.StartPoint.Point,
                                               pb.ParsedBeam.Beam.CenterLineSequence.StartPoint.Direction)
                                    {
                                        OperationType = DrillingType.Plotting.GetDescription()
                                    });

                                    // Each beam joined at the start adds its intersection with
                                    // this center line, and also the extended point when that
                                    // differs, both oriented along the joined beam's start
                                    // direction.
                                    pb.ParsedBeam.Beam.Pluses.StartPlusInfos.ForEach(z =>
                                    {
                                        if (z.PlusObject is IBeam b)
                                        {
                                            var ip = b.GetCenterLine().EvaluateIntersections(pb.ParsedBeam.Beam.CenterLineSequence, false).ToList();
                                            ip.ForEach(w =>
                                            {

                                                points.Add(new PointByPlotting(w.Point, new Vector(b.CenterLineSequence.StartPoint.Direction.GetAsNormalized()))
                                                {
                                                    OperationType = DrillingType.Plotting.GetDescription()
                                                });

                                                if (w.ExtendetPoint != null && !w.ExtendetPoint.Point.EvaluateEquals(w.Point))
                                                {
                                                    points.Add(new PointByPlotting(w.ExtendetPoint.Point, new Vector(b.CenterLineSequence.StartPoint.Direction.GetAsNormalized()))
                                                    {
                                                        OperationType = DrillingType.Plotting.GetDescription()
                                                    });
                                                }
                                            });

                                        }
                                    });


                                    // End of the center line, with the end direction reversed.
                                    points.Add(new PointByPlotting(pb.ParsedBeam.Beam.CenterLineSequence.EndPoint.Point,
                                               pb.ParsedBeam.Beam.CenterLineSequence.EndPoint.Direction.GetAsInverce())
                                    {
                                        OperationType = DrillingType.Plotting.GetDescription()
                                    });

                                    // At the end, each intersection (and each distinct extended
                                    // point) is added twice: once along the joined beam and once
                                    // along this beam's start direction.
                                    pb.ParsedBeam.Beam.Pluses.EndPlusInfo.ForEach(z =>
                                    {
                                        if (z.PlusObject is IBeam b)
                                        {
                                            var ip = b.GetCenterLine().EvaluateIntersections(pb.ParsedBeam.Beam.CenterLineSequence, false).ToList();
                                            ip.ForEach(w =>
                                            {

                                                points.Add(new PointByPlotting(w.Point, new Vector(b.CenterLineSequence.StartPoint.Direction.GetAsNormalized()))
                                                {
                                                    OperationType = DrillingType.Plotting.GetDescription()
                                                });
                                                points.Add(new PointByPlotting(w.Point, new Vector(pb.ParsedBeam.Beam.CenterLineSequence.StartPoint.Direction.GetAsNormalized()))
                                                {
                                                    OperationType = DrillingType.Plotting.GetDescription()
                                                });


                                                if (w.ExtendetPoint != null && !w.ExtendetPoint.Point.EvaluateEquals(w.Point))
                                                {
                                                    points.Add(new PointByPlotting(w.ExtendetPoint.Point, new Vector(b.CenterLineSequence.StartPoint.Direction.GetAsNormalized()))
                                                    {
                                                        OperationType = DrillingType.Plotting.GetDescription()
                                                    });
                                                    points.Add(new PointByPlotting(w.ExtendetPoint.Point, new Vector(pb.ParsedBeam.Beam.CenterLineSequence.StartPoint.Direction.GetAsNormalized()))
                                                    {
                                                        OperationType = DrillingType.Plotting.GetDescription()
                                                    });
                                                }
                                            });

                                        }

                                    });
                                    // The beam's data is replaced only after every point is built.
                                    // Saw operations are then cleared and the exceptions set to
                                    // null, so the rest of the loop handles the beam without the
                                    // length error.
                                    pb.Points = points;

                                    pb.HelperObj4.SawOperations.Clear();
                                    pb.Exceptions = null;
                                }
                            }
                        } catch 
                        {

                        }
                    }

                    var removedEdgesDocking = false;
                    var removedEdgesCrossLap = false;
                    // Runs for every beam, whether or not it was rebuilt above.
                    CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(pb, ref removedEdgesDocking, ref removedEdgesCrossLap);

                    var beamAsPartWrapped = _beamAsPartProvider.Provide(
                        new BeamAsPartProviderArgs(frame, layer, pb));

                    if (beamAsPartWrapped != null)
                    {
                        parts.Add(beamAsPartWrapped.P);
                    }
                }

                // For the cutter type, the planview points of all parts from this layer are
                // shifted together.
                if (Core.SawType == CncType.EasyFrameCutter)
                {
                    ShiftPlanviewToYZero(parts);
                }
            }
            
            return parts;
        }

        /// <summary>
        /// Moves all planview points so that the lowest Y across the parts becomes zero, keeping
        /// their relative positions. A minimum of -12.5 turns Y 30 into 42.5. An empty list returns
        /// early because Min throws on an empty sequence.
        /// </summary>
        private void ShiftPlanviewToYZero(List<Part> parts)
        {
            if (parts.Count == 0)
                return;
            var minY = parts.Min(p => p.PlanviewPoints.Min(pvp => pvp.Y));
            parts.ForEach(p => p.PlanviewPoints.ForEach(pvp => pvp.Y -= minY));
        }
        
        /// <summary>
        /// Regroups the per-frame entries for one-file mode, using the first flagged frame's
        /// configuration for names and folder. With a split parameter, entries are grouped by that
        /// parameter's value on each host element, giving one file per value. Without one,
        /// everything goes to JoinFrames. Any exception restores the entries as they were.
        /// </summary>
        private void SplitAndJoinFrames(List<IParsedHost> parsedFrames)
        {
            var jobsBackup = JobsForPersistance.ToList();
            try
            {
                
                var batchesTemp = JobsForPersistance.Select(x => new Tuple<Batch, IParsedHost>(x.Item2, x.Item3)).ToList();

                
                // Not null here, because the caller checked the same predicate on the same list.
                var oneFrame = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);

                // Clears the cached provider's names before the new file names are generated.
                _fileNameAndFolderCachedProvider.Provide(oneFrame.Frame.FrameAnalyzerConfig).FileNameProvider.ClearNames();

                
                if (oneFrame.Frame.FrameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.SplitByParamInfo.P != null)
                {
                    // The list is cleared only after its pairs are copied into batchesTemp.
                    // jobsBackup restores it if a later step throws.
                    JobsForPersistance.Clear();

                    var splitParamInfo = oneFrame.Frame.FrameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.SplitByParamInfo;

                    foreach (var framesNyName in batchesTemp.GroupBy(x => {

                        // Hosts whose parameter value is missing or null share the group keyed by
                        // an empty string.
                        return splitParamInfo[x.Item2.Frame.GetHostElement(), false, true, false]?.ToString() ?? "";
                    }))
                    {
                        var framesList = framesNyName.Select(x => x.Item2).ToList();
                        var fileName = _fileNameAndFolderCachedProvider.Provide(oneFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(framesList);

                        var newBatch = new Batch();
                        newBatch.Jobs = new List<Job>();

                        var newJob = new Job();
                        // The job is named by the frame naming rule applied to this group's hosts.
                        newJob.JobName = GenerateJobName(oneFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.FrameNamingRule, framesList);
                        newJob.Bundles = new List<Bundle>();

                        foreach (var frame in framesNyName)
                        {
                            foreach (var job in frame.Item1.Jobs)
                            {
                                newJob.Bundles.AddRange(job.Bundles);
                            }
                        }

                        newJob.Bundles = JoinBundlesWithSameName(newJob.Bundles);

                        newBatch.Jobs.Add(newJob);
                        // Every new entry carries oneFrame, so PersistData writes all groups to
                        // that frame's folder.
                        JobsForPersistance.Add(new Tuple<string, Batch, IParsedHost>(fileName, newBatch, oneFrame));
                    }
                }
                else
                {
                    JoinFrames(parsedFrames);
                }
            }
            catch (Exception)
            {
                JobsForPersistance = jobsBackup;
            }
        }

        /// <summary>
        /// Merges all entries into one batch holding one job. File and job names use every frame
        /// passed in, including frames that produced no entry. Any exception restores the entries.
        /// Errors are caught here, so SplitAndJoinFrames' own catch does not see them.
        /// </summary>
        private void JoinFrames(List<IParsedHost> parsedFrames)
        {
            var jobsBackup = JobsForPersistance.ToList();
            try
            {
                var batchesWithOneJob = JobsForPersistance.Select(x => x.Item2).ToList();

                JobsForPersistance.Clear();

                var oneFrame = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);

                var fileNameProvider = _fileNameAndFolderCachedProvider.Provide(oneFrame.Frame.FrameAnalyzerConfig).FileNameProvider;

                var fileName = fileNameProvider.GenerateFileName(parsedFrames);
                var newBatch = new Batch();
                newBatch.Jobs = new List<Job>();

                var newJob = new Job()
                {
                    JobName = GenerateJobName(oneFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.FrameNamingRule, parsedFrames)
                }; 

                newJob.Bundles = new List<Bundle>();

                foreach (var batch in batchesWithOneJob)
                {
                    foreach (var job in batch.Jobs)
                    {
                        newJob.Bundles.AddRange(job.Bundles);
                    }
                }

                newJob.Bundles = JoinBundlesWithSameName(newJob.Bundles);

                newBatch.Jobs.Add(newJob);
                JobsForPersistance.Add(new Tuple<string, Batch, IParsedHost>(fileName, newBatch, oneFrame));
            }
            catch (Exception)
            {
                JobsForPersistance = jobsBackup;
            }
        }

        /// <summary>
        /// Merges bundles by BundleName, keeping the order in which each name first appears and
        /// concatenating their building components. For example, bundles A, B, A become A (holding
        /// the components of both A bundles), then B. On an exception the input list is returned
        /// unchanged.
        /// </summary>
        private List<Bundle> JoinBundlesWithSameName(List<Bundle> jobBundles)
        {
            try
            {
                var tempBundles = new List<Bundle>();

                foreach (var bundlesByName in jobBundles.GroupBy(x => x.BundleName))
                {
                    var newBundle = new Bundle() { BundleName = bundlesByName.Key, BuildingComponents = new List<BuildingComponent>() };

                    foreach (var bundle in bundlesByName)
                    {
                        newBundle.BuildingComponents.AddRange(bundle.BuildingComponents);
                    }

                    tempBundles.Add(newBundle);
                }

                return tempBundles;
            }
            catch (Exception)
            {
            }

            return jobBundles;
        }

        /// <summary>
        /// Reuses the EasyFrame file-name provider with the given rule to build a job name, setting
        /// its extension to an empty string first.
        /// </summary>
        private string GenerateJobName(NamingRuleByParameter nameProvider, List<IParsedHost> frames)
        {
            var prov = FileNameProviderEasyFrame.Create(_docH, nameProvider);

            prov.FileExtention("");
            return prov.GenerateFileName(frames);
        }

        /// <summary>
        /// If fails returns false
        /// </summary>
        public bool PersistData()
        {
            var isDataExported = false;

            LoggerByDataTable.Init(false);

            foreach (var v in JobsForPersistance)
            {
                // The folder comes from the folder creator of the entry host's configuration. A
                // blank result skips the entry without any message.
                var folderpath = _fileNameAndFolderCachedProvider.Provide(v.Item3.Frame.FrameAnalyzerConfig).FolderCreator.Create();

                if (!string.IsNullOrWhiteSpace(folderpath) && System.IO.Directory.Exists(folderpath))
                {
                    // The name is made valid before being combined with the folder.
                    var fileName = FileNameUtils.FixFileNameValid(v.Item1);
                    var filepath = System.IO.Path.Combine(folderpath, fileName);
                    // An entry whose full path fails the length check is skipped.
                    if (InputOutputUtilities.CheckFilePathLength(filepath, true))
                    {
                        // The cutter type converts the EZF batch to the EZX form; other types
                        // serialize the batch as built. Serialization errors are not caught here.
                        if (_sawType == CncType.EasyFrameCutter)
                        {
                            var batch = EasyFrameEzx.EasyFrameEzx.CreateEzxFromEzfBatch(v.Item2);
                            Serializer.SerializeXml(batch, filepath);
                        }
                        else
                        {
                            Serializer.SerializeXml(v.Item2, filepath);
                        }

                        // Success is judged by the file existing afterwards, and one written file
                        // is enough for a true result.
                        if (InputOutputUtilities.FileExists(filepath))
                        {
                            isDataExported = true;

                            LoggerByDataTable.WriteLine(filepath);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(folderpath) && !System.IO.Directory.Exists(folderpath))
                {
                    // A configured folder that does not exist hides the progress display and shows
                    // a warning for that entry, after which the loop continues.
                    ProgressUtilities.Hide();
                    System.Windows.Forms.MessageBox.Show(string.Format(Ac.Mui.Localization.GetString("messageCustomFolderNotFoundRunConfig"), folderpath), Ac.Mui.Localization.GetString("commandExportToCnc"), 
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }

            }


            return isDataExported;
        }
    }
}
