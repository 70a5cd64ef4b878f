/*
 * Converts parsed timber frames into job objects from the HundeggerScValueObject model and writes
 * each job to disk as an XML file. FormatDataForPersistance walks frames, their layers and their
 * beams and calls CreatePart for each beam. CreatePart turns every parsed cut into a typed machine
 * operation with millimetre and degree values, then adds end saw cuts, name labels and position
 * markings. AgregatePartsForQuantity merges identical parts into one entry with a quantity and
 * sorts them, and the resulting jobs, with derived and de-duplicated file names, build up in
 * JobsForPersistance. PersistData must be called afterwards to serialize every queued job into the
 * folder chosen for its configuration.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.Common;
using LanmeNo.Common.Ordering;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Models;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.Extentions;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.BimCore.Ordering;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.ExporterConfiguration;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.BuisnessLogic.Providers;
using LanmeNo.CncWood.Utils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using HundeggerScValueObject;
using PartType = HundeggerScValueObject.PartType;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ac.Products;
using Ac.ExtensionsApp;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Works in two phases that share the JobsForPersistance list: FormatDataForPersistance fills
    /// it and PersistData reads it. Nothing in this class clears the list, so calling the format
    /// step again on the same instance appends more jobs, and PersistData then writes the earlier
    /// and the later jobs together. The _partId counter is also instance state; it is reset at the
    /// start of each joined group and each single frame.
    /// </summary>
    public class HundeggerSc1Format : ICncFormat
    {
        /// <summary>
        /// Supplies both the active UI document, which gives the operator user name written into
        /// every job, and the project document that every unit conversion in this class is given,
        /// so it must be set before any formatting method runs.
        /// </summary>
        public LanmeNo.ElementExtentions.DocumentContainer DocH { get; set; }


        /// <summary>
        /// Returns, for a given frame analyzer configuration, a file name provider and a folder
        /// creator. FormatDataForPersistance uses the first to build file names and read the file
        /// extension; PersistData uses the second to create or locate the output folder for each
        /// queued job.
        /// </summary>
        private LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.FileNameAndFolderCachedProvider
            _fileNameAndFolderCachedProvider;

        /// <summary>
        /// Built once in the constructor for the lumber components marking category. OrderMemebers
        /// asks it for the available ordering rules and picks the one whose Guid matches the
        /// configuration's members ordering setup.
        /// </summary>
        private LanmeNo.CncWood.BuisnessLogic.Providers.OrderByParameterInfosProvider
            _membersOrderingCollectionProvider;

        /// <summary>
        /// Fallback part number for beams that carry no CNC part number of their own. CreatePart
        /// hands out the current value and then increments it, so within one group or frame the
        /// unnumbered beams get 1, 2, 3 and so on in the order they are met. Both branches of
        /// FormatDataForPersistance reset it to 1, which restarts the numbering for each output
        /// unit.
        /// </summary>
        private int _partId = 1;
        /// <summary>
        /// Each tuple holds the final file name including its extension, the configuration used
        /// later to resolve the output folder, and the job itself. FormatDataForPersistance is the
        /// only writer and PersistData the only reader.
        /// </summary>
        private List<Tuple<string, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration, JobType>> JobsForPersistance { get; set; } = new List<Tuple<string, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration, JobType>>();

        /// <summary>
        /// Stores the document container and the cached file name and folder provider, and creates
        /// the members ordering provider for the lumber components category from the same document
        /// container.
        /// </summary>
        public HundeggerSc1Format(LanmeNo.ElementExtentions.DocumentContainer docH, LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            // The ordering provider is tied to this document container, so the rules it returns
            // come from the same document the frames were parsed from.
            _membersOrderingCollectionProvider =
                new LanmeNo.CncWood.BuisnessLogic.Providers.OrderByParameterInfosProvider(docH,
                    LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.MarkingUiCategory.LumberComponents);
        }

        #region Format Data for Persistance

        /// <summary>
        /// Turns the parsed frames into queued jobs in one of two modes. In joint mode, chosen when
        /// any frame asks to join into one file and more than one frame is given, frames are
        /// grouped and each group yields jobs whose parts are merged across its frames. Otherwise
        /// each frame yields its own jobs. The result is true only when the queue holds at least
        /// one job, which counts jobs queued by earlier calls too; any exception ends the whole
        /// method with false, keeping whatever jobs were queued before it was thrown.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                // A null or empty frame list skips all work, and the method then reports only
                // whether jobs from earlier calls are still queued.
                if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(parsedFrames))
                {
                    // A single frame with JointToOneFile set is enough to switch the whole call
                    // into joint mode, even if the other frames have it off; a lone frame always
                    // takes the per-frame branch.
                    if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && parsedFrames.Count > 1)
                    {
                        // Separation by file name value is likewise switched on for all frames
                        // when any frame asks for it. When it is off, every frame gets the empty
                        // grouping key and the whole call forms a single group.
                        bool separateFramesByValues = parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.SeparateFramesByFileNameParameter);
                        // Takes the joined file name parameter from the first frame that has one
                        // whose mlCode is not labelDefaultCombinedFrameMarks. It stays null when
                        // no frame qualifies; then the grouping below uses the host's sort mark
                        // and file names keep the form built by the file name provider.
                        LanmeNo.ElementExtentions.ParameterInfoBase joinedFileNameParameter = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter != null && x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter.mlCode != "labelDefaultCombinedFrameMarks")?.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JoinedFileNameParameter;
                        // Grouping key per frame: the empty string when separation is off;
                        // otherwise the host's sort mark when no joined parameter was found, or
                        // the host's value of that parameter. For example, three frames whose
                        // parameter values are A, A and B form two groups, and each group produces
                        // its own set of files.
                        foreach (var frames in parsedFrames.GroupBy(x => !separateFramesByValues ? string.Empty : joinedFileNameParameter == null ? LanmeNo.ElementExtentions.StorageClasses.CNC.CNCElementCollection.Get_FMSortMark(x.Frame.GetHostElement()) : LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(LanmeNo.ElementExtentions.ParameterInfoBase.GetParameter(x.Frame.GetHostElement(), joinedFileNameParameter), false)))
                        {
                            // The group is copied to a list once because it is read several times
                            // below: to find a host element, to take the first frame's
                            // configuration and to generate the group's file name.
                            var currentFrames = frames.ToList();

                            // Restarting the fallback numbering here makes unnumbered beams start
                            // from 1 in every joined group instead of continuing from the previous
                            // group.
                            _partId = 1;
                            // Regular parts of the whole group, keyed by each beam's value of the
                            // configured separate-files parameter; parts from different frames
                            // with the same value end up in the same list and so in the same file.
                            var parts = new Dictionary<string, List<PartType>>();
                            // Wood detail parts split off from the regular ones, keyed by the
                            // detail file name suffix of the configuration they came from, so
                            // frames sharing a suffix also share one detail file.
                            var partsWoodDetails = new Dictionary<string, List<PartType>>();
                            foreach (var frame in frames)
                            {
                                foreach (var parsedLayer in frame.ParsedLayers)
                                {
                                    // Joint mode skips layers flagged as virtual by either
                                    // property; the per-frame branch below has no such check and
                                    // reads every layer.
                                    if (!parsedLayer.IsVirtualByCompoundLayerStructureInfo && !parsedLayer.IsVirtual)
                                    {
                                        // A layer is used directly when it is a framing layer; if
                                        // it is neither framing nor combined, framing stays null
                                        // and the null-conditional check below skips the layer.
                                        LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedFramingLayer framing =
                                            parsedLayer as LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedFramingLayer;
                                        LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.ParsedLayerCombined combined =
                                            parsedLayer as LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.ParsedLayerCombined;
                                        //реализация вывода комбинированных слоев результата в зависимости от одной обшивки
                                        if (combined != null)
                                        {
                                            // A combined layer is not read as framing itself; its
                                            // Framings member supplies the beams, so the parts of
                                            // a combined layer come from that inner framing.
                                            framing = combined.Framings;
                                        }

                                        // Layers without parsed beams add nothing; this also
                                        // covers a combined layer whose Framings is null.
                                        if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(framing
                                            ?.ParsedBeams))
                                        {
                                            var jobDetails = new List<PartType>();
                                            // The unit name defaults to the host's sort mark and
                                            // is overridden below when the host's built-in
                                            // parameter, identified here by a fixed numeric id,
                                            // has a non-blank value.
                                            string unitName = LanmeNo.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetFM_SortMark(frame.Frame.GetHostElement(), true);
                                            string unitNameParameterValue = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(frame.Frame.GetHostElement(), (BuiltInParameter)(-1150420));
                                            if (!string.IsNullOrWhiteSpace(unitNameParameterValue))
                                            {
                                                unitName = unitNameParameterValue;
                                            }

                                            // Each beam becomes one part; the Unit written on it
                                            // depends on whether the frame's host is a view.
                                            foreach (IParsedBeamWithCuts analyzedBeam in framing
                                                .ParsedBeams)
                                            {
                                                // CreatePart returns null whenever anything inside
                                                // it throws, and such beams are simply left out of
                                                // the job without any message.
                                                var part = CreatePart(analyzedBeam, frame.Frame.FrameAnalyzerConfig);
                                                if (part != null)
                                                {
                                                    // For a view host the frame-level unit name is
                                                    // ignored and each part takes the host mark of its
                                                    // own beam, so beams shown in one view may carry
                                                    // different units.
                                                    if (frame.Frame.GetHostElement() is Autodesk.Revit.DB.View)
                                                    {
                                                        part.Unit = (analyzedBeam.ParsedBeam as LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam).HostMark();
                                                    }
                                                    else
                                                    {
                                                        // Other hosts use the frame's unit name for all
                                                        // parts, falling back to the beam's host mark only
                                                        // when that name is blank.
                                                        part.Unit = !string.IsNullOrWhiteSpace(unitName)
                                                            ? unitName
                                                            : (analyzedBeam.ParsedBeam as LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam).HostMark();
                                                    }

                                                    jobDetails.Add(part);
                                                }
                                            }

                                            // When the configuration asks for wood details in a
                                            // separate file, detail parts are moved out of
                                            // jobDetails before the grouping below, so they never
                                            // appear in the regular files as well.
                                            if (frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup
                                                .ExportWoodDetailsToSeparateFile)
                                            {
                                                // The same IsDetail test on each part's beam element
                                                // is used for FindAll and for RemoveAll, so every
                                                // part ends up in exactly one of the two lists.
                                                var woodDetailParts = jobDetails.FindAll(x =>
                                                    LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsDetail(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)x.ParsedBeam.ParsedBeam).E));
                                                if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(
                                                    woodDetailParts))
                                                {
                                                    jobDetails.RemoveAll(x =>
                                                        LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsDetail(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)x.ParsedBeam.ParsedBeam).E));
                                                    string key = frame.Frame.FrameAnalyzerConfig.ExportConfig
                                                        .DetailsExportSetup.DetailsFileNameSuffix;
                                                    // Detail lists from several frames with the same
                                                    // suffix are appended under one key; a frame with
                                                    // this option off keeps its details among its
                                                    // regular parts.
                                                    if (partsWoodDetails.ContainsKey(key))
                                                        partsWoodDetails[key].AddRange(woodDetailParts);
                                                    else
                                                        partsWoodDetails.Add(key, woodDetailParts);
                                                }
                                            }

                                            // The remaining parts are grouped by the string value
                                            // of the configured separate-files parameter on each
                                            // beam element. For example, values "", "" and "EXT"
                                            // give the keys "" and "EXT"; the empty key later
                                            // leaves the file name unchanged, while "EXT" is
                                            // inserted into it.
                                            foreach (var separatedParts in jobDetails.GroupBy(x =>
                                                LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(
                                                    LanmeNo.ElementExtentions.ParameterInfoBase.GetParameter(x.ParsedBeam?.ParsedBeam?.E,
                                                        frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter), false)))
                                            {
                                                // Groups with the same key from different frames or
                                                // layers are merged into one list, which is what
                                                // joins the frames into a shared file.
                                                if (parts.ContainsKey(separatedParts.Key))
                                                    parts[separatedParts.Key].AddRange(separatedParts.ToList());
                                                else
                                                    parts.Add(separatedParts.Key, separatedParts.ToList());
                                            }
                                        }
                                    }
                                }
                            }


                            // Regular parts come first and detail parts second; this order decides
                            // which name gets the "(n)" suffix when a regular and a detail file
                            // end up with the same name.
                            List<Dictionary<string, List<PartType>>> joinedJobParts = new List<Dictionary<string, List<PartType>>>();
                            joinedJobParts.Add(parts);
                            joinedJobParts.Add(partsWoodDetails);

                            // Names recorded for duplicate detection; the list is created per
                            // group, so the counting below only sees names produced within the
                            // current group.
                            List<string> fileNames = new List<string>();
                            foreach (var jobParts in joinedJobParts)
                            {
                                // Each dictionary entry becomes at most one job and one file.
                                foreach (var part in jobParts)
                                {
                                    // Entries with empty part lists produce no job.
                                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(part.Value))
                                    {
                                        // The first frame that has a host element supplies the
                                        // host; host may be null when no frame has one, and the
                                        // panel type then stays empty.
                                        var host = currentFrames.Find(x => x.Frame.GetHostElement() != null)?.Frame.GetHostElement();
                                        // Parts are aggregated and ordered with the host found
                                        // above and the configuration of the group's first frame,
                                        // which is also used for the file name and folder of this
                                        // job.
                                        var aggregatedParts = AgregatePartsForQuantity(part.Value, host, currentFrames.FirstOrDefault().Frame.FrameAnalyzerConfig);
                                        // A job is only queued when aggregation returned at least
                                        // one part.
                                        if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(aggregatedParts))
                                        {
                                            JobType job = new JobType();
                                            // The operator field is filled with the platform
                                            // application's user name taken from the active UI
                                            // document.
                                            job.Operator = DocH.ActiveUiDocument.Application.Application.Username;
                                            job.Parts = aggregatedParts.ToArray();
                                            // Panel type starts empty, becomes the host's name,
                                            // and is replaced by the host's category name when a
                                            // category exists.
                                            string panelType = "";
                                            if (host != null)
                                            {
                                                panelType = host.Name;
                                                if (host.Category != null)
                                                {
                                                    // A trailing "s" is cut from the category name, so
                                                    // "Walls" becomes "Wall" while "Floor" stays
                                                    // "Floor"; the test is case-sensitive, so a trailing
                                                    // capital "S" is kept.
                                                    panelType = host.Category.Name
                                                                    .EndsWith("s")
                                                        ? host.Category.Name.Substring(0,
                                                            host.Category.Name.Length - 1)
                                                        : host.Category.Name;
                                                }
                                            }

                                            // Writes the five user attribute entries, including
                                            // the panel type worked out above, into the job.
                                            FillJobProjectInfoAttributes(job, panelType, currentFrames.FirstOrDefault().Frame.FrameAnalyzerConfig);

                                            // The file name provider builds one name from all
                                            // frames of the group; it includes the extension,
                                            // which is read back from it below.
                                            string fileName = _fileNameAndFolderCachedProvider
                                                .Provide(currentFrames.FirstOrDefault().Frame.FrameAnalyzerConfig).FileNameProvider
                                                .GenerateFileName(currentFrames);

                                            // A non-blank grouping key is inserted as an extra
                                            // underscore-separated segment of the generated name.
                                            if (!string.IsNullOrWhiteSpace(part.Key))
                                            {
                                                var fileNameParts = fileName.Split('_').ToList();
                                                // Insert position by segment count: more than two
                                                // segments puts the key third, exactly two puts it
                                                // second, one puts it first. For example
                                                // "P_W1_L2.xml" with key "EXT" becomes
                                                // "P_W1_EXT_L2.xml", "A_B.xml" becomes "A_EXT_B.xml"
                                                // and "A.xml" becomes "EXT_A.xml".
                                                fileNameParts.Insert(fileNameParts.Count > 2 ? 2 : fileNameParts.Count == 1 ? 0 : 1, part.Key);
                                                fileName = string.Join("_", fileNameParts);
                                            }

                                            // The extension is taken from the generated name now,
                                            // because the joined-parameter branch below may
                                            // replace the whole name and has to add it back.
                                            string extention = Path.GetExtension(fileName);

                                            // With a joined file name parameter, the name is
                                            // rebuilt from the first frame in the group whose host
                                            // has a non-blank value for it; if no frame has one,
                                            // the generated name stays.
                                            if (joinedFileNameParameter != null)
                                            {
                                                var hostFrame = frames.ToList().Find(x => !string.IsNullOrWhiteSpace(LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(LanmeNo.ElementExtentions.ParameterInfoBase.GetParameter(x.Frame.GetHostElement(), joinedFileNameParameter), false)));
                                                if (hostFrame != null)
                                                {
                                                    fileName = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(LanmeNo.ElementExtentions.ParameterInfoBase.GetParameter(hostFrame.Frame.GetHostElement(), joinedFileNameParameter), false);
                                                    if (!string.IsNullOrWhiteSpace(part.Key))
                                                    {
                                                        // The grouping key is appended instead of inserted
                                                        // here; for example value "House12", key "EXT" and
                                                        // extension ".xml" give "House12_EXT.xml".
                                                        fileName = fileName + $"_{part.Key}";
                                                    }

                                                    fileName += extention;
                                                }
                                            }

                                            // Duplicates are counted on the name without
                                            // extension, and the base name is what gets recorded,
                                            // not the suffixed one.
                                            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
                                            fileNames.Add(fileNameWithoutExt);

                                            // The count includes the entry just added, so the
                                            // first occurrence stays as it is and later ones get
                                            // their occurrence number: two jobs named "W1" become
                                            // "W1.xml" and "W1(2).xml", and a third becomes
                                            // "W1(3).xml".
                                            var counter = fileNames.FindAll(x => x == fileNameWithoutExt).Count;
                                            if (counter > 1)
                                            {
                                                fileNameWithoutExt += $"({counter})";
                                                fileName = fileNameWithoutExt + extention;
                                            }

                                            // The job is queued with the configuration of the
                                            // group's first frame, which PersistData later uses to
                                            // find the output folder.
                                            JobsForPersistance.Add(new Tuple<string, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration, JobType>((fileName), currentFrames.FirstOrDefault().Frame.FrameAnalyzerConfig, job));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Per-frame branch. This name list is shared by all frames of the call, so
                        // equal names from different frames are numbered against each other.
                        List<string> fileNames = new List<string>();
                        foreach (var frame in parsedFrames)
                        {
                            List<PartType> jobDetails = new List<PartType>();
                            // Unit name for this frame: the sort mark, replaced by the host's
                            // value of the fixed built-in parameter when that value is not blank.
                            string unitName = LanmeNo.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetFM_SortMark(frame.Frame.GetHostElement(), true);
                            string unitNameParameterValue = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(frame.Frame.GetHostElement(), (BuiltInParameter)(-1150420));
                            if (!string.IsNullOrWhiteSpace(unitNameParameterValue))
                            {
                                unitName = unitNameParameterValue;
                            }
                            // Fallback numbering restarts for every frame, so unnumbered beams of
                            // different frames can get the same number.
                            _partId = 1;
                            foreach (var parsedLayer in frame.ParsedLayers)
                            {
                                // Same layer handling as in joint mode: framing layers are used
                                // directly, combined layers through their Framings member, and any
                                // other layer is skipped by the null check below.
                                LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedFramingLayer framing =
                                    parsedLayer as LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.IParsedFramingLayer;
                                LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.ParsedLayerCombined combined =
                                    parsedLayer as LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed.ParsedLayerCombined;
                                //реализация вывода комбинированных слоев результата в зависимости от одной обшивки
                                if (combined != null)
                                {
                                    framing = combined.Framings;
                                }

                                if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(framing
                                    ?.ParsedBeams))
                                {
                                    foreach (IParsedBeamWithCuts analyzedBeam in framing
                                        .ParsedBeams)
                                    {
                                        // A null part, from an exception inside CreatePart, is
                                        // left out without notice.
                                        var part = CreatePart(analyzedBeam, frame.Frame.FrameAnalyzerConfig);
                                        if (part != null)
                                        {
                                            // View hosts take each beam's own host mark as unit;
                                            // other hosts use the frame's unit name unless it is
                                            // blank.
                                            if (frame.Frame.GetHostElement() is Autodesk.Revit.DB.View)
                                            {
                                                part.Unit = (analyzedBeam.ParsedBeam as LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam).HostMark();
                                            }
                                            else
                                            {
                                                part.Unit = !string.IsNullOrWhiteSpace(unitName)
                                                    ? unitName
                                                    : (analyzedBeam.ParsedBeam as LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam).HostMark();
                                            }

                                            jobDetails.Add(part);
                                        }
                                    }
                                }
                            }

                            // A frame that produced no parts queues no job.
                            if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(jobDetails))
                            {
                                // Collects the groups that each become one file: the detail group,
                                // when present, is added first, then the groups by separate-files
                                // parameter value.
                                List<IGrouping<string, PartType>> groupedJobParts = new List<IGrouping<string, PartType>>();
                                if (frame.Frame.FrameAnalyzerConfig.ExportConfig.DetailsExportSetup
                                    .ExportWoodDetailsToSeparateFile)
                                {
                                    // Detail parts are moved out of jobDetails with the same
                                    // IsDetail test for both FindAll and RemoveAll, so no part is
                                    // listed twice.
                                    var woodDetailParts = jobDetails.FindAll(x =>
                                        LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsDetail(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)x.ParsedBeam.ParsedBeam).E));
                                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(
                                        woodDetailParts))
                                    {
                                        jobDetails.RemoveAll(x =>
                                            LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsDetail(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)x.ParsedBeam.ParsedBeam).E));
                                        string key = frame.Frame.FrameAnalyzerConfig.ExportConfig
                                            .DetailsExportSetup.DetailsFileNameSuffix;
                                        // MyGrouping wraps the suffix and the detail list into an
                                        // IGrouping so it can sit in the same list as the GroupBy
                                        // results; unlike joint mode, these details stay within
                                        // this frame's own files.
                                        groupedJobParts.Add(new LanmeNo.Revit.FramingExtensions4D.Classes.Utils.MyGrouping<string, PartType>(key, woodDetailParts));
                                    }
                                }

                                // GroupBy is deferred; it runs after the detail parts were
                                // removed, so only regular parts are grouped by their
                                // separate-files parameter value.
                                var jobGroups = jobDetails.GroupBy(x =>
                                    LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(
                                        LanmeNo.ElementExtentions.ParameterInfoBase.GetParameter(x.ParsedBeam?.ParsedBeam?.E,
                                            frame.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter), false));
                                if (jobGroups.Any())
                                {
                                    groupedJobParts.AddRange(jobGroups);
                                }

                                if (groupedJobParts.Any())
                                {
                                    foreach (var frameJobParts in groupedJobParts)
                                    {
                                        // Each group is aggregated and ordered on its own, with
                                        // this frame's host element and configuration.
                                        var aggregatedParts = AgregatePartsForQuantity(frameJobParts.ToList(), frame.Frame.GetHostElement(), frame.Frame.FrameAnalyzerConfig);
                                        if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(aggregatedParts))
                                        {
                                            JobType job = new JobType();
                                            job.Operator = DocH.ActiveUiDocument.Application.Application.Username;
                                            job.Parts = aggregatedParts.ToArray();
                                            string panelType = "";
                                            // Panel type comes from this frame's own host: its
                                            // name, or its category name without a trailing "s"
                                            // when the host has a category.
                                            if (frame.Frame.GetHostElement() != null)
                                            {
                                                panelType = frame.Frame.GetHostElement().Name;
                                                if (frame.Frame.GetHostElement().Category != null)
                                                {
                                                    panelType = frame.Frame.GetHostElement().Category.Name
                                                                    .EndsWith("s")
                                                        ? frame.Frame.GetHostElement().Category.Name.Substring(0,
                                                            frame.Frame.GetHostElement().Category.Name.Length - 1)
                                                        : frame.Frame.GetHostElement().Category.Name;
                                                }
                                            }

                                            FillJobProjectInfoAttributes(job, panelType,
                                                frame.Frame.FrameAnalyzerConfig);

                                            // The file name is generated for this single frame and
                                            // then gets the group key inserted with the same
                                            // segment rule as in joint mode.
                                            string fileName = _fileNameAndFolderCachedProvider
                                                .Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(frame);
                                            if (!string.IsNullOrWhiteSpace(frameJobParts.Key))
                                            {
                                                var fileNameParts = fileName.Split('_').ToList();
                                                fileNameParts.Insert(fileNameParts.Count > 2 ? 2 : fileNameParts.Count == 1 ? 0 : 1, frameJobParts.Key);
                                                fileName = string.Join("_", fileNameParts);
                                            }

                                            // The extension is removed by replacing every
                                            // occurrence of the provider's extension text with
                                            // nothing, and the result is what duplicate detection
                                            // compares.
                                            var fileNameWithoutExt =
                                                fileName.Replace(
                                                    _fileNameAndFolderCachedProvider
                                                        .Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention(),
                                                    "");
                                            fileNames.Add(fileNameWithoutExt);


                                            // Same numbering as in joint mode: the second job with
                                            // the same base name gets "(2)", the third "(3)", and
                                            // the provider's extension is added back to the
                                            // numbered name.
                                            var counter = fileNames.FindAll(x => x == fileNameWithoutExt).Count;
                                            if (counter > 1)
                                            {
                                                fileNameWithoutExt += $"({counter})";
                                                fileName = fileNameWithoutExt +
                                                           _fileNameAndFolderCachedProvider
                                                               .Provide(frame.Frame.FrameAnalyzerConfig).FileNameProvider.FileExtention();
                                            }

                                            // The job is queued with this frame's configuration,
                                            // so jobs from frames with different configurations
                                            // can go to different folders.
                                            JobsForPersistance.Add(
                                                new Tuple<string, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration, JobType>((fileName),
                                                    frame.Frame.FrameAnalyzerConfig, job));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception in either branch makes the whole call report failure, even though
                // jobs queued before the exception stay in the list.
                return false;
            }

            // Success means the queue holds at least one job, including jobs left over from
            // earlier calls on this instance.
            return JobsForPersistance.Any();
        }

        /// <summary>
        /// Replaces the job's attribute definitions with a new array of five user attributes in
        /// fixed slots 0 to 4, each with a title and a hint: creator, software, project name,
        /// object number and panel type.
        /// </summary>
        private void FillJobProjectInfoAttributes(JobType job, string panelType, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            job.AttDefs = new AttDefType[5];

            AttDefType fileCreatedBy = new AttDefType();
            fileCreatedBy.Name = HundeggerScValueObject.UserAttDefEnumerateType.User_Attribut_1;
            fileCreatedBy.Title = "File Created by";
            // The creator hint is a fixed text, identical in every job.
            fileCreatedBy.Hint = "\"Timber Studio\" CNC Exporter";
            job.AttDefs[0] = fileCreatedBy;

            AttDefType software = new AttDefType();
            software.Name = HundeggerScValueObject.UserAttDefEnumerateType.User_Attribut_2;
            software.Title = "Software";
            // Software hint built from the current package's display name and display version,
            // separated by a space.
            software.Hint = $"{CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion}";
            job.AttDefs[1] = software;

            AttDefType projectName = new AttDefType();
            projectName.Name = HundeggerScValueObject.UserAttDefEnumerateType.User_Attribut_3;
            projectName.Title = "Project Name";
            // Project name and object number come unchanged from the export configuration of the
            // frame or group, so every job built from the same configuration repeats them.
            projectName.Hint = frameAnalyzerConfig.ExportConfig.ProjectNameValue;
            job.AttDefs[2] = projectName;

            AttDefType objectNumber = new AttDefType();
            objectNumber.Name = HundeggerScValueObject.UserAttDefEnumerateType.User_Attribut_4;
            objectNumber.Title = "Object Number";
            objectNumber.Hint = frameAnalyzerConfig.ExportConfig.ObjectNumberValue;
            job.AttDefs[3] = objectNumber;

            AttDefType panelTypeAttrib = new AttDefType();
            panelTypeAttrib.Name = HundeggerScValueObject.UserAttDefEnumerateType.User_Attribut_5;
            panelTypeAttrib.Title = "Panel Type";
            // The panel type is worked out by the caller from the host and may be an empty string
            // when there is no host.
            panelTypeAttrib.Hint = panelType;
            job.AttDefs[4] = panelTypeAttrib;
        }


        /// <summary>
        /// Merges parts that PartsAreSame reports as equal, keeping the first occurrence as the
        /// representative and setting its ReqQuantity to the size of its set. For example, parts A,
        /// B and A2, where A2 equals A, give A with quantity 2 and B with quantity 1. ReqQuantity
        /// is written onto the caller's part objects themselves. The comparison is pairwise, so the
        /// cost grows with the square of the part count. The result is then ordered by
        /// OrderMemebers.
        /// </summary>
        public List<PartType> AgregatePartsForQuantity(List<PartType> parts, Element host, FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            List<PartType> agragatedParts = new List<PartType>();
            try
            {
                // Indexes already used as a representative or absorbed into one; the outer loop
                // skips them so each part is reported at most once as a representative.
                List<int> processedIndexes = new List<int>();
                //Узнаем какие детали одинаковые и сохраняем тольки уникальные обьекты с указанием количества
                for (int i = 0; i < parts.Count; i++)
                {
                    if (!processedIndexes.Any(index => index == i))
                    {
                        processedIndexes.Add(i);
                        var currentSimilarParts = new List<PartType>();
                        // The inner loop runs over the whole list; the index i itself is added
                        // without calling PartsAreSame, so every set contains at least its
                        // representative.
                        for (int j = 0; j < parts.Count; j++)
                        {
                            if (j == i)
                            {
                                currentSimilarParts.Add(parts[i]);
                            }
                            else
                            {
                                if (PartsAreSame(parts[i], parts[j]))
                                {
                                    processedIndexes.Add(j);
                                    currentSimilarParts.Add(parts[j]);
                                }
                            }
                        }

                        // Quantity is the number of parts collected for this set; a part with no
                        // equal gets quantity 1.
                        parts[i].ReqQuantity = currentSimilarParts.Count;
                        agragatedParts.Add(parts[i]);
                    }
                }
            }
            catch
            {
                // If anything throws, the unmerged input list is used instead, and quantities
                // already written onto earlier representatives stay as they were set.
                agragatedParts = parts;
            }

            //Сортировка элементов в задании согласно настроек
            return OrderMemebers(agragatedParts, frameAnalyzerConfiguration);
        }

        /// <summary>
        /// Orders the parts by the ordering rule whose Guid matches the configuration's members
        /// ordering setup, or by element id when none matches. The rule orders the beam elements,
        /// and each part is then sorted by the position of its element in that ordered list. An
        /// element not found there gets index -1 and sorts to the front, and OrderBy keeps the
        /// input order among equal indexes. Any exception leaves the list in its incoming order.
        /// </summary>
        List<PartType> OrderMemebers(List<PartType> agragatedParts, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            try
            {
                // The null-conditional chain gives a null order when there is no provider, no rule
                // list or no configuration, which triggers the fallback below.
                var activeOrder = _membersOrderingCollectionProvider?.Provide()?.Find(x => x.Guid == frameAnalyzerConfiguration?.ExportConfig.MembersOrderingSetup.Guid);
                if (activeOrder == null)
                {
                    activeOrder = new OrderByElementsId();
                }

                var memebersOrdered = activeOrder.Order(agragatedParts.Select(x => x.ParsedBeam.ParsedBeam.E).ToList());
                // Parts are matched to ordered elements by element Id, so parts whose beams share
                // an element get the same index and keep their relative order.
                agragatedParts = agragatedParts.OrderBy(d => memebersOrdered.FindIndex(x => x.Id == d.ParsedBeam.ParsedBeam.E.Id)).ToList();
            }
            catch (Exception e)
            {
            }

            return agragatedParts;
        }

        /// <summary>
        /// Two parts are equal when part number, name, dimension kind and the three sizes match
        /// (sizes within DoubleUtilities tolerance) and their operations match as a multiset: each
        /// operation of p1 must pair with a distinct, not yet claimed operation of p2 of the same
        /// runtime type with matching fields, in any order. An operation type with no branch below
        /// never finds a partner, so a part carrying such an operation is never merged with
        /// another. Text operations match on type alone. Any exception counts as not equal.
        /// </summary>
        private bool PartsAreSame(PartType p1, PartType p2)
        {
            try
            {
                if (p1.PartId == p2.PartId &&
                    p1.Name == p2.Name &&
                    p1.Dimension == p2.Dimension &&
                    DoubleUtilities.IsDoublesEqual(p1.Length, p2.Length) &&
                    DoubleUtilities.IsDoublesEqual(p1.Width, p2.Width) &&
                    DoubleUtilities.IsDoublesEqual(p1.Height, p2.Height))
                {
                    // Both parts without an operations object count as equal; if only one has it,
                    // neither branch applies and the method falls through to false.
                    if (p1.Operations == null && p2.Operations == null)
                    {
                        return true;
                    }
                    else if (p1.Operations != null && p2.Operations != null)
                    {
                        // The same rule applies one level down: both Items null is equal, one null
                        // is not.
                        if (p1.Operations.Items == null && p2.Operations.Items == null)
                        {
                            return true;
                        }
                        else if (p1.Operations.Items != null && p2.Operations.Items != null)
                        {
                            // Different operation counts end the comparison with false at the
                            // bottom.
                            if (p1.Operations.Items.Count() ==
                                p2.Operations.Items.Count())
                            {
                                var count = p1.Operations.Items.Count();
                                // Indexes of p2 operations already paired; this stops one p2
                                // operation from matching two p1 operations. For example, p1 with
                                // saw cuts at 0 and 3000 and p2 with saw cuts at 3000 and 0 pair
                                // i=0 with j=1 and i=1 with j=0, so they count as equal.
                                List<int> processesIndexes = new List<int>();
                                for (int i = 0; i < count; i++)
                                {
                                    bool currentIsEqual = false;
                                    for (int j = 0; j < count; j++)
                                    {
                                        // Only unclaimed p2 operations of exactly the same runtime
                                        // type are considered as a partner.
                                        if (!processesIndexes.Any(x => x == j) &&
                                            p1.Operations.Items.ElementAt(i).GetType() ==
                                            p2.Operations.Items.ElementAt(j).GetType())
                                        {
                                            var t1 = p1.Operations.Items.ElementAt(i).GetType();
                                            // Saw cuts match on reference side, orientation,
                                            // angle, bevel and distance along the beam.
                                            if (t1 == typeof(HundeggerScValueObject.SawCutType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.SawCutType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.SawCutType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    p1Operation.Orientation != p2Operation.Orientation ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Angle,
                                                        p2Operation.Angle) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Bevel,
                                                        p2Operation.Bevel) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas)
                                                    )
                                                {
                                                    // A mismatch tries the next p2 operation instead of
                                                    // failing at once, since a later one may still fit.
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.SeatCutType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.SeatCutType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.SeatCutType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Length,
                                                        p2Operation.Length) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CrossMeas2,
                                                        p2Operation.CrossMeas2) ||
                                                    p1Operation.LengthOrientation != p2Operation.LengthOrientation ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Rotation,
                                                        p2Operation.Rotation) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Angle,
                                                        p2Operation.Angle) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Bevel,
                                                        p2Operation.Bevel))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.BirdsMouthType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.BirdsMouthType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.BirdsMouthType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    p1Operation.RafterSpikeDrilling !=
                                                    p2Operation.RafterSpikeDrilling ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.RoofSlopeAngle,
                                                        p2Operation.RoofSlopeAngle) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Depth,
                                                        p2Operation.Depth))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.DrillingType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.DrillingType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.DrillingType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.DrillDiam,
                                                        p2Operation.DrillDiam) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CountersinkDepth,
                                                        p2Operation.CountersinkDepth) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CountersinkDiam,
                                                        p2Operation.CountersinkDiam) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.HoleDepth,
                                                        p2Operation.HoleDepth) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CrossMeas1,
                                                        p2Operation.CrossMeas1) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CrossMeas2,
                                                        p2Operation.CrossMeas2) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Angle,
                                                        p2Operation.Angle) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Bevel,
                                                        p2Operation.Bevel))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.HousingType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.HousingType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.HousingType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Length,
                                                        p2Operation.Length) ||
                                                    p1Operation.LengthOrientation != p2Operation.LengthOrientation ||
                                                    p1Operation.WidthOrientation != p2Operation.WidthOrientation ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CrossMeas1,
                                                        p2Operation.CrossMeas1) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CrossMeas2,
                                                        p2Operation.CrossMeas2) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Angle,
                                                        p2Operation.Angle) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Bevel,
                                                        p2Operation.Bevel))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.MortiseType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.MortiseType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.MortiseType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    p1Operation.LengthLocation != p2Operation.LengthLocation ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CornerRadius,
                                                        p2Operation.CornerRadius) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Length,
                                                        p2Operation.Length) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Width,
                                                        p2Operation.Width) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Depth,
                                                        p2Operation.Depth) ||
                                                    p1Operation.CrossMeasSpecified != p2Operation.CrossMeasSpecified ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.CrossMeas,
                                                        p2Operation.CrossMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.Angle,
                                                        p2Operation.Angle))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.MarkingType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.MarkingType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.MarkingType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    p1Operation.CrossMeasSpecified != p2Operation.CrossMeasSpecified ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.DoubleMarkingDist,
                                                        p2Operation.DoubleMarkingDist))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.LayoutLineType))
                                            {
                                                var p1Operation =
                                                    p1.Operations.Items.ElementAt(i) as
                                                        HundeggerScValueObject.LayoutLineType;
                                                var p2Operation =
                                                    p2.Operations.Items.ElementAt(j) as
                                                        HundeggerScValueObject.LayoutLineType;
                                                if (p1Operation.ReferenceSide != p2Operation.ReferenceSide ||
                                                    p1Operation.ReferenceEdge != p2Operation.ReferenceEdge ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.LengthMeas,
                                                        p2Operation.LengthMeas) ||
                                                    !DoubleUtilities.IsDoublesEqual(p1Operation.DoubleMarkingDist,
                                                        p2Operation.DoubleMarkingDist))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    currentIsEqual = true;
                                                    processesIndexes.Add(j);
                                                    break;
                                                }
                                            }
                                            else if (t1 == typeof(HundeggerScValueObject.HHTextType))
                                            {
                                                currentIsEqual = true;
                                                processesIndexes.Add(j);
                                                break;
                                            }
                                        }
                                    }

                                    // A p1 operation without a partner makes the parts different
                                    // straight away.
                                    if (!currentIsEqual)
                                    {
                                        return false;
                                    }
                                }

                                // Equal only when every p2 operation was claimed exactly once;
                                // with equal counts and no early return this holds, including the
                                // case of two empty item arrays.
                                if (processesIndexes.Count == count)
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

            // Reached for any failed header check, null mismatch, count mismatch or swallowed
            // exception.
            return false;
        }

        /// <summary>
        /// Builds one part from a parsed beam: name and number, grade, section kind (I-beam chord
        /// and web sizes when the element is an I-beam), sizes in millimetres, and the operation
        /// list. Operations are collected in two parallel lists, the operation objects and their
        /// choice types, which must stay index-aligned because entry i of one describes entry i of
        /// the other. Any exception returns null, and the caller then drops the beam.
        /// </summary>
        private PartType CreatePart(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfiguration)
        {
            try
            {
                PartType part = new PartType();
                part.ParsedBeam = analyzedBeam;
                part.Name = analyzedBeam.ParsedBeam.BeamCNCPartNameOrId();
                part.PartId = analyzedBeam.ParsedBeam.BeamCNCPartNumberAsInt();
                // A part number of -1 means the beam has none, and the instance-wide counter
                // supplies one; for example, three unnumbered beams after a reset get 1, 2 and 3.
                if (part.PartId == -1)
                {
                    part.PartId = _partId;
                    _partId++;
                }

                // Grade is read as a string from the element's "FM Wood Grade" parameter; the
                // dimension kind defaults to rectangular.
                part.Grade = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(analyzedBeam.ParsedBeam.E, "FM Wood Grade");
                part.Dimension = PartDimensionEnumerationType.Rectangular;
                // The I-beam branch needs the element to be a family instance that BeamUtils
                // reports as an I-beam; anything else stays rectangular with no chord or web
                // values.
                if (((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)analyzedBeam.ParsedBeam).E as Autodesk.Revit.DB.FamilyInstance != null &&
                    LanmeNo.ElementUtils.BeamUtils.IsIBeam(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)analyzedBeam.ParsedBeam).E as Autodesk.Revit.DB.FamilyInstance))
                {
                    part.Dimension = PartDimensionEnumerationType.IBeam;
                    // Flange thickness is read from the type's "FM tf" parameter and web thickness
                    // from its "tw" parameter; both are converted to millimetres like the other
                    // sizes.
                    var tf = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                            (((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)analyzedBeam.ParsedBeam).E as Autodesk.Revit.DB.FamilyInstance).Symbol,
                            "FM tf");
                    part.ChordHeight = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(tf, DocH.CurrentProjectDocument, true, true);
                    var tw = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(
                        (((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)analyzedBeam.ParsedBeam).E as Autodesk.Revit.DB.FamilyInstance).Symbol,
                        "tw");
                    part.WebWidth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(tw, DocH.CurrentProjectDocument, true, true);
                }

                // Length, width and height come from the solid-based sizes of the parsed beam,
                // converted from API units to rounded millimetres.
                part.Length = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(analyzedBeam.ParsedBeam.L_by_Solids, DocH.CurrentProjectDocument, true, true);
                part.Width = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(analyzedBeam.ParsedBeam.W_by_Solids, DocH.CurrentProjectDocument, true, true);
                part.Height = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(analyzedBeam.ParsedBeam.H_by_Solids, DocH.CurrentProjectDocument, true, true);
                part.Operations = new OperationsType();
                List<object> operations = new List<object>();
                List<ItemsChoiceType> operationTypes = new List<ItemsChoiceType>();

                // Every operation, including the automatic end cuts, labels and position markings,
                // is added inside this block, so a beam with no parsed cuts gets an empty
                // operation list.
                if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(analyzedBeam.Cuts))
                {
                    // Along-side cuts are grouped by AlongSideCutParser before the list is sorted
                    // and read.
                    if (analyzedBeam.Cuts.Any(x => x.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.AlongSideCut))
                    {
                        AlongSideCutParser.GroupAlongSideCuts(analyzedBeam);
                    }

                    // The beam's cut list is replaced by a sorted copy: by distance from the
                    // start, and at equal distance other operations come first, then
                    // right-position plain cuts, then left-position plain cuts. For example, a
                    // drilling, a right cut and a left cut all at distance 0 come out in that
                    // order.
                    analyzedBeam.Cuts = analyzedBeam.Cuts.OrderBy(x => x.DistanceFromStart1)
                        .ThenBy(x => x.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.Cut &&
                                     x.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Left)
                        .ThenBy(x => x.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.Cut &&
                                     x.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Right)
                        .ToList();

                    // The helper removes clean cuts that interfere with tenons and reports two
                    // flags by reference; they decide below whether the automatic cuts at either
                    // end are added.
                    bool hasNoSawStartCut = false;
                    bool hasSeatCutsAgainstTheTenons = false;
                    LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(analyzedBeam, ref hasNoSawStartCut, ref hasSeatCutsAgainstTheTenons);
                    // A square start cut (angle and bevel of 90 degrees, reference side 3,
                    // orientation right, at distance 0) is added first unless seat cuts against
                    // tenons were found or a parsed right-position plain cut already has angle and
                    // bevel of π/2 radians.
                    if (!hasSeatCutsAgainstTheTenons)
                    {
                        if (!analyzedBeam.Cuts.Any(cI => cI is MachineOperation && cI.Type == CutType.Cut &&
                                                                                   (cI as MachineOperation).Position == CutPosition.Right &&
                                                                                   DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Angle, Math.PI / 2) &&
                                                                                   DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Bevel, Math.PI / 2)))
                        {
                            operations.Add(new HundeggerScValueObject.SawCutType
                            {
                                Angle = 90,
                                Bevel = 90,
                                ReferenceSide = 3,
                                Orientation = PartEndEnumerationType.Right,
                                LengthMeas = 0
                            });
                            operationTypes.Add(ItemsChoiceType.SawCut);
                        }
                    }

                    // Each cut is dispatched by its type to a builder; a null result from a
                    // builder, or a type with no case here, adds nothing. Every addition appends
                    // the object and its choice type together so the two lists stay aligned.
                    foreach (LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ICut cI in
                        analyzedBeam.Cuts)
                    {
                        switch (cI.Type)
                        {
                            // Plain cuts become saw cuts.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.Cut:
                            {
                                HundeggerScValueObject.SawCutType
                                    machineOperation = CreateSawCutOperation(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
                                            .MachineOperation);
                                if (machineOperation != null)
                                {
                                    operations.Add(machineOperation);
                                    operationTypes.Add(ItemsChoiceType.SawCut);
                                }

                                break;
                            }
                            // Arc cuts become arch cuts.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.ArcCut:
                                HundeggerScValueObject.ArchCutType archCutOperation =
                                    CreateArchCutOperation(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ArcCut);
                                if (archCutOperation != null)
                                {
                                    operations.Add(archCutOperation);
                                    operationTypes.Add(ItemsChoiceType.ArchCut);
                                }

                                break;
                            // V cuts use the VCut choice.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.VCut:
                                var vCutOperation =
                                    CreateVCutType(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.VCutOperation);
                                if (vCutOperation != null)
                                {
                                    operations.Add(vCutOperation);
                                    operationTypes.Add(ItemsChoiceType.VCut);
                                }

                                break;
                            // A seat cut is written as a hip and ridge cut only when the
                            // configuration chooses that command for flat longitudinal cuts and
                            // the cut carries a rip cut alternative that converts; in every other
                            // case it is written as a Lap seat cut with SplinterFree set to False.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.SeatCut:
                            {
                                var flatCut =
                                    cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut;
                                if (flatCut != null)
                                {
                                    var added = false;
                                    if (frameAnalyzerConfiguration.ExportConfig.FrameElementsConfig.FlatLongitudinalCutCommand == FlatLongitudinalCutType.HipRidgeCut &&
                                        flatCut.AlternativeCut is RipCut ripCut)
                                    {
                                        var hipRidgeCutOperation = CreateHipRidgeCut(analyzedBeam.ParsedBeam, ripCut);
                                        if (hipRidgeCutOperation != null)
                                        {
                                            operations.Add(hipRidgeCutOperation);
                                            operationTypes.Add(ItemsChoiceType.HipRidgeCut);
                                            added = true;
                                        }
                                    }
                                    if (!added)
                                    {
                                        HundeggerScValueObject.SeatCutType
                                             seatCutOperation = CreateSeatCut(analyzedBeam.ParsedBeam, flatCut);
                                        if (seatCutOperation != null)
                                        {
                                            seatCutOperation.SplinterFree = HHBooleanType.False;
                                            operations.Add(seatCutOperation);
                                            operationTypes.Add(ItemsChoiceType.Lap);
                                        }
                                    }
                                }
                                break;
                            }
                            // Laps from details are written as seat cuts with the Lap choice and
                            // SplinterFree False.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.LapByDetail:
                                HundeggerScValueObject.SeatCutType
                                    seatCutOperationBirdsMouthCut =
                                        CreateSeatCut(analyzedBeam.ParsedBeam,
                                            cI as
                                                LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
                                                    .SeatCut);
                                if (seatCutOperationBirdsMouthCut != null)
                                {
                                    seatCutOperationBirdsMouthCut.SplinterFree = HHBooleanType.False;
                                    operations.Add(seatCutOperationBirdsMouthCut);
                                    operationTypes.Add(ItemsChoiceType.Lap);
                                }

                                break;
                            // Simple birds mouth cuts are written with SplinterFree False.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.BirdsMouth:
                                var birdMouthCutOperation = CreateBirdsMouthCut(analyzedBeam.ParsedBeam, cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BirdMouthSimple);
                                if (birdMouthCutOperation != null)
                                {
                                    birdMouthCutOperation.SplinterFree = HHBooleanType.False;
                                    operations.Add(birdMouthCutOperation);
                                    operationTypes.Add(ItemsChoiceType.BirdsMouth);
                                }
                                break;
                            // Round holes, round openings and drillings from details all become
                            // drilling operations.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.RoundHole:
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.RoundOpening:
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.DrillByDetail:
                            {
                                var drilling = CreateDrillCut(analyzedBeam.ParsedBeam, cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.DrillCut);
                                if (drilling != null)
                                {
                                    operations.Add(drilling);
                                    operationTypes.Add(ItemsChoiceType.Drilling);
                                }
                                break;
                            }
                            // A housing that is a machine operation uses
                            // CreateHousingFromMachineCut; any other housing is cast to a housing
                            // cut for CreateHousing. Both results get SplinterFree False and the
                            // Housing choice.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.Housing:
                                    HundeggerScValueObject.HousingType
                                housingOperationHousingCut = null;
                                    if (cI is LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MachineOperation)
                                {
                                    housingOperationHousingCut = CreateHousingFromMachineCut(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MachineOperation);
                                }
                                else
                                {
                                    housingOperationHousingCut = CreateHousing(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.HousingCut);
                                }

                                if (housingOperationHousingCut != null)
                                {
                                    housingOperationHousingCut.SplinterFree = HHBooleanType.False;
                                    operations.Add(housingOperationHousingCut);
                                    operationTypes.Add(ItemsChoiceType.Housing);
                                }

                                break;
                            // Housings from details always go through CreateHousing.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.HousingByDetail:
                                HundeggerScValueObject.HousingType
                                    housingOperationMachineHousingCut = CreateHousing(analyzedBeam.ParsedBeam,
                                        cI as
                                            LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
                                                .HousingCut);
                                if (housingOperationMachineHousingCut != null)
                                {
                                    housingOperationMachineHousingCut.SplinterFree = HHBooleanType.False;
                                    operations.Add(housingOperationMachineHousingCut);
                                    operationTypes.Add(ItemsChoiceType.Housing);
                                }

                                break;
                            // Drill cut openings at 0 and 90 degrees and rectangular openings are
                            // all written as housings via CreateRectOpening.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.DrillCut0Opening:
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.DrillCut90Opening:
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.RectangularOpening:
                                HundeggerScValueObject.HousingType
                                    housingOperationRectOpening = CreateRectOpening(analyzedBeam.ParsedBeam,
                                        cI as
                                            LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.RectHoleCut);
                                if (housingOperationRectOpening != null)
                                {
                                    housingOperationRectOpening.SplinterFree = HHBooleanType.False;
                                    operations.Add(housingOperationRectOpening);
                                    operationTypes.Add(ItemsChoiceType.Housing);
                                }

                                break;
                            // Both mortise kinds share one builder, which picks the corner shape
                            // by cut type when the cut has no explicit shape.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.Mortise:
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.MortiseRadius:
                                var mortiseOperation = CreateMortiseCut(analyzedBeam.ParsedBeam, cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MortiseCut);
                                if (mortiseOperation != null)
                                {
                                    operations.Add(mortiseOperation);
                                    operationTypes.Add(ItemsChoiceType.Mortise);
                                }

                                break;
                            // Ridge or valley cuts use the machine operation overload of
                            // CreateHipRidgeCut.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.RidgeOrValleyCut:
                            {
                                var hipRidgeCutOperation = CreateHipRidgeCut(analyzedBeam.ParsedBeam, cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MachineOperation);
                                if (hipRidgeCutOperation != null)
                                {
                                    operations.Add(hipRidgeCutOperation);
                                    operationTypes.Add(ItemsChoiceType.HipRidgeCut);
                                }

                                break;
                            }
                            // Mirror of the seat cut case: a longitudinal rip cut becomes a Lap
                            // seat cut only when the configuration chooses seat cuts and a seat
                            // cut alternative converts; otherwise it becomes a hip and ridge cut
                            // through the rip cut overload.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.LongitudinalRipCut:
                            {
                                var hipRidgeAlongSide =
                                    cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.RipCut;
                                if (hipRidgeAlongSide != null)
                                {
                                    var added = false;
                                    if (frameAnalyzerConfiguration.ExportConfig.FrameElementsConfig
                                            .FlatLongitudinalCutCommand == FlatLongitudinalCutType.SeatCut &&
                                        hipRidgeAlongSide.AlternativeCut is SeatCut seatCut)
                                    {
                                        var seatCutOperation = CreateSeatCut(analyzedBeam.ParsedBeam,
                                            seatCut);
                                        if (seatCutOperation != null)
                                        {
                                            seatCutOperation.SplinterFree = HHBooleanType.False;
                                            operations.Add(seatCutOperation);
                                            operationTypes.Add(ItemsChoiceType.Lap);
                                            added = true;
                                        }
                                    }

                                    if (!added)
                                    {
                                        var hipRidgeCutOperation = CreateHipRidgeCut(analyzedBeam.ParsedBeam,
                                            hipRidgeAlongSide);
                                        if (hipRidgeCutOperation != null)
                                        {
                                            operations.Add(hipRidgeCutOperation);
                                            operationTypes.Add(ItemsChoiceType.HipRidgeCut);
                                        }
                                    }
                                }

                                break;
                            }
                            // Valley and hip rafter birds mouths share the same cut class but map
                            // to different operation types and choices.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.ValleyRafterBirdsmouth:
                                var valleyRafterCutOperation = CreateValleyRafterBirdsmouth(analyzedBeam.ParsedBeam,
                                    cI as
                                        LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
                                            .BirdMouthHipValley);
                                if (valleyRafterCutOperation != null)
                                {
                                    operations.Add(valleyRafterCutOperation);
                                    operationTypes.Add(ItemsChoiceType.ValleyRafterBirdsmouth);
                                }

                                break;
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.HipRafterBirdsmouth:
                                var slopingCutOperation = CreateSlopingBirdsmouth(analyzedBeam.ParsedBeam,
                                    cI as
                                        LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
                                            .BirdMouthHipValley);
                                if (slopingCutOperation != null)
                                {
                                    operations.Add(slopingCutOperation);
                                    operationTypes.Add(ItemsChoiceType.SlopingBirdsmouth);
                                }

                                break;
                            // Dovetail mortises map to the DovetailMortise choice.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.DovetailMortise:
                                var dovetailMortise = CreateDovtailMortiseCut(analyzedBeam.ParsedBeam,
                                    cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.DovetailMortise);
                                if (dovetailMortise != null)
                                {
                                    operations.Add(dovetailMortise);
                                    operationTypes.Add(ItemsChoiceType.DovetailMortise);
                                }

                                break;
                            // Tenons taken from a dovetail mortise detail are written as dovetail
                            // tenons, the same choice as plain dovetail tenons.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.DovetailMortiseTenon:
                                var dovetailMortiseTenon = CreateDovetailMortiseTenonTypeCut(analyzedBeam.ParsedBeam,
                                    cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonFromDovetailMortiseDetail);
                                if (dovetailMortiseTenon != null)
                                {
                                    operations.Add(dovetailMortiseTenon);
                                    operationTypes.Add(ItemsChoiceType.DovetailTenon);
                                }

                                break;
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.DovetailTenon:
                                var dovetailTenon =
                                    CreateDovetailTenonTypeCut(analyzedBeam.ParsedBeam,
                                        cI as
                                            LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes
                                                .DovetailTenon);
                                if (dovetailTenon != null)
                                {
                                    operations.Add(dovetailTenon);
                                    operationTypes.Add(ItemsChoiceType.DovetailTenon);
                                }

                                break;
                            // Rounded tenons become Tenon operations.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.RoundedTenon:
                                var tenonOperation = CreateTenonTypeCut(analyzedBeam.ParsedBeam, cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.Tenon);
                                if (tenonOperation != null)
                                {
                                    operations.Add(tenonOperation);
                                    operationTypes.Add(ItemsChoiceType.Tenon);
                                }

                                break;
                            // Arched profile contours become profile contours; the plain profile
                            // contour case below uses the free Contour operation, which also needs
                            // the configuration for speed and depth.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.ProfileArchCotour:
                                var profileContourType =
                                    CreateProfileContourTypeCut(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ProfileArchCotour);
                                if (profileContourType != null)
                                {
                                    operations.Add(profileContourType);
                                    operationTypes.Add(ItemsChoiceType.ProfileContour);
                                }

                                break;
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.ProfileCotour:
                                var profileContourCutType =
                                    CreateContourTypeCut(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ProfileContourCut, frameAnalyzerConfiguration);
                                if (profileContourCutType != null)
                                {
                                    operations.Add(profileContourCutType);
                                    operationTypes.Add(ItemsChoiceType.Contour);
                                }

                                break;
                            // Brace shoulders map to the BraceShoulder choice.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.BraceShoulder:
                                var braceShoulderCutType =
                                    CreateBraceShoulderTypeCut(analyzedBeam.ParsedBeam,
                                        cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BraceShoulder);
                                if (braceShoulderCutType != null)
                                {
                                    operations.Add(braceShoulderCutType);
                                    operationTypes.Add(ItemsChoiceType.BraceShoulder);
                                }

                                break;

                            // Layout position marks become marking operations from the cut's own
                            // distances.
                            case LanmeNo.GeometryAnalyzer.Enums.CutType.PositionLayoutMark:
                                var marking = CreateLayoutMarkingOperation(analyzedBeam,
                                    cI as LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.LayoutPositionMarkCut);
                                if (marking != null)
                                {
                                    operations.Add(marking);
                                    operationTypes.Add(ItemsChoiceType.Marking);
                                }
                                break;
                        }
                    }



                    // A square end cut at the beam's full length, orientation left, is appended
                    // after the parsed cuts unless the tenon check set hasNoSawStartCut or a
                    // parsed left-position plain cut already has angle and bevel of π/2 radians.
                    // For example, a beam 3000 mm long gets a cut at LengthMeas 3000.
                    if (!hasNoSawStartCut)
                    {
                        if (!analyzedBeam.Cuts.Any(cI => cI is MachineOperation && cI.Type == CutType.Cut &&
                                                                                   (cI as MachineOperation).Position == CutPosition.Left &&
                                                                                   DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Angle, Math.PI / 2) &&
                                                                                   DoubleUtilities.IsDoublesEqual((cI as MachineOperation).Bevel, Math.PI / 2)))
                        {
                            operations.Add(new HundeggerScValueObject.SawCutType
                            {
                                Angle = 90,
                                Bevel = 90,
                                ReferenceSide = 3,
                                Orientation = PartEndEnumerationType.Left,
                                LengthMeas = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(analyzedBeam.ParsedBeam.L_by_Solids, DocH.CurrentProjectDocument, 1)
                            });
                            operationTypes.Add(ItemsChoiceType.SawCut);
                        }
                    }


                    // Name labels for the beam are appended as text outputs; a null list adds
                    // nothing.
                    List<HHTextType> labels = CreateBeamLabelMarking(analyzedBeam.ParsedBeam, frameAnalyzerConfiguration);
                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(labels))
                    {
                        foreach (var label in labels)
                        {
                            operations.Add(label);
                            operationTypes.Add(ItemsChoiceType.TextOutput);
                        }
                    }

                    // Position markings are sorted by LengthMeas and then appended, objects and
                    // choice types in the same order, so alignment is kept.
                    var positionMarkings = AddPositionMarkings(analyzedBeam, frameAnalyzerConfiguration);
                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(positionMarkings))
                    {
                        positionMarkings = positionMarkings.OrderBy(x => GetLenghtMeas(x.Item1)).ToList();
                        operations.AddRange(positionMarkings.Select(x => x.Item1).ToList());
                        operationTypes.AddRange(positionMarkings.Select(x => x.Item2).ToList());
                    }
                }

                // The operation objects and their choice types are written into the part as two
                // arrays of the same length.
                part.Operations.Items = operations.ToArray();
                part.Operations.OperationChoiseTypeArray = operationTypes.ToArray();

                return part;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a free contour operation from a profile cut. The start point is the first profile
        /// curve's start, measured to the X and Y distance planes. Items then hold the speed, the
        /// depth (configured offset plus cut depth, added in API units before conversion), the
        /// radius correction, and one line per profile curve ending at that curve's end point, so
        /// the chain runs from the start point through every curve end in list order. An empty
        /// curve list throws on the first index and yields null.
        /// </summary>
        private ContourType CreateContourTypeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM,
            LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ProfileContourCut cut,
            FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                ContourType contourType = new ContourType();
                contourType.ReferenceSide =
                    LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                        cut.Position);
                contourType.LengthMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cut.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                contourType.CrossMeas1 =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cut.DistanceFromReferenceSide, DocH.CurrentProjectDocument, 1);
                // The second cross measure is always 0 and the working plane is not shown.
                contourType.CrossMeas2 = 0;
                contourType.ContourPoint = new ContourPointType();
                var xOffset =
                    cut.ProfileCurves[0].GetEndPoint(0).DistanceTo(cut.XDistancePlane, false);
                var yOffset =
                    cut.ProfileCurves[0].GetEndPoint(0).DistanceTo(cut.YDistancePlane, false);
                // Only X and Y are written for the start point; Z is set to 0 and marked as not
                // specified.
                contourType.ContourPoint.PointZSpecified = false;
                contourType.ContourPoint.PointX =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(xOffset,
                        DocH.CurrentProjectDocument, 1);
                contourType.ContourPoint.PointY =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(yOffset,
                        DocH.CurrentProjectDocument, 1);
                contourType.ContourPoint.PointZ = 0;
                contourType.DisplayWorkingPlane = HHBooleanType.False;

                var points = new List<object>();
                var speedParam = new ParameterSpeedType();
                // Cutting speed comes straight from the configuration without unit conversion.
                speedParam.Speed = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ContourCutSpeed;
                points.Add(speedParam);

                var depthParam = new ParameterDepthType();
                var depth = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ContourCutDepthOffset + cut.CutDepth;
                depthParam.Depth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(depth,
                    DocH.CurrentProjectDocument, 1);
                points.Add(depthParam);
                var radiusOffset = new ParameterRadiusCorrectionType();
                // The radius correction is the opposite side of the tool orientation: a tool on
                // the left gives right correction, any other orientation gives left.
                radiusOffset.RadiusOffset = cut.ToolSideOrientation ==
                                            LanmeNo.Geometry.VectorDirection.Left
                    ? RadiusCorrectionEnumerationType.Right
                    : RadiusCorrectionEnumerationType.Left;
                points.Add(radiusOffset);

                foreach (Autodesk.Revit.DB.Curve curve in cut.ProfileCurves)
                {
                    var profilePointOffset = new ContourLineType();
                    // Each line's end point is measured to the same two planes as the start point,
                    // with the Y distance computed using the true flag of DistanceTo while the
                    // start point used false.
                    var x = curve.GetEndPoint(1).DistanceTo(cut.XDistancePlane, false);

                    var y = curve.GetEndPoint(1).DistanceTo(cut.YDistancePlane, true);

                    profilePointOffset.EndPointX =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(x,
                            DocH.CurrentProjectDocument, 1);
                    profilePointOffset.EndPointY =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(y,
                            DocH.CurrentProjectDocument, 1);
                    points.Add(profilePointOffset);
                }

                contourType.Items = points.ToArray();
                return contourType;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Reads a LengthMeas property by reflection so operations of different types can be sorted
        /// together. An object without such a property, or whose value is not a double, yields 0
        /// and so sorts to the front.
        /// </summary>
        private double GetLenghtMeas(object x)
        {
            try
            {
                return (double)x.GetType().GetProperty("LengthMeas").GetValue(x);
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Builds the position markings of one beam from the marking infos returned by
        /// BeamMarkings: a marking operation for each info, an optional arrow layout line, and an
        /// optional text label. Only markings with non-negative position and double marking
        /// distance are used. Each result is paired with its choice type so CreatePart can keep its
        /// two lists aligned.
        /// </summary>
        List<Tuple<object, ItemsChoiceType>> AddPositionMarkings(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts analyzedBeam, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            List<Tuple<object, ItemsChoiceType>> marks = new List<Tuple<object, ItemsChoiceType>>();
            List<LanmeNo.GeometryAnalyzer.Models.MarkingInfo> markingInfos = LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.ParsedBeamExtentionMethods.BeamMarkings(analyzedBeam.ParsedBeam);
            foreach (var mi in markingInfos)
            {
                // The curve-based overload is used here; it only fills position and distance when
                // the loop holds exactly two curves perpendicular to the beam.
                HundeggerScValueObject.MarkingType layoutMarkingOperation = CreateLayoutMarkingOperation(analyzedBeam, mi.Position, mi.Loop);
                if (layoutMarkingOperation != null && DoubleUtilities.IsMoreOrEqual(layoutMarkingOperation.LengthMeas, 0) && DoubleUtilities.IsMoreOrEqual(layoutMarkingOperation.DoubleMarkingDist, 0))
                {
                    // Stud markings are added whenever the stud rule prints member positions,
                    // without the bounding check and without projection to another side.
                    if (mi.MarkType == LanmeNo.GeometryAnalyzer.Models.MarkingInfoType.Stud && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions)
                    {
                        marks.Add(new Tuple<object, ItemsChoiceType>(layoutMarkingOperation, ItemsChoiceType.Marking));
                    }
                    else
                    if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E) &&
                        frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                            .PrintMembersPositions ||
                        frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule
                            .PrintMembersPositions)
                    {
                        // In the other branch only markings lying on the beam's bounding faces are
                        // added; markings not on bounding get no marking or arrow, although a
                        // label may still be added below.
                        if (mi.IsOnBounding)
                        {
                            // Markings on side 1 or 3 can be moved to side 2 or 4 when the rule
                            // asks to project positions to a side: SideOne gives 2, any other
                            // value 4. The stud rule is checked first and the plate rule only when
                            // the marked member is not a stud with projection on.
                            if (layoutMarkingOperation.ReferenceSide == 1 ||
                                layoutMarkingOperation.ReferenceSide == 3)
                            {
                                if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E) &&
                                    frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                                        .PrintMembersPositionsProjectedToSide)
                                {
                                    layoutMarkingOperation.ReferenceSide =
                                        frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                                            .MembersPositionsProjectedToSide ==
                                        LayoutMarkingSideEnum.SideOne
                                            ? 2
                                            : 4;
                                }
                                else if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule
                                    .PrintMembersPositionsProjectedToSide)
                                {
                                    layoutMarkingOperation.ReferenceSide =
                                        frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule
                                            .MembersPositionsProjectedToSide ==
                                        LayoutMarkingSideEnum.SideOne
                                            ? 2
                                            : 4;
                                }
                            }

                            marks.Add(new Tuple<object, ItemsChoiceType>(layoutMarkingOperation, ItemsChoiceType.Marking));
                            // The arrow flag comes from the rule of the other member kind: when
                            // the beam being processed is a stud, the plates rule decides,
                            // otherwise the studs rule.
                            if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)analyzedBeam.ParsedBeam).E) ?
                                frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule
                                    .PrintSidePositionArrows :
                                frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                                    .PrintSidePositionArrows)
                            {
                                LayoutLineType layoutLineType =
                                    CreatLayoutMarkingIfBeamIsFlushWithOneSideOrCenter(analyzedBeam, mi.Position,
                                        mi.Loop);
                                if (layoutLineType != null)
                                {
                                    marks.Add(new Tuple<object, ItemsChoiceType>(layoutLineType,
                                        ItemsChoiceType.LayoutLine));
                                }
                            }
                        }
                    }

                    // Labels are attempted for every marking that passed the position check when
                    // either rule marks position members; CreateLayoutMarkingLabel returns null
                    // when no text applies.
                    if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule
                        .MarkPositionMembers || frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                        .MarkPositionMembers)
                    {
                        HHTextType markLabel =
                            CreateLayoutMarkingLabel(analyzedBeam, mi, frameAnalyzerConfig);
                        if (markLabel != null)
                        {
                            marks.Add(new Tuple<object, ItemsChoiceType>(markLabel, ItemsChoiceType.TextOutput));
                        }
                    }
                }
            }
            return marks;
        }

        /// <summary>
        /// Builds a marking from a layout position mark cut: side from the cut position, position
        /// from its distance to the start and the double marking distance from its layout length.
        /// Any exception returns null and the caller skips the cut.
        /// </summary>
        private HundeggerScValueObject.MarkingType CreateLayoutMarkingOperation(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts parsedBeam, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.LayoutPositionMarkCut cut)
        {
            try
            {
                var markOperation = new HundeggerScValueObject.MarkingType();

                markOperation.ReferenceSide =
                    LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                        cut.Position);
                markOperation.LengthMeas = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(cut.DistanceFromStart1, DocH.CurrentProjectDocument, true, true);
                markOperation.DoubleMarkingDistSpecified = true;
                markOperation.DoubleMarkingDist = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(cut.LayoutLength, DocH.CurrentProjectDocument, true, true);
                return markOperation;
            }
            catch (Exception e)
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a marking from a face loop. Only curves perpendicular to the beam's location
        /// curve are kept, and exactly two are required; they are ordered along the beam's
        /// right-side normal. The position is the middle of the last curve and the double marking
        /// distance is the gap between the two. For example, edges 1200 and 1245 from the start,
        /// with the latter last, give LengthMeas 1245 and DoubleMarkingDist 45. Otherwise only the
        /// side is set. This method has no catch, so an exception reaches CreatePart and drops the
        /// part.
        /// </summary>
        HundeggerScValueObject.MarkingType CreateLayoutMarkingOperation(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts parsedBeam, LanmeNo.GeometryAnalyzer.Enums.CutPosition position, List<Autodesk.Revit.DB.Curve> faceCurves)
        {
            HundeggerScValueObject.MarkingType marking = new HundeggerScValueObject.MarkingType();
            marking.ReferenceSide =
                LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                    position);
            if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(faceCurves))
            {
                var leftCurves = faceCurves
                    .FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids))
                    ;
                if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(leftCurves) &&
                    leftCurves.Count == 2)
                {
                    leftCurves =
                        leftCurves.OrderCurvesByDirection(
                            parsedBeam.ParsedBeam.BP.Right.Normal);
                    var distanceFromStart = CutParsingHelperUtils.DistanceFromStart(
                                leftCurves.Last().GetMiddlePointOfCurve(),
                            parsedBeam.ParsedBeam.BP.StartPlaneForDistance);
                    marking.LengthMeas = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(distanceFromStart, DocH.CurrentProjectDocument, true, true);
                    marking.DoubleMarkingDistSpecified = true;
                    var distanceFromBottom = CurveUtils.GetDistanceBetweenParallelLines(
                        leftCurves.First(), leftCurves.Last());
                    marking.DoubleMarkingDist = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(distanceFromBottom, DocH.CurrentProjectDocument, true, true);
                }
            }

            return marking;
        }

        /// <summary>
        /// Builds an arrow layout line for a marking. It gets a plane for the side's centre
        /// distance and an inner plane, keeps curves perpendicular to the location curve, orders
        /// them along the location line, and intersects the last curve with both planes. A hit on
        /// the centre plane gives reference edge Qmin, otherwise a hit on the inner plane gives
        /// Qmax, both as arrows. It returns null when a plane is missing, no curves remain, neither
        /// plane is hit, or anything throws, including a null curve list.
        /// </summary>
        LayoutLineType CreatLayoutMarkingIfBeamIsFlushWithOneSideOrCenter(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts parsedBeam, LanmeNo.GeometryAnalyzer.Enums.CutPosition position, List<Autodesk.Revit.DB.Curve> faceCurves)
        {
            LayoutLineType layoutLine = null;
            try
            {
                Plane innerPlane = null;
                Plane planeForDistanceCenterOfSide =
                    CutParsingHelperUtils.GetPlaneForOpeningCenterDistanceFromSide(
                        parsedBeam.ParsedBeam, position, ref innerPlane);

                if (planeForDistanceCenterOfSide != null && innerPlane != null)
                {
                    var curvesFlushWithSide = faceCurves
                        .FindAll(x => x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids))
                        ;
                    if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(
                        curvesFlushWithSide))
                    {
                        curvesFlushWithSide =
                            curvesFlushWithSide.OrderCurvesByDirection(
                                parsedBeam.ParsedBeam.LoctionLineDirection());
                        var locationCurveSideMax =
                            curvesFlushWithSide.LastOrDefault().CurvePlaneIntersection(
                                planeForDistanceCenterOfSide);
                        var locationCurveSideMin =
                            curvesFlushWithSide.LastOrDefault().CurvePlaneIntersection(
                                innerPlane);

                        if (locationCurveSideMax != null ||
                            locationCurveSideMin != null)
                        {
                            layoutLine = new LayoutLineType();
                            layoutLine.ReferenceSide =
                                LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                                    position);
                            var middlePointOfCurve =
                                curvesFlushWithSide.LastOrDefault().GetMiddlePointOfCurve();
                            // Position is the middle of the last curve measured from the start
                            // plane, and the double marking distance is the gap between the first
                            // and last curves, both in rounded millimetres.
                            layoutLine.LengthMeas =
                                LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(
                                    CutParsingHelperUtils.DistanceFromStart(middlePointOfCurve,
                                        parsedBeam.ParsedBeam.BP.StartPlaneForDistance),
                                    DocH.CurrentProjectDocument, true, true);
                            layoutLine.DoubleMarkingDist =
                                LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(
                                    CurveUtils.GetDistanceBetweenParallelLines(
                                        curvesFlushWithSide.FirstOrDefault(),
                                        curvesFlushWithSide.LastOrDefault()),
                                    DocH.CurrentProjectDocument, true, true);
                            if (locationCurveSideMax != null)
                            {
                                layoutLine.ReferenceEdge = ReferenceEdgeEnumerationType.Qmin;
                                layoutLine.LayoutType = LayoutTypeEnumeration.Arrow;
                            }
                            else if (locationCurveSideMin !=
                                     null)
                            {
                                layoutLine.ReferenceEdge = ReferenceEdgeEnumerationType.Qmax;
                                layoutLine.LayoutType = LayoutTypeEnumeration.Arrow;
                            }
                            else
                            {
                                layoutLine.ReferenceEdge = ReferenceEdgeEnumerationType.Qmin;
                                layoutLine.LayoutType = LayoutTypeEnumeration.X;
                            }


                        }
                    }
                }
            }
            catch
            {
            }

            return layoutLine;
        }

        /// <summary>
        /// Builds a text label next to a position marking. It needs exactly two curves
        /// perpendicular to the location curve, ordered along the location line; the label sits at
        /// the middle of the first one. Reference side, cross measure and text placement depend on
        /// whether the marking is on the far side (Top or Right) and on whether side 4 is used. The
        /// text follows a fixed precedence of stud part number, plate position name and stud
        /// position name, and the method returns null when none applies or the curves do not
        /// qualify.
        /// </summary>
        HHTextType CreateLayoutMarkingLabel(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeamWithCuts parsedBeam, LanmeNo.GeometryAnalyzer.Models.MarkingInfo mi, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var faceCurves = mi.Loop.FindAll(x =>
                x.IsLinesPerpendicular(parsedBeam.ParsedBeam.LC_by_Solids));
            if (!LanmeNo.Utilities.CollectionUtils.IsNullOrEmptyIList(faceCurves) &&
                faceCurves.Count == 2)
            {
                faceCurves =
                    faceCurves.OrderCurvesByDirection(
                        parsedBeam.ParsedBeam.LoctionLineDirection());
                // Side 2 is used when no marking configuration exists; otherwise the stud rule's
                // side applies to stud members or stud markings and the plate rule's side to the
                // rest.
                int referenceSide = 2;
                if (frameAnalyzerConfig?.MarkingConfig is not null)
                    referenceSide = LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E) ||
                                    mi.MarkType == LanmeNo.GeometryAnalyzer.Models.MarkingInfoType.Stud
                        ? GetMarkReferenceSide(frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionSide)
                        : GetMarkReferenceSide(frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionSide);

                var middlePoint = faceCurves.FirstOrDefault().GetMiddlePointOfCurve();
                double dist = CutParsingHelperUtils.DistanceFromStart(middlePoint,
                    parsedBeam.ParsedBeam.BP
                        .StartPlaneForDistance);

                bool isFarSide = mi.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Top ||
                                 mi.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Right;
                // First estimate before the exact distance is known: the full width on the far
                // side and 0 on the near side, swapped for side 4.
                double crossMeas = isFarSide ? parsedBeam.ParsedBeam.W_by_Solids : 0;
                if (referenceSide == 4)
                {
                    crossMeas = isFarSide ? 0 : parsedBeam.ParsedBeam.W_by_Solids;
                }

                if (middlePoint != null)
                {
                    try
                    {
                        // The exact cross measure uses the distance from the curve's middle point
                        // to the bounding plane of the marking position. For example, width 0.3
                        // and distance 0.05 on the far side give 0.25, and 0.05 when the side is
                        // 4. If this throws, the estimate above stays.
                        double distanceToSide = middlePoint.DistanceTo(
                            ProjectionUtils.PointProjectionOnPlane(
                                parsedBeam.ParsedBeam.BP.GetBoundingPlaneByPosition(mi.Position), middlePoint));
                        crossMeas = isFarSide ? parsedBeam.ParsedBeam.W_by_Solids - distanceToSide : distanceToSide;
                        if (referenceSide == 4)
                        {
                            crossMeas = isFarSide ? distanceToSide : parsedBeam.ParsedBeam.W_by_Solids - distanceToSide;
                        }
                    }
                    catch
                    {
                    }
                }

                // Text goes below the line on the far side and above it on the near side, and the
                // other way round for side 4.
                var textPlacement = isFarSide
                    ? TextPlacementEnumerationType.Bottom
                    : TextPlacementEnumerationType.Top;
                if (referenceSide == 4)
                {
                    textPlacement = isFarSide
                        ? TextPlacementEnumerationType.Top
                        : TextPlacementEnumerationType.Bottom;
                }

                // The font size comes from the stud rule for stud members or stud markings and
                // from the plate rule otherwise.
                var fontSize = LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E) ||
                               mi.MarkType == LanmeNo.GeometryAnalyzer.Models.MarkingInfoType.Stud
                    ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.PositionNamingRule.TextPositioningRule.TextFontSize
                    : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.PositionNamingRule.TextPositioningRule.TextFontSize;

                string labelText = "";
                // Stud markings use the CNC part number of the marking's detail element; the plate
                // and stud branches below generate a position name from their rule for the marked
                // member.
                if (mi.MarkType == LanmeNo.GeometryAnalyzer.Models.MarkingInfoType.Stud &&
                    frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    labelText = LanmeNo.ElementExtentions.StorageClasses.CNC.CNCElementCollection.GetCNCPartNumber(mi.MarkingDetailElement);
                }
                else if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsPlateByContains(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E) &&
                         frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    labelText = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GeneratePositionName(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E);
                }
                else if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E) &&
                         frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    labelText = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GeneratePositionName(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)mi.Beam)?.E);
                }

                if (!string.IsNullOrWhiteSpace(labelText))
                {
                    // Labels are right aligned and passed in API units; CreateTextType converts
                    // both measures to millimetres.
                    return CreateTextType(dist, crossMeas, referenceSide, labelText, fontSize,
                        textPlacement, LeftCenterRightEnumerationType.Right);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds a drilling. Holes on the left or right position are placed on reference side 1
        /// and keep their second cross measure; every other position uses the mapped side and a
        /// second cross measure of 0. Sizes become millimetres and angles degrees. Any exception
        /// returns null.
        /// </summary>
        private HundeggerScValueObject.DrillingType CreateDrillCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.DrillCut cI)
        {
            try
            {
                var drillType = new DrillingType();
                if (cI.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Left ||
                    cI.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Right)
                {
                    drillType.ReferenceSide = 1;
                }
                else
                {
                    drillType.ReferenceSide =
                        LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                            cI.Position);
                }

                drillType.LengthMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                drillType.DrillDiam =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.Diameter, DocH.CurrentProjectDocument, 1);
                drillType.CountersinkDepth =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CountersinkDepth, DocH.CurrentProjectDocument, 1);
                drillType.CountersinkDiam =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CountersinkDiam, DocH.CurrentProjectDocument, 1);
                drillType.HoleDepth =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.Depth, DocH.CurrentProjectDocument, 1);
                drillType.CrossMeas1 =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CrossMeas1, DocH.CurrentProjectDocument, 1);
                if (cI.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Left ||
                    cI.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Right)
                {
                    drillType.CrossMeas2 =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.CrossMeas2, DocH.CurrentProjectDocument, 1);
                }
                else
                {
                    drillType.CrossMeas2 = 0;
                }

                drillType.Angle =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle,
                        DocH.CurrentProjectDocument, 1);
                drillType.Bevel =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel,
                        DocH.CurrentProjectDocument, 1);
                // SplinterFree is False for any non-blank value other than "no" in any letter
                // case, and True for a blank value or "no"; for example "yes" gives False.
                drillType.SplinterFree =
                    !string.IsNullOrWhiteSpace(cI.SplinterFree) && cI.SplinterFree.ToLower() != "no"
                        ? HHBooleanType.False
                        : HHBooleanType.True;

                return drillType;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a mortise in the middle of its length location. An explicit shape is converted by
        /// ConvertToTenonShape; without one, a plain mortise gets round corners and a radius
        /// mortise gets radius corners. The cross measure is always marked as specified. Any
        /// exception returns null.
        /// </summary>
        private HundeggerScValueObject.MortiseType CreateMortiseCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MortiseCut cI)
        {
            try
            {
                MortiseType mortiseType = new MortiseType();
                mortiseType.ReferenceSide = LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position);

                if (cI.Shape != LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape.None)
                {
                    mortiseType.Shape = ConvertToTenonShape(cI.Shape);
                }
                else
                {
                    mortiseType.Shape = cI.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.Mortise
                        ? CornerEnumerationType.Round
                        : CornerEnumerationType.Radius;
                }

                mortiseType.LengthMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                mortiseType.CornerRadius =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CornerRadius, DocH.CurrentProjectDocument, 1);
                mortiseType.Length =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutLenght, DocH.CurrentProjectDocument, 1);
                mortiseType.Width =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutWidth, DocH.CurrentProjectDocument, 1);
                mortiseType.Depth =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, DocH.CurrentProjectDocument, 1);
                mortiseType.CrossMeasSpecified = true;
                mortiseType.CrossMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DocH.CurrentProjectDocument, 1);
                mortiseType.Angle =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, DocH.CurrentProjectDocument, 1);
                mortiseType.LengthLocation = LeftCenterRightEnumerationType.Center;
                return mortiseType;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a simple birds mouth without spike drilling: roof slope from the cut's first
        /// inclination and depth from the connection edge depth at the cut side. Any exception
        /// returns null.
        /// </summary>
        private HundeggerScValueObject.BirdsMouthType CreateBirdsMouthCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BirdMouthSimple cI)
        {
            try
            {
                return new BirdsMouthType()
                {
                    ReferenceSide =
                        LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                            cI.Position),
                    RafterSpikeDrilling = HHBooleanType.False,
                    RoofSlopeAngle =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Inclination1, DocH.CurrentProjectDocument, 1),
                    LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                    Depth =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.DepthOfConnectionEdgeToCutPositionSide, DocH.CurrentProjectDocument, 1),
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a centred seat cut: the first cross measure is the distance from the reference
        /// side, the second is the cut depth, and angle, bevel and rotation are converted to
        /// degrees. Any exception returns null.
        /// </summary>
        private SeatCutType CreateSeatCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut cI)
        {
            try
            {
                return new SeatCutType()
                {
                    ReferenceSide = LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                    LengthMeas = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                    CrossMeas1 = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DocH.CurrentProjectDocument, 1),
                    Length = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutLenght, DocH.CurrentProjectDocument, 1),
                    CrossMeas2 = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, DocH.CurrentProjectDocument, 1),
                    LengthOrientation = LeftCenterRightEnumerationType.Center,
                    Angle = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, DocH.CurrentProjectDocument, 1),
                    Bevel = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel, DocH.CurrentProjectDocument, 1),
                    Rotation = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.RotationAngle, DocH.CurrentProjectDocument, 1)
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a saw cut on fixed reference side 3. Orientation is the opposite of the cut
        /// position: a left-position cut gets orientation right and every other position gets left.
        /// An angle of π/2 radians becomes 90 degrees. Any exception returns null.
        /// </summary>
        private HundeggerScValueObject.SawCutType CreateSawCutOperation(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MachineOperation cI)
        {
            try
            {
                return new SawCutType()
                {
                    ReferenceSide = 3,
                    Orientation = cI.Position == LanmeNo.GeometryAnalyzer.Enums.CutPosition.Left
                        ? PartEndEnumerationType.Right
                        : PartEndEnumerationType.Left,
                    Angle = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Angle, DocH.CurrentProjectDocument, 1),
                    Bevel = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel, DocH.CurrentProjectDocument, 1),
                    LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1)
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a centred arch cut from the cut's depth, length and distance from the start. Any
        /// exception returns null.
        /// </summary>
        private HundeggerScValueObject.ArchCutType CreateArchCutOperation(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ArcCut cI)
        {
            try
            {
                return new ArchCutType()
                {
                    ReferenceSide = LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                    Depth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, DocH.CurrentProjectDocument, 1),
                    Length = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutLenght, DocH.CurrentProjectDocument, 1),
                    LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                    LengthOrientation = LeftCenterRightEnumerationType.Center
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a housing from a machine operation. Width is centred for drill openings at 0 and
        /// 90 degrees and right-aligned otherwise; the first cross measure is taken from the
        /// operation's own cross measure and the second from its depth. No rotation is set. Any
        /// exception returns null.
        /// </summary>
        private HousingType CreateHousingFromMachineCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, MachineOperation cI)
        {
            try
            {
                HousingType housingType = new HousingType();
                housingType.ReferenceSide =
                    LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                        cI.Position);
                housingType.LengthMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                housingType.Length =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CutLenght, DocH.CurrentProjectDocument, 1);
                housingType.LengthOrientation = LeftCenterRightEnumerationType.Center;
                housingType.Width =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CutWidth, DocH.CurrentProjectDocument, 1);
                if (cI.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.DrillCut90Opening ||
                    cI.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.DrillCut0Opening)
                {
                    housingType.WidthOrientation = LeftCenterRightEnumerationType.Center;
                }
                else
                {
                    housingType.WidthOrientation = LeftCenterRightEnumerationType.Right;
                }

                housingType.CrossMeas1 =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CrossMeas1, DocH.CurrentProjectDocument, 1);
                housingType.CrossMeas2 =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CutDepth, DocH.CurrentProjectDocument, 1);
                housingType.Angle =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                        cI.Angle, DocH.CurrentProjectDocument, 1);
                housingType.Bevel =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                        cI.Bevel, DocH.CurrentProjectDocument, 1);
                return housingType;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a housing with both length and width centred. Every value is read through a cast
        /// to SeatCut, so a housing cut that is not a seat cut, or a null cut, throws and the
        /// method returns null.
        /// </summary>
        private HousingType CreateHousing(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.HousingCut cI)
        {
            try
            {
                return new HousingType()
                {
                    ReferenceSide = LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).Position),
                    LengthMeas = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                    Length = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).CutLenght, DocH.CurrentProjectDocument, 1),
                    LengthOrientation = LeftCenterRightEnumerationType.Center,
                    Width = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).CutWidth, DocH.CurrentProjectDocument, 1),
                    WidthOrientation = LeftCenterRightEnumerationType.Center,
                    CrossMeas1 = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).DistanceFromReferenceSide, DocH.CurrentProjectDocument, 1),
                    CrossMeas2 = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).CutDepth, DocH.CurrentProjectDocument, 1),
                    Angle = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).Angle, DocH.CurrentProjectDocument, 1),
                    Bevel = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).Bevel, DocH.CurrentProjectDocument, 1),
                    Rotation = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(((LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.SeatCut)cI).RotationAngle, DocH.CurrentProjectDocument, 1)
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a housing for an opening. It differs from the machine operation version in taking
        /// the first cross measure from the distance to the reference side and in setting rotation;
        /// since CreatePart only calls it for drill openings at 0 and 90 degrees and rectangular
        /// openings, the first two get centred width and rectangular openings right-aligned width.
        /// </summary>
        private HousingType CreateRectOpening(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.RectHoleCut cI)
        {
            try
            {
                HousingType housingType = new HousingType();
                housingType.ReferenceSide =
                    LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                        cI.Position);
                housingType.LengthMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                housingType.Length =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CutLenght, DocH.CurrentProjectDocument, 1);
                housingType.LengthOrientation = LeftCenterRightEnumerationType.Center;
                housingType.Width =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CutWidth, DocH.CurrentProjectDocument, 1);
                if (cI.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.DrillCut90Opening ||
                    cI.Type == LanmeNo.GeometryAnalyzer.Enums.CutType.DrillCut0Opening)
                {
                    housingType.WidthOrientation = LeftCenterRightEnumerationType.Center;
                }
                else
                {
                    housingType.WidthOrientation = LeftCenterRightEnumerationType.Right;
                }

                housingType.CrossMeas1 =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.DistanceFromReferenceSide, DocH.CurrentProjectDocument, 1);
                housingType.CrossMeas2 =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                        cI.CutDepth, DocH.CurrentProjectDocument, 1);
                housingType.Angle =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                        cI.Angle, DocH.CurrentProjectDocument, 1);
                housingType.Bevel =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                        cI.Bevel, DocH.CurrentProjectDocument, 1);
                housingType.Rotation =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                        cI.Rotation, DocH.CurrentProjectDocument, 1);
                return housingType;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a hip and ridge cut from a machine operation. The cut's own angle goes to the
        /// slot chosen by its face side, and a combined cut, when present, fills the slot chosen by
        /// its own face side. The hip height is the second cross measure and the cross measure is
        /// the cut depth, both with the other rounding converter. Any exception returns null.
        /// </summary>
        private HundeggerScValueObject.HipRidgeCutType CreateHipRidgeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.MachineOperation cI)
        {
            try
            {
                var hipRidgeCutType = new HipRidgeCutType();
                hipRidgeCutType.ReferenceSide = LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position);

                SetHipRidgeCutSideAngle(hipRidgeCutType, cI.CutFaceSide,
                LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                    cI.Angle, DocH.CurrentProjectDocument, 1));
                if (cI.CombinedCut != null)
                {
                    SetHipRidgeCutSideAngle(hipRidgeCutType, cI.CombinedCut.CutFaceSide,
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.CombinedCut.Angle, DocH.CurrentProjectDocument, 1));
                }
                hipRidgeCutType.HipHeight = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(
                    cI.CrossMeas2,
                    DocH.CurrentProjectDocument, true, true);
                hipRidgeCutType.CrossMeas =
                    LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(cI.CutDepth,
                        DocH.CurrentProjectDocument, true, true);
                return hipRidgeCutType;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a hip and ridge cut from a rip cut: its angle becomes the first angle, the second
        /// angle is 0, the hip height is the distance from the reference side and the cross measure
        /// is the rip depth. Any exception returns null.
        /// </summary>
        private HundeggerScValueObject.HipRidgeCutType CreateHipRidgeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.RipCut cI)
        {
            try
            {
                return new HipRidgeCutType()
                {
                    ReferenceSide = LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                    Angle1 =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Angle, DocH.CurrentProjectDocument, 1),
                    Angle2 = 0,
                    HipHeight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(
                            cI.DistanceFromReferenceSide, DocH.CurrentProjectDocument, true, true),
                    CrossMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRounding(cI.Depth,
                            DocH.CurrentProjectDocument, true, true),
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// A face side of South writes the second angle; every other side writes the first. When
        /// the main cut and the combined cut report the same side, the second call overwrites the
        /// first value.
        /// </summary>
        void SetHipRidgeCutSideAngle(HipRidgeCutType sawCut,
            LanmeNo.Geometry.PositionSide cutFaceSide,
            double angle)
        {
            if (cutFaceSide == LanmeNo.Geometry.PositionSide.South)
            {
                sawCut.Angle2 = angle;
            }
            else
            {
                sawCut.Angle1 = angle;
            }
        }

        /// <summary>
        /// Builds a valley rafter birds mouth. The cut's orientation is parsed into the part end
        /// enum by its text; if that fails, nothing is filled and the method returns null, so the
        /// cut is skipped. Angles become degrees and distances millimetres; the cross measure is
        /// the distance of the cut centre from the right side. Any exception returns null.
        /// </summary>
        private HundeggerScValueObject.ValleyRafterBirdsmouthType CreateValleyRafterBirdsmouth(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BirdMouthHipValley cI)
        {
            try
            {
                HundeggerScValueObject.ValleyRafterBirdsmouthType valleyRafterBirdsmouthType = new ValleyRafterBirdsmouthType();
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    valleyRafterBirdsmouthType.ReferenceSide =
                        LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position);
                    valleyRafterBirdsmouthType.RidgeOrientation = parseresult;
                    valleyRafterBirdsmouthType.Bevel =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel,
                            DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.AngleLeft =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.AngleLeft, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.AngleRight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.AngleRight, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.CrossMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.CutCenterDistanceFromRightSide, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.HipHeight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.RidgeHeight, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.BirdsmouthDepthPlumb =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.BMPlumbDepth, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.PurlinWidthLeft =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.PurlinLeft, DocH.CurrentProjectDocument, 1);
                    valleyRafterBirdsmouthType.PurlinWidthRight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.PurlinRight, DocH.CurrentProjectDocument, 1);
                    return valleyRafterBirdsmouthType;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Same mapping as the valley rafter version, written to the sloping birds mouth type, with
        /// relief cutting set to No.
        /// </summary>
        private HundeggerScValueObject.SlopingBirdsmouthType CreateSlopingBirdsmouth(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BirdMouthHipValley cI)
        {
            try
            {
                SlopingBirdsmouthType slopingBirdsmouthType = new SlopingBirdsmouthType();
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    slopingBirdsmouthType.ReferenceSide =
                        LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position);
                    slopingBirdsmouthType.RidgeOrientation = parseresult;
                    slopingBirdsmouthType.Bevel =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel,
                            DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.AngleLeft =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.AngleLeft, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.AngleRight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.AngleRight, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.CrossMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.CutCenterDistanceFromRightSide, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.HipHeight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.RidgeHeight, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.BirdsmouthDepthPlumb =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.BMPlumbDepth, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.PurlinWidthLeft =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.PurlinLeft, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.PurlinWidthRight =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.PurlinRight, DocH.CurrentProjectDocument, 1);
                    slopingBirdsmouthType.ReliefCut = ReliefCutEnumerationType.No;
                    return slopingBirdsmouthType;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a V cut when the orientation text parses into the part end enum, otherwise
        /// returns null. The side comes from the cut's first reference side and the second cross
        /// measure from the cut centre's distance to the right side. Any exception returns null.
        /// </summary>
        private HundeggerScValueObject.VCutType CreateVCutType(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.VCutOperation cI)
        {
            try
            {
                HundeggerScValueObject.VCutType vcutType = new VCutType();
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    vcutType.ReferenceSide =
                        LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(
                            cI.ReferenceSide1);
                    vcutType.Orientation = parseresult;
                    vcutType.Bevel1 = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel1, DocH.CurrentProjectDocument, 1);
                    vcutType.Bevel2 = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Bevel2, DocH.CurrentProjectDocument, 1);
                    vcutType.Angle1 =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Angle1, DocH.CurrentProjectDocument, 1);
                    vcutType.Angle2 =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Angle2, DocH.CurrentProjectDocument, 1);
                    vcutType.CrossMeas1 =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.CrossMeas1, DocH.CurrentProjectDocument, 1);
                    vcutType.CrossMeas2 =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.CutCenterDistanceFromRightSide, DocH.CurrentProjectDocument, 1);
                    vcutType.LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                    return vcutType;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a dovetail tenon from a tenon found on a dovetail mortise detail; the length
        /// comes from the cut length. It returns null when the orientation does not parse or
        /// anything throws.
        /// </summary>
        private HundeggerScValueObject.DovetailTenonType CreateDovetailMortiseTenonTypeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonFromDovetailMortiseDetail cI)
        {
            try
            {
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    return new DovetailTenonType()
                    {
                        Orientation = parseresult,
                        ReferenceSide =
                            LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                        Offset = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Offset, DocH.CurrentProjectDocument, 1),
                        LengthMeas =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                        CrossMeas =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.CrossMeas, DocH.CurrentProjectDocument, 1),
                        Depth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Depth, DocH.CurrentProjectDocument, 1),
                        MiddlePlane =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.MiddlePlane, DocH.CurrentProjectDocument, 1),
                        Angle =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Angle, DocH.CurrentProjectDocument, 1),
                        Bevel =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Bevel, DocH.CurrentProjectDocument, 1),
                        Rotation =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Rotation, DocH.CurrentProjectDocument, 1),
                        Cone = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Cone, DocH.CurrentProjectDocument, 1),
                        Length =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.CutLength, DocH.CurrentProjectDocument, 1),
                        Width = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Width, DocH.CurrentProjectDocument, 1)
                    };
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Same field set as the mortise-detail variant above, with the length taken from the
        /// tenon's Length instead of a cut length.
        /// </summary>
        private HundeggerScValueObject.DovetailTenonType CreateDovetailTenonTypeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.DovetailTenon cI)
        {
            try
            {
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    return new DovetailTenonType()
                    {
                        Orientation = parseresult,
                        ReferenceSide =
                            LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                        Offset =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.Offset, DocH.CurrentProjectDocument, 1),
                        LengthMeas =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                        CrossMeas =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.CrossMeas, DocH.CurrentProjectDocument, 1),
                        Depth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Depth, DocH.CurrentProjectDocument, 1),
                        MiddlePlane =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.MiddlePlane, DocH.CurrentProjectDocument, 1),
                        Angle =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Angle, DocH.CurrentProjectDocument, 1),
                        Bevel =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Bevel, DocH.CurrentProjectDocument, 1),
                        Rotation =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Rotation, DocH.CurrentProjectDocument, 1),
                        Cone = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Cone, DocH.CurrentProjectDocument, 1),
                        Length =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.Length, DocH.CurrentProjectDocument, 1),
                        Width = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Width, DocH.CurrentProjectDocument, 1)
                    };
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a tenon when the orientation text parses. The corner radius is written but only
        /// marked as specified when the converted shape is Radius, which ConvertToTenonShape gives
        /// for a concave shape. The back cut is taken from the tenon's offset. Otherwise, or on any
        /// exception, the method returns null.
        /// </summary>
        private TenonType CreateTenonTypeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.Tenon cI)
        {
            try
            {
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    TenonType tenonType = new TenonType()
                    {
                        Orientation = parseresult,
                        ReferenceSide =
                            LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                        Shape = ConvertToTenonShape(cI.Shape),
                        CornerRadius = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Radius, DocH.CurrentProjectDocument, 1),
                    };
                    tenonType.CornerRadiusSpecified = tenonType.Shape == CornerEnumerationType.Radius;

                    tenonType.BackCut = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Offset, DocH.CurrentProjectDocument, 1);
                    tenonType.LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1);
                    tenonType.CrossMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CrossMeas, DocH.CurrentProjectDocument, 1);
                    tenonType.Depth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Depth, DocH.CurrentProjectDocument, 1);
                    tenonType.Angle =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Angle, DocH.CurrentProjectDocument, 1);
                    tenonType.Bevel =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Bevel, DocH.CurrentProjectDocument, 1);
                    tenonType.Rotation =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Rotation, DocH.CurrentProjectDocument, 1);
                    tenonType.Length =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.Length, DocH.CurrentProjectDocument, 1);
                    tenonType.Width =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.Width, DocH.CurrentProjectDocument, 1);
                    return tenonType;
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Maps the parsed tenon shape: concave gives radius corners, convex gives square corners,
        /// and every other value, including None, gives round corners.
        /// </summary>
        private HundeggerScValueObject.CornerEnumerationType ConvertToTenonShape(TenonShape cIShape)
        {
            switch (cIShape)
            {
                case TenonShape.Concave:
                    return CornerEnumerationType.Radius;
                case TenonShape.Convex:
                    return CornerEnumerationType.Square;
                default:
                    return CornerEnumerationType.Round;
            }
        }

        /// <summary>
        /// Builds an arched profile contour when the orientation parses. The angle comes from the
        /// pitch, and the first arc is Yes only when the start arch text is "concave" in any letter
        /// case; a null start arch text throws and the method returns null. The arc count is copied
        /// as is.
        /// </summary>
        private HundeggerScValueObject.ProfileContourType CreateProfileContourTypeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.ProfileArchCotour cI)
        {
            try
            {
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    return new ProfileContourType()
                    {
                        Orientation = parseresult,
                        ReferenceSide =
                            LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                        LengthMeas =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                        ContourLength =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.ContourLegth, DocH.CurrentProjectDocument, 1),
                        Angle =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Pitch, DocH.CurrentProjectDocument, 1),
                        StartDepth =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.StartingDepth, DocH.CurrentProjectDocument, 1),
                        EndDepth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.EndDepth, DocH.CurrentProjectDocument, 1),
                        StartOffset =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.BeginHeel, DocH.CurrentProjectDocument, 1),
                        EndOffset = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.EndHeel, DocH.CurrentProjectDocument, 1),
                        CenterOffset =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.MiddleStep, DocH.CurrentProjectDocument, 1),
                        OffsetDepth =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.OffsetDepth, DocH.CurrentProjectDocument, 1),
                        FirstArc = cI.StartArch.ToLower() == "concave"
                            ? FirstArcEnumerationType.Yes
                            : FirstArcEnumerationType.No,
                        ArcQuantity = cI.NumberArches
                    };
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a brace shoulder when the orientation parses. SplinterFree is the inverse of the
        /// cut's flag: a true flag gives False and a false flag gives True. Otherwise, or on any
        /// exception, the method returns null.
        /// </summary>
        private HundeggerScValueObject.BraceShoulderType CreateBraceShoulderTypeCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam analyzedBeamParsedBeam, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.BraceShoulder cI)
        {
            try
            {
                var parseresult = PartEndEnumerationType.Right;
                if (Enum.TryParse<PartEndEnumerationType>(cI.Orientation.ToString(), out parseresult))
                {
                    return new BraceShoulderType()
                    {
                        Orientation = parseresult,
                        ReferenceSide =
                            LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                        LengthMeas =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                        Angle =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                                cI.Angle, DocH.CurrentProjectDocument, 1),
                        Depth1 =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.Depth1, DocH.CurrentProjectDocument, 1),
                        Depth2 =
                            LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                                cI.Depth2, DocH.CurrentProjectDocument, 1),
                        SplinterFree = cI.SplinterFree ? HHBooleanType.False : HHBooleanType.True,
                    };
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Builds a dovetail mortise: the cross measure comes from the cut's offset and the
        /// reference edge is copied straight from the cut. Any exception returns null.
        /// </summary>
        private HundeggerScValueObject.DovetailMortiseType CreateDovtailMortiseCut(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.DovetailMortise cI)
        {
            try
            {
                return new DovetailMortiseType()
                {
                    ReferenceSide =
                        LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts.CutParsingHelperUtils.GetRederenceSide(cI.Position),
                    LengthMeas =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.DistanceFromStart1, DocH.CurrentProjectDocument, 1),
                    CrossMeas = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.Offset, DocH.CurrentProjectDocument, 1),
                    Depth = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutDepth, DocH.CurrentProjectDocument, 1),
                    AddDepth =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                            cI.AddDepth, DocH.CurrentProjectDocument, 1),
                    MiddlePlane = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.MiddlePlane, DocH.CurrentProjectDocument, 1),
                    ReferenceEdge = cI.ReferenceEdge,
                    Rotation =
                        LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(
                            cI.Rotation, DocH.CurrentProjectDocument, 1),
                    Width = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(cI.CutWidth, DocH.CurrentProjectDocument, 1),
                    Cone = LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToDecimalDegreesFromApiWithRoundingSpecified(cI.Cone, DocH.CurrentProjectDocument, 1)
                };
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Picks the marking rule set for the beam's element in a fixed order: plates, then studs,
        /// then wood details, each only when its rule marks members. It returns null when there is
        /// no marking configuration, no rule applies, or anything throws.
        /// </summary>
        private List<HHTextType> CreateBeamLabelMarking(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                if (frameAnalyzerConfig?.MarkingConfig != null)
                {
                    if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsPlateByContains(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)beamM)?.E) &&
                        frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM,
                            frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules);
                    }
                    else if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)beamM)?.E) &&
                             frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM,
                            frameAnalyzerConfig.MarkingConfig.StudsMarkingRules);
                    }
                    else if (LanmeNo.CncWood.Utils.TotalFrameHelperUtils.IsDetail(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)beamM)?.E) &&
                             frameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules.CommonNamingRule.MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM,
                            frameAnalyzerConfig.MarkingConfig.WoodenDetailsMarkingRules);
                    }
                }
            }
            catch
            {
            }


            return null;
        }

        /// <summary>
        /// Builds the name labels for one beam from a marking rule. Labels sit across the beam at
        /// half of b() on the rule's marking side; along the beam they go at the offset (left
        /// aligned), at half the length (centred), at length minus offset (right aligned), or at
        /// both ends. For example, length 10 and offset 0.5 put an end label at 9.5, in API units.
        /// It returns null when the mark name is blank or the placement matches no case.
        /// </summary>
        private List<HHTextType> CreateBeamLabelMarking(LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedBeam beamM, LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.CNCMarkingRule rules)
        {
            var markName = rules.GenerateMarkName(((LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.IParsedElement)beamM)?.E);
            if (!string.IsNullOrWhiteSpace(markName))
            {
                var side = GetMarkReferenceSide(rules.CommonNamingRule.MarkingSide);
                var offset = rules.MarkNamingRule.TextPositioningRule.TextPositionOffset;
                if (rules.MarkNamingRule.TextPositioningRule.TextPlacement ==
                    TextPositioningType.Start)
                {
                    HHTextType startLabel = CreateTextType(offset,
                        beamM.b() / 2, side, markName,
                        rules.MarkNamingRule.TextPositioningRule.TextFontSize,
                        TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Left);
                    if (startLabel != null)
                    {
                        return new List<HHTextType>() { startLabel };
                    }
                }
                else if (rules.MarkNamingRule.TextPositioningRule.TextPlacement ==
                         TextPositioningType.Center)
                {
                    HHTextType startLabel = CreateTextType(beamM.L_by_Solids / 2,
                        beamM.b() / 2, side, markName,
                        rules.MarkNamingRule.TextPositioningRule.TextFontSize,
                        TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Center);
                    if (startLabel != null)
                    {
                        return new List<HHTextType>() { startLabel };
                    }
                }
                else if (rules.MarkNamingRule.TextPositioningRule.TextPlacement ==
                         TextPositioningType.End)
                {
                    HHTextType startLabel = CreateTextType(beamM.L_by_Solids - offset,
                        beamM.b() / 2, side, markName,
                        rules.MarkNamingRule.TextPositioningRule.TextFontSize,
                        TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Right);
                    if (startLabel != null)
                    {
                        return new List<HHTextType>() { startLabel };
                    }
                }
                else if (rules.MarkNamingRule.TextPositioningRule.TextPlacement ==
                         TextPositioningType.Both)
                {
                    // The both-ends placement builds two labels and returns whichever of them
                    // exist, which may be an empty list.
                    HHTextType startLabel = CreateTextType(offset,
                        beamM.b() / 2, side, markName,
                        rules.MarkNamingRule.TextPositioningRule.TextFontSize,
                        TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Left);
                    HHTextType endLabel = CreateTextType(beamM.L_by_Solids - offset,
                        beamM.b() / 2, side, markName,
                        rules.MarkNamingRule.TextPositioningRule.TextFontSize,
                        TextPlacementEnumerationType.Center, LeftCenterRightEnumerationType.Right);
                    List<HHTextType> ret = new List<HHTextType>();
                    if (startLabel != null)
                    {
                        ret.Add(startLabel);
                    }

                    if (endLabel != null)
                    {
                        ret.Add(endLabel);
                    }

                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// Maps a configured side to a reference side number: SideOne gives 2, SideTwo 4,
        /// BottomSide 1, TopSide 3, and any other value 2.
        /// </summary>
        private int GetMarkReferenceSide(LayoutMarkingSideEnum configMarkSide)
        {
            var refrenceSide = 2;
            if (configMarkSide == LayoutMarkingSideEnum.SideOne ||
                configMarkSide == LayoutMarkingSideEnum.SideTwo)
            {
                refrenceSide = configMarkSide == LayoutMarkingSideEnum.SideOne
                    ? 2
                    : 4;
            }
            else if (configMarkSide == LayoutMarkingSideEnum.BottomSide ||
                     configMarkSide == LayoutMarkingSideEnum.TopSide)
            {
                refrenceSide = configMarkSide == LayoutMarkingSideEnum.BottomSide
                    ? 1
                    : 3;
            }

            return refrenceSide;
        }

        /// <summary>
        /// Builds a text operation with both measures converted from API units to millimetres. The
        /// text direction is Normal on every side, and placement and cross measure are always
        /// marked as specified. Alignment defaults to right when the caller gives none.
        /// </summary>
        private HundeggerScValueObject.HHTextType CreateTextType(double lengthMeas, double crossMeas, int referenceSide,
            string text, FontSizeEnumerationType fontSizeEnum, TextPlacementEnumerationType textPlacementEnum,
            LeftCenterRightEnumerationType textAlignement = LeftCenterRightEnumerationType.Right)
        {
            var hhTextType = new HHTextType();
            hhTextType.ReferenceSide = referenceSide;
            hhTextType.LengthMeas =
                LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(
                    lengthMeas, DocH.CurrentProjectDocument, 1);
            hhTextType.Text = text;
            hhTextType.TextAlignment = textAlignement;
            if (referenceSide == 2 ||
                referenceSide == 3)
            {
                hhTextType.TextDirection = TextDirectionEnumerationType.Normal;
            }
            else
            {
                hhTextType.TextDirection = TextDirectionEnumerationType.Normal;
            }

            hhTextType.FontSize = fontSizeEnum;
            hhTextType.TextPlacement = textPlacementEnum;
            hhTextType.TextPlacementSpecified = true;
            hhTextType.CrossMeasSpecified = true;
            hhTextType.CrossMeas =
                LanmeNo.Revit.UnitUtilities.MyUnit.ConvertToMillimetersFromApiWithRoundingSpecified(crossMeas,
                    DocH.CurrentProjectDocument, 1);
            return hhTextType;
        }
        #endregion

        #region Persistance
        /// <summary>
        /// Writes every queued job and returns true when at least one file was written and found
        /// afterwards. For each job the folder comes from the configuration's folder creator. When
        /// that folder exists, the file name is made valid, combined with the folder, checked for
        /// path length, serialized to XML and logged. A named folder that does not exist produces a
        /// warning box; a blank folder is skipped silently. Jobs stay in the queue after writing.
        /// </summary>
        public bool PersistData()
        {
            bool wasSuccess = false;
            // The logger is initialised once per call, before any written path is recorded.
            LanmeNo.Revit.Extentions.Common.LoggerByDataTable.Init();
            foreach (var job in JobsForPersistance)
            {
                string folderPath = _fileNameAndFolderCachedProvider.Provide(job.Item2).FolderCreator.Create();
                if (!string.IsNullOrWhiteSpace(folderPath)
                    &&
                    Directory.Exists(folderPath))
                {
                    // The stored name is passed through FileNameUtils to get a valid file name
                    // before it is combined with the folder path.
                    var fileNameFixed = FileNameUtils.FixFileNameValid(job.Item1);
                    var fPath = System.IO.Path.Combine(folderPath, fileNameFixed);
                    // Only paths that pass the length check are written; others are skipped
                    // without a message here.
                    if (LanmeNo.Utilities.InputOutputUtilities.CheckFilePathLength(fPath, true))
                    {
                        LanmeNo.Revit.Extentions.Utilities.Serializer.SerializeXml(job.Item3, fPath);
                        // Success is counted only when the file is found after serialization, and
                        // only those paths are logged.
                        if (LanmeNo.Utilities.InputOutputUtilities.FileExists(fPath))
                        {
                            wasSuccess = true;
                            LanmeNo.Revit.Extentions.Common.LoggerByDataTable.WriteLine(fPath);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(folderPath) && !Directory.Exists(folderPath))
                {
                    // The progress display is hidden before the modal warning is shown, and the
                    // warning names the missing folder; this happens once for each job whose
                    // folder is missing.
                    LanmeNo.Revit.Extentions.Utilities.ProgressUtilities.Hide(false);
                    MessageBox.Show(
                        string.Format(
                            Localization.GetString("messageCustomFolderNotFoundRunConfig"),
                            folderPath),
                        Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                }
            }

            return wasSuccess;
        }

        #endregion
    }
}
