/*
 * Turns parsed frame hosts into BTLx jobs and writes each job as an XML file.
 * FormatDataForPersistance walks each host's non-virtual layers and uses the injected providers to
 * turn beams, sheets, bricks and CLT raw boards into parts. It numbers those parts with UIDs per
 * host, merges identical parts per layer into one counted part, and builds one job per host. It
 * then regroups the jobs through composition creation and parameter splitting, and regenerates
 * every file name. PersistData must come afterwards: it drops void processings and serializes each
 * job into its configured folder. JobsForPersistance is the state the two calls share.
 */
using BTLxXml;
using PartType = BTLxXml.PartType;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.ElementExtentions;
using LanmeNo.GeometryAnalyzer;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Exceptions;
using LanmeNo.Utilities;
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Frame.Layers;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using Ac.Mui;
using System.IO;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BrickParsers;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations.Btlx;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Btlx.LayeredComposition;
using LanmeNo.CncWood.Service.CncDataFormat.Implementations;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.Service.CncDataFormat;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Class Data Format is for using in Program, it hold all the information about objects in BTLx format like project name, cuts and so on...
    /// </summary>
    public class BtlxFormat : ICncFormat
    {
        /// <summary>
        /// Supplies the project path, the Revit application name, version and user for the file
        /// history, and is handed to every helper built in the constructor.
        /// </summary>
        public DocumentContainer DocH { get; set; }
        /// <summary>
        /// Filled by FormatDataForPersistance, rebuilt in place by the composition and split steps,
        /// and read by PersistData. Nothing here empties it, so a second FormatDataForPersistance
        /// call appends to the jobs of the first.
        /// </summary>
        public List<BTLx> JobsForPersistance { get; set; } = new List<BTLx>();
        /// <summary>
        /// When false, the sheathing nailing outline part is added only if composite layers are not
        /// exported; when true, it is added regardless of that setting.
        /// </summary>
        private bool _createDummyPartForSheathingNailing = true;
        /// <summary>
        /// Gives, per analyzer configuration, the file name provider used for job names and the
        /// folder creator used when saving.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// Each of these providers turns one parsed element into a BTLx part or raw part. They may
        /// return null, and every caller here skips a null result.
        /// </summary>
        private IBeamAsPartProvider<PartType> _beamAsPartProvider;
        private ISheatingAsPartProvider _sheatingAsPartProvider;
        private IBrickAsPartProvider _brickAsPartProvider;
        private ISheathingRawpartProvider _sheathingRawpartProvider;
        /// <summary>
        /// Regroups actual-frame jobs into composite jobs after all hosts have been turned into
        /// jobs.
        /// </summary>
        private LayeredCompositionCreator _compositionCreator;
        /// <summary>
        /// Builds the optional outline part that AddLayerOutlinePart appends to a layer.
        /// </summary>
        private readonly PartProviderHelper _partProcessingHelper;
        /// <summary>
        /// Splits actual-frame jobs by a split parameter after the composition step has run.
        /// </summary>
        private readonly JobsByPartsSplitter _jobsByPartsSplitter;

        /// <summary>
        /// Stores the injected providers and builds the splitter, the outline helper and the
        /// composition creator from the same document container, so all of them work on one
        /// document.
        /// </summary>
        public BtlxFormat(DocumentContainer docH, IBeamAsPartProvider<PartType> beamAsPartProvider, ISheatingAsPartProvider sheatingAsPartProvider, IBrickAsPartProvider brickAsPartProvider, ISheathingRawpartProvider sheathingRawpartProvider, bool createDummyPartForSheathingNailing, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _beamAsPartProvider = beamAsPartProvider;
            _sheatingAsPartProvider = sheatingAsPartProvider;
            _brickAsPartProvider = brickAsPartProvider;
            _sheathingRawpartProvider = sheathingRawpartProvider;
            _createDummyPartForSheathingNailing = createDummyPartForSheathingNailing;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            _jobsByPartsSplitter = new JobsByPartsSplitter(docH);
            _partProcessingHelper = PartProviderHelper.Create(docH);
            _compositionCreator = LayeredCompositionCreator.Create(docH);
        }

        /// <summary>
        /// Reducing amount of created parts in host element.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            // A null or empty input skips all work; the return value then only reflects jobs left
            // from earlier calls.
            if (!parsedFrames.IsNullOrEmptyIList())
            {
                List<string> jobNames = new List<string>();

                foreach (IParsedHost frame in parsedFrames)
                {
                    // Collects the kept layers of this host; it becomes the content of this host's
                    // job.
                    List<LayerAndParts> layerAndParts = new List<LayerAndParts>();
                    // Restarts at 1 for every host, so UIDs are unique within one job only. For
                    // example, layers with 3 and 2 parts get UIDs 1–3 and 4–5.
                    int uidIndex = 1;

                    // Removes the non-sheathing layers from the host's own ParsedLayers list, so
                    // the caller's object keeps only sheathing layers after this call.
                    if (frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportLayers == ExporteLayersType.SheathingWithCuts)
                    {
                        frame.ParsedLayers.RemoveAll(l => !FrameLayerTypeUtils.IsSheathing(l.GetLayerTypeFromConfig()));
                    }

                    foreach (var layer in frame.ParsedLayers)
                    {
                        // Virtual layers yield no parts and use up no UIDs.
                        if (layer.IsVirtualByCompoundLayerStructureInfo || layer.IsVirtual)
                        {
                            continue;
                        }

                        // Passed by ref to every sheathing analysis of this layer, so at most one
                        // nailing outline part is created per layer, even when a CLT layer
                        // analyses sheets and several raw boards.
                        bool layerNailingPerformed = false;

                        List<PartType> layerParts = new List<PartType>();
                        List<RawpartWithParts> rawParts = new List<RawpartWithParts>();

                        // A layer that matches none of these types leaves both lists empty and is
                        // dropped by the check below.
                        if (layer is ParsedFaramingLayer parsedFramingLayer)
                        {
                            layerParts = AnalyzeFraming(frame, layer, parsedFramingLayer.ParsedBeams);
                        }
                        else if (layer is ParsedLayerCombined parsedLayerCombined)
                        {
                            // Framings may be null; AnalyzeFraming returns an empty list for a
                            // null beam list.
                            layerParts = AnalyzeFraming(frame, layer, parsedLayerCombined.Framings?.ParsedBeams);
                        }
                        else if (layer is ParsedLayerPaneling parsedLayerPaneling)
                        {
                            layerParts = AnalyzeSheathing(frame, layer, parsedLayerPaneling.Sheets, ref layerNailingPerformed);
                        }
                        else if (layer is ParsedLayerCLT parsedLayerCLT)
                        {
                            // A CLT layer gives its beams first, then its loose sheets, then its
                            // raw boards; the nailing flag carries from the sheet pass into the
                            // raw board pass.
                            List<PartType> cltFramingParts = AnalyzeFraming(frame, layer, parsedLayerCLT.ParsedBeams);

                            if (!cltFramingParts.IsNullOrEmptyIList())
                            {
                                layerParts.AddRange(cltFramingParts);
                            }

                            List<PartType> cltSheathingParts = AnalyzeSheathing(frame, layer, parsedLayerCLT.Sheets, ref layerNailingPerformed);

                            if (!cltSheathingParts.IsNullOrEmptyIList())
                            {
                                layerParts.AddRange(cltSheathingParts);
                            }

                            List<RawpartWithParts> cltRawParts = AnalyzeSheathingRawParts(frame, parsedLayerCLT, ref layerNailingPerformed);

                            if (!cltRawParts.IsNullOrEmptyIList())
                            {
                                rawParts.AddRange(cltRawParts);
                            }
                        }
                        else if (layer is ParsedLayerBricks parsedBricks)
                        {
                            layerParts = AnalyzeBricks(frame, layer, parsedBricks.Bricks);
                        }

                        // A layer is kept only if it produced at least one part or raw part.
                        if (layerParts.IsNotEmpty() || rawParts.IsNotEmpty())
                        {
                            if (layerParts.IsNotEmpty())
                            {
                                // The outline part is added before numbering, so it also gets a
                                // UID.
                                layerParts = AddLayerOutlinePart(frame, layer, layerParts);

                                // UIDs follow list order: framing, then sheathing, then the
                                // outline part.
                                layerParts.ForEach(part => { part.UID = uidIndex; uidIndex++; });
                            }

                            if (rawParts.IsNotEmpty())
                            {
                                // Each raw part takes its number before its child parts, and a
                                // null raw part uses up no number. For example, with uidIndex at 6
                                // and one board of two sheets, the raw part gets 6 and the sheets
                                // 7 and 8.
                                rawParts.ForEach(rawPart => { if (rawPart.Rawpart != null) { rawPart.Rawpart.UID = uidIndex; uidIndex++; } rawPart.Parts.ForEach(p => { p.UID = uidIndex; uidIndex++; }); });
                            }

                            layerAndParts.Add(new LayerAndParts(layer, layerParts, rawParts));
                        }
                    }

                    // A host whose layers produced nothing gets no job.
                    if (!layerAndParts.IsNullOrEmptyIList())
                    {
                        BTLx job = new BTLx();
                        // PersistData later reads ConfigApplied to find the target folder.
                        job.ConfigApplied = frame.Frame.FrameAnalyzerConfig;
                        // Creates job.Project, so it must run before Parts and Rawparts are
                        // assigned below.
                        AssignJobInformation(job, frame.Frame.FrameAnalyzerConfig);
                        job.ParsedFrame = frame;
                        job.LayersAndParts = layerAndParts;

                        var formattedParts = new List<PartType>();

                        foreach (var la in layerAndParts)
                        {
                            // This is the same list object as la.Parts, so the AddRange below also
                            // appends the raw board parts to the stored LayerAndParts.
                            List<PartType> parts = la.Parts;

                            if (!la.RawParts.IsNullOrEmptyIList())
                            {
                                parts.AddRange(la.RawParts.SelectMany(x => x.Parts));
                            }

                            // Aggregation runs per layer, so identical parts in two different
                            // layers stay separate entries.
                            List<PartType> formattedLayerParts = AgregatePartsForQuantity(parts, frame.Frame.GetHostElement());

                            if (formattedLayerParts.IsNotEmpty())
                            {
                                formattedParts.AddRange(formattedLayerParts);
                            }
                        }

                        job.Project.Parts.Part = formattedParts;

                        // Raw parts are collected in layer order, and within a layer in board
                        // order.
                        if (layerAndParts.Any(x => x.RawParts.IsNotEmpty()))
                        {
                            job.Project.Rawparts.Rawpart = layerAndParts.SelectMany(x => x.RawParts.Select(y => y.Rawpart)).ToList();
                        }

                        // Provisional name for this host's job; GenerateJobFileNames replaces it
                        // after the jobs are regrouped.
                        string jobPath = _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(frame);

                        // Replace removes every occurrence of the extension text, not just a
                        // trailing one. A name "W1" plus the extension becomes "W1".
                        string nameWithoutExt = jobPath.Replace(_fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention(), "");
                        jobNames.Add(nameWithoutExt);
                        // Counts earlier jobs with this base name plus the current one. The third
                        // host named "W1" gets count 3 and becomes "W1(3)" plus the extension.
                        int jobCount = jobNames.FindAll(x => x == nameWithoutExt).Count;

                        if (jobCount > 1)
                        {
                            nameWithoutExt += $"({jobCount})";

                            jobPath = nameWithoutExt + _fileNameAndFolderCachedProvider.Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention();
                        }

                        job.Path = jobPath;

                        JobsForPersistance.Add(job);
                    }
                }

                // The order matters: compositions are built first, the resulting jobs are then
                // split, and names are generated last, once the set of jobs is final.
                CreateCompositions();
                SplitJobMembersByParameter();
                GenerateJobFileNames();
            }

            // True when any job exists, including jobs left from earlier calls.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Appends at most one outline part to the layer's part list and returns the same list
        /// object it was given.
        /// </summary>
        private List<PartType> AddLayerOutlinePart(IParsedHost frame, IParsedLayer parsedLayer, List<PartType> layerParts)
        {
            // Without ExportOutlinesForLayers the list comes back unchanged.
            if (!frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportOutlinesForLayers)
            {
                return layerParts;
            }

            //because composite layer members not need to contain outlines.
            if (frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportCompositeLayers)
            {
                return layerParts;
            }

            // When the helper returns null, the list stays as it was.
            var layerOutlinePart = _partProcessingHelper.CreateLayerOutlinePartForProccessing(frame, parsedLayer);

            if (layerOutlinePart != null)
            {
                // Clearing Processings leaves only the geometry; in PartsAreSame, two parts that
                // both have null Processings match on processings.
                layerOutlinePart.Processings = null;
                layerOutlinePart.Designation = "Layer outline for " + parsedLayer.GetLayerName(false);

                layerParts.Add(layerOutlinePart);
            }

            return layerParts;
        }

        /// <summary>
        /// Takes out every job for which IsActualFrame is true, lets the composition creator rework
        /// them, and appends the results. Other jobs keep their relative order in front of the
        /// returned jobs.
        /// </summary>
        private void CreateCompositions()
        {
            var actualFrameForPersistance = JobsForPersistance.FindAll(x => x.IsActualFrame());

            if (actualFrameForPersistance.IsNotEmpty())
            {
                //ensure only new created members will go through code below.
                JobsForPersistance.RemoveAll(x => x.IsActualFrame());

                // The creator's result replaces the selected jobs and may hold a different number
                // of jobs.
                actualFrameForPersistance = _compositionCreator.CreateCompositions(actualFrameForPersistance);

                JobsForPersistance.AddRange(actualFrameForPersistance);
            }
        }

        /// <summary>
        /// Selects with IsActualFrame again, so it works on the jobs as they stand after
        /// CreateCompositions and appends the splitter's output to the end of the list.
        /// </summary>
        private void SplitJobMembersByParameter()
        {
            var actualFrameForPersistance = JobsForPersistance.FindAll(x => x.IsActualFrame());

            if (actualFrameForPersistance.IsNotEmpty())
            {
                //ensure only new created members will go through code below.
                JobsForPersistance.RemoveAll(x => x.IsActualFrame());

                actualFrameForPersistance = _jobsByPartsSplitter.SplitJobsBySplitParameter(actualFrameForPersistance);

                JobsForPersistance.AddRange(actualFrameForPersistance);
            }
        }

        /// <summary>
        /// Rebuilds Path for every job in JobsForPersistance from the frames behind it. It keeps
        /// its own duplicate counter, independent of the provisional names set in
        /// FormatDataForPersistance.
        /// </summary>
        private void GenerateJobFileNames()
        {
            List<string> jobNames = new List<string>();

            foreach (var job in JobsForPersistance)
            {
                // A job may come from several frames after the composition and split steps.
                List<IParsedHost> belongingFrames = job.GetGeneratingFrames();

                // Uses the configuration of the first generating frame that has JointToOneFile
                // set, and otherwise the first generating frame's configuration.
                FrameAnalyzerConfiguration frameAnalyzerConfig = belongingFrames.Find(frame => frame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile)?.Frame.FrameAnalyzerConfig ?? belongingFrames.FirstOrDefault().Frame.FrameAnalyzerConfig;

                string jobFileName = _fileNameAndFolderCachedProvider.Provide(frameAnalyzerConfig).FileNameProvider.GenerateFileName(belongingFrames);

                // A non-blank GroupedByKey is inserted into the name as an underscore-separated
                // token.
                if (!string.IsNullOrWhiteSpace(job.GroupedByKey))
                {
                    List<string> pathTokens = jobFileName.Split('_').ToList();

                    // With more than two tokens the key goes third, with two tokens second, with
                    // one token first. "A_B_C.ext" becomes "A_B_key_C.ext", "A_B.ext" becomes
                    // "A_key_B.ext", and "A.ext" becomes "key_A.ext".
                    int indexForInsert = pathTokens.Count > 2 ? 2 : pathTokens.Count == 1 ? 0 : 1;

                    pathTokens.Insert(indexForInsert, job.GroupedByKey);

                    jobFileName = string.Join("_", pathTokens);
                }

                // Same duplicate scheme as before: the second job with base name "X" is saved as
                // "X(2)" plus the extension.
                string nameWithoutExt = jobFileName.Replace(_fileNameAndFolderCachedProvider.Provide(frameAnalyzerConfig).FileNameProvider.FileExtention(), "");
                jobNames.Add(nameWithoutExt);
                int jobCount = jobNames.FindAll(x => x == nameWithoutExt).Count;

                if (jobCount > 1)
                {
                    nameWithoutExt += $"({jobCount})";

                    jobFileName = nameWithoutExt + _fileNameAndFolderCachedProvider.Provide(frameAnalyzerConfig).FileNameProvider.FileExtention();
                }

                // Overwrites the provisional path set in FormatDataForPersistance.
                job.Path = jobFileName;
            }
        }

        /// <summary>
        /// Builds one part per beam that the provider accepts, and adds an optional siding trimming
        /// outline part when the layer has at least one beam.
        /// </summary>
        private List<PartType> AnalyzeFraming(IParsedHost frame, IParsedLayer layer, List<IParsedBeamWithCuts> parsedBeamWithCuts)
        {
            List<PartType> justFramingParts = new List<PartType>();

            if (!parsedBeamWithCuts.IsNullOrEmptyIList())
            {
                foreach (IParsedBeamWithCuts frm in parsedBeamWithCuts)
                {
                    bool anyRemoved = false;
                    bool anyCleaned = false;
                    // Changes the parsed beam in place before it becomes a part, removing or
                    // cleaning cuts that interfere with tenons. The two flags are not used
                    // afterwards.
                    CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(frm, ref anyRemoved, ref anyCleaned);
                    //Parsing step is Completed
                    PartType part = _beamAsPartProvider.Provide(new BeamAsPartProviderArgs(frame, layer, frm));

                    if (part != null)
                    {
                        // Stamps the layer index on each part. The siding trimming part added
                        // below is not stamped here.
                        part.Layer = layer.LayerIndex;
                        justFramingParts.Add(part);
                    }
                }

                // Reached only when the beam list is non-empty, so a siding layer without beams
                // gets no trimming part.
                if (layer is IParsedSidingLayer siding)
                {
                    if (siding.SidingTrimming != null)
                    {
                        var partTrimming = _beamAsPartProvider.CreateSidingTrimmingOutlinePart(frame, siding);

                        if (partTrimming != null)
                        {
                            justFramingParts.Add(partTrimming);
                        }
                    }
                }
            }

            return justFramingParts;
        }

        /// <summary>
        /// Builds one part per sheet that the provider accepts, and at most one nailing outline
        /// part per layer, guarded by the shared ref flag.
        /// </summary>
        private List<PartType> AnalyzeSheathing(IParsedHost frame, IParsedLayer layer, List<IParsedSheat> sheats, ref bool layerNailingPerformed)
        {
            List<PartType> plyWoodPanelParts = new List<PartType>();

            if (!sheats.IsNullOrEmptyIList())
            {
                foreach (var sheat in sheats)
                {
                    //Parsing step is Completed
                    PartType part = _sheatingAsPartProvider.Provide(new SheatingAsPartProviderArgs(frame, layer, sheat));

                    if (part != null)
                    {
                        part.Layer = layer.LayerIndex;
                        plyWoodPanelParts.Add(part);
                    }
                }

                if (!layerNailingPerformed) // do not perform nailing more times.
                {
                    // Nailing is skipped only when the dummy-part option is off and composite
                    // layers are exported.
                    if (_createDummyPartForSheathingNailing || !frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportCompositeLayers)
                    {
                        if (layer is IParsedPanelingLayer sheathingLayer)
                        {
                            if (sheathingLayer.SheathingNailing != null)
                            {
                                // The nailing outline is built from the whole layer, not from a
                                // single sheet.
                                var partNailing = _sheatingAsPartProvider.CreateSheathingNailingOutlinePart(frame, layer);

                                if (partNailing != null)
                                {
                                    plyWoodPanelParts.Add(partNailing);
                                }

                                // The flag is set even when the provider returned null, so later
                                // boards of the same layer do not try again.
                                layerNailingPerformed = true;
                            }
                        }
                    }
                }
            }

            return plyWoodPanelParts;
        }

        /// <summary>
        /// Gives one RawpartWithParts per raw board, even when the raw part provider returns null
        /// for that board.
        /// </summary>
        private List<RawpartWithParts> AnalyzeSheathingRawParts(IParsedHost frame, ParsedLayerCLT layer, ref bool layerNailingPerformed)
        {
            var rawParts = new List<RawpartWithParts>();

            if (!layer.RawSheathingBoards.IsNullOrEmptyIList())
            {
                foreach (var board in layer.RawSheathingBoards)
                {
                    // The first board of a layer with nailing may also receive the nailing outline
                    // part here.
                    List<PartType> layerParts = AnalyzeSheathing(frame, layer, board.ParsedSheaths.Select(x => x.Sheath).ToList(), ref layerNailingPerformed);

                    // Only parts with a ParsedSheat are passed as belonging to the board; any
                    // other part stays in the pair's part list but not in the raw part's input.
                    RawPartType rawPart = _sheathingRawpartProvider.Provide(new SheathingRawpartProviderArgs() { RawBoard = board, Layer = layer, ParsedHost = frame, BelongingSheathingParts = layerParts.Where(p => p.ParsedSheat != null).ToList() });

                    if (rawPart != null)
                    {
                        // The layer index is stamped only on a raw part that is not null.
                        rawPart.Layer = layer.LayerIndex;
                    }

                    rawParts.Add(new RawpartWithParts(rawPart, layerParts));
                }
            }

            return rawParts;
        }

        /// <summary>
        /// Same pattern as the beam and sheet analysis: one part per brick the provider accepts,
        /// each stamped with the layer index.
        /// </summary>
        private List<PartType> AnalyzeBricks(IParsedHost frame, IParsedLayer layer, List<IParsedBrick> bricks)
        {
            List<PartType> sheetRockPanelParts = new List<PartType>();

            if (!bricks.IsNullOrEmptyIList())
            {
                foreach (var brick in bricks)
                {
                    //Parsing step is Completed
                    PartType part = _brickAsPartProvider.Provide(new BrickAsPartProviderArgs(frame, layer, brick));

                    if (part != null)
                    {
                        part.Layer = layer.LayerIndex;
                        sheetRockPanelParts.Add(part);
                    }
                }
            }

            return sheetRockPanelParts;
        }

        /// <summary>
        /// Function to give all the necessary information to the job.
        /// </summary>
        /// <param name="job"></param>
        public void AssignJobInformation(BTLx job, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            job.FileHistory = new BTLxFileHistory();
            job.FileHistory.InitialExportProgram = new ProgramInfoType();
            // Date and Time each read DateTime.Now separately, so they can differ slightly.
            job.FileHistory.InitialExportProgram.Date = DateTime.Now;
            job.FileHistory.InitialExportProgram.FileName = DocH.CurrentProjectPath;
            job.FileHistory.InitialExportProgram.ProgramName = DocH.UiApp.Application.VersionName;
            job.FileHistory.InitialExportProgram.ProgramVersion = DocH.UiApp.Application.VersionNumber;
            job.FileHistory.InitialExportProgram.Time = DateTime.Now;
            job.FileHistory.InitialExportProgram.UserName = DocH.UiApp.Application.Username;

            job.Project = new ProjectType();

            // A blank configured project name falls back to the current project file name without
            // extension.
            job.Project.Name = frameAnalyzerConfig.ExportConfig.ProjectNameValue;

            if (string.IsNullOrWhiteSpace(job.Project.Name))
            {
                job.Project.Name = DocH.CurrentProjectFileNameWithoutExtension;
            }

            // Number keeps the configured text as it is; only the GUID below depends on whether
            // that text parses as a Guid.
            job.Project.Number = frameAnalyzerConfig.ExportConfig.ObjectNumberValue;
            string jobNumberCurrent = frameAnalyzerConfig.ExportConfig.ObjectNumberValue;

            // Text that is not a Guid, for example "12", is replaced by a new random Guid in upper
            // case, so such jobs get a different GUID on every export.
            if (!Guid.TryParse(jobNumberCurrent, out Guid jobNumberGuid))
            {
                jobNumberGuid = Guid.NewGuid();
                jobNumberCurrent = jobNumberGuid.ToString().ToUpper();
            }

            // A number already in braces, such as "{…}", parses as a Guid and becomes "{{…}}"
            // here; the next line folds it back to single braces.
            job.Project.GUID = "{" + jobNumberCurrent + "}";
            job.Project.GUID = job.Project.GUID.Replace("{{", "{").Replace("}}", "}");

            ProcessingQualityEnum processingQualityEnum = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ProcessingQuality;

            // Any value other than FAST or AUTOMATIC, including new enum members, maps to
            // precision.
            job.Project.ProcessingQuality = processingQualityEnum switch
            {
                ProcessingQualityEnum.FAST => ProcessingQualityType.fast,
                ProcessingQualityEnum.AUTOMATIC => ProcessingQualityType.auto,
                _ => ProcessingQualityType.precision
            };

            //Just another blank properties case...
            job.Project.Parts = new ProjectTypeParts();
            // Empty containers; Parts.Part is filled later in FormatDataForPersistance.
            job.Project.Composites = new ProjectTypeComposites();

            // The raw part list exists only when sheathing nesting is turned on in the
            // configuration.
            if (frameAnalyzerConfig.AdvancedConfig.SheathingNestingConfigSettings.Perform)
            {
                job.Project.Rawparts = new ProjectTypeRawparts();
                job.Project.Rawparts.Rawpart = new List<RawPartType>();
            }
        }

        /// <summary>
        /// Returns a side number from 1 to 4: LEFT 1, FRONT 2, RIGHT 3, BACK 4. With opposite set
        /// it returns the side two apart (1 and 3, 2 and 4). Any other position is treated like
        /// LEFT.
        /// </summary>
        public static uint GetRederenceSide(CutPosition position, bool opposite = false)
        {
            if (position == CutPosition.LEFT)
            {
                if (!opposite)
                {
                    return 1;
                }
                else
                {
                    return 3;
                }
            }
            else if (position == CutPosition.RIGHT)
            {
                if (!opposite)
                {
                    return 3;
                }
                else
                {
                    return 1;
                }
            }
            else if (position == CutPosition.FRONT)
            {
                if (!opposite)
                {
                    return 2;
                }
                else
                {
                    return 4;
                }
            }
            else if (position == CutPosition.BACK)
            {
                if (!opposite)
                {
                    return 4;
                }
                else
                {
                    return 2;
                }
            }
            else
            {
                if (!opposite)
                {
                    return 1;
                }
                else
                {
                    return 3;
                }
            }
        }

        /// <summary>
        /// Merges parts that PartsAreSame judges identical into their first occurrence, setting
        /// Count and listing one transformation per merged part. For parts A, B and A2, where A2
        /// matches A, the result is A with Count 2 and transformations from A and A2, followed by
        /// B. The result is then ordered by member number.
        /// </summary>
        public List<PartType> AgregatePartsForQuantity(List<PartType> parts, Element host)
        {
            // With saw type OTHER the parts are returned as given, unmerged and unsorted.
            if (Core.SawType == CncType.OTHER)
            {
                return parts;
            }

            List<PartType> newParts = new List<PartType>();
            try
            {
                // Holds the indexes already consumed as group members, so an absorbed part does
                // not start a group of its own.
                List<int> lookedForIndex = new List<int>();

                for (int i = 0; i < parts.Count; i++)
                {
                    if (!lookedForIndex.Any(index => index == i))
                    {
                        lookedForIndex.Add(i);
                        // A part unfit for aggregation is passed through alone and never joins
                        // another part's group.
                        if (parts[i].IsInvalidForAggregation())
                        {
                            newParts.Add(parts[i]);
                            continue;
                        }

                        List<PartType> currentSames = new List<PartType>();
                        for (int j = 0; j < parts.Count; j++)
                        {
                            if (!parts[j].IsInvalidForAggregation())
                            {
                                if (j == i)
                                {
                                    currentSames.Add(parts[i]);
                                }
                                else if (PartsAreSame(parts[i], parts[j]))
                                {
                                    lookedForIndex.Add(j);
                                    currentSames.Add(parts[j]);
                                }
                            }
                        }
                        // Count includes the representative itself, so a part with no match gets
                        // Count 1.
                        parts[i].Count = currentSames.Count;

                        ComponentTypeTransformations transformation = new ComponentTypeTransformations();
                        transformation.Transformation = new List<ReferenceType>();
                        int transfCount = 0;
                        foreach (PartType tpart in currentSames)
                        {
                            // Only the first transformation of each merged part is taken. Its UID
                            // is set to that part's UID so every placement can be traced back to
                            // its part.
                            transformation.Transformation.Add(tpart.Transformations.Transformation[0]);
                            transformation.Transformation[transfCount].UID = tpart.UID;
                            transfCount++;
                        }

                        parts[i].Transformations = transformation;
                        newParts.Add(parts[i]);
                    }
                }
            }
            catch
            {
                // Any exception during merging returns the input list as it stands, unmerged.
                newParts = parts;
            }

            // Sorting by SingleMemberNumber is skipped for schedule hosts and for the Rotary and
            // SingleHeadWithRotary saw types; OrderBy keeps the existing order among equal
            // numbers.
            if (!(host is ViewSchedule) &&
                Core.SawType != CncType.Rotary && Core.SawType != CncType.SingleHeadWithRotary)
            {
                return newParts.OrderBy(x => x.SingleMemberNumber).ToList();
            }
            else
            {
                return newParts;
            }
        }

        /// <summary>
        /// Compares member number, storey type, annotation and dimensions. It then matches
        /// processings like a multiset: each item of p1 needs its own unused item of p2 of the same
        /// runtime type whose listed fields agree. Types not handled below never match, so parts
        /// that carry them are never equal. Any exception gives false.
        /// </summary>
        private bool PartsAreSame(PartType p1, PartType p2)
        {
            try
            {
                if (p1.SingleMemberNumber == p2.SingleMemberNumber &&
                    p1.StoreyType == p2.StoreyType &&
                   p1.Annotation == p2.Annotation &&
                   p1.Length.IsDoublesEqual(p2.Length) &&
                   p1.Width.IsDoublesEqual(p2.Width) &&
                   p1.Height.IsDoublesEqual(p2.Height))
                {
                    // Both without processings counts as the same; if only one has processings,
                    // the checks fall through to false.
                    if (p1.Processings == null && p2.Processings == null) return true;

                    if (p1.Processings != null && p2.Processings != null)
                    {
                        if (p1.Processings.Items == null && p2.Processings.Items == null) return true;

                        if (p1.Processings.Items != null && p2.Processings.Items != null)
                        {
                            // Equal counts matter: together with one distinct partner per p1 item,
                            // they mean every p2 item is used exactly once.
                            if (p1.Processings.Items.Count == p2.Processings.Items.Count)
                            {
                                int itemsCount = p1.Processings.Items.Count;

                                // Indexes of p2 items already claimed, so two identical items in
                                // p1 need two identical items in p2.
                                List<int> sameProcessingIndexes = new List<int>();
                                for (int i = 0; i < itemsCount; i++)
                                {
                                    bool isSameProccess = false;

                                    for (int j = 0; j < itemsCount; j++)
                                    {
                                        if (!sameProcessingIndexes.Any(x => x == j))
                                        {
                                            // The runtime types must be exactly equal; a derived
                                            // type does not match its base.
                                            if (p1.Processings.Items.ElementAt(i).GetType() == p2.Processings.Items.ElementAt(j).GetType())
                                            {
                                                var type = p1.Processings.Items.ElementAt(i).GetType();

                                                if (type == typeof(JackRafterCutType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as JackRafterCutType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as JackRafterCutType;

                                                    // For a jack rafter cut, every listed field must
                                                    // agree; otherwise the next candidate j is tried.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Orientation != e2.Orientation ||
                                                    e1.Name != e2.Name ||
                                                    e1.ProcessingQuality != e2.ProcessingQuality ||
                                                    e1.Process != e2.Process ||
                                                    e1.Priority != e2.Priority ||
                                                    e1.Recess != e2.Recess ||

                                                    !e1.Angle.IsDoublesEqual(e2.Angle) ||
                                                    !e1.Inclination.IsDoublesEqual(e2.Inclination) ||
                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.StartDepth.IsDoublesEqual(e2.StartDepth)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);

                                                    break;
                                                }
                                                else if (type == typeof(LapType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as LapType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as LapType;

                                                    // A lap is compared on plane, name, process,
                                                    // orientation, start, length, depth and width.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.Process != e2.Process ||
                                                    e1.Orientation != e2.Orientation ||

                                                     !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.Length.IsDoublesEqual(e2.Length) ||
                                                    !e1.Depth.IsDoublesEqual(e2.Depth) ||
                                                    !e1.Width.IsDoublesEqual(e2.Width)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(BirdsMouthType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as BirdsMouthType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as BirdsMouthType;

                                                    // A birds mouth compares recess, nail hole and
                                                    // quality flags plus all counterpart sizes, depth
                                                    // and both inclinations.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.Recess != e2.Recess ||
                                                    e1.ProcessingQuality != e2.ProcessingQuality ||
                                                    e1.RafterNailHole != e2.RafterNailHole || e1.Process != e2.Process ||
                                                    e1.Orientation != e2.Orientation ||

                                                    !e1.HeightCounterPart.IsDoublesEqual(e2.HeightCounterPart) ||
                                                    !e1.WidthCounterPart.IsDoublesEqual(e2.WidthCounterPart) ||
                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.StartDepth.IsDoublesEqual(e2.StartDepth) ||
                                                    !e1.Depth.IsDoublesEqual(e2.Depth) ||
                                                    !e1.Angle.IsDoublesEqual(e2.Angle) ||
                                                    !e1.Inclination1.IsDoublesEqual(e2.Inclination1) ||
                                                    !e1.Inclination2.IsDoublesEqual(e2.Inclination2)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(DrillingType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as DrillingType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as DrillingType;

                                                    // A drilling is compared on plane, name, depth
                                                    // limit, process, start, diameter and depth.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.DepthLimited != e2.DepthLimited ||
                                                    e1.Process != e2.Process ||

                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.Diameter.IsDoublesEqual(e2.Diameter) ||
                                                    !e1.Depth.IsDoublesEqual(e2.Depth)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(MortiseType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as MortiseType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as MortiseType;

                                                    // A mortise also compares shape and shape radius
                                                    // along with size and angle.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.Shape != e2.Shape ||
                                                    e1.Process != e2.Process ||

                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.Length.IsDoublesEqual(e2.Length) ||
                                                    !e1.Width.IsDoublesEqual(e2.Width) ||
                                                    !e1.Depth.IsDoublesEqual(e2.Depth) ||
                                                    !e1.ShapeRadius.IsDoublesEqual(e2.ShapeRadius) ||
                                                    !e1.Angle.IsDoublesEqual(e2.Angle)

                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(TextType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as TextType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as TextType;

                                                    // A text matches only on reference plane and its
                                                    // first text entry; a text with no entries never
                                                    // matches.
                                                    if (e1.Text.IsNullOrEmptyIList() || e2.Text.IsNullOrEmptyIList() || e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Text[0] != e2.Text[0]
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(MarkingType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as MarkingType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as MarkingType;

                                                    // A marking is compared only on plane, position,
                                                    // size and angle; name and process are not part of
                                                    // the test.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.Length.IsDoublesEqual(e2.Length) ||
                                                    !e1.Width.IsDoublesEqual(e2.Width) ||
                                                    !e1.Angle.IsDoublesEqual(e2.Angle)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(DoubleCutType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as DoubleCutType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as DoubleCutType;

                                                    // A double cut compares orientation and both pairs
                                                    // of angles and inclinations.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.Process != e2.Process ||

                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    e1.Orientation != e2.Orientation ||
                                                    !e1.Inclination1.IsDoublesEqual(e2.Inclination1) ||
                                                    !e1.Inclination2.IsDoublesEqual(e2.Inclination2) ||
                                                    !e1.Angle1.IsDoublesEqual(e2.Angle1) ||
                                                    !e1.Angle2.IsDoublesEqual(e2.Angle2)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(RidgeValleyCutType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as RidgeValleyCutType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as RidgeValleyCutType;

                                                    // A ridge or valley cut compares start depth and the
                                                    // inclinations on the reference and opposite sides.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.Process != e2.Process ||

                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.StartDepth.IsDoublesEqual(e2.StartDepth) ||
                                                    !e1.InclinationOppSide.IsDoublesEqual(e2.InclinationOppSide) ||
                                                    !e1.InclinationRefSide.IsDoublesEqual(e2.InclinationRefSide)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(LongitudinalCutType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as LongitudinalCutType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as LongitudinalCutType;

                                                    // A longitudinal cut compares start, depth and
                                                    // inclination.
                                                    if (e1.ReferencePlaneID != e2.ReferencePlaneID ||
                                                    e1.Name != e2.Name ||
                                                    e1.Process != e2.Process ||

                                                    !e1.StartX.IsDoublesEqual(e2.StartX) ||
                                                    !e1.StartY.IsDoublesEqual(e2.StartY) ||
                                                    !e1.Depth.IsDoublesEqual(e2.Depth) ||
                                                    !e1.Inclination.IsDoublesEqual(e2.Inclination)
                                                  )
                                                        continue;

                                                    isSameProccess = true;
                                                    sameProcessingIndexes.Add(j);
                                                    break;
                                                }
                                                else if (type == typeof(HipValleyRafterNotchType))
                                                {
                                                    var e1 = p1.Processings.Items.ElementAt(i) as HipValleyRafterNotchType;
                                                    var e2 = p2.Processings.Items.ElementAt(j) as HipValleyRafterNotchType;

                                                    // Written as a positive test: the match is recorded
                                                    // only when every field agrees; otherwise the loop
                                                    // simply moves on to the next j.
                                                    if (e1.ReferencePlaneID == e2.ReferencePlaneID &&
                                                    e1.Name == e2.Name &&
                                                    e1.Process == e2.Process &&

                                                    e1.StartX.IsDoublesEqual(e2.StartX) &&
                                                    e1.StartY.IsDoublesEqual(e2.StartY) &&
                                                    e1.AngleRefEdge.IsDoublesEqual(e2.AngleRefEdge) &&
                                                    e1.AngleOppEdge.IsDoublesEqual(e2.AngleOppEdge) &&
                                                    e1.Inclination.IsDoublesEqual(e2.Inclination) &&
                                                    e1.StartDepth.IsDoublesEqual(e2.StartDepth) &&
                                                    e1.WidthCounterPartRefEdge.IsDoublesEqual(e2.WidthCounterPartRefEdge) &&
                                                    e1.WidthCounterPartOppEdge.IsDoublesEqual(e2.WidthCounterPartOppEdge)
                                                  )
                                                    {
                                                        isSameProccess = true;
                                                        sameProcessingIndexes.Add(j);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // The first p1 item without a partner ends the comparison with
                                    // false.
                                    if (isSameProccess == false)
                                    {
                                        return false;
                                    }
                                }

                                if (sameProcessingIndexes.Count == p1.Processings.Items.Count)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Serializes every job into the folder from its configuration. It returns true if at least
        /// one file exists after writing. When a folder is missing, it shows a warning and moves on
        /// to the next job.
        /// </summary>
        public bool PersistData()
        {
            bool saved = false;
            // Resets the logger before the loop; each saved path is then written to it.
            LoggerByDataTable.Init(false, false, false);

            foreach (BTLx job in JobsForPersistance)
            {
                // The folder creator is asked once per job, through the provider cached for that
                // job's configuration.
                var folderPath = _fileNameAndFolderCachedProvider.Provide(job.ConfigApplied).FolderCreator.Create();

                if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
                {
                    // The job path is made valid as a file name before it is joined to the folder.
                    var fileName = FileNameUtils.FixFileNameValid(job.Path);

                    var savedPath = Path.Combine(folderPath, fileName);

                    // A path that fails the length check is not written by this method.
                    if (InputOutputUtilities.CheckFilePathLength(savedPath, true))
                    {
                        foreach (PartType part in job.Project.Parts.Part)
                        {
                            if (part.Processings != null && part.Processings.Items != null && part.Processings.Items.Count > 0)
                            {
                                // Keeps only processings whose VoidOperation is false; parts with
                                // null or empty Processings are left untouched.
                                List<ProcessingBaseType> realProcesses = new List<ProcessingBaseType>();
                                if (part.Processings != null && part.Processings.Items != null && part.Processings.Items.Count > 0)
                                {
                                    foreach (var p in part.Processings.Items)
                                    {
                                        if (!p.VoidOperation)
                                        {
                                            realProcesses.Add(p);
                                        }
                                    }
                                }
                                else
                                {
                                    part.Processings = new ComponentTypeProcessings();
                                }

                                // Replaces the item list in place on the job's part before
                                // serialization.
                                part.Processings.Items = realProcesses;
                            }
                        }

                        SerializeXmlWithoutXSD(job, savedPath);

                        // Success is judged by the file existing on disk after the write.
                        if (InputOutputUtilities.FileExists(savedPath))
                        {
                            saved = true;

                            LoggerByDataTable.WriteLine(savedPath);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(folderPath) && !Directory.Exists(folderPath))
                {
                    // Hides the progress display so the warning dialog is not hidden behind it.
                    ProgressUtilities.Hide(false);
                    System.Windows.Forms.MessageBox.Show(string.Format(Localization.GetString("messageCustomFolderNotFoundRunConfig"), folderPath), Localization.GetString("commandExportToCnc"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }

            return saved;
        }

        /// <summary>
        /// Maps the host's runtime type to a storey type: wall, ceiling or roof, and Item for any
        /// other element.
        /// </summary>
        internal static StoreyType DefineElementStoreyType(Element frameHost)
        {
            StoreyType storeyType = StoreyType.Item;

            if (frameHost is Wall)
                storeyType = StoreyType.wall;

            if (frameHost is Ceiling)
                storeyType = StoreyType.ceiling;

            if (frameHost is RoofBase)
                storeyType = StoreyType.roof;

            return storeyType;
        }

        /// <summary>
        /// unable to change xml fromet otherwise
        /// </summary>
        private void SerializeXmlWithoutXSD(object oSerializationObject, string sFileName)
        {
            try
            {
                string serializedXml = Serializer.SerializeXml(oSerializationObject);

                if (!string.IsNullOrWhiteSpace(serializedXml))
                {
                    serializedXml = serializedXml.Replace(" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"", "");
                    serializedXml = serializedXml.Replace(" encoding=\"utf-16\"", "");
                    serializedXml = serializedXml.Replace(" encoding=\"utf-8\"", "");
                    File.WriteAllText(sFileName, serializedXml);
                }
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Only ExternalException is caught: it records the serialization error and shows a
                // localized message; other exceptions reach the caller.
                GlobalErrorHandler.SetLastSerializationError();
                MessageBoxUtilities.ShowTextError(Localization.GetString("message055"));
            }
        }
    }
}
