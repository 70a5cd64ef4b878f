/*
 * Turns analyzed Revit framing hosts into line-based CNC text files, with either one job per host
 * or a single joined job. FormatDataForPersistance builds a LayeredHostM for each parsed host and
 * runs its analysis, marking, nailing and laser-outline steps. It then queues a CdtJob with a
 * generated file name in JobsForPersistance. PersistData must run afterwards, because it reads
 * that list and writes each job's file: a header, per-frame layers, members, processings, sills,
 * nails and stud markings, then "EOF;" and the laser outlines. Records are colon-separated fields
 * ending in ";", with lengths in millimetres relative to bounding planes and X shifted by each
 * layer's joining offset.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.Frame;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.DataClasses;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.PartAndFrame;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using System;
using Ac.ExtensionsApp;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Analyzers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Geometry.Extensions;
using static LanmeNo.CncWood.Utils.HelperUtils;
using LanmeNo.SplitExtentions;
using LanmeNo.CollectionExtensions;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Carries state between the two public phases: jobs queued by the formatting call wait in this
    /// instance until the persisting call writes them. The document container and the cached
    /// file-name provider are shared by every method that converts units or names files.
    /// </summary>
    public class Cdt4Format : ICncFormat
    {
        /// <summary>
        /// Backing field for DocH. Unit conversions read CurrentProjectDocument or Doc from it, and
        /// the header reads the Revit project file name from it.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Jobs queued by FormatDataForPersistance and consumed by PersistData. Formatting does not
        /// reset it at the start, so jobs from an earlier call on the same instance stay queued.
        /// Any exception during formatting empties it, and joining replaces it with a single job.
        /// </summary>
        private List<CdtJob> JobsForPersistance { get; set; } = new();

        /// <summary>
        /// Read-write access to the container. Each writer reads it at the moment a line is
        /// formatted, so a container set here before PersistData is the one whose document drives
        /// the unit conversion.
        /// </summary>
        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        /// <summary>
        /// Supplies, per frame configuration, the file-name generator and the folder creator.
        /// Queued file names come from it during formatting, and output folders come from it during
        /// persisting.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// Created once per instance. During formatting it adds member position layouts to each
        /// layered host, and when persisting it writes those hosts' outlines after the EOF line.
        /// </summary>
        private readonly LaserOutlineCalculator _laserOutlineCalculator;

        public Cdt4Format(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            _docH = docH;
            // The calculator is built from the same document container that is stored in _docH.
            _laserOutlineCalculator = LaserOutlineCalculator.Create(docH);
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }

        /// <summary>
        /// Returns true when at least one job is queued after the run. Hosts whose structure
        /// analysis fails or yields no layers are skipped without error. Any exception discards
        /// every queued job, including those from earlier calls, so one failing host turns the
        /// whole batch into false.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                // A null or empty input skips all work, and the result then reflects whatever jobs
                // are already queued.
                if (!parsedFrames.IsNullOrEmptyIList())
                {
                    // Picks the first host whose assembly-station setting asks for a single file.
                    // Its ClearSpacing later spaces all joined frames, even frames whose own
                    // configuration does not ask for joining.
                    var hostWithJoint = parsedFrames.Find(x =>
                        x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);

                    foreach (var parsedHost in parsedFrames)
                    {
                        // Each parsed host is wrapped in its own layered host, which collects
                        // layers, markings, nails and laser outlines for writing later.
                        var layeredHost = new LayeredHostM(DocH, parsedHost);

                        // The rotation flag comes from the frame's export settings and is set on
                        // the layered host before any analysis step runs on it.
                        layeredHost.Rotated90Clockwise =
                            parsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig
                                .ExportRotated90Clocwise;

                        // Every later step reads Layers, so they run only when analysis reports
                        // success and produced at least one layer.
                        var analyzingResult = layeredHost.AnalyzeFrameStructure();
                        if (analyzingResult && !layeredHost.Layers.IsNullOrEmptyIList())
                        {
                            #region Calculate  Positions marking for vertical members

                            // Markings are computed when either the stud or the plate naming rule
                            // asks to print member positions. PersistData repeats this same test
                            // to decide whether to write the STP groups, so the two tests must
                            // stay in step.
                            var doPerpendicularMarkings =
                                parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                                    .PrintMembersPositions ||
                                parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule
                                    .PrintMembersPositions;

                            if (doPerpendicularMarkings)
                            {
                                // The whole marking configuration is passed, covering both stud
                                // and plate rules, and the results are stored on the members as
                                // StudMarkings.
                                layeredHost.CalculateStudPositionMarkingsForTopAndBottomStuds(parsedHost.Frame
                                    .FrameAnalyzerConfig.MarkingConfig);
                            }

                            #endregion

                            // Runs for each analyzed host, whatever the marking settings are,
                            // after markings and before the nailing steps.
                            layeredHost.ExtractOpeningsFramesForMainFrame();

                            // Sheathing nail curves are computed only if some layer with parsed
                            // data is designated Sheathing or Panel. These curves become the NL
                            // records written by WriteNailingInfo.
                            if (layeredHost.Layers.Any(x =>
                                    x.ParsedHostLayer != null && (x.LayerDesignation == LayerDesignationType.Sheathing ||
                                                                  x.LayerDesignation == LayerDesignationType.Panel)))
                            {
                                layeredHost.CalculateNailingCurvesForSheathings();
                            }

                            // Siding nails need the siding filter, the nailing filter and the
                            // layout settings from the frame configuration. The resulting
                            // SidingNails feed WriteSidingNailsInfo.
                            if (layeredHost.Layers.Any(x => x.ParsedHostLayer != null && x.IsSidingLayer()))
                            {
                                layeredHost.CalculateNailsForSidings(
                                    parsedHost.Frame.FrameAnalyzerConfig.SidingElementsFiltering,
                                    parsedHost.Frame.FrameAnalyzerConfig.NailingElementsFiltering,
                                    parsedHost.Frame.FrameAnalyzerConfig.SidingNailingLayoutSettings);
                            }

                            // Stores the member position layout on the layered host. PersistData
                            // later writes its LaserOutlines after the EOF line.
                            _laserOutlineCalculator.AddMembersPostionLayout(layeredHost, parsedHost);

                            // Each analyzed host becomes its own job holding one frame, and is
                            // named by the generator chosen for that host's configuration.
                            JobsForPersistance.Add(new CdtJob()
                            {
                                FileName = _fileNameAndFolderCachedProvider
                                    .Provide(layeredHost.FramedHost.Frame.FrameAnalyzerConfig).FileNameProvider
                                    .GenerateFileName(layeredHost.FramedHost),
                                AnalyzedFrames = new List<LayeredHostM> { layeredHost }
                            });
                        }
                    }

                    // Joining happens only if some host asked for it and more than one job is
                    // queued. That count can include jobs left from an earlier call.
                    if (hostWithJoint != null && JobsForPersistance.Count > 1)
                    {
                        JobsForPersistance = JoinFrames(JobsForPersistance,
                            hostWithJoint.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ClearSpacing);
                    }
                }
            }
            catch
            {
                // A failure anywhere in analysis, marking, nailing, layout or naming discards
                // every queued job rather than keeping a partial set.
                JobsForPersistance.Clear();
            }

            // True tells the caller that PersistData has something to write.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Lays frames side by side along X for a single file. Each later frame is shifted by the
        /// sum of the preceding frames' BoundingL plus spacing. With lengths 10, 12 and 8 and
        /// spacing 1, the second frame is shifted by 11 and the third by 11 + 12 + 1 = 24. The
        /// first frame's offset is not touched. The input is returned unchanged when it is empty,
        /// its first job has no frames, or there is only one frame in total.
        /// </summary>
        private List<CdtJob> JoinFrames(List<CdtJob> cdtJobs, double spacingBetweenFrames)
        {
            if (!cdtJobs.IsNullOrEmptyIList() && !cdtJobs[0].AnalyzedFrames.IsNullOrEmptyIList())
            {
                // Flattens every job's frames in job order, so a job already holding several
                // frames keeps their order inside the joined list.
                var frames = cdtJobs.SelectMany(x => x.AnalyzedFrames).ToList();
                if (frames.Count > 1)
                {
                    // The first frame opens the joined list, and the running shift starts at its
                    // length plus the spacing.
                    var newAnalyzedFrames = new List<LayeredHostM>() { frames[0] };
                    var currentShiftDistance = frames[0].FramedHost.BoundingL + spacingBetweenFrames;
                    for (int i = 1; i < frames.Count; i++)
                    {
                        // A frame without layers is left out of the joined job. The shift below
                        // still advances by its length, which leaves its slot empty in the joined
                        // layout.
                        if (!frames[i].Layers.IsNullOrEmptyIList())
                        {
                            for (int j = 0; j < frames[i].Layers.Count; j++)
                            {
                                // The offset is set on every layer's parsed data, because each
                                // writer adds XOffsetForJoining to the X coordinates it formats.
                                frames[i].Layers[j].ParsedHostLayer.XOffsetForJoining = currentShiftDistance;
                            }
                            newAnalyzedFrames.Add(frames[i]);
                        }

                        currentShiftDistance += frames[i].FramedHost.BoundingL + spacingBetweenFrames;
                    }

                    // The joined file is named from the first frame's configuration, and the name
                    // is generated from all included hosts together.
                    var newCdtJob = new CdtJob()
                    {
                        AnalyzedFrames = newAnalyzedFrames,
                        FileName = _fileNameAndFolderCachedProvider
                            .Provide(newAnalyzedFrames[0].FramedHost.Frame.FrameAnalyzerConfig).FileNameProvider
                            .GenerateFileName(newAnalyzedFrames.Select(j => j.FramedHost).ToList())
                    };

                    // The separate jobs are replaced by the single joined job, so PersistData
                    // writes one file for all of them.
                    cdtJobs = new List<CdtJob>()
                    {
                        newCdtJob
                    };
                }
            }

            return cdtJobs;
        }

        /// <summary>
        /// Writes one file per queued job that has frames, and returns true when at least one such
        /// file exists afterwards. A job is skipped when its folder is blank or missing, when the
        /// path length check fails, or when writing throws. The queue is not cleared here, so a
        /// second call writes the same files again.
        /// </summary>
        public bool PersistData()
        {
            bool persistResult = false;
            foreach (var cdtJob in JobsForPersistance.Where(j => !j.AnalyzedFrames.IsNullOrEmptyIList()))
            {
                // The folder is created from the first frame's configuration, which joined jobs
                // share for all their frames.
                var folderPath = _fileNameAndFolderCachedProvider
                    .Provide(cdtJob.AnalyzedFrames[0].FramedHost.Frame.FrameAnalyzerConfig).FolderCreator
                    .Create();


                // The folder creator's result must name an existing directory; otherwise the job
                // is passed over without raising any error.
                if (!string.IsNullOrWhiteSpace(folderPath) && System.IO.Directory.Exists(folderPath))
                {
                    // The logger is initialised again for each job that has a usable folder. Each
                    // file location that exists after writing is then logged.
                    LoggerByDataTable.Init(false, false, false);
                    // The job's file name is made valid for the file system before it is combined
                    // with the folder.
                    var validfileName = FileNameUtils.FixFileNameValid(cdtJob.FileName);
                    string fileLocation = System.IO.Path.Combine(folderPath, validfileName);
                    try
                    {
                        // CheckFilePathLength gates the write. When it fails nothing is written,
                        // but a file already at that location from an earlier run still counts as
                        // success below.
                        if (InputOutputUtilities.CheckFilePathLength(fileLocation, true))
                        {
                            // append: false replaces any existing file of the same name instead of
                            // adding to it.
                            using (var wr = new System.IO.StreamWriter(fileLocation, append: false))
                            {
                                // Header values such as project, panel name and dimensions are
                                // taken from the first frame alone, even in a joined file.
                                WriteHeaderData(cdtJob.AnalyzedFrames[0], wr);

                                foreach (var analyzedFrame in cdtJob.AnalyzedFrames)
                                {
                                    // In a joined file, each frame's section opens with a TXT line
                                    // carrying its host's prefixed sort mark so frames can be told
                                    // apart. A single-frame file has no such line.
                                    if (cdtJob.AnalyzedFrames.Count > 1)
                                    {
                                        var relatedEstimatingId = analyzedFrame.FramedHost.Frame.GetHostElement()
                                            .GetFM_SortMark(withPrefix: true);
                                        wr.WriteLine($"TXT:Frame: {relatedEstimatingId};");
                                    }

                                    // The order inside a frame section is fixed: layers with
                                    // members and processings, sills, sheathing nails, siding
                                    // nails, then stud position markings. WriteFrameData composes
                                    // the member names that FST and STP lines later read, so it
                                    // has to run first.
                                    WriteFrameData(analyzedFrame, wr);
                                    WriteSillsData(analyzedFrame, wr);
                                    WriteNailingInfo(analyzedFrame, wr);
                                    WriteSidingNailsInfo(analyzedFrame, wr);

                                    // This is the same test as in FormatDataForPersistance.
                                    // Markings were computed only when it held there, so the two
                                    // must agree.
                                    var doPerpendicularMarkings =
                                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.MarkingConfig
                                            .StudsMarkingRules.CommonNamingRule.PrintMembersPositions ||
                                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.MarkingConfig
                                            .PlatesMarkingRules.CommonNamingRule.PrintMembersPositions;

                                    if (doPerpendicularMarkings)
                                    {
                                        WriteElementPositionMarkings(analyzedFrame, wr);
                                    }
                                }

                                // Laser outlines follow the EOF line, for all frames of the job in
                                // order.
                                wr.WriteLine("EOF;");

                                foreach (var analyzedFrame in cdtJob.AnalyzedFrames)
                                {
                                    _laserOutlineCalculator.WriteOutlines(wr, analyzedFrame.LaserOutlines);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A write failure skips the existence check below. This job then does not
                        // set the result, even if a partial file was left on disk.
                        continue;
                    }

                    // Success is judged by the file being present afterwards, not by the writer
                    // finishing.
                    if (InputOutputUtilities.FileExists(fileLocation))
                    {
                        persistResult = true;
                        LoggerByDataTable.WriteLine(fileLocation);
                    }
                }
            }

            return persistResult;
        }

        /// <summary>
        /// Writes a WIS tag group only when some layer has sills. Excluded sills, and sills for
        /// which MemberToString returns blank, are left out. Each sill's X is shifted by its own
        /// layer's joining offset.
        /// </summary>
        private void WriteSillsData(LayeredHostM analyzedFrame, System.IO.StreamWriter wr)
        {
            var layersWithSillInfo = analyzedFrame.Layers.Any(l => !l.Sills.IsNullOrEmptyIList());

            if (layersWithSillInfo)
            {
                wr.WriteLine("TXT:<WIS>;");
                foreach (var analyzedFrameLayer in analyzedFrame.Layers)
                {
                    if (!analyzedFrameLayer.Sills.IsNullOrEmptyIList())
                    {
                        foreach (var sill in analyzedFrameLayer.Sills)
                        {
                            if (sill.Excluded)
                            {
                                continue;
                            }

                            var cut = MemberToString(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, sill,
                                analyzedFrameLayer.ParsedHostLayer.XOffsetForJoining);
                            if (!string.IsNullOrWhiteSpace(cut))
                            {
                                wr.WriteLine(cut);
                            }
                        }
                    }
                }

                wr.WriteLine("TXT:</WIS>;");
            }
        }

        /// <summary>
        /// Maps the host element's Revit class to the ELD header value. Walls give INTERIOR when
        /// their type function is Interior and EXTERIOR for any other function. Floors, ceilings,
        /// roofs and trusses return their own label at once, and any other element yields MANUAL. A
        /// wall matches none of the later checks, so its INTERIOR or EXTERIOR value is what comes
        /// back.
        /// </summary>
        internal static string DefineElementDesignation(Element frameHost)
        {
            var result = "MANUAL"; 
            if(frameHost is Autodesk.Revit.DB.Wall wall)
            {
                if(wall.WallType.Function == Autodesk.Revit.DB.WallFunction.Interior)
                {
                    result = "INTERIOR";
                }
                else
                {
                    result = "EXTERIOR";
                }
            }
            if(frameHost is Autodesk.Revit.DB.Floor)
            {
                return "FLOOR";
            }
            if(frameHost is Autodesk.Revit.DB.Ceiling)
            {
                return "CEILING";
            }
            if(frameHost is Autodesk.Revit.DB.RoofBase)
            {
                return "ROOF";
            }
            if(frameHost is Autodesk.Revit.DB.Structure.Truss)
            {
                return "TRUSS" ;
            }
            return result;
        }

        /// <summary>
        /// Writes the VERSION line, a TXT banner with software and export time, project lines, and
        /// then the keyed header records PNO, FL, PL, EL, HV, WIN, ELD, DNO, ELF and ELM. Every
        /// value comes from the single frame passed in.
        /// </summary>
        private void WriteHeaderData(LayeredHostM analyzedFrame, System.IO.StreamWriter wr)
        {
            string ver = "VERSION:4.0;";
            wr.WriteLine(ver);

            wr.WriteLine("TXT:---------------------------------------------------------------;");
            wr.WriteLine("TXT:File Created by: \"PELRELIA\" CNC Exporter;");
            wr.WriteLine(
                $"TXT:Software: {CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion};");
            // Date and time use the current culture's short formats, whereas numeric fields
            // elsewhere use the invariant culture.
            wr.WriteLine($"TXT:Export date : {DateTime.Now.ToShortDateString()}, {DateTime.Now.ToShortTimeString()};");
            wr.WriteLine("TXT:---------------------------------------------------------------;");
            wr.WriteLine(
                $"TXT:Project Name: {analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
            wr.WriteLine($"TXT:Object Number: " +
                         $"{analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ObjectNumberValue};");
            wr.WriteLine(
                $"TXT:Revit Project: {DocH.CurrentProjectFileNameWithoutExtension};");
            // The panel type is the host category name with its last character dropped, so a
            // category named "Walls" gives "Wall". The name must not be empty, or Substring throws
            // and the job's file is abandoned.
            wr.WriteLine(
                $"TXT:Panel Type: {analyzedFrame.FramedHost.Frame.GetHostElement().Category.Name.Substring(0, analyzedFrame.FramedHost.Frame.GetHostElement().Category.Name.Length - 1)};");
            var elementSortMark = new StringBuilder();
            elementSortMark.Append(analyzedFrame.FramedHost.Frame.GetHostElement().GetFM_SortMark(withPrefix: true));
            wr.WriteLine($"TXT:Panel Name: {elementSortMark};");

            // PNO repeats the configured project name, and FL carries the level number taken from
            // the host's base constraint.
            wr.WriteLine(
                $"PNO:{analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectNameValue};");
            wr.WriteLine(
                $"FL:{FrameAnalyzerFactoryUtils.ExtractBaseConstrainsLevelNumber(analyzedFrame.FramedHost.Frame.GetHostElement())};");

            // PL, EL, HV and WIN are all written as a false flag. It is spelled "0" when the
            // project asks for numeric booleans and "false" otherwise.
            var headerBooleanVal =
                analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.ProjectInfo.HeaderBooleanValue ==
                HeaderBooleanValuesType.Numeric
                    ? "0"
                    : "false";

            wr.WriteLine($"PL:{headerBooleanVal};");
            wr.WriteLine($"EL:{headerBooleanVal};");
            wr.WriteLine($"HV:{headerBooleanVal};");
            wr.WriteLine($"WIN:{headerBooleanVal};");
            wr.WriteLine($"ELD:{DefineElementDesignation(analyzedFrame.FramedHost.Frame.GetHostElement())};");
            var elementNumber = new StringBuilder();
            elementNumber.Append(
                analyzedFrame.FramedHost.Frame.GetHostElement().GetCNCPartNumberOrId());
            wr.WriteLine($"DNO:{elementNumber};");

            // ELF is OUTSIDE for walls and UP for every other host type.
            if (analyzedFrame.FramedHost.Frame.GetHostElement() is Autodesk.Revit.DB.Wall)
            {
                wr.WriteLine($"ELF:{"OUTSIDE"};");
            }
            else
            {
                wr.WriteLine($"ELF:{"UP"};");
            }

            // ELM repeats length, height and thickness around a literal 1, each converted to
            // millimetres rounded to two places. For a 6000 x 2700 x 200 mm panel with trailing
            // zeros kept, it reads "ELM: 6000.00: 2700.00: 200.00: 1: 6000.00: 2700.00: 200.00;".
            wr.WriteLine(
                $"ELM: {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(analyzedFrame.FramedHost.BoundingL, DocH.CurrentProjectDocument, 2))}" +
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(analyzedFrame.FramedHost.BoundingH, DocH.CurrentProjectDocument, 2))}" +
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(analyzedFrame.FramedHost.BoundingThickness, DocH.CurrentProjectDocument, 2))}" +
                $": {1}" +
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(analyzedFrame.FramedHost.BoundingL, DocH.CurrentProjectDocument, 2))}" +
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(analyzedFrame.FramedHost.BoundingH, DocH.CurrentProjectDocument, 2))}" +
                $": {FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(analyzedFrame.FramedHost.BoundingThickness, DocH.CurrentProjectDocument, 2))};");
        }

        /// <summary>
        /// Writes a panel-name TXT line, then each layer followed directly by its sublayers. A
        /// sublayer's output therefore sits right after its parent's closing tag, not inside it.
        /// </summary>
        private void WriteFrameData(LayeredHostM analyzedFrame, System.IO.StreamWriter wr)
        {
            wr.WriteLine(
                $"TXT: Wall panel name: {analyzedFrame.FramedHost.Frame.GetHostElement().GetFM_SortMark(withPrefix: true)};");

            foreach (var layer in analyzedFrame.Layers)
            {
                WriteLayerData(analyzedFrame, layer, wr);
                foreach (var subLayer in layer.SubLayers)
                {
                    WriteLayerData(analyzedFrame, subLayer, wr);
                }
            }
        }

        /// <summary>
        /// Writes one layer in this order: optional opening tag, the layer's own name line, members
        /// with their processings, sheathing or siding trim paths, sub-frame blocks and the closing
        /// tag. Virtual layers produce no output at all.
        /// </summary>
        private void WriteLayerData(LayeredHostM analyzedFrame, LayerM layer, System.IO.StreamWriter wr)
        {
            if (layer.IsVirtualLayer)
            {
                return;
            }


            // LayerTypeName returns an empty string for designations it does not map. No tag lines
            // are then written for this layer, though its contents still are.
            var layerName = LayerTypeName(layer);

            if (!string.IsNullOrWhiteSpace(layerName))
            {
                wr.WriteLine($"TXT:<{layerName}>;");
            }

            // The parsed layer's own name, when it has one, follows the tag as a plain TXT line.
            var layerTexInfo = layer.ParsedHostLayer.GetLayerName();
            if (!string.IsNullOrWhiteSpace(layerTexInfo))
            {
                wr.WriteLine($"TXT:{layerTexInfo};");
            }

            // Nailer, siding and secondary-frame layers stop here when no member has a parsed
            // beam. No members, trims or sub-frames are then written for them.
            if (layer.LayerDesignation == LayerDesignationType.HorizontalNailer ||
                layer.LayerDesignation == LayerDesignationType.HorizontalSiding ||
                layer.LayerDesignation == LayerDesignationType.VerticalNailer ||
                layer.LayerDesignation == LayerDesignationType.VerticalSiding ||
                layer.LayerDesignation == LayerDesignationType.SecondaryFrame)
            {
                if (layer.Members.IsNullOrEmptyIList() || layer.Members.All(x => x.ParsedBeam == null))
                {
                    return;
                }
            }

            // Members are written with the layer's joining offset, which JoinFrames set for frames
            // after the first.
            if (!layer.Members.IsNullOrEmptyIList())
            {
                WriteMembers(wr, layer.Members, analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                    layer.ParsedHostLayer.XOffsetForJoining);
            }

            // The trimmer is chosen by DefineLayerType rather than by LayerDesignation, and the
            // parsed layer is cast to the type that trimmer expects.
            switch (layer.DefineLayerType())
            {
                case LayerDesignationType.Sheathing:
                case LayerDesignationType.Panel:
                    TrimSheatingLayer(wr, layer.ParentHost, layer.ParsedHostLayer as ParsedLayerPaneling);
                    break;
                case LayerDesignationType.VerticalSiding or LayerDesignationType.HorizontalSiding:
                    TrimSidingsLayer(wr, layer.ParentHost, layer.ParsedHostLayer as IParsedSidingLayer);
                    break;
            }

            // Each sub-frame becomes a SUB record holding its size, its bottom-left point with X
            // shifted by the joining offset, and its UID. Its members follow, then SUE closes it.
            if (!layer.SubFrames.IsNullOrEmptyIList())
            {
                foreach (var subFrame in layer.SubFrames)
                {
                    wr.WriteLine(
                        $"SUB:" +
                        $"{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(subFrame.BoundingL, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(subFrame.BoundingH, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(subFrame.BoundingThickness, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(subFrame.BLPbyFrameBP.X + layer.ParsedHostLayer.XOffsetForJoining, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(subFrame.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(subFrame.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                        $":{subFrame.SubFrame.UID};");
                    // Sub-frame members use the parent layer's joining offset, so they move
                    // together with the layer in a joined file.
                    WriteMembers(wr, subFrame.Members, analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig,
                        layer.ParsedHostLayer.XOffsetForJoining);
                    wr.WriteLine("SUE;");
                }
            }

            if (!string.IsNullOrWhiteSpace(layerName))
            {
                wr.WriteLine($"TXT:</{layerName}>;");
            }
        }

        /// <summary>
        /// Writes each non-excluded member's record, its drill and nailing-line processings, and a
        /// BE line after sheathing and siding members. Each member's Name is overwritten with the
        /// composed name before formatting. Later FST and STP lines read that stored name, which is
        /// why this runs before those writers.
        /// </summary>
        private void WriteMembers(System.IO.StreamWriter wr, List<MemberM> members,
            FrameAnalyzerConfiguration frameAnalyzerConfig, double xOffset)
        {
            // Iterates over a copy of the list, so members can be changed during the loop without
            // enumerating the stored list.
            foreach (var member in members.Select(x => x).ToList())
            {
                if (member.Excluded)
                {
                    continue;
                }

                var completedName = HelperUtils.ComposeName(frameAnalyzerConfig.ExportConfig,
                    frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings, member);
                member.Name = completedName;
                var cut = MemberToString(frameAnalyzerConfig, member, xOffset);
                // Member types that MemberToString does not handle give an empty string. They are
                // skipped along with their processings and any BE line.
                if (string.IsNullOrWhiteSpace(cut))
                {
                    continue;
                }

                wr.WriteLine(cut);
                // Processings go directly after their member's record and before any BE line, so
                // they belong to that member.
                if (member.ParsedBeam?.Cuts?.IsNotEmpty() == true)
                {
                    WriteMemberProcessings(wr, member, xOffset);
                }

                // BE closes sheathing and siding member records after their processings. Other
                // member types have no closing line.
                if (member.MemberType == ComponentType.Sheathing || member.MemberType == ComponentType.VerticalSiding ||
                    member.MemberType == ComponentType.HorizontalSiding)
                {
                    wr.WriteLine("BE;");
                }
            }
        }

        /// <summary>
        /// Only round holes, detail drills, round openings and nailing lines produce output; other
        /// cut types are ignored. Each cut is cast with as, so its Type must match its class.
        /// </summary>
        private void WriteMemberProcessings(System.IO.StreamWriter wr, MemberM member, double xOffset)
        {
            foreach (var cut in member.ParsedBeam.Cuts)
            {
                switch (cut.Type)
                {
                    case CutType.RoundHole:
                    case CutType.DrillByDetail:
                    case CutType.RoundOpening:
                        WriteDrillCut(wr, member, cut as DrillCut, xOffset);
                        break;
                    case CutType.NailingLine:
                        WriteNailingLineAsSeparateNails(wr, member, cut as NailingLineCut, xOffset);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes a DRI record: start point, end point, diameter and the marking control code. Both
        /// points are re-expressed against the layer's left, bottom and back planes, and their X
        /// values get the joining offset. The end point is the insertion point moved Depth along
        /// the drill direction. For example, a depth of 0.5 ft into a face with normal (0,0,1) ends
        /// 0.5 ft along (0,0,-1).
        /// </summary>
        private void WriteDrillCut(System.IO.StreamWriter wr, MemberM member, DrillCut processing, double xOffset)
        {
            var middlepoint = ModelParsingUtils.RecalculatePointByPlanes(processing.InsertionPoint,
                member.ParentLayer.ParentBP.Left,
                member.ParentLayer.ParentBP.Bottom, member.ParentLayer.ParentBP.Back);


            XYZ depthdirection = null;
            // Without a stored depth direction, the drill goes into the member against the normal
            // of the face holding the insertion point. If no face contains that point, the drill
            // is not written.
            if (processing.DepthDirection == null)
            {
                var normal = NormalOfDrilledMemberFace(processing, member);
                if (normal != null)
                {
                    depthdirection = normal * (-1);
                }
                else
                {
                    return;
                }
            }
            else
            {
                depthdirection = processing.DepthDirection;
            }

            // The end point is computed in model space first and only then re-expressed, so it
            // shares the same reference planes as the start point.
            var endPointOfDrill =
                ModelParsingUtils.RecalculatePointByPlanes(
                    processing.InsertionPoint + depthdirection * processing.Depth,
                    member.ParentLayer.ParentBP.Left, member.ParentLayer.ParentBP.Bottom,
                    member.ParentLayer.ParentBP.Back);


            wr.WriteLine(
                $"DRI:{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(middlepoint.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(middlepoint.Y, DocH.CurrentProjectDocument, 2))}" +
                $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(middlepoint.Z, DocH.CurrentProjectDocument, 2))}" +
                $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(endPointOfDrill.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(endPointOfDrill.Y, DocH.CurrentProjectDocument, 2))}" +
                $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(endPointOfDrill.Z, DocH.CurrentProjectDocument, 2))}" +
                $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(processing.Diameter, DocH.CurrentProjectDocument, 2))}" +
                $":{member.ParentHost.FramedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ElementPositionMarking.MarkingControlCode};");
        }

        /// <summary>
        /// Returns the stored normal of the first face whose plane contains the insertion point, or
        /// null when none does. If the point lies on several planes, such as at an edge, the order
        /// of the faces decides the result.
        /// </summary>
        private XYZ NormalOfDrilledMemberFace(DrillCut drillCut, MemberM member)
        {
            foreach (var face in member.ParsedBeam.ParsedBeam.Faces)
            {
                if (PlaneUtils.IsPointOnPlane(drillCut.InsertionPoint, face.F.GetPlane()))
                {
                    return face.N;
                }
            }

            return null;
        }

        /// <summary>
        /// Expands a nailing line into one FST record per nailing point, wrapped in an FST tag
        /// group. Each record holds the nail's head point, its tip NailLength away against the cut
        /// plane's normal, the tool id and the member's composed name.
        /// </summary>
        private void WriteNailingLineAsSeparateNails(System.IO.StreamWriter wr, MemberM member, NailingLineCut processing,
            double xOffset)
        {
            var prefix = "FST";
            wr.WriteLine($"TXT:<{prefix}>;");
            foreach (var nailingPosition in processing.NailingPoints)
            {
                var leftupBottompoint = ModelParsingUtils.RecalculatePointByPlanes(nailingPosition,
                    member.ParentLayer.ParentBP.Left,
                    member.ParentLayer.ParentBP.Bottom, member.ParentLayer.ParentBP.Back);


                // The tip is found by moving along the negated normal of the cut position plane,
                // so nails point into the member from the cut side.
                var endPointOfDrill =
                    ModelParsingUtils.RecalculatePointByPlanes(
                        nailingPosition + processing.NailLength * processing.CutPositionPlane.Normal.Negate(),
                        member.ParentLayer.ParentBP.Left, member.ParentLayer.ParentBP.Bottom,
                        member.ParentLayer.ParentBP.Back);


                wr.WriteLine(
                    $"{prefix}:{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                    $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Y, DocH.CurrentProjectDocument, 2))}" +
                    $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Z, DocH.CurrentProjectDocument, 2))}" +
                    $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(endPointOfDrill.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                    $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(endPointOfDrill.Y, DocH.CurrentProjectDocument, 2))}" +
                    $":{FormatValue(member.ParentLayer.ParentHost.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(endPointOfDrill.Z, DocH.CurrentProjectDocument, 2))}" +
                    $":{processing.ToolID}" +
                    $":{member.Name};");
            }

            wr.WriteLine($"TXT:</{prefix}>;");
        }


        /// <summary>
        /// Writes sheathing nail curves as NL records grouped per layer. The group tag is NLI for
        /// layers exterior from the core and NLO otherwise. Virtual layers and layers without
        /// curves produce no group. Points are taken against the frame's own bounding planes.
        /// </summary>
        private void WriteNailingInfo(LayeredHostM analyzedFrame, System.IO.StreamWriter wr)
        {
            foreach (var layer in analyzedFrame.Layers)
            {
                if (layer.IsVirtualLayer)
                {
                    continue;
                }

                if (layer.NailCurves.IsNullOrEmptyIList())
                {
                    continue;
                }

                var prefix = layer.ParsedHostLayer.IsExteriorFromCore() ? "NLI" : "NLO";
                wr.WriteLine($"TXT:<{prefix}>;");
                var offset = layer.ParsedHostLayer.XOffsetForJoining;

                foreach (var nailCurve in layer.NailCurves)
                {
                    // Curve end 0 becomes the NL start point and end 1 the end point.
                    var leftupBottompoint = ModelParsingUtils.RecalculatePointByPlanes(nailCurve.C.GetEndPoint(0),
                        layer.ParentHost.FramedHost.BP.Left,
                        layer.ParentHost.FramedHost.BP.Bottom, layer.ParentHost.FramedHost.BP.Back);

                    var rightbottomTop =
                        ModelParsingUtils.RecalculatePointByPlanes(nailCurve.C.GetEndPoint(1),
                            layer.ParentHost.FramedHost.BP.Left,
                            layer.ParentHost.FramedHost.BP.Bottom, layer.ParentHost.FramedHost.BP.Back);

                    // Nail length starts at 14, and spacing starts at the curve's own length in
                    // millimetres. The layer's nailing configuration replaces either one when a
                    // matching item exists. A 1.5 ft curve with no spacing item gives a spacing of
                    // 457.2.
                    double nailLength = 14;
                    // The spacing item is the one whose offset type equals the curve's spacing
                    // type. Its value for the layer's sheathing index is converted to millimetres.
                    var sidingNailSizeConfig =
                        layer.CurrentLayerConfig.NailingConfiguration.ConfigItems.Find(x =>
                            x.NailingOffsetType == nailCurve.NailingSpacingType);
                    double spacing =
                        MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(
                            nailCurve.C.ApproximateLength, DocH.Doc, 2);

                    if (sidingNailSizeConfig != null)
                    {
                        spacing = MyUnit
                            .ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(
                                sidingNailSizeConfig.GetValueForLayer(layer.CurrentLayerConfig
                                    .SheathingLayerNumber), DocH.Doc, 2);
                    }

                    // The nail-type item's value is converted to an integer, so a value of 63.6
                    // becomes 64. If the conversion throws, the empty catch leaves the length at
                    // 14.
                    var sidingNailTypeInfo = layer.CurrentLayerConfig.NailingConfiguration.ConfigItems.Find(x =>
                        x.NailingOffsetType == NailingLineOffsetType.NailType);
                    if (sidingNailTypeInfo != null)
                    {
                        try
                        {
                            nailLength = Convert.ToInt32(sidingNailTypeInfo.GetValueForLayer(layer.CurrentLayerConfig
                                .SheathingLayerNumber));
                        }
                        catch
                        {
                        }
                    }

                    // NL fields are start point, end point, spacing and nail length. Spacing is
                    // already in millimetres and only formatted here, and both X values get the
                    // layer's joining offset.
                    wr.WriteLine(
                        $"NL:" +
                        $"{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.X + offset, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Y, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Z, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(rightbottomTop.X + offset, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(rightbottomTop.Y, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(rightbottomTop.Z, DocH.CurrentProjectDocument, 2))}" +
                        $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, spacing)}" +
                        $":{nailLength};");
                }

                wr.WriteLine($"TXT:</{prefix}>;");
            }
        }

        /// <summary>
        /// Writes siding nails for non-virtual layers that have nails and a siding nailing config.
        /// The command decides the output: NailPoints gives a point block, NailingFeatures gives an
        /// FST block, and NailsAndNailingFeatures gives both, points first. Points are taken
        /// against the layer's parent bounding planes.
        /// </summary>
        private void WriteSidingNailsInfo(LayeredHostM analyzedFrame, System.IO.StreamWriter wr)
        {
            foreach (var layer in analyzedFrame.Layers)
            {
                if (layer.IsVirtualLayer)
                {
                    continue;
                }

                if (layer.SidingNails.IsNullOrEmptyIList())
                {
                    continue;
                }

                if (layer.SidingNalingConfig == null)
                {
                    continue;
                }

                var offset = layer.ParsedHostLayer.XOffsetForJoining;

                if (layer.SidingNalingConfig.NailingCommand == SidingNailingCommand.NailPoints ||
                    layer.SidingNalingConfig.NailingCommand == SidingNailingCommand.NailsAndNailingFeatures)
                {
                    var prefix = "NPA";
                    // For siding layers, the point block is preceded by an NLO group holding
                    // NAILING_BOARD_OUTSIDE, and its tags read NPP instead of NPA. The records
                    // inside are written with NPA.
                    if (layer.LayerDesignation == LayerDesignationType.VerticalSiding ||
                        layer.LayerDesignation == LayerDesignationType.HorizontalSiding)
                    {
                       wr.WriteLine("TXT:<NLO>;");
                       wr.WriteLine("NAILING_BOARD_OUTSIDE;");
                       wr.WriteLine("TXT:</NLO>;");
                        prefix = "NPP"; 
                    }

                    wr.WriteLine("TXT:<" + prefix + ">;");
                    foreach (var nailCurve in layer.SidingNails)
                    {
                        // Each point record uses only the first tuple item, written as X, Y and Z
                        // with the joining offset on X.
                        var leftupBottompoint =
                            ModelParsingUtils.RecalculatePointByPlanes(nailCurve.Item1,
                                layer.ParentBP.Left,
                                layer.ParentBP.Bottom, layer.ParentBP.Back);
                        wr.WriteLine(
                            $"NPA:{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.X + offset, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Y, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Z, DocH.CurrentProjectDocument, 2))};");
                    }

                    wr.WriteLine("TXT:</" + prefix + ">;");
                }

                if (layer.SidingNalingConfig.NailingCommand == SidingNailingCommand.NailingFeatures ||
                    layer.SidingNalingConfig.NailingCommand == SidingNailingCommand.NailsAndNailingFeatures)
                {
                    var prefix = "FST";
                    wr.WriteLine("TXT:<" + prefix + ">;");
                    // Each FST record holds the nail's two points from the first and second tuple
                    // items, a literal 11, and the Name of the tuple's third item.
                    foreach (var nailCurve in layer.SidingNails)
                    {
                        var leftupBottompoint = ModelParsingUtils.RecalculatePointByPlanes(nailCurve.Item1,
                            layer.ParentBP.Left,
                            layer.ParentBP.Bottom, layer.ParentBP.Back);

                        var rightbottomTop =
                            ModelParsingUtils.RecalculatePointByPlanes(nailCurve.Item2, layer.ParentBP.Left,
                                layer.ParentBP.Bottom, layer.ParentBP.Back);

                        wr.WriteLine(
                            $"{prefix}:" +
                            $"{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.X + offset, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Y, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(leftupBottompoint.Z, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(rightbottomTop.X + offset, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(rightbottomTop.Y, DocH.CurrentProjectDocument, 2))}" +
                            $":{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(rightbottomTop.Z, DocH.CurrentProjectDocument, 2))}" +
                            $":{11}" +
                            $":{nailCurve.Item3.Name};");
                    }

                    wr.WriteLine("TXT:</" + prefix + ">;");
                }
            }
        }


        /// <summary>
        /// Writes stud position markings on top plates and on bottom plates as separate STP groups,
        /// headed PANEL_IDENTIFICATION_TOPRAIL and PANEL_IDENTIFICATION_BOTTOMRAIL. A layer is
        /// skipped when it is virtual, has no members, or has no markings. A group is written only
        /// when that plate type carries markings.
        /// </summary>
        private void WriteElementPositionMarkings(LayeredHostM analyzedFrame, System.IO.StreamWriter wr)
        {
            foreach (var layer in analyzedFrame.Layers)
            {
                if (layer.IsVirtualLayer)
                {
                    continue;
                }

                if (layer.Members.IsNullOrEmptyIList())
                {
                    continue;
                }

                if (!layer.Members.Any(x => !x.StudMarkings.IsNullOrEmptyIList()))
                {
                    continue;
                }

                var prefix = "STP";

                var topStudMarkings =
                    layer.Members.FindAll(x =>
                        x.MemberType == ComponentType.TopPlate && !x.StudMarkings.IsNullOrEmptyIList());

                if (!topStudMarkings.IsNullOrEmptyIList())
                {
                    wr.WriteLine($"TXT:<{prefix}>;");
                    wr.WriteLine("PANEL_IDENTIFICATION_TOPRAIL;");
                    foreach (var studMarking in topStudMarkings)
                    {
                        foreach (var studMarkPoint in studMarking.StudMarkings)
                        {
                            XYZ intersectionStudMarking = null;
                            // The marking's center curve is preferred, and its first perpendicular
                            // curve is the fallback. A marking with neither is skipped.
                            var studMarkingCenterCurve = studMarkPoint.Marking.CenterCurvePerpedicularToLc;
                            if (studMarkingCenterCurve == null)
                            {
                                studMarkingCenterCurve = studMarkPoint.Marking.PerpedicularCurvesToLc.FirstOrDefault();
                            }

                            if (studMarkingCenterCurve != null)
                            {
                                // DistanceFromStartWithRef fills the ref point from the curve and
                                // the plate's bounding planes, and the marking is skipped when it
                                // stays null. Only the X of the re-expressed point is written,
                                // with the joining offset, followed by the marked member's
                                // composed name.
                                CutParsingHelperUtils.DistanceFromStartWithRef(
                                    studMarkingCenterCurve, studMarking.ParsedBeam.ParsedBeam.BP,
                                    ref intersectionStudMarking);
                                if (intersectionStudMarking != null)
                                {
                                    intersectionStudMarking = ModelParsingUtils.RecalculatePointByPlanes(
                                        intersectionStudMarking, layer.ParentBP.Left, layer.ParentBP.Bottom,
                                        layer.ParentBP.Back);

                                    wr.WriteLine($"STP:" +
                                                 $"{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(intersectionStudMarking.X + layer.ParsedHostLayer.XOffsetForJoining, DocH.CurrentProjectDocument, 2))}" +
                                                 $":{studMarkPoint.MarkedMember.Name};");
                                }
                            }
                        }
                    }

                    wr.WriteLine($"TXT:</{prefix}>;");
                }

                // Bottom plates get the same handling as the top-plate group above, under their
                // own header line.
                var bottomStudMarkings =
                    layer.Members.FindAll(x =>
                        x.MemberType == ComponentType.BottomPlate && !x.StudMarkings.IsNullOrEmptyIList());

                if (!bottomStudMarkings.IsNullOrEmptyIList())
                {
                    wr.WriteLine($"TXT:<{prefix}>;");
                    wr.WriteLine("PANEL_IDENTIFICATION_BOTTOMRAIL;");
                    foreach (var studMarking in bottomStudMarkings)
                    {
                        foreach (var studMarkPoint in studMarking.StudMarkings)
                        {
                            XYZ intersectionStudMarking = null;
                            var studMarkingCenterCurve = studMarkPoint.Marking.CenterCurvePerpedicularToLc;
                            if (studMarkingCenterCurve == null)
                            {
                                studMarkingCenterCurve = studMarkPoint.Marking.PerpedicularCurvesToLc.FirstOrDefault();
                            }

                            if (studMarkingCenterCurve != null)
                            {
                                CutParsingHelperUtils.DistanceFromStartWithRef(
                                    studMarkingCenterCurve, studMarking.ParsedBeam.ParsedBeam.BP,
                                    ref intersectionStudMarking);
                                if (intersectionStudMarking != null)
                                {
                                    intersectionStudMarking = ModelParsingUtils.RecalculatePointByPlanes(
                                        intersectionStudMarking, layer.ParentBP.Left, layer.ParentBP.Bottom,
                                        layer.ParentBP.Back);

                                    wr.WriteLine($"STP:" +
                                                 $"{FormatValue(analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(intersectionStudMarking.X + layer.ParsedHostLayer.XOffsetForJoining, DocH.CurrentProjectDocument, 2))}" +
                                                 $":{studMarkPoint.MarkedMember.Name};");
                                }
                            }
                        }
                    }

                    wr.WriteLine($"TXT:</{prefix}>;");
                }
            }
        }

        /// <summary>
        /// Builds the record line for one member, or an empty string for types it does not handle,
        /// which callers treat as "write nothing". Lengths are converted to millimetres rounded to
        /// two places, and the bottom-left corner's X gets the joining offset.
        /// SwapDimmensionsIfNeeded may change the member before its sizes are read.
        /// </summary>
        public string MemberToString(FrameAnalyzerConfiguration frameAnalyzerConfig, MemberM m, double xOffset)
        {
            switch (m.MemberType)
            {
                case ComponentType.BottomPlate:
                case ComponentType.TopPlate:
                case ComponentType.VerticalStud:
                case ComponentType.HorizontalStud:
                    m.SwapDimmensionsIfNeeded();
                    // Plate and stud fields are code, length, width, height, corner X, Y and Z, SD
                    // or BEARER, length again, width x height, and name. A 3000 x 38 x 140 member
                    // with default formatting ends in ":3000:38x140:name;".
                    return $"{ComponentTypeName(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                           $":{DefineStudType(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}x{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{m.Name};";
                // Nailer records stop after the corner point and carry no name.
                case ComponentType.VerticalNailer:
                case ComponentType.HorizontalNailer:
                    m.SwapDimmensionsIfNeeded();
                    return $"{ComponentTypeName(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                           $";";
                // Insulation and membrane records carry size, corner point and name, and are not
                // passed through the dimension swap.
                case ComponentType.Insulation:
                    return $"{ComponentTypeName(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                           $":{m.Name};";
                case ComponentType.Membrane:
                    return $"{ComponentTypeName(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                           $":{m.Name};";
                // Siding width and height are replaced by values measured from the beam's solids
                // before the swap. This changes the member object itself, not just the output
                // line.
                case ComponentType.VerticalSiding:
                case ComponentType.HorizontalSiding:
                    m.Width = m.ParsedBeam.ParsedBeam.W_by_Solids;
                    m.Height = m.ParsedBeam.ParsedBeam.H_by_Solids;
                    m.SwapDimmensionsIfNeeded();
                    return $"{ComponentTypeName(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                           $":{m.Name};";
                // Sheathing uses its stored sizes as they are, without the swap, and its name goes
                // last.
                case ComponentType.Sheathing:
                    return $"{ComponentTypeName(m)}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))}" +
                           $":{m.Name};";
                // Sills use the WIS code with size and corner point only, no name.
                case ComponentType.WIS:
                    return "WIS" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Length, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Width, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.Height, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.X + xOffset, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Y, DocH.CurrentProjectDocument, 2))}" +
                           $":{FormatValue(frameAnalyzerConfig, MyUnit.ConvertToMillimetersFromApiWithRoundingSpecifiedPrecision(m.CornerPoints.BLPbyFrameBP.Z, DocH.CurrentProjectDocument, 2))};";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns BEARER when a plate or stud's back-plane normal is parallel to the frame's back
        /// normal in either direction, and SD otherwise or for any other member type.
        /// </summary>
        private string DefineStudType(MemberM m)
        {
            string prefix = "SD";

            if (m.MemberType == ComponentType.BottomPlate || m.MemberType == ComponentType.TopPlate ||
                m.MemberType == ComponentType.HorizontalStud || m.MemberType == ComponentType.VerticalStud)
            {
                if (m.ParsedBeam.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(m.ParentHost.FramedHost.BP.Back.Normal) ||
                    m.ParsedBeam.ParsedBeam.BP.Back.Normal.IsAlmostEqualTo(m.ParentHost.FramedHost.BP.Back.Normal
                        .Negate()))
                {
                    prefix = "BEARER";
                }
            }

            return prefix;
        }

        /// <summary>
        /// Siding, sheathing and panel members get BOO or BOI, depending on whether their layer is
        /// exterior from the core, followed by the layer index; an exterior layer with index 2
        /// gives "BOO2". Both nailer directions share BRA. Invalid and unmapped types give "Not
        /// recognized".
        /// </summary>
        public string ComponentTypeName(MemberM memberType)
        {
            switch (memberType.MemberType)
            {
                case ComponentType.Invalid:
                    return "Not recognized";
                case ComponentType.BottomPlate:
                    return "BS";
                case ComponentType.TopPlate:
                    return "TS";
                case ComponentType.VerticalStud:
                    return "ST";
                case ComponentType.HorizontalStud:
                    return "STL";
                case ComponentType.VerticalNailer:
                    return "BRA";
                case ComponentType.HorizontalNailer:
                    return "BRA";
                case ComponentType.VerticalSiding:
                    return (memberType.ParentLayer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI") +
                           memberType.ParentLayer.LayerIndex.ToString();
                case ComponentType.HorizontalSiding:
                    return (memberType.ParentLayer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI") +
                           memberType.ParentLayer.LayerIndex.ToString();
                case ComponentType.Sheathing:
                    return (memberType.ParentLayer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI") +
                           memberType.ParentLayer.LayerIndex.ToString();
                case ComponentType.Insulation:
                    return ("INS");
                case ComponentType.Membrane:
                    return ("BRE");
                case ComponentType.Panel:
                    return (memberType.ParentLayer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI") +
                           memberType.ParentLayer.LayerIndex.ToString();
                case ComponentType.AngularStud:
                    return "STE";
                default:
                    return "Not recognized";
            }
        }


        /// <summary>
        /// Gives the tag name for a layer. The BOO/BOI choice matches ComponentTypeName, but
        /// without the index. Unmapped designations return an empty string, so no tags are written.
        /// </summary>
        public string LayerTypeName(LayerM layer)
        {
            switch (layer.LayerDesignation)
            {
                case LayerDesignationType.MainFrame:
                    return "FRM";
                case LayerDesignationType.SecondaryFrame:
                    return layer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI";
                case LayerDesignationType.VerticalSiding:
                    return layer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI";
                case LayerDesignationType.HorizontalSiding:
                    return layer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI";
                case LayerDesignationType.Sheathing:
                    return layer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI";
                case LayerDesignationType.Insulation:
                    return ("INS");
                case LayerDesignationType.Membrane:
                    return ("BRE");
                case LayerDesignationType.Panel:
                    return layer.ParsedHostLayer.IsExteriorFromCore() ? "BOO" : "BOI";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Writes trim paths for a sheathing or panel layer from its main contour, using the
        /// trimming configuration looked up by layer type and the first layer's sheathing index.
        /// The steps run in order: inner loops, round loops, door and window contours, bottom and
        /// top sides, then left and right sides. Failures in the round, door/window and top/bottom
        /// steps are swallowed so later steps still run; failures elsewhere reach the caller.
        /// </summary>
        private void TrimSheatingLayer(System.IO.StreamWriter wr, LayeredHostM analyzedFrame,
            ParsedLayerPaneling panelLayer)
        {
            try
            {
                // Nothing is written when the paneling layer has no main contour.
                if (panelLayer.LayerMainContour != null)
                {
                    var sideLines = panelLayer.LayerMainContour;
                    var trimmingConfig =
                        analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SheathingTrimmingSettings
                            .GetConfigurationByLayerIndex(panelLayer.GetLayerType(),
                                panelLayer.FirstLayer().SheathinIndexFromCore);
                    // Each trimming type is looked up once in the configuration's items. Every
                    // later step reads Perform and TiltAngle from the item it found.
                    var trimOuterConfig =
                        trimmingConfig.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Outer);
                    var trimRoundConfig =
                        trimmingConfig.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Round);
                    var trimDoorsAndWindowsConfig =
                        trimmingConfig.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.DoorAndWindow);
                    var trimTopSideConfig =
                        trimmingConfig.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.TopSide);
                    var trimBottomSideConfig =
                        trimmingConfig.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.BottomSide);

                    var framedmember = analyzedFrame.FramedHost.BP;
                    if (trimOuterConfig.Perform && !sideLines.InnerLoops.IsNullOrEmptyIList())
                    {
                        foreach (var innerLoop in sideLines.InnerLoops)
                        {
                            // Connected parallel curves are merged first. The loop is then ordered
                            // clockwise from its lowest left point and is written only when the
                            // ordering kept every curve.
                            var curves = innerLoop.ConnectecConnectedParallelCurves();

                            if (!curves.IsNullOrEmptyIList())
                            {
                                var sortedcurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(DocH.Doc,
                                    curves, analyzedFrame.FramedHost.Frame.GetFrameVectors().LeftToRight,
                                    analyzedFrame.FramedHost.Frame.GetFrameVectors().BottomToTop);
                                if (sortedcurves.Count == curves.Count)
                                {
                                    var trimAnnotation = TrimByCurves(framedmember, panelLayer, sortedcurves, 1,
                                        trimOuterConfig.TiltAngle);
                                    if (!trimAnnotation.IsNullOrEmptyIList())
                                    {
                                        trimAnnotation.ForEach(o => wr.WriteLine(o));
                                    }
                                }
                            }
                        }
                    }

                    try
                    {
                        if (trimRoundConfig.Perform && !sideLines.RoundLoops.IsNullOrEmptyIList())
                        {
                            // Round loops are passed to TrimByCurves as they are, without merging
                            // or reordering.
                            foreach (var innerLoop in sideLines.RoundLoops)
                            {
                                var trimAnnotation = TrimByCurves(framedmember, panelLayer, innerLoop, 1,
                                    trimOuterConfig.TiltAngle);
                                if (!trimAnnotation.IsNullOrEmptyIList())
                                {
                                    trimAnnotation.ForEach(o => wr.WriteLine(o));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (trimDoorsAndWindowsConfig.Perform && sideLines != null && sideLines.InnerContourCurves.IsNotEmpty())
                        {
                            foreach (var innerContourLoop in sideLines.InnerContourCurves)
                            {
                                var curves = innerContourLoop.ConnectecConnectedParallelCurves();

                                if (!curves.IsNullOrEmptyIList())
                                {
                                    var sortedcurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(DocH.Doc,
                                        curves, analyzedFrame.FramedHost.Frame.GetFrameVectors().LeftToRight,
                                        analyzedFrame.FramedHost.Frame.GetFrameVectors().BottomToTop);
                                    // If clockwise sorting loses curves, the loop is rebuilt by
                                    // chaining from its last curve. If that still does not return
                                    // all curves, the contour is skipped.
                                    if (curves.Count != sortedcurves.Count)
                                    {
                                        sortedcurves = CurvesAnalyzer.FindContourLoop(curves.Last(), curves);
                                    }


                                    if (sortedcurves.Count == curves.Count)
                                    {
                                        var trimAnnotation = TrimByCurves(framedmember, panelLayer, sortedcurves, 1,
                                            trimDoorsAndWindowsConfig.TiltAngle);
                                        if (!trimAnnotation.IsNullOrEmptyIList())
                                        {
                                            trimAnnotation.ForEach(o => wr.WriteLine(o));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }


                    try
                    {
                        if (trimTopSideConfig.Perform || trimBottomSideConfig.Perform)
                        {
                            // Each side is merged, ordered left to right and then chained from its
                            // first curve, so the path runs continuously along the edge.
                            if (trimBottomSideConfig.Perform && !sideLines.BottomSideWithoutInnerContourLoops.IsNullOrEmptyIList())
                            {
                                var originalBottomSide =
                                    sideLines.BottomSideWithoutInnerContourLoops.ConnectecConnectedParallelCurves();

                                var orderedcurves =
                                    originalBottomSide.OrderCurvesByDirection(
                                        analyzedFrame.FramedHost.Frame.GetFrameVectors().LeftToRight,
                                        false);

                                orderedcurves =
                                    CurvesAnalyzer.FindContourLoop(orderedcurves.First(), orderedcurves);

                                var trimAnnotation = TrimByCurves(framedmember, panelLayer, orderedcurves, 1,
                                    trimBottomSideConfig.TiltAngle);
                                if (!trimAnnotation.IsNullOrEmptyIList())
                                {
                                    trimAnnotation.ForEach(o => wr.WriteLine(o));
                                }
                            }

                            if (trimTopSideConfig.Perform && !sideLines.TopSideWithoutInnerContourLoops.IsNullOrEmptyIList())
                            {
                                var originalBottomSide =
                                    sideLines.TopSideWithoutInnerContourLoops.ConnectecConnectedParallelCurves();

                                var orderedcurves =
                                    originalBottomSide.OrderCurvesByDirection(
                                        analyzedFrame.FramedHost.Frame.GetFrameVectors().LeftToRight,
                                        false);

                                orderedcurves =
                                    CurvesAnalyzer.FindContourLoop(orderedcurves.First(), orderedcurves);

                                var trimAnnotation = TrimByCurves(framedmember, panelLayer, orderedcurves, 1,
                                    trimTopSideConfig.TiltAngle);
                                if (!trimAnnotation.IsNullOrEmptyIList())
                                {
                                    trimAnnotation.ForEach(o => wr.WriteLine(o));
                                }
                            }
                        }
                    }
                    catch
                    {
                    }


                    try
                    {
                        if (trimBottomSideConfig.Perform)
                        {
                            // Left and right sides are merged and ordered bottom to top, then
                            // written as separate trims.
                            var leftsidecurves = sideLines.LeftSideWithoutInnerContourLoops.ConnectecConnectedParallelCurves();

                            leftsidecurves =
                                leftsidecurves.OrderCurvesByDirection(analyzedFrame.FramedHost.Frame.GetFrameVectors().BottomToTop,
                                    false);

                            var leftsideTrimAnnotation = TrimByCurves(framedmember, panelLayer, leftsidecurves, 1,
                                trimBottomSideConfig.TiltAngle);
                            if (!leftsideTrimAnnotation.IsNullOrEmptyIList())
                            {
                                leftsideTrimAnnotation.ForEach(o => wr.WriteLine(o));
                            }

                            var rightsidecurves =
                                sideLines.RightSideWithoutInnerContourLoops.ConnectecConnectedParallelCurves();

                            rightsidecurves =
                                rightsidecurves.OrderCurvesByDirection(analyzedFrame.FramedHost.Frame.GetFrameVectors().BottomToTop,
                                    false);

                            var rightsideTrimAnnotation = TrimByCurves(framedmember, panelLayer, rightsidecurves, 1,
                                trimBottomSideConfig.TiltAngle);
                            if (!rightsideTrimAnnotation.IsNullOrEmptyIList())
                            {
                                rightsideTrimAnnotation.ForEach(o => wr.WriteLine(o));
                            }
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Writes trims for a siding layer when any siding trimming item is enabled. Opening trims
        /// come first, then each offset profile's bottom, top, left and right curves. A missing
        /// edge config skips that edge. Exceptions are swallowed, so a failure cuts this layer's
        /// trims short without stopping the file.
        /// </summary>
        private void TrimSidingsLayer(System.IO.StreamWriter wr, LayeredHostM analyzedFrame, IParsedSidingLayer sidingsLayer)
        {
            try
            {
                if (analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig.SidingTrimmingSettings
                    .ConfigItems.Any(x => x.Perform))
                {
                    var framingHost = new FramingHost(analyzedFrame.FramedHost.Frame.GetHostElement());
                    var framedmember = analyzedFrame.FramedHost.BP;


                    TrimSidingOpenings(wr, framingHost, framedmember, analyzedFrame, sidingsLayer);

                    var topConfig = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelEdgeTop);
                    // A missing config gives a tilt of 0, which TrimByCurves turns into 90
                    // degrees.
                    var topConfigDataOuter = topConfig?.TiltAngle ?? 0;
                    var leftConfig = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelEdgeLeft);
                    var leftConfigData = leftConfig?.TiltAngle ?? 0;
                    var rightConfig = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelEdgeRight);
                    var rightConfigData = rightConfig?.TiltAngle ?? 0;
                    var bottomConfig = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                        .SidingTrimmingSettings.GetConfig(SidingTrimmingType.PanelEdgeBottom);
                    var bottomConfigData = bottomConfig?.TiltAngle ?? 0;

                    // Each profile carries its own four edge curve lists, and each enabled edge
                    // that has curves becomes one trim.
                    var profiles = sidingsLayer.GetSidingsTrimWithOffsetProfiles();

                    foreach (var wrapAroundSiding in profiles)
                    {
                        if (!wrapAroundSiding.BottomCurves.IsNullOrEmptyIList() && bottomConfig != null &&
                            bottomConfig.Perform)
                        {
                            var trimsToApply = TrimByCurves(framedmember, sidingsLayer, wrapAroundSiding.BottomCurves,
                                1, bottomConfigData);
                            if (!trimsToApply.IsNullOrEmptyIList())
                            {
                                trimsToApply.ForEach(o => wr.WriteLine(o));
                            }
                        }

                        if (!wrapAroundSiding.TopCurves.IsNullOrEmptyIList() && topConfig != null &&
                            topConfig.Perform)
                        {
                            var trimsToApply = TrimByCurves(framedmember, sidingsLayer, wrapAroundSiding.TopCurves,
                                1, topConfigDataOuter);
                            if (!trimsToApply.IsNullOrEmptyIList())
                            {
                                trimsToApply.ForEach(o => wr.WriteLine(o));
                            }
                        }

                        if (!wrapAroundSiding.LeftSideCurves.IsNullOrEmptyIList() && leftConfig != null &&
                            leftConfig.Perform)
                        {
                            var trimsToApply = TrimByCurves(framedmember, sidingsLayer,
                                wrapAroundSiding.LeftSideCurves, 1, leftConfigData);

                            if (!trimsToApply.IsNullOrEmptyIList())
                            {
                                trimsToApply.ForEach(o => wr.WriteLine(o));
                            }
                        }

                        if (!wrapAroundSiding.RightSideCurves.IsNullOrEmptyIList() && rightConfig != null &&
                            rightConfig.Perform)
                        {
                            var trimsToApply = TrimByCurves(framedmember, sidingsLayer, wrapAroundSiding.RightSideCurves,
                                1, rightConfigData);
                            if (!trimsToApply.IsNullOrEmptyIList())
                            {
                                trimsToApply.ForEach(o => wr.WriteLine(o));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Writes trims around each siding opening; each opening holds several wrap-around
        /// profiles, and null profiles are skipped. For each profile the order is left, top, right,
        /// bottom, and the top edge reads the Outer setting. Returns at once when there are no
        /// openings, and exceptions are swallowed.
        /// </summary>
        private void TrimSidingOpenings(System.IO.StreamWriter wr, FramingHost framingHost, BoundingPlanes bp,
            LayeredHostM analyzedFrame, IParsedSidingLayer sidingLayer)
        {
            try
            {
                var sidingOpenings = sidingLayer.GetOffsettedOpeningsProfiles();
                if (sidingOpenings.IsEmpty())
                {
                    return;
                }

                var trimTop = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                    .SidingTrimmingSettings.GetConfig(SidingTrimmingType.Outer);
                var trimLeft = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                    .SidingTrimmingSettings.GetConfig(SidingTrimmingType.Left);
                var trimRight = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                    .SidingTrimmingSettings.GetConfig(SidingTrimmingType.Right);
                var trimBottom = analyzedFrame.FramedHost.Frame.FrameAnalyzerConfig.AdvancedConfig
                    .SidingTrimmingSettings.GetConfig(SidingTrimmingType.Bottom);

                foreach (var sidingOpening in sidingOpenings)
                {
                    foreach (var wrapAroundSiding in sidingOpening)
                    {
                        if (wrapAroundSiding != null)
                        {
                            if (!wrapAroundSiding.LeftSideCurves.IsNullOrEmptyIList() && trimLeft != null &&
                                trimLeft.Perform)
                            {
                                var trimsToApply = TrimByCurves(bp, sidingLayer, wrapAroundSiding.LeftSideCurves, 1,
                                    trimLeft.TiltAngle);

                                if (!trimsToApply.IsNullOrEmptyIList())
                                {
                                    trimsToApply.ForEach(o => wr.WriteLine(o));
                                }
                            }

                            if (!wrapAroundSiding.TopCurves.IsNullOrEmptyIList() && trimTop != null && trimTop.Perform)
                            {
                                var trimsToApply = TrimByCurves(bp, sidingLayer, wrapAroundSiding.TopCurves, 1,
                                    trimTop.TiltAngle);

                                if (!trimsToApply.IsNullOrEmptyIList())
                                {
                                    trimsToApply.ForEach(o => wr.WriteLine(o));
                                }
                            }

                            if (!wrapAroundSiding.RightSideCurves.IsNullOrEmptyIList() && trimRight != null &&
                                trimRight.Perform)
                            {
                                var trimsToApply = TrimByCurves(bp, sidingLayer, wrapAroundSiding.RightSideCurves, 1,
                                    trimRight.TiltAngle);

                                if (!trimsToApply.IsNullOrEmptyIList())
                                {
                                    trimsToApply.ForEach(o => wr.WriteLine(o));
                                }
                            }

                            if (!wrapAroundSiding.BottomCurves.IsNullOrEmptyIList() && trimBottom != null &&
                                trimBottom.Perform)
                            {
                                var trimsToApply = TrimByCurves(bp, sidingLayer, wrapAroundSiding.BottomCurves, 1,
                                    trimBottom.TiltAngle);

                                if (!trimsToApply.IsNullOrEmptyIList())
                                {
                                    trimsToApply.ForEach(o => wr.WriteLine(o));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Converts a curve chain into trim records, returning an empty or partial list if anything
        /// throws. Points are projected onto the layer's plane, re-expressed against the given
        /// bounding planes and converted to rounded millimetres, with X shifted by the layer's
        /// joining offset. A chain containing any arc becomes one ROB, RL..., ROE path; a straight
        /// chain becomes one SL line per curve.
        /// </summary>
        private List<string> TrimByCurves(BoundingPlanes bp, IParsedLayer panelLayer, List<Curve> curves,
            int controlCode, double tiltAngle)
        {
            var result = new List<string>();
            try
            {
                // A zero tilt becomes 90 degrees in radians (pi / 2) before conversion. With the
                // conversion to tenths of a degree, the SL angle field then reads 900, and a 45
                // degree tilt reads 450.
                if (DoubleUtilities.IsDoublesEqual(tiltAngle, 0))
                {
                    tiltAngle = 90 * (Math.PI / 180);
                }

                var tuarnToDegrees =
                    MyUnit.ConvertToDecimalDegreesFromApiWithRounding(tiltAngle, DocH.Doc, true, true) *
                        10; //converting to deg *10;
                // Layer thickness is added to Z: exterior layers add it at SL start points, and
                // interior layers add it at SL end points and at every RL point. The other offset
                // is zero in each case.
                var offestByNormalToFront = panelLayer.IsExteriorFromCore()
                    ? MyUnit.ConvertToMillimetersFromApiWithRounding(panelLayer.GetThickness(), DocH.Doc, true)
                    : 0;
                var offestByNormalToBack = !panelLayer.IsExteriorFromCore()
                    ? MyUnit.ConvertToMillimetersFromApiWithRounding(panelLayer.GetThickness(), DocH.Doc, true)
                    : 0;

                // One arc anywhere in the chain switches the whole chain to the path form.
                if (curves.Any(x => x is Arc))
                {
                    var approximatePointFrom = ModelParsingUtils.RecalculatePointByPlanes(
                        ProjectionUtils.PointProjectionOnPlane(panelLayer.PI,
                            CurveUtils.GetEndPoint(curves[0], 0)),
                        bp.Left, bp.Bottom, bp.Back);


                    var xStart = MyUnit.ConvertToMillimetersFromApiWithRounding(
                        approximatePointFrom.X + panelLayer.XOffsetForJoining,
                        DocH.Doc, true);
                    var yStart = MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointFrom.Y, DocH.Doc, true);
                    var zStart = MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointFrom.Z, DocH.Doc, true);


                    // ROB opens the path at the first curve's start point, with no thickness
                    // offset on Z and a trailing 0.
                    result.Add($"ROB:{xStart}:{yStart}:{zStart}:{0};");


                    // prev tracks where the path has reached. A curve whose end point equals it is
                    // reversed, so each segment continues from the one before.
                    var prev = curves[0].EndPoint(0);
                    for (var i = 0; i < curves.Count; i++)
                    {
                        var currentCurve = curves[i];
                        if (currentCurve.EndPoint(1).AreEqual(prev))
                        {
                            currentCurve = currentCurve.CreateReversed();
                        }

                        prev = currentCurve.EndPoint(1);

                        if (currentCurve is Arc arc)
                        {
                            var direction = arc.Direction();
                            // The RL radius is signed: +1 when the vector from the center to the
                            // arc's midpoint lies on the left of the arc direction relative to the
                            // top side, and -1 otherwise.
                            var rightLeftDirection =
                                arc.Center.GetVector(arc.MiddlePoint()).IsOnLeft(direction, bp.TopSide) ? 1 : -1;
                            var arcRadius =
                                MyUnit.ConvertToMillimetersFromApiWithRounding(arc.Radius, DocH.CurrentProjectDocument,
                                    true, true);
                            // Each arc is sampled at normalized parameters 0.25, 0.5, 0.75 and
                            // 1.0, giving four RL points that each carry the signed radius.
                            for (int j = 1; j < 5; j++)
                            {
                                var approximatePointFromArc = ModelParsingUtils.RecalculatePointByPlanes(
                                    ProjectionUtils.PointProjectionOnPlane(panelLayer.PI,
                                        currentCurve.Evaluate(0.25 * j, true)),
                                    bp.Left, bp.Bottom, bp.Back);

                                var xStartArc = MyUnit.ConvertToMillimetersFromApiWithRounding(
                                    approximatePointFromArc.X + panelLayer.XOffsetForJoining,
                                    DocH.Doc, true);
                                var yStartArc = MyUnit.ConvertToMillimetersFromApiWithRounding(
                                    approximatePointFromArc.Y, DocH.Doc, true);
                                var zStartArc = MyUnit.ConvertToMillimetersFromApiWithRounding(
                                    approximatePointFromArc.Z,
                                    DocH.Doc, true) + offestByNormalToBack;

                                result.Add(
                                    $"RL:{xStartArc}:{yStartArc}:{zStartArc}: {rightLeftDirection * arcRadius};");
                            }
                        }
                        else
                        {
                            // A straight segment inside a path adds only its end point with radius
                            // 0, because its start is the point already reached.
                            var approximatePointFromArc = ModelParsingUtils.RecalculatePointByPlanes(
                                ProjectionUtils.PointProjectionOnPlane(panelLayer.PI,
                                    CurveUtils.GetEndPoint(currentCurve, 1)),
                                bp.Left, bp.Bottom, bp.Back);

                            var xStartArc = MyUnit.ConvertToMillimetersFromApiWithRounding(
                                approximatePointFromArc.X + panelLayer.XOffsetForJoining,
                                DocH.Doc, true);
                            var yStartArc = MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointFromArc.Y,
                                DocH.Doc, true);
                            var zStartArc = MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointFromArc.Z,
                                DocH.Doc, true) + offestByNormalToBack;

                            result.Add($"RL:{xStartArc}:{yStartArc}:{zStartArc}:{0};");
                        }
                    }

                    // ROE closes the path opened by ROB.
                    result.Add("ROE;");
                }
                else
                {
                    // Without arcs, curves are written independently, each with its own start and
                    // end. Their order is kept as given, and no reversal is applied.
                    foreach (var curve in curves)
                    {
                        var approximatePointFrom = ModelParsingUtils.RecalculatePointByPlanes(
                            ProjectionUtils.PointProjectionOnPlane(panelLayer.PI,
                                CurveUtils.GetEndPoint(curve, 0)),
                            bp.Left, bp.Bottom, bp.Back);


                        var xStart =
                            MyUnit.ConvertToMillimetersFromApiWithRounding(
                                approximatePointFrom.X + panelLayer.XOffsetForJoining,
                                DocH.Doc, true);
                        var yStart =
                            MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointFrom.Y, DocH.Doc, true);
                        var zStart =
                            MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointFrom.Z, DocH.Doc, true) +
                            offestByNormalToFront;

                        var approximatePointTo = ModelParsingUtils.RecalculatePointByPlanes(
                            ProjectionUtils.PointProjectionOnPlane(panelLayer.PI, CurveUtils.GetEndPoint(curve, 1)),
                            bp.Left, bp.Bottom, bp.Back);

                        var xEnd = MyUnit.ConvertToMillimetersFromApiWithRounding(
                            approximatePointTo.X + panelLayer.XOffsetForJoining, DocH.Doc, true);
                        var yEnd =
                            MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointTo.Y, DocH.Doc, true);
                        var zEnd =
                            MyUnit.ConvertToMillimetersFromApiWithRounding(approximatePointTo.Z, DocH.Doc, true) +
                            offestByNormalToBack;

                        // SL fields are start point, end point, tilt in tenths of a degree, and
                        // the control code.
                        result.Add($"SL:{xStart}:{yStart}:{zStart}:{xEnd}:{yEnd}:{zEnd}:{tuarnToDegrees}:{controlCode};");
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Formats with the invariant culture, so the decimal separator is a dot whatever the
        /// user's locale. With KeepTrailingZeros, 12.5 gives "12.50" and 12 gives "12.00";
        /// otherwise they give "12.5" and "12". A null configuration, or a null anywhere along the
        /// chain, falls back to the plain form.
        /// </summary>
        private string FormatValue(FrameAnalyzerConfiguration frameAnalyzerConfig, double value)
        {
            if (frameAnalyzerConfig?.ExportConfig?.AssemblyStationConfig?.KeepTrailingZeros == true)
            {
                return value.ToString("0.00", CultureInfo.InvariantCulture);
            }

            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
