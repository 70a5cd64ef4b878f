/*
 * Turns parsed wall frames into semicolon-separated CNC text files in two phases.
 * FormatDataForPersistance builds one Wup per parsed host and queues (file name, Wup) jobs in
 * JobsForPersistance. It can then merge walls into one file, split files by a component parameter
 * value, and apply a frame translation, each step replacing the queued jobs. PersistData then
 * writes every queued pair into the folder the cached provider creates, through
 * WriteLayerInfoToFile, WriteComponent and WriteModuleComponent, while CorrectNameIfNeeded and
 * GetNameByElementIdNameType rename components from configuration. FormatDataForPersistance must
 * run before PersistData, and JobsForPersistance is never emptied by PersistData, so a second
 * PersistData call writes the same jobs again.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Ac.Mui;
using System;
using Ac.ExtensionsApp;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// ICncFormat implementation whose file content comes from Wup records plus the header lines
    /// written in PersistData.
    /// </summary>
    public class WupFormat : ICncFormat
    {
        /// <summary>
        /// Supplies the Revit document, the UI application whose version name goes into the header,
        /// the project file name, and the document used for millimetre conversion.
        /// </summary>
        private DocumentContainer _docH { get; set; }
        /// <summary>
        /// Each inner list is one job of (file name, Wup) pairs. A Wup can carry several walls in
        /// its Frames list when walls were merged into one file.
        /// </summary>
        private List<List<(string, Wup)>> JobsForPersistance { get; set; } = new List<List<(string, Wup)>>();
        /// <summary>
        /// Resolved per FrameAnalyzerConfig to get the file name generator used while formatting
        /// and the folder creator used while writing.
        /// </summary>
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider { get; set; }

        public WupFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            _docH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
        }

        /// <summary>
        /// Returns true when at least one job is queued after all steps. Null or empty input skips
        /// the building block, but the split and translation blocks below still run over any jobs
        /// queued by earlier calls on this instance.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            if (!parsedFrames.IsNullOrEmptyIList())
            {
                var wallsForPersisting = new List<(string, Wup)>();

                foreach (var host in parsedFrames)
                {
                    // ExportedFrom, ProjectName, WallPanelName and ElementDesignation are used as
                    // composite format strings here, so their current values on the new Wup act as
                    // templates that string.Format fills in.
                    var analyzedWall = new Wup(_docH);
                    analyzedWall.BP = host.BP;
                    // With only one host, MergeSidingTrimmingLine is switched off on the config
                    // object reached through the host, before that object is assigned to the Wup
                    // on the next line, so the Wup sees the flag as false.
                    if (parsedFrames.Count == 1)
                    {
                        host.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.MergeSidingTrimmingLine = false;
                    }
                    analyzedWall.FrameAnalyzerConfig = host.Frame.FrameAnalyzerConfig;
                    analyzedWall.ParsedHost = host;
                    // FrameLayers starts empty here; the layer reads in the later steps see
                    // whatever CreateComponents leaves in it.
                    analyzedWall.FrameLayers = new List<HostLayer>();
                    analyzedWall.ExportedFrom = string.Format(analyzedWall.ExportedFrom, _docH.UiApp.Application.VersionName);
                    analyzedWall.ProjectName = string.Format(analyzedWall.ProjectName, _docH.CurrentProjectFileNameWithoutExtension);
                    analyzedWall.HostName =
                        host.Frame.GetHostElement()
                            .GetFM_SortMark(true);
                    analyzedWall.WallPanelName = string.Format(analyzedWall.WallPanelName, host.Frame.GetHostElement().GetFM_SortMark(true));
                    analyzedWall.ElementDesignation = string.Format(analyzedWall.ElementDesignation, Wup.DefineElementDesignation(host.Frame.GetHostElement()));
                    analyzedWall.PanelNameCombined = host.Frame.GetHostElement().Get_FMSortMark();
                    // lx, ly and lz are the bounding length, bounding height and summed thickness
                    // of all layers in API units; PersistData converts them to millimetres for the
                    // dimensions record.
                    analyzedWall.lx = host.BoundingL;
                    analyzedWall.ly = host.BoundingH;
                    analyzedWall.lz = host.GetAllLayersThickness(true);
                    // Corner points of the planes that meet the back plane are computed for both
                    // the Wup and the host, so later code reading either one finds the same set.
                    analyzedWall.CornerPoints = host.BP.GetCornerPointsOfPlanesIntersectingPlane(host.BP.Back);
                    host.CornerPoints = host.BP.GetCornerPointsOfPlanesIntersectingPlane(host.BP.Back);

                    analyzedWall.CreateComponents(host);

                    // The name comes from the file name provider for this host's own config, so
                    // walls with different configs can get differently built names.
                    var fileName = _fileNameAndFolderCachedProvider.Provide(host.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(host);
                    // A single wall lists only itself in Frames, so the writer's loop over Frames
                    // treats single and merged walls the same way.
                    analyzedWall.Frames = new List<Wup>() { analyzedWall };
                    wallsForPersisting.Add((fileName, analyzedWall));
                }
                // Rotated-plate nailing layers are only balanced across walls when there are at
                // least two walls to compare.
                if (wallsForPersisting.Count > 1)
                {
                    AddRotatedPlatesNailingLayerIfInAnyFrame(wallsForPersisting);
                }
                // The per-wall job is queued first; the merge step below can clear it and queue a
                // merged job in its place.
                JobsForPersistance.Add(wallsForPersisting);
                // Merging happens only when at least one host asks for JointToOneFile and more
                // than one wall was built. Example: three hosts, one of them with JointToOneFile,
                // end as one merged job per separation group; a single host is never merged.
                if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) && wallsForPersisting.Count > 1)
                {
                    // Trimming lines are merged if any host's config asks for it, not only the
                    // config of the main Wup.
                    var mergeSidingTrimmingLine = parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.MergeSidingTrimmingLine);
                    //1. Remove all other jobs.
                    //2. Rearange one job others jointed to one job.
                    var wups = JobsForPersistance[0].Select(x => x.Item2).ToList();
                    // wupMain is the first Wup whose config has JointToOneFile; its config
                    // supplies the file name provider and the assembly station options for every
                    // group below.
                    var wupMain = wups.Find(x => x.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile);
                    // Clearing drops the per-wall job queued above, so only the merged groups stay
                    // queued.
                    JobsForPersistance.Clear();
                    var folderWallsForPersisting = new List<(string, Wup)>();
                    // Yields one group per value of the frame separation parameter, or a single
                    // group holding all walls when no such parameter is set.
                    foreach (var group in GroupWallsBySeparationParam(wups))
                    {
                        var fileName =
                            _fileNameAndFolderCachedProvider.Provide(wupMain.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(group.Item2.Select(x => x.ParsedHost).ToList());

                        var clearSpacing = wupMain.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ClearSpacing;
                        // The first Wup of each group becomes the main frame and is given the
                        // whole group together with the plate, marking, trimming line and spacing
                        // options.
                        group.Item2[0].JoinMainFrame(_docH.Doc,
                                                     group.Item2,
                                                     wupMain.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.ConnectTopBottomPlates,
                                                     wupMain.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.MarkPlateCuts,
                                                     mergeSidingTrimmingLine, clearSpacing);
                        // Sort marks are joined with underscores in group order, for example marks
                        // W1, W2 and W3 give the panel name W1_W2_W3.
                        var stringBuilder = new System.Text.StringBuilder();
                        for (var index = 0; index < group.Item2.Count; index++)
                        {
                            var wupItem = group.Item2[index];
                            stringBuilder.Append(wupItem.ParsedHost.Frame.GetHostElement().GetFM_SortMark(true));

                            if (index != group.Item2.Count - 1)
                                stringBuilder.Append("_");

                        }

                        group.Item2[0].PanelNameCombined = stringBuilder.ToString();
                        // The group's first Wup carries the whole group in Frames, so the writer
                        // emits each wall of the group one after the other into the same file.
                        group.Item2[0].Frames = group.Item2;
                        folderWallsForPersisting.Add((fileName, group.Item2[0]));
                    }

                    JobsForPersistance.Add(folderWallsForPersisting);
                }
            }

            {//1312 separate export files panel by parameter value
                // This block splits files by a component parameter. It runs only when jobs are
                // queued and some host has a SeparateFilesParameter whose code is not labelNone.
                if (JobsForPersistance.Any() && parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter != null &&
                                                                     x.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter.mlCode != "labelNone"))
                {
                    // The parameter of the first host that sets one is used for the splitting of
                    // every job.
                    ParameterInfoBase parameterInfo = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter != null &&
                                                                             x.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter.mlCode != "labelNone")
                                                                  .Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter;
                    var newJobsForPersisting = new List<List<(string wallFileName, Wup wup)>>();

                    var fileNames = new List<string>();

                    foreach (var wupJobInfo in JobsForPersistance) //если джобы уже распределены по группам по парам., то добавляем деление по парам.
                    {
                        // Each old job becomes one new job holding one entry per distinct
                        // parameter value found in its walls.
                        var newJobsForPersistFile = new List<(string wallFileName, Wup wup)>();
                        foreach (var (wallFileName, wup) in wupJobInfo)
                        {
                            // Keys are the distinct parameter values of the components in this
                            // Wup's layers, in the order they are first met.
                            var keys = CollectKeys(wup, parameterInfo);

                            foreach (var key in keys)
                            {
                                List<HostLayer> collectedLayers = CollectLayersByGroupKey(wup, key);
                                // A key whose components give no layer yields no file.
                                if (!collectedLayers.IsNullOrEmptyIList())
                                {
                                    // The copy keeps the Wup's main data but only the layers
                                    // filtered by this key; each frame in Frames is copied and
                                    // filtered the same way, so merged walls split consistently.
                                    var wupCollected = wup.DublicateMainInfo();
                                    wupCollected.FrameLayers = collectedLayers;

                                    wupCollected.Frames = new List<Wup>();
                                    foreach (var frame in wup.Frames)
                                    {
                                        var collectedFrame = frame.DublicateMainInfo();
                                        collectedFrame.FrameLayers = CollectLayersByGroupKey(frame, key);
                                        wupCollected.Frames.Add(collectedFrame);
                                    }

                                    //update name
                                    var extension = Path.GetExtension(wallFileName);
                                    // The key is appended after an underscore, and a blank key
                                    // leaves the base name as it is.
                                    string jobFileName = Path.GetFileNameWithoutExtension(wallFileName);
                                    if (!string.IsNullOrWhiteSpace(key))
                                    {
                                        jobFileName = jobFileName + "_" + key;
                                    }

                                    // fileNames spans all jobs in this pass, so repeated names get
                                    // a counter: the first W1_A keeps its name, the second becomes
                                    // W1_A(2) and the third W1_A(3). The extension is added back
                                    // afterwards.
                                    fileNames.Add(jobFileName);
                                    var finedDuplicateCount = fileNames.FindAll(x => x == jobFileName).Count;
                                    if (finedDuplicateCount > 1)
                                        jobFileName = $"{jobFileName}({finedDuplicateCount})";

                                    jobFileName += extension;
                                    //Name formating
                                    newJobsForPersistFile.Add((jobFileName, wupCollected));
                                }
                            }
                        }

                        // Jobs in which no key produced layers are dropped instead of being kept
                        // as empty jobs.
                        if (!newJobsForPersistFile.IsNullOrEmptyIList())
                            newJobsForPersisting.Add(newJobsForPersistFile);
                    }
                    // The split result replaces the queued jobs completely.
                    JobsForPersistance = newJobsForPersisting;
                }
            }

            {// option for Frame in Config: rotate 90, split for 2 files
                // This block applies a frame translation when some host's config asks for one; the
                // value of the first such host is applied to every queued Wup.
                if (JobsForPersistance.Any() && parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameTranslation != FrameTranslationType.NoTranslation))
                {
                    FrameTranslationType frameTranslation = parsedFrames.Find(x => x.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameTranslation != FrameTranslationType.NoTranslation)
                                                                          .Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.FrameTranslation;
                    var newJobsForPersisting = new List<List<(string wallFileName, Wup wup)>>();

                    foreach (var wupJobInfo in JobsForPersistance) //если джобы уже распределены по группам по парам., то добавляем деление по парам.
                    {
                        var newJobsForPersistFile = new List<(string wallFileName, Wup wup)>();
                        foreach (var (wallFileName, wup) in wupJobInfo)
                        {
                            // TransformFrame returns the Wup that is stored in place of the
                            // original, while the file name stays unchanged.
                            var wupCollected = Wup.TransformFrame(wup, frameTranslation);

                            newJobsForPersistFile.Add((wallFileName, wupCollected));
                        }

                        if (!newJobsForPersistFile.IsNullOrEmptyIList())
                            newJobsForPersisting.Add(newJobsForPersistFile);
                    }

                    JobsForPersistance = newJobsForPersisting;
                }
            }

            return JobsForPersistance.Any();
        }


        /// <summary>
        /// Makes rotated-plates nailing layers consistent across the walls of one job. It returns
        /// early when no wall or every wall has such a layer. Otherwise it calls
        /// AddVoidRotatedPlatesNailingIfNone on every wall, with true when any wall has an exterior
        /// one and with false when any wall has an interior one, so both sides can be handled. Any
        /// exception ends the method without further changes.
        /// </summary>
        private void AddRotatedPlatesNailingLayerIfInAnyFrame(List<(string, Wup)> jobs)
        {
            try
            {
                // Nothing is needed when the walls already agree: either none of them or all of
                // them have a rotated-plates nailing layer.
                if (jobs.All(job => job.Item2.FrameLayers.All(layer => layer.LayerType != LayerDesignationType.RotatedPlatesNailing)) ||
                   jobs.All(job => job.Item2.FrameLayers.Any(layer => layer.LayerType == LayerDesignationType.RotatedPlatesNailing)))
                    return;

                if (jobs.Any(job => job.Item2.FrameLayers.Any(layer => layer.LayerType == LayerDesignationType.RotatedPlatesNailing && layer.IsExteriorFromCore)))
                {
                    jobs.ForEach(job => job.Item2.AddVoidRotatedPlatesNailingIfNone(true));
                }

                if (jobs.Any(job => job.Item2.FrameLayers.Any(layer => layer.LayerType == LayerDesignationType.RotatedPlatesNailing && !layer.IsExteriorFromCore)))
                {
                    jobs.ForEach(job => job.Item2.AddVoidRotatedPlatesNailingIfNone(false));
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Reads SeparateFilesByFrameParameter from the first wall that sets one other than
        /// labelNone, and groups all walls by that parameter's string value on their host element.
        /// LINQ GroupBy keeps groups in the order their keys first appear. Without such a
        /// parameter, or if any step throws, the result is one group with an empty key holding all
        /// walls.
        /// </summary>
        private List<(string, List<Wup>)> GroupWallsBySeparationParam(List<Wup> analyzedWalls)
        {
            var jobs = new List<(string, List<Wup>)>();

            try
            {
                var separateFilesParameter = analyzedWalls.Find(x => x.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.SeparateFilesByFrameParameter != null &&
                                                                     x.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.SeparateFilesByFrameParameter.mlCode != "labelNone")
                                                          ?.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.SeparateFilesByFrameParameter;
                if (separateFilesParameter != null)
                {
                    foreach (var group in analyzedWalls.GroupBy(
                                 x => LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(x.ParsedHost.Frame.GetHostElement(), separateFilesParameter))))
                    {
                        jobs.Add((group.Key, group.ToList()));
                    }

                    return jobs;
                }
            }
            catch (Exception)
            {
            }

            return new List<(string, List<Wup>)>() { ("", analyzedWalls) };
        }
        /// <summary>
        /// For each layer that has at least one component whose separation parameter value equals
        /// the key, returns a copy of the layer's main data holding just those components, keeping
        /// layer order. Layers with null Components count as not matching. If a step throws, the
        /// layers collected so far are returned.
        /// </summary>
        private List<HostLayer> CollectLayersByGroupKey(Wup wup, string key)
        {
            var result = new List<HostLayer>();

            try
            {
                foreach (var hostLayer in wup.FrameLayers)
                {
                    var hasOperationForParam = hostLayer.Components?.Any(component => LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(component.ComponentElement, wup.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter)) == key) ?? false;
                    if (hasOperationForParam)
                    {
                        var collectedHostLayer =
                            hostLayer
                                .DublicateMainInfo();
                        collectedHostLayer.Components = hostLayer.Components.FindAll(component => LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(component.ComponentElement, wup.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter)) == key);
                        result.Add(collectedHostLayer);
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
        /// <summary>
        /// Collects the distinct separation parameter values of all components with a non-null
        /// element across the Wup's layers, in first-seen order; a throwing step ends the scan and
        /// returns the values gathered so far.
        /// </summary>
        private List<string> CollectKeys(Wup wup, ParameterInfoBase separateFilesParameter)
        {
            var result = new List<string>();

            try
            {
                foreach (var hostLayer in wup.FrameLayers)
                {
                    foreach (var component in hostLayer.Components)
                    {
                        if (component.ComponentElement != null)
                        {
                            var key = LanmeNo.ElementUtils.ParameterUtilsAc.GetParameterValueString(ParameterInfoBase.GetParameter(component.ComponentElement, wup.ParsedHost.Frame.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.SeparateFilesParameter));
                            if (!result.Any(k => k == key))
                                result.Add(key);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }

        /// <summary>
        /// Writes each queued pair to the folder created for its own config and returns true if any
        /// target file exists after its write attempt. A folder path that is returned but missing
        /// triggers a warning for each such file, and a blank path skips the file silently.
        /// </summary>
        public bool PersistData()
        {
            bool result = false;
            // The logger is initialised once before writing, and every path that exists afterwards
            // is logged.
            LoggerByDataTable.Init(false, false, false);
            foreach (var cncFiles in JobsForPersistance)
            {
                foreach (var cncFile in cncFiles)
                {
                    string dirToSave = _fileNameAndFolderCachedProvider.Provide(cncFile.Item2.FrameAnalyzerConfig).FolderCreator.Create();
                    if (!string.IsNullOrWhiteSpace(dirToSave) && Directory.Exists(dirToSave))
                    {
                        // The name is passed through FixFileNameValid before it is joined to the
                        // folder path.
                        string formattedFileName = cncFile.Item1.FixFileNameValid();
                        var wallFile = Path.Combine(dirToSave, formattedFileName);
                        // The current culture is switched to invariant while writing so that
                        // numbers in the records do not depend on the user's locale, for example a
                        // decimal point instead of a comma; finally restores it even when writing
                        // throws.
                        var culture = CultureInfo.CurrentCulture;
                        try
                        {
                            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                            if (InputOutputUtilities.CheckFilePathLength(wallFile, true))
                            {
                                // Passing false to StreamWriter overwrites any file already at
                                // this path.
                                using (var wr = new StreamWriter(wallFile, false))
                                {
                                    wr.WriteLine(cncFile.Item2.Version);
                                    wr.WriteLine(string.Format(cncFile.Item2.OrderNumber, "UK")); //;Order-Number:;UK
                                    // The element designation record is left out when the host
                                    // element is a View or a FamilyInstance.
                                    if (!(cncFile.Item2.ParsedHost.Frame.GetHostElement() is Autodesk.Revit.DB.View) &&
                                        !(cncFile.Item2.ParsedHost.Frame.GetHostElement() is FamilyInstance))
                                    {
                                        wr.WriteLine(cncFile.Item2.ElementDesignation); //;Element-Designation;LAS 
                                    }
                                    // The element name record is filled with the file name without
                                    // its extension, so any suffix or counter added above also
                                    // appears inside the file.
                                    wr.WriteLine(string.Format(cncFile.Item2.ElementName, Path.GetFileNameWithoutExtension(wallFile)));
                                    // ExportInverted chooses the external view record; otherwise
                                    // the internal one is written.
                                    if (cncFile.Item2.FrameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportInverted)
                                    {
                                        wr.WriteLine(cncFile.Item2.ElementViewExternal);//;Element-View;GR
                                    }
                                    else
                                    {
                                        wr.WriteLine(cncFile.Item2.ElementViewInternal);//;Element-View;IN
                                    }
                                    // Dimensions are converted from API units to millimetres with
                                    // rounding before being formatted into the dimensions record,
                                    // followed by the fixed count 1.
                                    var lx = MyUnit.ConvertToMillimetersFromApiWithRounding(cncFile.Item2.lx, _docH.CurrentProjectDocument, true, true);
                                    var ly = MyUnit.ConvertToMillimetersFromApiWithRounding(cncFile.Item2.ly, _docH.CurrentProjectDocument, true, true);
                                    var lz = MyUnit.ConvertToMillimetersFromApiWithRounding(cncFile.Item2.lz, _docH.CurrentProjectDocument, true, true);
                                    wr.WriteLine(
                                                 string.Format(cncFile.Item2.ElementDimensions
                                                             , lx, ly, lz, 1)); //;"lx"/"ly"/"lz"/"anzahl";912;3097;140;1

                                    wr.WriteLine("TXT ---------------------------------------------------------------;");
                                    wr.WriteLine("TXT File Created by: \"PELRELIA\" CNC Exporter;");
                                    wr.WriteLine($"TXT Software: {CurrentPackage.Component.DisplayName} {CurrentPackage.Component.DisplayVersion};");
                                    wr.WriteLine(cncFile.Item2.ExportDate);
                                    wr.WriteLine("TXT ---------------------------------------------------------------;");
                                    wr.WriteLine("TXT Project Name: " + cncFile.Item2.FrameAnalyzerConfig.ExportConfig.ProjectNameValue + ";");
                                    wr.WriteLine("TXT Object Number: " + cncFile.Item2.FrameAnalyzerConfig.ExportConfig.ObjectNumberValue + ";");
                                    wr.WriteLine(cncFile.Item2.ProjectName);
                                    // A View host uses its own name as the panel type; other hosts
                                    // use their category name without its last character, for
                                    // example Walls gives Wall.
                                    if (cncFile.Item2.ParsedHost.Frame.GetHostElement() is Autodesk.Revit.DB.View)
                                    {
                                        wr.WriteLine("TXT Panel Type: " + cncFile.Item2.ParsedHost.Frame.GetHostElement().Name + ";");
                                    }
                                    else
                                    {
                                        wr.WriteLine("TXT Panel Type: " +
                                                     cncFile.Item2.ParsedHost.Frame.GetHostElement().Category.Name
                                                         .Substring(0, cncFile.Item2.ParsedHost.Frame.GetHostElement().Category.Name.Length - 1) +
                                                     ";");
                                    }

                                    wr.WriteLine("TXT Panel Name: " + cncFile.Item2.PanelNameCombined + ";");

                                    // Every frame's layers are written in turn; frames after the
                                    // first also get their own panel name line, while the first is
                                    // covered by the combined panel name above. Within a frame the
                                    // main layer comes first and the other layers follow in stored
                                    // order.
                                    for (int i = 0; i < cncFile.Item2.Frames.Count; i++)
                                    {
                                        if (i != 0 && !string.IsNullOrWhiteSpace(cncFile.Item2.Frames[i].WallPanelName))
                                        {
                                            wr.WriteLine(cncFile.Item2.Frames[i].WallPanelName);
                                        }

                                        var mainLayer = cncFile.Item2.Frames[i].FrameLayers
                                                               .Find(x => x.IsMain);
                                        if (mainLayer != null)
                                        {
                                            WriteLayerInfoToFile(cncFile.Item2.Frames[i].BP, wr, mainLayer,
                                                                 cncFile.Item2.FrameAnalyzerConfig);
                                        }

                                        foreach (var wL in cncFile.Item2.Frames[i].FrameLayers)
                                        {
                                            if (!wL.IsMain)
                                            {
                                                WriteLayerInfoToFile(cncFile.Item2.Frames[i].BP, wr, wL,
                                                                     cncFile.Item2.FrameAnalyzerConfig);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            CultureInfo.CurrentCulture = culture;
                        }

                        // Success is judged by whether the file exists after the attempt, so one
                        // written file is enough for PersistData to return true.
                        if (InputOutputUtilities.FileExists(wallFile))
                        {
                            result = true;
                            LoggerByDataTable.WriteLine(wallFile);
                        }
                    }
                    else if (!string.IsNullOrWhiteSpace(dirToSave) && !Directory.Exists(dirToSave))
                    {
                        // Progress display is hidden before the warning box is shown.
                        ProgressUtilities.Hide(false);
                        MessageBoxUtilities.ShowMessageWithTitle((string.Format(Ac.Mui.Localization.GetString("messageCustomFolderNotFoundRunConfig"), dirToSave)),
                                                                 Ac.Mui.Localization.GetString("commandExportToCnc"), MessageBoxIcon.Warning, true, false);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one layer: an optional TXT comment line, then its components, then the layer's
        /// own operations. For the main layer the plates are moved to the front of the component
        /// list.
        /// </summary>
        private void WriteLayerInfoToFile(LanmeNo.GeometryAnalyzer.ValueObjects.BoundingPlanes bp, StreamWriter wr, HostLayer wL, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            if (wL != null)
            {
                var layerComment = wL.GetLayerComment();
                if (!string.IsNullOrWhiteSpace(layerComment))
                {
                    wr.WriteLine("TXT " + layerComment + ";");
                }
                {// Should not create comment for empty plates
                    if (wL.LayerTypeByConfig == LayerDesignationType.HorizontalNailer
                        || wL.LayerTypeByConfig == LayerDesignationType.HorizontalSiding
                        || wL.LayerTypeByConfig == LayerDesignationType.VerticalNailer
                        || wL.LayerTypeByConfig == LayerDesignationType.VerticalSiding
                        || wL.LayerTypeByConfig == LayerDesignationType.SecondaryFrame)
                    {
                        // For nailer, siding and secondary frame layers, a layer with no
                        // components, or none with a parsed beam, returns before any components or
                        // operations are written.
                        if (wL.Components.IsNullOrEmptyIList() ||
                            !wL.Components.Any(x => x.ParsedBeamI != null))
                            return;
                    }
                }
                if (!wL.Components.IsNullOrEmptyIList())
                {
                    // A separate list is built so the plate reordering below does not change the
                    // order stored in the layer itself.
                    var components = wL.Components.Select(x => x).ToList();
                    if (wL.IsMain)
                    {// Sorting plates:
                        //the plates should sort in Beam Table bottom left down top right horizontally, start with corner Y not X. 
                        var bottomPlatesList = components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.BottomPlate);
                        // Bottom plates come first ordered by their bottom-left X and then Y, then
                        // top plates in the same order, then the remaining components in their
                        // stored order. Example: bottom plates at X 0 and 1200 and a top plate at
                        // X 0 give bottom 0, bottom 1200, top 0, then the rest.
                        var topPlatesList = components.FindAll(x => x.TypeOfComponentByFrame == ComponentType.TopPlate);
                        components.RemoveAll(x => x.TypeOfComponentByFrame == ComponentType.BottomPlate ||
                                                  x.TypeOfComponentByFrame == ComponentType.TopPlate);
                        if (!bottomPlatesList.IsNullOrEmptyIList())
                        {
                            bottomPlatesList = bottomPlatesList.OrderBy(x => x.CornerPoints.BottomLeft.X)
                                                               .ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();

                            components.InsertRange(0, bottomPlatesList);
                        }

                        if (!topPlatesList.IsNullOrEmptyIList())
                        {
                            topPlatesList = topPlatesList.OrderBy(x => x.CornerPoints.BottomLeft.X)
                                                         .ThenBy(x => x.CornerPoints.BottomLeft.Y).ToList();

                            // Top plates are inserted right after the bottom plates, or at the
                            // start when there are none.
                            components.InsertRange(bottomPlatesList.IsNullOrEmptyIList()
                                                       ? 0
                                                       : bottomPlatesList.Count, topPlatesList);
                        }
                    }

                    foreach (var component in components)
                    {
                        WriteComponent(wr, wL, component, frameAnalyzerConfig);
                    }
                }

                // Layer operations follow all components of the layer, and operations whose text
                // is blank are skipped.
                if (!wL.Operations.IsNullOrEmptyIList())
                {
                    foreach (var operation in wL.Operations) //where nailing operation
                    {
                        if (!string.IsNullOrWhiteSpace(operation.ToString()))
                        {
                            wr.WriteLine(operation.ToString()); //ALMW;604;0;0;90;90;0;3;0;0;0;0;0;;100;1var
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes one component. An exported module with connected components is written as a
        /// module block; any other exported component is renamed if configured, written as a record
        /// and followed by its operations and marking. A component that is not exported writes only
        /// its marking, and only on main frame layers.
        /// </summary>
        private void WriteComponent(StreamWriter wr, HostLayer wL, Component c, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            if (c.Export)
            {
                if (c.TypeOfComponent == ComponentType.Module && !c.ConnectedCommponents.IsNullOrEmptyIList())
                {
                    WriteModuleComponent(wr, wL, c, frameAnalyzerConfig);
                }
                else
                {
                    // Renaming runs before the record text is built, so the record uses the new
                    // name and any MarkingLabel set while renaming.
                    CorrectNameIfNeeded(c, frameAnalyzerConfig);

                    var textInfo = c.ToString(frameAnalyzerConfig);

                    wr.WriteLine(textInfo); //RHWM;2440;560;141;90;0;0;24;11;560;2424;0;0;0;0;0;0
                    // BTn operations are written right after the record and then cleared, so the
                    // loop below writes nothing more for this component and a later write of it
                    // does not repeat them.
                    if (c.TypeOfComponent == ComponentType.BTn)
                    {// BTn should have all the same operations if table
                        foreach (var operation in c.Operations)
                        {
                            if (!string.IsNullOrWhiteSpace(operation.ToString()))
                            {
                                wr.WriteLine(operation.ToString()); //ALMW;604;0;0;90;90;0;3;0;0;0;0;0;;100;1var
                            }
                        }

                        c.Operations.Clear();
                    }
                    // A KN marking operation carries the label text, its offset and the annotation
                    // reference side; it is written only for components that are not dummy objects
                    // and only on main frame layers.
                    if (!c.DummyObject && !string.IsNullOrWhiteSpace(c.MarkingLabel) &&
                        wL.LayerTypeByConfig == LayerDesignationType.MainFrame)
                    {
                        var markingOperation = new ComponentOperation()
                        {
                            lx = c.MarkingLabelOffset,
                            ReferenceSide = c.AnnotationReferenceSide,//"L", X
                            OperationType = (ComponentOperationType.KN),
                            Txt = c.MarkingLabel,
                        };
                        wr.WriteLine(markingOperation.ToString());
                    }

                    if (!c.Operations.IsNullOrEmptyIList())
                    {
                        foreach (var operation in c.Operations)
                        {
                            if (!string.IsNullOrWhiteSpace(operation.ToString()))
                            {
                                wr.WriteLine(operation.ToString()); //ALMW;604;0;0;90;90;0;3;0;0;0;0;0;;100;1var
                            }
                        }
                    }
                }
            }
            else
            {
                // Components that are not exported still get their marking on main frame layers,
                // here without the dummy-object check.
                if (!string.IsNullOrWhiteSpace(c.MarkingLabel) &&
                    wL.LayerTypeByConfig == LayerDesignationType.MainFrame)
                {
                    var markingOperation = new ComponentOperation()
                    {
                        lx = c.MarkingLabelOffset,
                        ReferenceSide = c.AnnotationReferenceSide,//"L", X
                        OperationType = (ComponentOperationType.KN),
                        Txt = c.MarkingLabel,
                    };
                    wr.WriteLine(markingOperation.ToString());
                }
            }
        }

        /// <summary>
        /// Writes the module record built without a config, then each connected component through
        /// WriteComponent, which can nest further modules, and closes the block with ENDMODUL.
        /// </summary>
        private void WriteModuleComponent(StreamWriter wr, HostLayer wL, Component moduleComponent, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var textInfoOfModuleInstance = moduleComponent.ToString(null);
            wr.WriteLine(textInfoOfModuleInstance);//HOLW;333;5;296,5

            foreach (var connectedComponent in moduleComponent.ConnectedCommponents)
            {
                //stiffner
                WriteComponent(wr, wL, connectedComponent, frameAnalyzerConfig);
            }

            wr.WriteLine("ENDMODUL;");
        }

        /// <summary>
        /// Chooses the naming config item by the parent layer type and renames the component from
        /// it. Main and secondary frame layers keep their name when the item's type is HostName,
        /// other listed types always ask GetNameByElementIdNameType, and a blank new name keeps the
        /// old one. A missing parent layer, a hanger, an unlisted layer type or any exception
        /// leaves the name unchanged.
        /// </summary>
        private void CorrectNameIfNeeded(Component c, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                if (c.ParentLayer == null)
                    return;
                if (c.TypeOfComponent == ComponentType.StructuralConnectionHanger)
                    return;

                ElementIdNameConfigItem elementIdNameConfigItem = null;
                switch (c.ParentLayer.LayerType)
                {
                    case LayerDesignationType.MainFrame:
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerMainFrame);
                            // If no config item matches, Find returns null, the property read
                            // throws and the catch below leaves the name unchanged.
                            if (elementIdNameConfigItem.NameType != ElementIdNameType.HostName)
                            {
                                string newName =
                                    GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                               frameAnalyzerConfig);
                                if (!string.IsNullOrWhiteSpace(newName))
                                    c.Name = newName;
                            }
                        }
                        break;
                    case LayerDesignationType.SecondaryFrame:
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerSecondaryFrame);
                            if (elementIdNameConfigItem.NameType != ElementIdNameType.HostName)
                            {
                                string newName = GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                                            frameAnalyzerConfig);
                                if (!string.IsNullOrWhiteSpace(newName))
                                    c.Name = newName;
                            }
                        }
                        break;

                    case LayerDesignationType.VerticalNailer:
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerVerticalNailer);
                            string newName = GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                                        frameAnalyzerConfig);
                            if (!string.IsNullOrWhiteSpace(newName))
                                c.Name = newName;
                        }
                        break;

                    case LayerDesignationType.HorizontalNailer:
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerHorizontalNailer);
                            string newName = GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                                        frameAnalyzerConfig);
                            if (!string.IsNullOrWhiteSpace(newName))
                                c.Name = newName;
                        }
                        break;

                    // Sheathing and Panel layers share the panels naming item.
                    case LayerDesignationType.Sheathing: // 8
                    case LayerDesignationType.Panel: // 8
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerPanels);
                            string newName = GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                                        frameAnalyzerConfig);
                            if (!string.IsNullOrWhiteSpace(newName))
                                c.Name = newName;
                        }
                        break;

                    // Vertical and horizontal siding share one siding naming item.
                    case LayerDesignationType.VerticalSiding:
                    case LayerDesignationType.HorizontalSiding:
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerSiding);
                            string newName = GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                                        frameAnalyzerConfig);

                            if (!string.IsNullOrWhiteSpace(newName))
                                c.Name = newName;
                        }
                        break;

                    case LayerDesignationType.Membrane:
                        {
                            elementIdNameConfigItem = frameAnalyzerConfig.AdvancedConfig.ElementIdNameSettings.ConfigItems.Find(x => x.HostLayerType == HostNamingLayerType.LayerMembrane);
                            string newName = GetNameByElementIdNameType(elementIdNameConfigItem.NameType, c,
                                                                        frameAnalyzerConfig);

                            if (!string.IsNullOrWhiteSpace(newName))
                                c.Name = newName;
                        }
                        break;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Returns a new name for the component, or its current name for the Id type or when no
        /// source element is found. Composite takes the element from an element id parameter of the
        /// Part, falling back to the parent layer's material; the other types use the parsed beam's
        /// element, else the Part. For components with a parsed beam the chosen name is also stored
        /// as MarkingLabel.
        /// </summary>
        private string GetNameByElementIdNameType(ElementIdNameType nameType, Component c, LanmeNo.CncWood.ExporterConfiguration.FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            if (nameType != ElementIdNameType.Id)
            {
                Element element = null;
                if (nameType == ElementIdNameType.Composite)
                {
                    if (c.Part != null)
                    {
                        // The cast number picks the built-in parameter whose element id value is
                        // read from the Part.
                        element = CollectorUtils.GetElement(_docH.Doc, c.Part.GetParameterValueAsElementId((BuiltInParameter)(-1001127)));
                    }

                    if (element == null)
                    {
                        element = c.ParentLayer.ParsedLayer.GetLayerMaterial();
                    }
                }
                else if (c.ParsedBeamI != null)
                {
                    element = c.ParsedBeamI.ParsedBeam.E as Autodesk.Revit.DB.Element;
                }
                else if (c.Part != null)
                {
                    element = c.Part;
                }

                if (element != null)
                {
                    switch (nameType)
                    {
                        case ElementIdNameType.HostName:
                            {
                                StringBuilder sb = new StringBuilder();
                                // The name joins the part name and the suffix plus part number as
                                // configured. Example: name ST, suffix -, number 12 with both
                                // flags on gives ST-12; with both flags off the result is empty
                                // and the caller keeps the old name.
                                if (frameAnalyzerConfig.ExportConfig.IncludeCNCPartName)
                                {
                                    sb.Append(element.GetCNCPartNameOrId());
                                }

                                if (frameAnalyzerConfig.ExportConfig.IncludeCNCPartNumber)
                                {
                                    sb.Append(frameAnalyzerConfig.ExportConfig.MarkingSufix);
                                    sb.Append(element.GetCNCPartNumberOrId());
                                }

                                var newName = sb.ToString();
                                if (c.ParsedBeamI != null)
                                {
                                    c.MarkingLabel = newName;
                                }

                                return newName;
                            }
                        case ElementIdNameType.Composite:
                            {
                                if (c.ParsedBeamI != null)
                                {
                                    c.MarkingLabel = element.Name;
                                }

                                return element.Name;
                            }
                        case ElementIdNameType.PanelMark:
                        {
                                var panelMark = element.GetFM_SortMark(true);
                                if (c.ParsedBeamI != null)
                                {
                                    c.MarkingLabel = panelMark;
                                }

                                return panelMark;
                            }
                        case ElementIdNameType.Mark:
                            {
                                var mark = element.GetMarkOrId();
                                if (c.ParsedBeamI != null)
                                {
                                    c.MarkingLabel = mark;
                                }

                                return mark;
                            }
                    }
                }
            }
            return c.Name;
        }
    }
}
