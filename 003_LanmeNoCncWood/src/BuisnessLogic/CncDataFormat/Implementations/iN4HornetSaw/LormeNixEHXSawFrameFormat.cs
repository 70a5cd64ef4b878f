/*
 * Turns parsed framing hosts into LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE jobs and writes them out
 * as XML files. FormatDataForPersistance builds one Panel per frame, holding the level, dimensions
 * in decimal inches, category and boards from the framing layers. It then either makes one job per
 * panel or, through JoinFrames, groups the panels into files, levels and bundles by parameter
 * values. Every job goes into JobsForPersistance, which PersistData reads afterwards to resolve
 * folders and serialize, so formatting must run first. Errors are reported in a warning dialog,
 * and processing goes on with the next frame where the code allows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.BimCore.Models.Parameters;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw.DTO;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using LanmeNo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw
{
    public class LormeNixEHXSawFrameFormat : ICncFormat
    {

        /// <summary>
        /// Passed to unit conversion, naming rules and the board provider, so it must point at the
        /// project whose frames are being exported.
        /// </summary>
        private DocumentContainer _docH;
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;
        /// <summary>
        /// Turns each parsed beam into a board wrapper. It is created once in the constructor from
        /// the same document container.
        /// </summary>
        private IBeamAsPartProvider<In4HornetSawFramePartWrapper> _beamAsPartProvider;

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        /// <summary>
        /// Each tuple holds the target file name, the job to serialize, and the parsed host whose
        /// analyzer config later supplies the output folder. Nothing here clears the list, so
        /// repeated formatting calls append to the earlier jobs.
        /// </summary>
        public List<Tuple<string, LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE, IParsedHost>> JobsForPersistance { get; set; } = new List<Tuple<string, LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE, IParsedHost>>();

        public LormeNixEHXSawFrameFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            DocH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            _beamAsPartProvider = new BeamAsIn4HornetSawBoardProvider(docH);
        }

        /// <summary>
        /// Returns true when JobsForPersistance holds any entry at all, including jobs left from
        /// earlier calls, not only the ones added now. A null or empty input adds nothing.
        /// </summary>
        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                if (!CollectionUtils.IsNullOrEmptyIList(parsedFrames))
                {
                    List<iN4HornetSaw.DTO.Panel> panels = new List<iN4HornetSaw.DTO.Panel>();
                    // Numbers panels from 0 in input order. The post-increment happens inside the
                    // initializer, so the first panel gets 0.
                    int wallSequence = 0;
                    foreach (var parsedFrame in parsedFrames)
                    {
                        try
                        {
                            // With no host element, PanelGuid falls back to a fresh random GUID.
                            // Each length is converted with three-decimal rounding and then
                            // rounded again to two: if the helper gives 95.876, Math.Round returns
                            // 95.88.
                            var panel = new iN4HornetSaw.DTO.Panel
                            {
                                ParsedFrame = parsedFrame,
                                Level = AnalyzeFrameLevel(parsedFrame),
                                PanelGuid = parsedFrame.Frame.GetHostElement()?.UniqueId ?? Guid.NewGuid().ToString(),
                                Label = parsedFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules
                                    .GenerateComponentName(parsedFrame.Frame.GetHostElement(), "0", _docH),
                                WallSequence = wallSequence++,
                                LayerPosition = 1,
                                Height = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(
                                    parsedFrame.BoundingH, _docH.CurrentProjectDocument, 3), 2),
                                Thickness = Math.Round(
                                    MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(
                                        parsedFrame.BoundingThickness, _docH.CurrentProjectDocument, 3), 2),
                                WallLength = Math.Round(
                                    MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(parsedFrame.BoundingL,
                                        _docH.CurrentProjectDocument, 3), 2),
                                StudSpacing =
                                    Math.Round(
                                        MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(
                                            parsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.PanelIn4StudSpacing, _docH.CurrentProjectDocument, 3), 2),
                                Start = 0,
                                Stop = 0,
                                LoadBearing = "NO"
                            };

                            // These assignments must follow the initializer because they read
                            // WallSequence and WallLength from it. The panel then spans from 0 to
                            // its full wall length.
                            panel.BundleLayer = panel.WallSequence;
                            panel.Stop = panel.WallLength;
                            // LoadBearing keeps its default "NO" unless the host is a HostObject
                            // that Revit reports as bearing.
                            if (parsedFrame.Frame.GetHostElement() is HostObject hostObject)
                            {
                                panel.LoadBearing = HostObjectUtilities.IsBearing(hostObject) ? "YES" : "NO";
                            }
                            panel.Category = DefineElementDesignation(parsedFrame.Frame.GetHostElement());

                            // Every panel gets the same fixed text in these two fields; nothing is
                            // computed for them.
                            panel.OnScreenInstruction = "OnScreenInstruction, Panel";
                            panel.BoardFeet = "BoardFeet, Panel";

                            panel.Boards = new List<Board>();

                            foreach (var parsedLayer in parsedFrame.ParsedLayers)
                            {
                                // Virtual layers contribute no boards, whether they are marked
                                // virtual directly or through the compound structure info.
                                if (parsedLayer.IsVirtualByCompoundLayerStructureInfo || parsedLayer.IsVirtual)
                                {
                                    continue;
                                }

                                List<Board> boards = new List<Board>();


                                if (parsedLayer is ParsedFaramingLayer parsedFaramingLayer)
                                {
                                    boards = AnalyzeFraming(parsedFrame, parsedLayer, parsedFaramingLayer.ParsedBeams);
                                }

                                // A combined layer whose Framings is null passes null, and
                                // AnalyzeFraming answers that with an empty list. Layer types
                                // matched by none of these branches fall through with an empty
                                // list and add nothing.
                                if (parsedLayer is ParsedLayerCombined parsedLayerCombined)
                                {
                                    boards = AnalyzeFraming(parsedFrame, parsedLayer, parsedLayerCombined.Framings?.ParsedBeams);
                                }
                                else if (parsedLayer is ParsedLayerPaneling || parsedLayer is ParsedLayerCLT)
                                {
                                    continue;
                                }

                                if (!CollectionUtils.IsNullOrEmptyIList(boards))
                                {
                                    panel.Boards.AddRange(boards);
                                }
                            }


                            panels.Add(panel);
                        }
                        catch (Exception ex)
                        {
                            ShowExportError(ex);
                        }
                    }


                    // Joining needs at least one frame with JointToOneFile set and more than one
                    // input frame. A single frame always takes the one-file-per-panel path below,
                    // even when its flag is set.
                    if (parsedFrames.Any(x => x.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile) &&
                        parsedFrames.Count > 1)
                    {
                        JoinFrames(panels);
                    }
                    else
                    {
                        foreach (var panel in panels)
                        {
                            // Here each panel gets its own job with exactly one level and one
                            // bundle, and the bundle is labelled with the panel's INT/EXT
                            // category.
                            LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE data = new LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE();

                            data.Job = new Job
                            {
                                JobID = panel.ParsedFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules
                                    .GenerateFrameName(panel.ParsedFrame.Frame.GetHostElement(), "0", _docH),
                                Levels = new List<iN4HornetSaw.DTO.Level>() { panel.Level }
                            };


                            Bundle bundle = new Bundle
                            {
                                Label = panel.Category,
                                BundleGuid = Guid.NewGuid().ToString(),
                                Panels = new List<iN4HornetSaw.DTO.Panel>() { panel }
                            };

                            // Levels[0] is the same Level object the panel holds, so the bundle
                            // list is attached to the panel's own level.
                            data.Job.Levels[0].Bundles = new List<Bundle>() { bundle };


                            // The cached provider is looked up by the frame's analyzer config, and
                            // the file name comes from this single frame.
                            string fileName = _fileNameAndFolderCachedProvider.Provide(panel.ParsedFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(panel.ParsedFrame);

                            JobsForPersistance.Add(new Tuple<string, LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE, IParsedHost>(fileName, data, panel.ParsedFrame));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-frame handler, such as one thrown during
                // grouping. Jobs added before the failure stay in the list.
                ShowExportError(ex);
            }

            return JobsForPersistance.Any();
        }


        /// <summary>
        /// Without a level, LevelGuid becomes "-1" and Description "none". All level-less panels
        /// therefore share one level group when frames are joined.
        /// </summary>
        private iN4HornetSaw.DTO.Level AnalyzeFrameLevel(IParsedHost frame)
        {
            iN4HornetSaw.DTO.Level level = new iN4HornetSaw.DTO.Level();

            var lvl = frame.Frame.GetHostElement().GetLevel();

            level.LevelGuid = lvl?.UniqueId ?? "-1";
            level.Description = lvl?.Name ?? "none";
            //5.11	LEVEL_NO	An integer number ranking the elevation of each level. This field recommends a cold sheathing mark for each panel based on it’s 
            //location on the elevation. Entering a valid integer in the LEVEL_NO field causes cold sheathing marks to appear when using auto marking.
            level.LevelNo = 0;
            // LevelNo stays 0 unless ExtractIntegerFromString succeeds on the level name.
            if (!string.IsNullOrWhiteSpace(level.Description) && level.Description.ExtractIntegerFromString(out var integer))
            {
                level.LevelNo = integer;
            }

            return level;
        }

        /// <summary>
        /// Returns the boards for one layer. An empty or null beam list yields an empty list, never
        /// null.
        /// </summary>
        private List<iN4HornetSaw.DTO.Board> AnalyzeFraming(IParsedHost frame, IParsedLayer layer, List<IParsedBeamWithCuts> parsedBeamWithCuts)
        {

            List<Board> boards = new List<Board>();
            if (!CollectionUtils.IsNullOrEmptyIList(parsedBeamWithCuts))
            {
                int i = 0;

                foreach (var parsedBeam in parsedBeamWithCuts)
                {
                    bool isTenonCreated = false;
                    bool isMultipleCreatedLine = false;

                    // Runs the cut clean-up helper on every beam before conversion, so the
                    // provider receives the beam after that step.
                    CutParsingHelperUtils.RemoveCleanCutsWhitchInterferenceWithTenons(parsedBeam,
                        ref isTenonCreated, ref isMultipleCreatedLine);

                    In4HornetSawFramePartWrapper boardWrapper = _beamAsPartProvider.Provide(new BeamAsPartProviderArgs(frame, layer, parsedBeam));
                    // A beam the provider cannot convert is skipped and does not use up an index.
                    // PartIndex therefore counts from 0 within each layer: for three beams where
                    // the second returns null, the indices are 0 and 1.
                    if (boardWrapper != null)
                    {
                        boardWrapper.P.PartIndex = i++;
                        boards.Add(boardWrapper.P);
                    }
                }
            }

            return boards;
        }

        /// <summary>
        /// Writes one job per distinct file-split parameter value, nested as levels by LevelGuid
        /// and then bundles by the bundle-split parameter.
        /// </summary>
        private void JoinFrames(List<iN4HornetSaw.DTO.Panel> panels)
        {
            try
            {
                // Split settings, naming and folder all come from the first panel whose frame has
                // JointToOneFile set. If no panel qualifies, Find returns null, and the catch
                // below reports the exception that follows.
                var joinedFrame = panels.Find(x => x.ParsedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.JointToOneFile).ParsedFrame;
                var splitParamInfo = joinedFrame.Frame.FrameAnalyzerConfig.ExportConfig.FileNamingConfigByParams.SplitByParamInfo;
                var bundleSplitParamInfo = joinedFrame.Frame.FrameAnalyzerConfig.ExportConfig.AssemblyStationConfig.SplitBundlesByParamInfo;

                // A null parameter value becomes the key "", so panels without it share one file.
                // For values A, A and null, two files result.
                foreach (var panelsByConfig in panels.GroupBy(x =>
                                                         {
                                                             return splitParamInfo[x.ParsedFrame.Frame.GetHostElement(), false, true, false]?.ToString() ?? "";

                                                         })
                                                     .ToList())
                {
                    var panelsInConfig = panelsByConfig.Select(x => x).ToList();
                    var hosts = panelsInConfig.Select(x => x.ParsedFrame).ToList();


                    // The file name is generated from every host in the group, not just the joined
                    // frame.
                    var fileName = _fileNameAndFolderCachedProvider.Provide(joinedFrame.Frame.FrameAnalyzerConfig).FileNameProvider.GenerateFileName(hosts);

                    LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE data = new LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE();
                    data.Job = new Job
                    {
                        JobID = GenerateJobName(joinedFrame.Frame.FrameAnalyzerConfig.MarkingConfig.FrameMarkingRules.FrameNamingRule, hosts)
                    };

                    List<iN4HornetSaw.DTO.Level> levels = new List<iN4HornetSaw.DTO.Level>();
                    // A single file can hold several levels, one for each LevelGuid among its
                    // panels.
                    foreach (var panelsByLevel in panelsInConfig.GroupBy(x => x.Level.LevelGuid.ToString()))
                    {
                        var panelsInOneLevel = panelsByLevel.Select(x => x).ToList();
                        List<Bundle> bundles = new List<Bundle>();

                        // Bundles split inside each level. Panels with no bundle parameter value
                        // group under "".
                        foreach (var panelsByBundles in panelsInOneLevel.GroupBy(x =>
                                                                            {

                                                                                return bundleSplitParamInfo[x.ParsedFrame.Frame.GetHostElement(), false, true, false]?.ToString() ?? "";

                                                                            }))

                        {
                            var panelsInOneBundle = panelsByBundles.Select(x => x).ToList();
                            Bundle bundle = new Bundle
                            {
                                Label = string.IsNullOrWhiteSpace(panelsByBundles.Key) ? panelsInOneBundle[0].Category : panelsByBundles.Key,
                                BundleGuid = Guid.NewGuid().ToString(),
                                Panels = panelsInOneBundle
                            };

                            bundles.Add(bundle);
                        }


                        // The level is built anew from the first panel's values, so the panels'
                        // own Level objects are not changed here.
                        var level = new iN4HornetSaw.DTO.Level
                        {
                            Description = panelsInOneLevel[0].Level.Description,
                            LevelNo = panelsInOneLevel[0].Level.LevelNo,
                            LevelGuid = panelsInOneLevel[0].Level.LevelGuid,
                            Bundles = bundles
                        };

                        levels.Add(level);
                    }

                    data.Job.Levels = levels;
                    // Every grouped file stores joinedFrame, so PersistData resolves the same
                    // folder config for all of them.
                    JobsForPersistance.Add(new Tuple<string, LORMENIX_SHOPNET_MARKUP_LANGUAGE_FILE, IParsedHost>(fileName, data, joinedFrame));
                }
            }
            catch (Exception ex)
            {
                ShowExportError(ex);
            }
        }

        /// <summary>
        /// Hides the progress display first, so the warning dialog is not covered by it.
        /// </summary>
        private static void ShowExportError(Exception ex)
        {
            ProgressUtilities.Hide(false);
            MessageBoxUtilities.ShowMessageWithTitle(ex.Message, Ac.Mui.Localization.GetString("commandExportToCnc"), System.Windows.Forms.MessageBoxIcon.Warning);
        }



        /// <summary>
        /// Names the job with the EasyFrame file name provider. The extension is set to empty, so
        /// the generated name serves as the job ID without one.
        /// </summary>
        private string GenerateJobName(NamingRuleByParameter nameProvider, List<IParsedHost> frames)
        {
            IFileNameProvider fileNameProvider = FileNameProviderEasyFrame.Create(_docH, nameProvider);

            fileNameProvider.FileExtention("");
            return fileNameProvider.GenerateFileName(frames);
        }

        /// <summary>
        /// Returns true only if at least one XML file exists on disk after serialization. Jobs
        /// whose folder path is blank are skipped without a message.
        /// </summary>
        public bool PersistData()
        {
            Boolean anyPersisted = false;


            LoggerByDataTable.Init(false, false, false);
            foreach (var job in JobsForPersistance)
            {
                // Provide is called with each job's stored host config, so joined files all use
                // the joined frame's folder.
                string folderPath = _fileNameAndFolderCachedProvider.Provide(job.Item3.Frame.FrameAnalyzerConfig).FolderCreator.Create();

                if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
                {
                    // The name is sanitised before being combined, and a path that fails the
                    // length check is not written.
                    string fileName = job.Item1.FixFileNameValid();

                    string filePath = Path.Combine(folderPath, fileName);

                    if (filePath.CheckFilePathLength(true))
                    {
                        job.Item2.SerializeXml(filePath);

                        // Success is taken from the file's presence on disk, not from the
                        // serialize call itself. Only such paths are logged.
                        if (filePath.FileExists())
                        {
                            anyPersisted = true;
                            LoggerByDataTable.WriteLine(filePath);
                        }
                    }
                }
                else if (!string.IsNullOrWhiteSpace(folderPath) && !Directory.Exists(folderPath))
                {
                    // The warning appears once for each job that targets the missing folder, so
                    // several jobs bring up several dialogs.
                    ProgressUtilities.Hide(false);
                    System.Windows.Forms.MessageBox.Show(
                        string.Format(Ac.Mui.Localization.GetString("messageCustomFolderNotFoundRunConfig"),
                            folderPath),
                        Ac.Mui.Localization.GetString("commandExportToCnc"),
                        System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }


            return anyPersisted;
        }


        /// <summary>
        /// Gives "INT" only for a Wall whose type function is Interior. Any other element, a
        /// non-wall, or null gives "EXT".
        /// </summary>
        internal static string DefineElementDesignation(Element frameHost)
        {
            string elementDesignation = "EXT";
            if (frameHost is Wall wall && wall.WallType.Function == WallFunction.Interior)
            {
                elementDesignation = "INT";
            }

            return elementDesignation;
        }
    }
}
