/*
 * Turns framed Revit elements (walls, floors, roofs, trusses and wood-log walls) into CNC machine
 * files inside one export folder. One instance keeps state across calls.
 * CreateDirectoryForExporting resolves the folder once, and later calls reuse it through
 * DirectoryPath and exportFolder. ExportWall and ExportTruss either pass the whole job to a
 * machine-specific exporter or build a frame themselves: they write plates or chords first, then
 * studs or webs, and pick a writer by CNC type. Log walls go in batch order:
 * CollectLogsWallFramesData fills LogWallsForExport, a sort method turns that into LogsList or
 * LogsByPackDic, and ExportDataByWall or ExportDataByPack writes those out, optionally packing the
 * logs into stock lengths with a cutting-stock solver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using LanmeNo.CollectionExtensions;
using LanmeNo.CuttingStock.BinPackingCuttingStock;
using LanmeNo.Revit.UnitUtilities;
using Ac.Mui;
using LanmeNo.CncUtils.WallPlusExport;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.CncUtils.Pinnacle;
using LanmeNo.CncUtils.HowickV2;

namespace LanmeNo.CncUtils
{
    public class CncExporter
    {
        #region Public properties
        /// <summary>
        /// Only TypeOfCncExport.File makes ExportWall and ExportLogWall create the folder, use the
        /// machine-specific writers and add report items or exported paths. With any other value
        /// the generic wall path calls the frame's own ExportData. SetCalculateScrews switches this
        /// value.
        /// </summary>
        public TypeOfCncExport ExportDestination = TypeOfCncExport.File;

        /// <summary>
        /// The generic wall and truss paths use this to choose file names; CSV puts both member
        /// groups into one .csv file. Each export overwrites it from the configuration, except when
        /// the configuration says ProgramDefault for a non-Howick type: then the value left by the
        /// previous call stays, which is RevitCommands at first.
        /// </summary>
        public CncExportFileFormat exportFileFormat = CncExportFileFormat.RevitCommands;
        public string helpURl = "http://www.vendor.example/tools/";

        /// <summary>
        /// Becomes true only after a folder is successfully prepared. From then on
        /// CreateDirectoryForExporting returns true at once, so the first successful call fixes the
        /// folder for every later export made with this instance.
        /// </summary>
        private bool _folderCreated = false;
        /// <summary>
        /// Full path of the export folder. CreateDirectoryForExporting sets it, and every output
        /// file name is combined with it. The log error paths delete this folder when it is set,
        /// which also takes any files already written there in this session.
        /// </summary>
        public string DirectoryPath = String.Empty;

        /// <summary>
        /// Folder name relative to the base directory: project name, type label, timestamp and an
        /// optional mark subfolder, or a provider's replacement. The single-file log exports also
        /// use it as the file-name prefix, and the writers receive it as an argument.
        /// </summary>
        public string exportFolder = String.Empty;
        /// <summary>
        /// Built from the Revit application given to the constructor. Supplies the current project
        /// document, its directory and file name, and the project information name used in barcode
        /// lines.
        /// </summary>
        public DocumentContainer DocHolder;
        /// <summary>
        /// Log frames queued by CollectLogsWallFramesData. The length check and both sort methods
        /// read these frames and trim their Logs lists in place. Nothing in this class clears the
        /// list.
        /// </summary>
        public List<CNCWallFrame> LogWallsForExport = new List<CNCWallFrame>();
        /// <summary>
        /// InitAndCollectCncFrame appends every frame it builds, across all calls on this instance.
        /// </summary>
        public List<CNCWallFrame> WallsForExport = new List<CNCWallFrame>();
        /// <summary>
        /// Logs grouped per Pack value. CheckLogsForSortByPackParametersAndSort fills it when not
        /// in single-file mode, and ExportDataByPack writes one file per key.
        /// </summary>
        public Dictionary<string, List<WallFrameElement>> LogsByPackDic = new Dictionary<string, List<WallFrameElement>>();
        /// <summary>
        /// Flat log list for single-file exports. Either sort method appends to it and then
        /// re-sorts it, and the single-file branches of the export methods write it.
        /// </summary>
        public List<WallFrameElement> LogsList = new List<WallFrameElement>();

        /// <summary>
        /// Handed unchanged to every CNCWallFrame this class builds; null is passed on as null.
        /// </summary>
        public Func<CNCElement, string, string> ElementIdentityFormatter;
        /// <summary>
        /// Also given to every CNCWallFrame. ExportWall calls it directly only for
        /// CncType.Howick_LormeNix, passing the host, the default base name and the frame's sort
        /// mark, and uses the result as the new base name.
        /// </summary>
        public Func<Element, string, string, string> FileNameFormatter;

        /// <summary>
        /// Base directory for the export folder. When it is null, GetBaseExportDirectory falls back
        /// to the project's directory.
        /// </summary>
        private readonly string _customExportPath;
        /// <summary>
        /// Evaluated per host element; the result is passed as a flag to the Howick and Pinnacle
        /// writers. The constructor replaces null with a predicate that always returns false.
        /// </summary>
        private readonly Predicate<Element> _isInverseLabels;
        /// <summary>
        /// Same handling as the label predicate: evaluated per host and passed to the Howick and
        /// Pinnacle writers; null becomes always-false.
        /// </summary>
        private readonly Predicate<Element> _isInverseCommands;
        /// <summary>
        /// Forwarded unchanged to every PinnacleExporter built for walls and trusses.
        /// </summary>
        private readonly double _pinnacleLabelDistance = 0d;
        /// <summary>
        /// Optional and may be null. The file-name provider is passed to the Howick, Pinnacle,
        /// Knudson and Arkitech exporters. The folder-name provider is read by
        /// CreateDirectoryForExporting and may replace the whole relative folder.
        /// </summary>
        private readonly Lazy<Func<Element, DocumentContainer, string, string>> _exportFileNameProvider;
        private readonly Lazy<Func<Element, DocumentContainer, string, string>> _exportFolderNameProvider;
        /// <summary>
        /// Alphanumeric comparer used by the log sort methods, so numeric parts compare by value:
        /// "2" comes before "10". The default string order used for plates, studs, chords and webs
        /// puts "10" first.
        /// </summary>
        private readonly IComparer<string> _comparer = new Utilities.Comparers.AlphanumComparatorIvariantCultureInfo<string>();
        /// <summary>
        /// Forwarded unchanged to every PinnacleExporter.
        /// </summary>
        private bool _pinnacleRecalculateOrigin;
        /// <summary>
        /// ExportBinsToFile sets this when writing bins throws and resets it at the start of each
        /// call. GroupLogsForCuttingAndExportToFile reads it right after that call returns.
        /// </summary>
        private bool _binsExportFailed;

        /// <summary>
        /// Represents if cuts are analyzed
        /// </summary>
        public bool AnalyzeCuts = false;

        #endregion

        /// <summary>
        /// Moves the destination away from File. ExportWall and ExportLogWall then skip folder
        /// creation, and the generic wall path falls through to the frame's own ExportData.
        /// </summary>
        public void SetCalculateScrews()
        {
            ExportDestination = TypeOfCncExport.CalculateScrews;
        }

        #region Constructor

        /// <summary>
        /// Only stores the options; no folder or file is touched until an export method runs. Every
        /// parameter after uiApp may be left null or at its default.
        /// </summary>
        public CncExporter(UIApplication uiApp, Func<CNCElement, string, string> elementIdentityFormater = null,
            Func<Element, string, string, string> fileNameFormater = null, string customExportPath = null,
            Predicate<Element> isInverseLabels = null, Predicate<Element> isInverseCommands = null, 
            double pinnacleLabelDistance = 0d, bool pinnacleRecalculateOrigin = false,
            Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider = null,
            Lazy<Func<Element, DocumentContainer, string, string>> exportFolderNameProvider = null,
            bool analyzeCuts = false)
        {
            _pinnacleRecalculateOrigin = pinnacleRecalculateOrigin;
            AnalyzeCuts = analyzeCuts;
            _exportFileNameProvider = exportFileNameProvider;
            _exportFolderNameProvider = exportFolderNameProvider;
            _pinnacleLabelDistance = pinnacleLabelDistance;
            DocHolder = new DocumentContainer(uiApp, false, true);
            ElementIdentityFormatter = elementIdentityFormater;
            FileNameFormatter = fileNameFormater;
            _customExportPath = customExportPath;
            _isInverseLabels = isInverseLabels;

            // With null replaced by a constant-false predicate, the export code can call
            // _isInverseLabels(host) and _isInverseCommands(host) directly.
            if (_isInverseLabels is null)
            {
                _isInverseLabels = (Element e) => false;
            }

            _isInverseCommands = isInverseCommands;
            if (_isInverseCommands is null)
            {
                _isInverseCommands = (Element e) => false;
            }
        }

        #endregion

        #region Export one object methods

        /// <summary>
        /// Resolves and creates the export folder on the first successful call; every later call
        /// returns true without reading its arguments. The relative name is the project name, an
        /// optional type label, a timestamp and, for Howick_LormeNix, the host's mark. For example,
        /// project "House" exporting walls gives "House_&lt;Walls label&gt;_&lt;timestamp&gt;". On
        /// failure it shows a warning and returns false; DirectoryPath may then still hold the
        /// attempted path.
        /// </summary>
        public bool CreateDirectoryForExporting(ExportType exportType, string projectName = "", bool addType = true, CncType cncType = CncType.None, Element cncHost = null)
        {
            if (!_folderCreated)
            {
                // A blank or whitespace project name falls back to the current project file name
                // without its extension.
                if (string.IsNullOrWhiteSpace(projectName))
                {
                    projectName = DocHolder.CurrentProjectFileNameWithoutExtension;
                }

                exportFolder = projectName;

                if (addType)
                {
                    // The walls label is set first, so any ExportType outside the listed cases is
                    // still labelled as walls.
                    string typeName = Localization.GetString("globalConstantWalls");
                    switch (exportType)
                    {
                        case ExportType.Truss:
                            typeName = Localization.GetString("globalConstantTrussesChords");
                            break;
                        case ExportType.Wall:
                            typeName = Localization.GetString("globalConstantWalls");
                            break;
                        case ExportType.Floor:
                            typeName = Localization.GetString("globalConstantFloors");
                            break;
                        case ExportType.Roof:
                            typeName = Localization.GetString("globalConstantRoofs");
                            break;
                        case ExportType.ScheduleView:
                            typeName = Localization.GetString("globalConstantScheduleView");
                            break;
                        case ExportType.Packs:
                            typeName = Localization.GetString("globalConstantPacks");
                            break;
                        case ExportType.SelectedBeams:
                            typeName = Localization.GetString("globalConstantSelectedBeams");
                            break;
                    }

                    exportFolder += $"_{typeName}";
                }

                //Hack: We are solving a problem where same project export over several days in same folder can end value in a different type (so one file have walls, other trusses etc).
                //to fix that we first add additional item type and timestamp
                exportFolder += "_" + StringUtils.GetTimeStampWithMinutes();

                // Howick_LormeNix exports get a subfolder named by the host's mark, or by its
                // element id when the mark is blank. The folder is resolved only once, so the host
                // of the first successful call names this subfolder for the whole session.
                if (cncType == CncType.Howick_LormeNix)
                {
                    string mark = cncHost.GetMark();
                    if (string.IsNullOrWhiteSpace(mark) && cncHost is not null)
                    {
                        mark = cncHost.Id.IntOrLong().ToString();
                    }

                    exportFolder = Path.Combine(exportFolder, mark);
                }               

                var customFolderProcessed = false;
                // The folder-name provider receives the host, the document container and the
                // folder built so far, and runs only when a host is given. A non-blank result
                // replaces exportFolder entirely. Path.Combine returns its second argument when
                // that argument is rooted, so an absolute result also replaces the base directory.
                if (_exportFolderNameProvider?.Value is not null && cncHost is not null)
                {
                    var customFolder = _exportFolderNameProvider.Value(cncHost, DocHolder, exportFolder);
                    if (!string.IsNullOrWhiteSpace(customFolder))
                    {
                        exportFolder = customFolder;
                        customFolderProcessed = true;
                    }
                }

                // The custom export path wins whenever it is non-null; otherwise the project's
                // directory is used.
                var baseExportDirectory = GetBaseExportDirectory();
                DirectoryPath = Path.Combine(baseExportDirectory, exportFolder);

                // For the default folder, CreateDirectoryWithNumber receives DirectoryPath by ref
                // and may change it; a false result leads to a warning. A provider-supplied folder
                // skips this call and is created just below instead.
                if (!customFolderProcessed && !InputOutputUtilities.CreateDirectoryWithNumber(ref DirectoryPath))
                {
                    // 260 characters is the classic Windows MAX_PATH limit, so a path this long is
                    // reported as too long. Any shorter failure is reported as missing permission
                    // on the base directory. The progress window is hidden while each dialog is
                    // open and shown again afterwards.
                    if (DirectoryPath.Length >= 260)
                    {
                        ProgressUtilities.Hide(false);
                        MessageBox.Show(Localization.GetString("messagePathTooLong"), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ProgressUtilities.Show();
                    }
                    else
                    {
                        ProgressUtilities.Hide(false);
                        MessageBox.Show(String.Format(Localization.GetString("messageNoPermissionsToCreate"), baseExportDirectory), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ProgressUtilities.Show();
                    }

                    // The flag stays false on failure, so the next export call rebuilds the name,
                    // with a fresh timestamp.
                    return false;
                }

                if (customFolderProcessed)
                {
                    // A provider-supplied folder is created directly, with no numbering step.
                    InputOutputUtilities.CreateDirectory(DirectoryPath);
                }

                //Double check
                if (!InputOutputUtilities.CheckWritePermissionsInApplicationDataFolder(DirectoryPath))
                {
                    // A folder that exists but cannot be written to also fails the export.
                    // _folderCreated stays false, so the next call starts over.
                    ProgressUtilities.Hide(false);
                    MessageBox.Show(String.Format(Localization.GetString("messageNoPermissionsForSave"), DirectoryPath), Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    ProgressUtilities.Show();
                    return false;
                }
            }

            // Reached both on the first successful build and on every later call, since later
            // calls skip the block above.
            _folderCreated = true;
            return true;
        }

        private string GetBaseExportDirectory()
        {
            // Any non-null custom path is used exactly as given.
            return _customExportPath ?? DocHolder.CurrentProjectDirectory;
        }

        /// <summary>
        /// Exports one framed host. ScotSim, KnudsonKfsT1420 and Arkitech pass the job to their own
        /// exporters, which receive this instance, and return their result. Every other type takes
        /// the generic path: prepare the folder, decide the file format, build the CNC frame, write
        /// plates then studs, run the Pinnacle FIL checks, and add report items to finishMessages.
        /// Any exception is swallowed and returns false; files written before it stay on disk.
        /// </summary>
        public bool ExportWall(Element hostElement, TotalFrame wallFrame, CncConfig cncExportConfiguration, CncType cncType = CncType.None, List<LanmeNo.CommonControls.UI.ReportViews.SimpleReportItemViewModel> finishMessages = null, ExportType exportType = ExportType.Wall)
        {
            try
            {
                // When no list is given, a local one is created, so report items from that call
                // are not visible to the caller.
                if (finishMessages is null)
                {
                    finishMessages = new List<LanmeNo.CommonControls.UI.ReportViews.SimpleReportItemViewModel>();
                }

                // The three delegated types skip everything below, including the ExportDestination
                // check and the sort-mark validation done here.
                switch (cncType)
                {
                    case CncType.ScotSim:
                        var scottsDaleCNCExporter = new ScottsdaleCnc.ScottsdaleCncExporter(hostElement, wallFrame, cncExportConfiguration, this, exportType);
                        return scottsDaleCNCExporter.ExportWall(String.Empty, finishMessages);
                    case CncType.KnudsonKfsT1420:
                        var knudsonKfsCncExporter = new Knudson.KnudsonKfsCncExporter(this, hostElement, wallFrame, cncExportConfiguration, exportType, _exportFileNameProvider);
                        return knudsonKfsCncExporter.Export(finishMessages);
                    case CncType.Arkitech:
                        var arkitechExporter = new Royal_AMS_XL206.ArkitechExporter(hostElement, wallFrame, cncExportConfiguration, this, exportType, _exportFileNameProvider);
                        return arkitechExporter.Export(finishMessages);
                    default:
                        // Only file exports need a folder. The host is passed so the
                        // Howick_LormeNix subfolder and the folder-name provider can use it.
                        if (ExportDestination == TypeOfCncExport.File)
                        {
                            if (!CreateDirectoryForExporting(exportType, cncType: cncType, cncHost: hostElement))
                            {
                                return false;
                            }
                        }

                        // ProgramDefault maps to CSV for Howick types; for other types the field
                        // keeps whatever format it already held.
                        if (cncExportConfiguration.ExportFileFormat == CncExportFileFormat.ProgramDefault)
                        {
                            if (cncType.IsHowick())
                            {
                                exportFileFormat = CncExportFileFormat.CSV;
                            }
                        }
                        else
                        {
                            exportFileFormat = cncExportConfiguration.ExportFileFormat;
                        }

                        // Builds the frame from the host and this single TotalFrame, collects its
                        // framing members and appends it to WallsForExport.
                        var frame = InitAndCollectCncFrame(hostElement, wallFrame, cncExportConfiguration);
                        frame.CncExportDestination = ExportDestination;

                        // The base name is "<Wall label>_<sort mark>". Floor and Roof exports use
                        // their own label instead, so a roof with sort mark R1 becomes "<Roof
                        // label>_R1".
                        string fileNameWithoutExtension = $"{Localization.GetString("globalConstantWall")}_{frame.FM_SortMark}";

                        if (exportType == ExportType.Floor)
                        {
                            fileNameWithoutExtension = $"{Localization.GetString("globalConstantFloor")}_{frame.FM_SortMark}";
                        }
                        else if (exportType == ExportType.Roof)
                        {
                            fileNameWithoutExtension = $"{Localization.GetString("globalConstantRoof")}_{frame.FM_SortMark}";
                        }

                        // Howick secondary frames get "-Sec" appended, e.g. "<Wall label>_W1-Sec".
                        // This keeps them apart from the primary frame's files, which share the
                        // same sort mark.
                        if (cncType.IsHowick())
                        {
                            if (wallFrame.GetConfigurationType() == Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.SecondaryFrame)
                            {
                                fileNameWithoutExtension += "-Sec";
                            }
                        }

                        // The formatter sees the base name including any "-Sec" suffix, and its
                        // result replaces the base name entirely.
                        if (cncType == CncType.Howick_LormeNix && FileNameFormatter is not null)
                        {
                            fileNameWithoutExtension = FileNameFormatter(hostElement, fileNameWithoutExtension, frame.FM_SortMark);
                        }

                        // A single clean-cut instance is handed to the Pinnacle writer in both the
                        // plates pass and the studs pass, so the two passes share it.
                        var pinExp = new CleanCutBetweenLastStudAndFirstPlate();

                        #region Plates

                        string platesFilePath = "";
                        var allPlates = frame.Plates;
                        // Plates are written first. A null or empty plate list skips this block
                        // and leaves platesFilePath empty, which changes both the studs pass and
                        // the report messages.
                        if (allPlates is not null && allPlates.Count > 0)
                        {
                            // Any plate without an FM sort mark fails the whole export with a
                            // warning. The helper also removes such plates from the list it is
                            // given.
                            if (!EnsureAllElementsWithFmSortMarkParameter(allPlates, hostElement))
                            {
                                return false;
                            }

                            // Sorted by sort mark in default string order, so "P10" comes before
                            // "P2". The sorted copy is what gets written; this does not reorder
                            // the frame's list.
                            allPlates = allPlates.OrderBy(x => x.FM_SortMark).ToList();
                            // Text exports use a separate "<base>_<Plates label>.txt". CSV exports
                            // put plates and studs into one "<base>.csv".
                            string fileName = $"{fileNameWithoutExtension}_{Localization.GetString("globalConstantPlates")}.txt";
                            platesFilePath = Path.Combine(DirectoryPath, fileName);
                            // Commands for the sorted plates are gathered on the frame before a
                            // writer is chosen, and every branch below writes this same list.
                            frame.CollectTrussFramingElementCommands(allPlates);

                            if (exportFileFormat == CncExportFileFormat.CSV)
                            {
                                platesFilePath = Path.Combine(DirectoryPath, $"{fileNameWithoutExtension}.csv");
                            }

                            // Any old file at the target is removed first, so rerunning into the
                            // same folder does not keep stale plate lines.
                            InputOutputUtilities.DeleteFile(platesFilePath);

                            // The plates pass always tells the writers to create a fresh file.
                            var createEmptyFile = true;
                            // The writer depends on the type: cncType.IsHowickNoLog(),
                            // IsPinnacle() or IsAMS_XL206() each get their own writer, but only
                            // for file exports; everything else goes to the frame's ExportData.
                            // Each writer receives the path by ref and may change it, so the
                            // messages below show the path actually used.
                            if (frame.CncExportDestination == TypeOfCncExport.File && cncType.IsHowickNoLog())
                            {
                                var howickExporter = HowickExporterFactory.Create(frame, cncType, DocHolder.CurrentProjectDocument, wallFrame, _isInverseLabels(hostElement), _isInverseCommands(hostElement), _exportFileNameProvider, createEmptyFile);
                                howickExporter.ExportData(allPlates, ref platesFilePath, exportFolder, cncType);
                            }
                            else if (frame.CncExportDestination == TypeOfCncExport.File && cncType.IsPinnacle())
                            {
                                new PinnacleExporter(DocHolder, frame, _pinnacleLabelDistance,
                                    _isInverseLabels(hostElement), _isInverseCommands(hostElement),
                                    fileNameWithoutExtension, _exportFileNameProvider, pinExp, 
                                    cncExportConfiguration?.ClearCutLength, cncExportConfiguration?.EndCommandFILTolerance, 
                                    createEmptyFile, _pinnacleRecalculateOrigin).ExportData(allPlates, ref platesFilePath, exportFolder, cncType);
                            }
                            else if (frame.CncExportDestination == TypeOfCncExport.File && cncType.IsAMS_XL206())
                            {
                                var exporter = Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(frame, cncType, DocHolder.CurrentProjectDocument, wallFrame);
                                exporter.ExportData(allPlates, ref platesFilePath, exportFolder, cncType);
                            }
                            else
                            {
                                frame.ExportData(allPlates, ref platesFilePath, exportFolder, cncType);
                            }
                        }
                        #endregion

                        #region Studs

                        // Studs repeat the plates pass: they go to their own "<base>_<Studs
                        // label>.txt", or into the shared CSV file.
                        string studsFilePath = "";
                        var allStuds = frame.Studs;
                        if (allStuds is not null && allStuds.Count > 0)
                        {
                            if (!EnsureAllElementsWithFmSortMarkParameter(allStuds, hostElement))
                            {
                                return false;
                            }

                            // Same default string order by sort mark as the plates.
                            allStuds = allStuds.OrderBy(x => x.FM_SortMark).ToList();

                            string fileName = $"{fileNameWithoutExtension}_{Localization.GetString("globalConstantStuds")}.txt";
                            studsFilePath = Path.Combine(DirectoryPath, fileName);
                            frame.CollectTrussFramingElementCommands(allStuds);

                            if (exportFileFormat == CncExportFileFormat.CSV)
                            {
                                studsFilePath = Path.Combine(DirectoryPath, $"{fileNameWithoutExtension}.csv");
                            }

                            // In CSV mode plates and studs share "<base>.csv", and deleting it
                            // here would erase the plates just written. So the studs file is
                            // removed only when no plates file was set or the two paths differ.
                            if (string.IsNullOrWhiteSpace(platesFilePath) || platesFilePath != studsFilePath)
                            {
                                InputOutputUtilities.DeleteFile(studsFilePath);
                            }

                            // True only when the plate list was empty. With plates present, the
                            // studs writers are told not to create an empty file.
                            var shouldCreateEmptyFile = allPlates.Count == 0;
                            if (frame.CncExportDestination == TypeOfCncExport.File && cncType.IsHowickNoLog())
                            {
                                var howickExporter = HowickExporterFactory.Create(frame, cncType, DocHolder.CurrentProjectDocument, wallFrame, _isInverseLabels(hostElement), _isInverseCommands(hostElement), _exportFileNameProvider, shouldCreateEmptyFile);
                                howickExporter.ExportData(allStuds, ref studsFilePath, exportFolder, cncType);
                            }
                            else if (frame.CncExportDestination == TypeOfCncExport.File && cncType.IsPinnacle())
                            {
                                new PinnacleExporter(DocHolder, frame, _pinnacleLabelDistance,
                                    _isInverseLabels(hostElement), _isInverseCommands(hostElement),
                                    fileNameWithoutExtension, _exportFileNameProvider, pinExp, 
                                    cncExportConfiguration?.ClearCutLength, cncExportConfiguration?.EndCommandFILTolerance, 
                                    shouldCreateEmptyFile, _pinnacleRecalculateOrigin).ExportData(allStuds, ref studsFilePath, exportFolder, cncType);
                            }
                            else if (frame.CncExportDestination == TypeOfCncExport.File && cncType.IsAMS_XL206())
                            {
                                var exporter = Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(frame, cncType, DocHolder.CurrentProjectDocument, wallFrame);
                                exporter.ExportData(allStuds, ref studsFilePath, exportFolder, cncType);
                            }
                            else
                            {
                                frame.ExportData(allStuds, ref studsFilePath, exportFolder, cncType);
                            }
                        }
                        #endregion

                        // Holds the path text for the single report item added below.
                        string messg = "";
                        #region Warnings
                        // FIL warnings run only for exactly CncType.Pinnacle when a FIL validation
                        // rule exists. Find cannot return null here because Any has just matched
                        // the same rule, and the first matching rule's Limit is used. The warnings
                        // receive "<base>.txt" in the export folder as their path.
                        if (cncType == CncType.Pinnacle && cncExportConfiguration?.ValidationSettings?.Any(x => x.Command == CncCommand.FIL) == true)
                        {
                            new ExportWarnings(frame).CheckWarnings(frame.GetAllCncElements(),
                                cncExportConfiguration.ValidationSettings.Find(x => x.Command == CncCommand.FIL).Limit,
                                Path.Combine(DirectoryPath, fileNameWithoutExtension + ".txt"));
                        }

                        #endregion

                        #region Create user messages

                        // Report items are added only for file exports.
                        if (ExportDestination == TypeOfCncExport.File)
                        {
                            // For CSV and MetroSol one item is added. It names the plates path, or
                            // the studs path when no plates were written.
                            if (exportFileFormat == CncExportFileFormat.CSV || exportFileFormat == CncExportFileFormat.MetroSol)
                            {
                                var filePath = platesFilePath;
                                if (string.IsNullOrWhiteSpace(filePath))
                                {
                                    filePath = studsFilePath;
                                }

                                messg += filePath;
                                finishMessages.Add(new LanmeNo.CommonControls.UI.ReportViews.SimpleReportItemViewModel("", Localization.GetString("messageExportedFile"), messg));
                            }
                            else if (!string.IsNullOrWhiteSpace(studsFilePath) || !string.IsNullOrWhiteSpace(platesFilePath))
                            {
                                // For the other formats both paths go into one item, separated by
                                // a blank line. When both exist, the studs description replaces
                                // the plates one, giving "<plates path>\n\n<studs path>" under the
                                // studs label.
                                var mainFeedbackMessage = new LanmeNo.CommonControls.UI.ReportViews.SimpleReportItemViewModel("", "", "");

                                if (!string.IsNullOrWhiteSpace(platesFilePath))
                                {
                                    mainFeedbackMessage.ItemDescription = Localization.GetString("messageExportedPlatesFile");
                                    messg += platesFilePath;
                                    if (!string.IsNullOrWhiteSpace(studsFilePath))
                                    {
                                        messg += "\n\n";
                                    }
                                }

                                if (!string.IsNullOrWhiteSpace(studsFilePath))
                                {
                                    mainFeedbackMessage.ItemDescription = Localization.GetString("messageExportedStudsFile");
                                    messg += studsFilePath;
                                }

                                mainFeedbackMessage.Message = messg;
                                finishMessages.Add(mainFeedbackMessage);
                            }
                        }

                        #endregion

                        // Leaves the switch to reach the final true result.
                        break;
                }
            }
            catch
            {
                // Any exception from frame building, writers or dialogs ends here as false, with
                // no message of its own.
                return false;
            }


            return true;
        }

        /// <summary>
        /// Exports the logs of one frame to "&lt;Wall label&gt;_&lt;sort mark&gt;_&lt;Logs
        /// label&gt;.txt", always through the ScotSim writer. It fails with a warning when the
        /// frame has no logs, no sort mark, or any log lacking an FM sort mark or host member sort
        /// mark; exceptions also return false. The written path is added to exportedFiles only for
        /// file exports and only when the file exists; a null list is created first.
        /// </summary>
        public bool ExportLogWall(Element element, TotalFrame wallFrame, CncConfig cncExportConfiguration, ref List<string> exportedFiles)
        {
            try
            {
                var wall = InitAndCollectCncFrame(element, wallFrame, cncExportConfiguration, CNCElementType.log);

                #region Logs Processing
                if (wall is not null)
                {
                    if (wall.Logs != null && wall.Logs.Count > 0)
                    {
                        #region Export logs to json
                        if (!string.IsNullOrEmpty(wall.FM_SortMark))
                        {
                            if (ExportDestination == TypeOfCncExport.File)
                            {
                                // The folder type is always Wall here. If a folder was already
                                // made by an earlier call, it is reused with its original name.
                                if (!CreateDirectoryForExporting(ExportType.Wall))
                                {
                                    return false;
                                }
                            }

                            string fileNameWithoutExtension = $"{Localization.GetString("globalConstantWall")}_{wall.FM_SortMark}";

                            string logsFilePath = "";
                            wall.CncExportDestination = ExportDestination;

                            #region Logs

                            if (wall.Logs is not null && wall.Logs.Count > 0)
                            {
                                var firstCount = wall.Logs.Count;
                                // Logs lacking either sort mark are dropped, and the change in
                                // count reveals that some were.
                                wall.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                                var secondCount = wall.Logs.Count;

                                // Any missing mark deletes the whole export folder, if one is set,
                                // and stops the export.
                                if (firstCount != secondCount)
                                {
                                    if (!string.IsNullOrWhiteSpace(DirectoryPath))
                                    {
                                        InputOutputUtilities.DeleteDirectory(DirectoryPath);
                                    }
                                    MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id.ToString()), MessageBoxIcon.Warning, true, false);
                                    return false;
                                }

                                if (wall.Logs is not null && wall.Logs.Count > 0)
                                {
                                    // Logs are ordered with a new alphanumeric comparer, so "L2"
                                    // comes before "L10".
                                    wall.Logs = wall.Logs.OrderBy(x => x.FM_SortMark, new Utilities.Comparers.AlphanumComparatorIvariantCultureInfo<string>()).ToList();

                                    string fileName = $"{fileNameWithoutExtension}_{Localization.GetString("globalConstantLogs")}.txt";
                                    logsFilePath = Path.Combine(DirectoryPath, fileName);
                                    wall.CollectTrussFramingElementCommands(wall.Logs, CNCElementType.log);

                                    // When a parameter name is configured, each log's element gets
                                    // its AdditionalCutNeeded value written under that name, which
                                    // changes the model during the export.
                                    if (!string.IsNullOrWhiteSpace(cncExportConfiguration.AdditionalCutParameter))
                                    {
                                        foreach (var item in wall.Logs)
                                        {
                                            item.InstanceElement.SetParameterValue(cncExportConfiguration.AdditionalCutParameter, item.AdditionalCutNeeded);
                                        }
                                    }

                                    // ScotSim is passed as the type whatever the configured CNC
                                    // type is. The writer may change logsFilePath through ref
                                    // before the existence check below.
                                    wall.ExportData(wall.Logs, ref logsFilePath, exportFolder, CncType.ScotSim);

                                    if (ExportDestination == TypeOfCncExport.File)
                                    {
                                        if (!string.IsNullOrWhiteSpace(logsFilePath) && File.Exists(logsFilePath))
                                        {
                                            if (exportedFiles == null)
                                            {
                                                exportedFiles = new List<string>();
                                            }
                                            exportedFiles.Add(logsFilePath);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            // A frame without a sort mark also deletes the export folder, then
                            // warns with the host's id.
                            if (!string.IsNullOrWhiteSpace(DirectoryPath))
                            {
                                InputOutputUtilities.DeleteDirectory(DirectoryPath);
                            }
                            MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameLacksSortMark"), wall.ParentElement.Id.IntOrLong()), MessageBoxIcon.Warning, true, false);
                            return false;
                        }

                        #endregion
                    }
                    else
                    {
                        // A frame with no logs fails with a warning but leaves the folder alone.
                        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameDoesNotContainLogs"), wall.ParentElement.Id.IntOrLong()), MessageBoxIcon.Warning, true, false);
                        return false;
                    }
                }
                #endregion
            }
            catch
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// Builds a CNCWallFrame for one TotalFrame. It copies the configuration's format,
        /// command-info source, screw coefficient, end-to-end setting and CNC type onto the frame,
        /// and gives it this DocHolder. All settings are assigned before the collect call runs. Log
        /// mode collects only log members, and every frame built here is appended to
        /// WallsForExport.
        /// </summary>
        public CNCWallFrame InitAndCollectCncFrame(Element hostElement, TotalFrame wallFrame,
            CncConfig cncExportConfiguration, CNCElementType cncElementType = CNCElementType.FramingMember)
        {
            var frame = new CNCWallFrame(
                hostElement,
                new List<TotalFrame> { wallFrame },
                ElementIdentityFormatter,
                FileNameFormatter,
                cncExportConfiguration.OverrideHostedDetailCncCommand, AnalyzeCuts);
            frame.exportFileFormat = cncExportConfiguration.ExportFileFormat;
            frame.GetCncCommandInfo = cncExportConfiguration.GetCncCommandInfo;
            frame.ScrewCountCoeficient = cncExportConfiguration.NumberOfScrewsCoeficient;
            frame.IncludeEndToEndOnSameLineConnection = cncExportConfiguration.IsEndToEndOnSameLineConnetionEnabled;
            frame.CncExportType = cncExportConfiguration.CNC_Type;
            frame.DocHolder = this.DocHolder;

            if (cncElementType == CNCElementType.log)
            {
                frame.CollectLogFrameMembers();
            }
            else
            {
                frame.CollectFrameMembers();
            }

            WallsForExport.Add(frame);

            return frame;
        }

        #endregion

        #region Truss methods

        /// <summary>
        /// Exports one truss. ScotSim and Arkitech delegate entirely and return their result;
        /// Arkitech receives a new message list, so its report items are not kept. Other types
        /// follow the wall pattern, with chords first and webs second, under the base name
        /// "&lt;Truss label&gt;_&lt;sort mark&gt;". Any exception returns false.
        /// </summary>
        public bool ExportTruss(Element element, CncConfig cncExportConfiguration, CncType cncType = CncType.None)
        {
            try
            {
                #region Case initialization
                if (cncType == CncType.ScotSim)
                {
                    var scottsDaleCNCExporter = new ScottsdaleCnc.ScottsdaleCncExporter(element as Truss, cncExportConfiguration, this);
                    return scottsDaleCNCExporter.ExportTruss(String.Empty);
                }
                else if (cncType.IsArkitech())
                {
                    var arkit = new Royal_AMS_XL206.ArkitechExporter(element as Truss, cncExportConfiguration, this, _exportFileNameProvider);
                    return arkit.Export(new List<LanmeNo.CommonControls.UI.ReportViews.SimpleReportItemViewModel>());
                }
                else
                {
                    // The folder is made only for file exports. If this is the first folder built,
                    // the Truss type chooses the chords label for it.
                    if (ExportDestination == TypeOfCncExport.File)
                    {
                        if (!CreateDirectoryForExporting(ExportType.Truss, cncType: cncType, cncHost: element))
                        {
                            return false;
                        }
                    }

                    if (cncExportConfiguration.ExportFileFormat == CncExportFileFormat.ProgramDefault)
                    {
                        if (cncType.IsHowick())
                        {
                            exportFileFormat = CncExportFileFormat.CSV;
                        }
                    }
                    else
                    {
                        exportFileFormat = cncExportConfiguration.ExportFileFormat;
                    }

                    // The sort mark is checked before members are collected, so a truss without
                    // one fails before any member work.
                    var truss = new TrussMembers(element as Truss, this, cncExportConfiguration);

                    if (String.IsNullOrWhiteSpace(truss.FM_SortMark))
                    {
                        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id.ToString()), MessageBoxIcon.Warning, true, false);
                        return false;
                    }

                    truss.CollectTrussMembers();

                    string fileNameWithoutExtension = $"{Localization.GetString("globalConstantTruss")}_{truss.FM_SortMark}";

                    string chordFilePath = "";

                    var pinnacleCleanCutBetweenLastStudAndFirstPlateExporter = new CleanCutBetweenLastStudAndFirstPlate();

                    #region Chords file payload

                    // Chords lacking either sort mark fail the export with a warning before
                    // anything is written for this truss.
                    if (truss.Chords != null && truss.Chords.Count > 0)
                    {
                        var firstCount = truss.Chords.Count;
                        truss.Chords.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                        var secondCount = truss.Chords.Count;

                        if (firstCount != secondCount)
                        {
                            MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id.ToString()), MessageBoxIcon.Warning, true, false);
                            return false;
                        }

                        if (truss.Chords != null && truss.Chords.Count > 0)
                        {
                            // Chords are sorted in default string order by sort mark.
                            truss.Chords = truss.Chords.OrderBy(x => x.FM_SortMark).ToList();

                            string fileName = $"{fileNameWithoutExtension}_{Localization.GetString("globalConstantChords")}.txt";
                            chordFilePath = Path.Combine(DirectoryPath, fileName);

                            if (exportFileFormat == CncExportFileFormat.CSV)
                            {
                                chordFilePath = Path.Combine(DirectoryPath, $"{fileNameWithoutExtension}.csv");
                            }

                            //Delete previous Chord file. We want to merge chord and Web file into one
                            InputOutputUtilities.DeleteFile(chordFilePath);

                            truss.CollectTrussFramingElementCommands(truss.Chords);

                            // The chords pass always tells the writers to create a fresh file.
                            var createEmptyFile = true;

                            if (truss.CncExportDestination == TypeOfCncExport.File && cncType.IsHowickNoLog())
                            {
                                var howickExporter = HowickExporterFactory.Create(truss, cncType, element as Truss, _isInverseLabels(element), _isInverseCommands(element), _exportFileNameProvider, createEmptyFile);
                                howickExporter.ExportData(truss.Chords, ref chordFilePath, exportFolder, cncType);
                            }
                            else if (truss.CncExportDestination == TypeOfCncExport.File && cncType.IsPinnacle())
                            {

                                new PinnacleExporter(DocHolder, truss, _pinnacleLabelDistance,
                                    _isInverseLabels(element), _isInverseCommands(element),
                                    fileNameWithoutExtension, _exportFileNameProvider,
                                    pinnacleCleanCutBetweenLastStudAndFirstPlateExporter,
                                    cncExportConfiguration?.ClearCutLength, cncExportConfiguration?.EndCommandFILTolerance,
                                    createEmptyFile, _pinnacleRecalculateOrigin).ExportData(truss.Chords, ref chordFilePath, exportFolder, cncType);
                            }
                            else if (truss.CncExportDestination == TypeOfCncExport.File && cncType.IsAMS_XL206())
                            {
                                var exporter = Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(truss, cncType, element as Truss);
                                exporter.ExportData(truss.Chords, ref chordFilePath, exportFolder, cncType);
                            }
                            else
                            {
                                truss.ExportData(truss.Chords, ref chordFilePath, exportFolder, cncType);
                            }

                        }
                    }
                    #endregion
                    #region Webs file payload

                    // Webs follow the same checks as chords. A failure here leaves an already
                    // written chord file in place.
                    if (truss.Webs != null && truss.Webs.Count > 0)
                    {
                        var firstCount = truss.Webs.Count;
                        truss.Webs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                        var secondCount = truss.Webs.Count;

                        if (firstCount != secondCount)
                        {
                            MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), element.GetFamilyAndTypeName(), element.Id.ToString()), MessageBoxIcon.Warning, true, false);
                            return false;
                        }

                        if (truss.Webs != null && truss.Webs.Count > 0)
                        {
                            truss.Webs = truss.Webs.OrderBy(x => x.FM_SortMark).ToList();

                            string fileName = $"{fileNameWithoutExtension}_{Localization.GetString("globalConstantWebs")}.txt";
                            string webFilePath = Path.Combine(DirectoryPath, fileName);

                            if (exportFileFormat == CncExportFileFormat.CSV)
                            {
                                webFilePath = Path.Combine(DirectoryPath, $"{fileNameWithoutExtension}.csv");
                            }

                            //Delete web file if exists and is in different directory (as in this case if file was overwriten during chord export it means there will
                            // be extra web part for every chord part. To make things clean we delete it now (in changed diectory only)
                            if (string.IsNullOrWhiteSpace(chordFilePath) || chordFilePath != webFilePath)
                            {
                                InputOutputUtilities.DeleteFile(webFilePath);
                            }

                            truss.CollectTrussFramingElementCommands(truss.Webs);

                            // True only when no chords remain, so the web writers are told to
                            // create a file only when chords produced none.
                            var shouldCreateEmptyFile = truss?.Chords.Count == 0;
                            if (truss.CncExportDestination == TypeOfCncExport.File && cncType.IsHowickNoLog())
                            {
                                var howickExporter = HowickExporterFactory.Create(truss, cncType, element as Truss, _isInverseLabels(element), _isInverseCommands(element), _exportFileNameProvider, shouldCreateEmptyFile);
                                howickExporter.ExportData(truss.Webs, ref webFilePath, exportFolder, cncType);
                            }
                            else if (truss.CncExportDestination == TypeOfCncExport.File && cncType.IsPinnacle())
                            {
                                new PinnacleExporter(DocHolder, truss, _pinnacleLabelDistance,
                                    _isInverseLabels(element), _isInverseCommands(element),
                                    fileNameWithoutExtension, _exportFileNameProvider,
                                    pinnacleCleanCutBetweenLastStudAndFirstPlateExporter,
                                    cncExportConfiguration?.ClearCutLength, cncExportConfiguration?.EndCommandFILTolerance,
                                    shouldCreateEmptyFile, _pinnacleRecalculateOrigin).ExportData(truss.Webs, ref webFilePath, exportFolder, cncType);
                            }
                            else if (truss.CncExportDestination == TypeOfCncExport.File && cncType.IsAMS_XL206())
                            {
                                var exporter = Royal_AMS_XL206.RoyalAmsXL206ExporterFactory.Create(truss, cncType, element as Truss);
                                exporter.ExportData(truss.Webs, ref webFilePath, exportFolder, cncType);
                            }
                            else
                            {
                                truss.ExportData(truss.Webs, ref webFilePath, exportFolder, cncType);
                            }
                        }
                    }

                    #endregion
                }

                #endregion
            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Batch Log methods

        /// <summary>
        /// Queues log frames from the selected walls into LogWallsForExport, taking only frames
        /// whose config type is WoodLog. Each CNCWallFrame is set up like InitAndCollectCncFrame,
        /// but commands are collected with exportSettings.ChamferEnds, and the frame is not added
        /// to WallsForExport. Nothing happens when the list is null or empty or cncConfig is null.
        /// The first frame with no logs, no sort mark, or logs lacking marks stops the collection
        /// with a warning; frames queued before it stay queued.
        /// </summary>
        public void CollectLogsWallFramesData(List<WallAndFrames> selectedWalls, CncConfig cncConfig, CNCExportSettings exportSettings)
        {
            #region Export data collection

            if (selectedWalls != null && selectedWalls.Count > 0 && cncConfig is not null)
            {
                LanmeNo.ProgressBar.Progress.Show(Localization.GetString("cCNCExport"), true, false);

                int progress = 0;
                foreach (var wall in selectedWalls)
                {
                    // The status shows a 1-based counter, the total count and the host element id.
                    LanmeNo.ProgressBar.Progress.SetStatus(string.Format(Localization.GetString("messageAnalizingFrames"), ++progress, selectedWalls.Count, wall.FrameHost.DirectFrameHost.Id.IntOrLong().ToString()));

                    #region Log walls processing
                    if (wall is not null)
                    {
                        // Only WoodLog frames are processed, so a wall without one adds nothing.
                        foreach (var frame in wall.Frames.FindAll(x => x.DefaultFrameInfo.DefaultCommonFramingSettings.ConfigType == Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config.ConfigurationType.WoodLog))
                        {
                            var cncWall = new CNCWallFrame(wall.FrameHost.DirectFrameHost, new List<TotalFrame> { frame }, ElementIdentityFormatter, FileNameFormatter, cncConfig.OverrideHostedDetailCncCommand, AnalyzeCuts);
                            cncWall.exportFileFormat = cncConfig.ExportFileFormat;
                            cncWall.GetCncCommandInfo = cncConfig.GetCncCommandInfo;
                            cncWall.ScrewCountCoeficient = cncConfig.NumberOfScrewsCoeficient;
                            cncWall.IncludeEndToEndOnSameLineConnection = cncConfig.IsEndToEndOnSameLineConnetionEnabled;
                            cncWall.CncExportType = cncConfig.CNC_Type;
                            cncWall.DocHolder = this.DocHolder;
                            cncWall.CollectLogFrameMembers();

                            #region Logs

                            if (cncWall.Logs is not null && cncWall.Logs.Count > 0)
                            {
                                if (!string.IsNullOrEmpty(cncWall.FM_SortMark))
                                {
                                    cncWall.CncExportDestination = ExportDestination;

                                    if (cncWall.Logs is not null && cncWall.Logs.Count > 0)
                                    {
                                        var firstCount = cncWall.Logs.Count;
                                        cncWall.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                                        var secondCount = cncWall.Logs.Count;

                                        // Missing marks delete the export folder, if one exists,
                                        // and stop the collection. This warning carries no host
                                        // details.
                                        if (firstCount != secondCount)
                                        {
                                            if (!string.IsNullOrWhiteSpace(DirectoryPath))
                                            {
                                                InputOutputUtilities.DeleteDirectory(DirectoryPath);
                                            }
                                            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageFrameElementsLacksSortMark"), MessageBoxIcon.Warning, true, false);
                                            return;
                                        }

                                        if (cncWall.Logs is not null && cncWall.Logs.Count > 0)
                                        {
                                            cncWall.CollectTrussFramingElementCommands(cncWall.Logs, CNCElementType.log, exportSettings.ChamferEnds);

                                            // When a parameter name is configured,
                                            // AdditionalCutNeeded is written onto each log's
                                            // element, as in ExportLogWall.
                                            if (!string.IsNullOrWhiteSpace(cncConfig.AdditionalCutParameter))
                                            {
                                                foreach (var item in cncWall.Logs)
                                                {
                                                    item.InstanceElement.SetParameterValue(cncConfig.AdditionalCutParameter, item.AdditionalCutNeeded);
                                                }
                                            }
                                            // Only frames that passed every check are queued.
                                            LogWallsForExport.Add(cncWall);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrWhiteSpace(DirectoryPath))
                                    {
                                        InputOutputUtilities.DeleteDirectory(DirectoryPath);
                                    }
                                    MessageBoxUtilities.ShowMessage1($"{string.Format(Localization.GetString("messageFrameLacksSortMark"), cncWall.ParentElement.Id.IntOrLong())}", MessageBoxIcon.Warning, true, false);
                                    return;
                                }
                            }
                            else
                            {
                                MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameDoesNotContainLogs"), cncWall.ParentElement.Id.IntOrLong()), MessageBoxIcon.Warning, true, false);
                                return;
                            }
                            #endregion
                        }
                    }
                    #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// Checks that no log of the walls for export is longer than the maximal log length.
        /// </summary>
        /// <param name="exportSettings"></param>
        public bool CheckWallsForExportForMaxLogLenght(CNCExportSettings exportSettings)
        {
            #region Check walls for max log lenght

            // A null or empty queue passes. The check stops at the first wall whose longest log
            // exceeds LogLenght and reports the limit and that longest log, both converted from
            // API units with no decimals, e.g. 6000 and 6120.
            if (LogWallsForExport is not null && LogWallsForExport.Count > 0)
            {
                foreach (var wall in LogWallsForExport)
                {
                    if (wall.Logs is not null && wall.Logs.Count > 0)
                    {
                        var anyLogIsLongerThanMaxLogLenght = wall.Logs.Any(x => x.memberLenght > exportSettings.LogLenght);
                        if (anyLogIsLongerThanMaxLogLenght)
                        {
                            var maxLogLenght = wall.Logs.Max(x => x.memberLenght);
                            MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageToBigLogFound"), DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(exportSettings.LogLenght, DocHolder.CurrentProjectDocument)), DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(maxLogLenght, DocHolder.CurrentProjectDocument))), MessageBoxIcon.Warning, true, false);
                            return false;
                        }
                    }
                }
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Validates and sorts the queued logs for sort-by-wall. Every log needs a host member sort
        /// mark, Priority, Crown, NumberInCrown and CrownName. The first wall with a blank value
        /// fails with a warning, and its offending logs are already removed by then. Single-file
        /// mode appends all logs to LogsList, which is never cleared here, and sorts it; otherwise
        /// each wall's list is sorted in place. Returns false when no log walls are queued.
        /// </summary>
        public bool CheckLogsForSortByWallsParametersAndSort(bool singleFile)
        {
            #region sorting if not pack parameter is selected

            if (LogWallsForExport is not null && LogWallsForExport.Count > 0)
            {
                foreach (var wall in LogWallsForExport)
                {
                    var firstCount = wall.Logs.Count;
                    wall.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark) || string.IsNullOrWhiteSpace(x.Priority) ||
                    string.IsNullOrWhiteSpace(x.Crown) || string.IsNullOrWhiteSpace(x.NumberInCrown) || string.IsNullOrWhiteSpace(x.CrownName));
                    var secondCount = wall.Logs.Count;

                    if (firstCount != secondCount)
                    {
                        // The listed names, each ending in a newline, are joined and inserted into
                        // the warning text.
                        var paramsToCheck = new List<string>
                                    {
                                        "FM HostMemberSortMark\n",
                                        "Priority\n",
                                        "Crown\n",
                                        "Number in Crown\n",
                                        "Crown Name\n"
                                    };
                        var parameters = string.Empty;
                        paramsToCheck.ForEach(x => parameters += x);

                        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageWallLogsHaveEmptyParameters"), wall.hostElement.Id.IntOrLong(), parameters), MessageBoxIcon.Warning, true, false);
                        return false;
                    }
                    else
                    {
                        if (singleFile)
                        {
                            foreach (var log in wall.Logs)
                            {
                                LogsList.Add(log);
                            }
                        }
                        else
                        {
                            // Each wall is sorted by host member sort mark, Priority, Crown
                            // descending and NumberInCrown, all alphanumeric. Crowns "10","9","2"
                            // therefore stay in that order, and numbers in a crown run
                            // "1","2","10".
                            wall.Logs = wall.Logs.OrderBy(x => x.FM_HostMemberSortMark, _comparer).
                            ThenBy(x => x.Priority, _comparer).
                            ThenByDescending(x => x.Crown, _comparer).
                            ThenBy(x => x.NumberInCrown, _comparer).ToList();

                            // With the static ReverseSortedLogsList on, the wall is re-sorted by
                            // Priority, Crown ascending and NumberInCrown, without the host member
                            // sort mark, so the crowns become "2","9","10".
                            if (CNCExportSettings.ReverseSortedLogsList)
                            {
                                if (wall.Logs != null && wall.Logs.Count > 0)
                                {
                                    wall.Logs = wall.Logs.OrderBy(x => x.Priority, _comparer).
                                    ThenBy(x => x.Crown, _comparer).
                                    ThenBy(x => x.NumberInCrown, _comparer).ToList();
                                }
                            }
                        }
                    }
                }

                if (singleFile)
                {
                    if (LogsList.Count > 0)
                    {
                        // The single file is sorted by Priority, Crown descending, then
                        // LenghtenedLenght ascending. The reverse setting only flips Crown to
                        // ascending.
                        LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.LenghtenedLenght).ToList();

                        if (CNCExportSettings.ReverseSortedLogsList)
                        {
                            if (LogsList != null && LogsList.Count > 0)
                            {
                                LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenBy(x => x.Crown, _comparer).ThenBy(x => x.LenghtenedLenght).ToList();
                            }
                        }
                    }
                }
            }
            else
            {
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Method check if pack parameter is not empty. If it is not empty it check if all needed parameters (Pack, priority, hostCrownName, Crown, numberInCrown and TotalNumberOfLogsInCrown) are not empty
        /// It also sorted all logs by specified order.
        /// If singleFile is true then LogsList will be filled, if singleFile is false they will be added into LogsByPackDic
        /// </summary>
        /// <param name="singleFile"></param>
        public bool CheckLogsForSortByPackParametersAndSort(bool singleFile)
        {
            #region sorting if pack parameter is selected

            // Pack variant of the check. Every log needs Pack, Priority, Crown, FM sort mark and
            // CrownName. The first wall missing any of them fails with a warning, after its
            // offending logs are removed. Returns false when no log walls are queued.
            if (LogWallsForExport is not null && LogWallsForExport.Count > 0)
            {
                // Collects logs per Pack value across all walls. Keys compare as exact strings, so
                // "P1" and "p1" become separate packs.
                var packDictionary = new Dictionary<string, List<WallFrameElement>>();

                foreach (var wall in LogWallsForExport)
                {
                    var firstCount = wall.Logs.Count;
                    wall.Logs.RemoveAll(x => string.IsNullOrWhiteSpace(x.Pack) || string.IsNullOrWhiteSpace(x.Priority)
                    || string.IsNullOrWhiteSpace(x.Crown) || string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.CrownName));
                    var secondCount = wall.Logs.Count;

                    if (firstCount != secondCount)
                    {
                        var paramsToCheck = new List<string>
                                {
                                    "Pack\n",
                                    "Priority\n",
                                    "Crown\n",
                                    "FM SortMark\n",
                                    "Crown Name\n"
                                };
                        var parameters = string.Empty;
                        paramsToCheck.ForEach(x => parameters += x);

                        MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageWallLogsHaveEmptyParameters"), wall.hostElement.Id.IntOrLong(), parameters), MessageBoxIcon.Warning, true, false);
                        return false;
                    }
                    else
                    {
                        foreach (var log in wall.Logs)
                        {
                            if (singleFile)
                            {
                                LogsList.Add(log);
                            }
                            else
                            {
                                if (!packDictionary.ContainsKey(log.Pack))
                                {
                                    packDictionary.Add(log.Pack, new List<WallFrameElement>());
                                }
                                packDictionary[log.Pack].Add(log);
                            }
                        }
                    }
                }

                if (singleFile)
                {
                    if (LogsList.Count > 0)
                    {
                        // The single file is sorted by Priority, Crown descending, then FM sort
                        // mark in default string order rather than alphanumerically.
                        LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();

                        if (CNCExportSettings.ReverseSortedLogsList)
                        {
                            if (LogsList != null && LogsList.Count > 0)
                            {
                                LogsList = LogsList.OrderBy(x => x.Priority, _comparer).ThenBy(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();
                            }
                        }
                    }
                }
                else
                {
                    if (packDictionary != null && packDictionary.Count > 0)
                    {
                        foreach (var pack in packDictionary)
                        {
                            if (pack.Value != null && pack.Value.Count > 0)
                            {
                                // Pack is the same throughout one group, so ordering by it first
                                // changes nothing; the effective keys are Priority, Crown
                                // descending and FM sort mark. The reverse setting re-sorts from
                                // the group's original order with Crown ascending.
                                var logsForThePack = pack.Value.OrderBy(x => x.Pack, _comparer).ThenBy(x => x.Priority, _comparer).ThenByDescending(x => x.Crown, _comparer)
                                    .ThenBy(x => x.FM_SortMark).ToList();

                                if (CNCExportSettings.ReverseSortedLogsList)
                                {
                                    if (logsForThePack != null && logsForThePack.Count > 0)
                                    {
                                        logsForThePack = pack.Value.OrderBy(x => x.Pack, _comparer).ThenBy(x => x.Priority, _comparer).
                                          ThenBy(x => x.Crown, _comparer).ThenBy(x => x.FM_SortMark).ToList();
                                    }
                                }
                                // LogsByPackDic is not cleared here, and Add throws on a key
                                // already present, so on a reused instance a repeated pack key
                                // raises an exception at this point.
                                LogsByPackDic.Add(pack.Key, logsForThePack);
                            }
                        }

                        // Rebuilt ordered by pack key with the default string comparer, so "P10"
                        // comes before "P2".
                        LogsByPackDic = LogsByPackDic.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);
                    }
                }
            }
            else
            {
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Writes the logs queued for sort-by-wall, either as one file or one file per wall, each
        /// with a matching barcode file. Files are either cutting-stock optimised or written
        /// plainly. The folder type is Wall, but an existing folder is reused. exportedFiles must
        /// not be null; each logs file that exists afterwards is added to it.
        /// </summary>
        public void ExportDataByWall(CNCExportSettings exportSettings, ref List<string> exportedFiles)
        {
            #region Export logs to json

            if (CreateDirectoryForExporting(ExportType.Wall))
            {
                #region Export single file
                if (exportSettings.SingleFile)
                {
                    // The single-file name uses exportFolder as prefix, e.g. "House_<Walls
                    // label>_<timestamp>_<Logs label>.txt".
                    string fileNameWithoutExtension = exportFolder + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                    string logsFilePath = Path.Combine(DirectoryPath, fileNameWithoutExtension);
                    string barcodeFileNameWithoutExtension = exportFolder + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                    string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileNameWithoutExtension);
                    // A grouping failure returns at once, and the logs file is not added to
                    // exportedFiles.
                    if (exportSettings.OptimiseAndGroup)
                    {
                        if (!GroupLogsForCuttingAndExportToFile(exportSettings, LogsList, logsFilePath, barcodeFilePath))
                        {
                            return;
                        }
                    }
                    else
                    {
                        // When the path is too long, the logs file is skipped, but the barcode
                        // file is still attempted with its own length check.
                        if (InputOutputUtilities.CheckFilePathLength(logsFilePath, true))
                        {
                            #region Logs payload

                            using (var fs = new FileStream(logsFilePath, FileMode.Create))
                            {
                                using (TextWriter tw = new StreamWriter(fs))
                                {
                                    // Logs without commands are left out of the logs file but
                                    // still go into the barcode file.
                                    foreach (var log in LogsList)
                                    {
                                        if (log is not null && !string.IsNullOrWhiteSpace(log.CommandsString))
                                        {
                                            // Each line is CrownName, a comma, the FM sort mark, a
                                            // comma, the command string, then the remnant and six
                                            // semicolons, with no separator before the remnant,
                                            // e.g. "K1,L-3," + commands + "3495;;;;;;".
                                            var line = log.CrownName + ",";
                                            //FM SortMark Must be Crown Name
                                            line += log.FM_SortMark;

                                            line += "," + log.CommandsString;

                                            // The remnant is the stock length minus one saw blade
                                            // minus the log's cutting length, computed in API
                                            // units and then converted; e.g. 6000 − 5 − 2500 =
                                            // 3495. A clearly negative value is printed as 0,
                                            // while a tiny negative that counts as equal to zero
                                            // is left as it is.
                                            var remnant = exportSettings.LogLenght - exportSettings.SawBladeWidth - log.CuttingLenght;
                                            remnant = MyUnit.CovertFromApiWithRoundingLengthOnly(remnant, DocHolder.CurrentProjectDocument);
                                            if (remnant < 0 && !DoubleUtilities.IsDoublesEqual(remnant, 0))
                                            {
                                                remnant = 0;
                                            }

                                            line += remnant.ToStringWithZeroDecimals() + ";;;;;;";
                                            tw.WriteLine(line);
                                        }
                                    }
                                }
                            }
                            #endregion
                        }

                        // The barcode file lists every non-null log in LogsList, whether or not it
                        // has commands.
                        CreateBarCodeFile(LogsList, barcodeFilePath);
                    }

                    if (File.Exists(logsFilePath))
                    {
                        exportedFiles.Add(logsFilePath);
                    }
                }
                #endregion
                #region Export different file per wall
                else
                {
                    // Per-wall files are named "<Wall label>_<sort mark>_<Logs label>.txt" plus a
                    // matching barcode file. A grouping failure abandons the remaining walls, but
                    // files already listed stay in exportedFiles.
                    foreach (var wall in LogWallsForExport)
                    {
                        string fileNameWithoutExtension = Localization.GetString("globalConstantWall") + "_" + wall.FM_SortMark;

                        string logsFileNameWithoutExtension = fileNameWithoutExtension + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                        string logsFilePath = Path.Combine(DirectoryPath, logsFileNameWithoutExtension);

                        string barcodeFileNameWithoutExtension = fileNameWithoutExtension + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                        string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileNameWithoutExtension);

                        if (exportSettings.OptimiseAndGroup)
                        {
                            if (!GroupLogsForCuttingAndExportToFile(exportSettings, wall.Logs, logsFilePath, barcodeFilePath))
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (InputOutputUtilities.CheckFilePathLength(logsFilePath, true))
                            {
                                using (var fs = new FileStream(logsFilePath, FileMode.Create))
                                {
                                    using (TextWriter tw = new StreamWriter(fs))
                                    {
                                        foreach (var log in wall.Logs)
                                        {
                                            if (log is not null && !string.IsNullOrWhiteSpace(log.CommandsString))
                                            {
                                                var line = log.CrownName + ",";
                                                //FM SortMark Must be Crown Name
                                                line += log.FM_SortMark;
                                                line += "," + log.CommandsString;

                                                var remnant = exportSettings.LogLenght - exportSettings.SawBladeWidth - log.CuttingLenght;
                                                remnant = MyUnit.CovertFromApiWithRoundingLengthOnly(remnant, DocHolder.CurrentProjectDocument);
                                                if (remnant < 0 && !DoubleUtilities.IsDoublesEqual(remnant, 0))
                                                {
                                                    remnant = 0;
                                                }
                                                line += remnant.ToStringWithZeroDecimals() + ";;;;;;";
                                                tw.WriteLine(line);
                                            }
                                        }
                                    }
                                }
                            }

                            // The barcode file is written from a copy of the wall's log list.
                            CreateBarCodeFile(wall.Logs.ToList(), barcodeFilePath);
                        }

                        if (File.Exists(logsFilePath))
                        {
                            exportedFiles.Add(logsFilePath);
                        }
                    }
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Pack counterpart of ExportDataByWall. The folder type is Packs, but an already created
        /// folder is reused with its original label. Single-file mode writes LogsList; otherwise
        /// there is one file per LogsByPackDic entry, named "&lt;Pack
        /// label&gt;_&lt;key&gt;_&lt;Logs label&gt;.txt", each with its barcode file. exportedFiles
        /// must not be null.
        /// </summary>
        public void ExportDataByPack(CNCExportSettings exportSettings, ref List<string> exportedFiles)
        {
            #region Export logs to json

            if (CreateDirectoryForExporting(ExportType.Packs))
            {
                #region Export single file
                if (exportSettings.SingleFile)
                {
                    string fileNameWithoutExtension = exportFolder + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                    string logsFilePath = Path.Combine(DirectoryPath, fileNameWithoutExtension);

                    string barcodeFileNameWithoutExtension = exportFolder + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                    string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileNameWithoutExtension);
                    if (exportSettings.OptimiseAndGroup)
                    {
                        if (!GroupLogsForCuttingAndExportToFile(exportSettings, LogsList, logsFilePath, barcodeFilePath))
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (InputOutputUtilities.CheckFilePathLength(logsFilePath, true))
                        {
                            using (var fs = new FileStream(logsFilePath, FileMode.Create))
                            {
                                using (TextWriter tw = new StreamWriter(fs))
                                {
                                    foreach (var log in LogsList)
                                    {
                                        if (log is not null && !string.IsNullOrWhiteSpace(log.CommandsString))
                                        {
                                            var line = log.CrownName + ",";
                                            //FM SortMark Must be Crown Name
                                            line += log.FM_SortMark;

                                            line += "," + log.CommandsString;

                                            var remnant = exportSettings.LogLenght - exportSettings.SawBladeWidth - log.CuttingLenght;
                                            remnant = MyUnit.CovertFromApiWithRoundingLengthOnly(remnant, DocHolder.CurrentProjectDocument);

                                            if (remnant < 0 && !DoubleUtilities.IsDoublesEqual(remnant, 0))
                                            {
                                                remnant = 0;
                                            }
                                            line += remnant.ToStringWithZeroDecimals() + ";;;;;;";
                                            tw.WriteLine(line);
                                        }
                                    }
                                }
                            }
                        }

                        CreateBarCodeFile(LogsList, barcodeFilePath);
                    }

                    if (File.Exists(logsFilePath))
                    {
                        exportedFiles.Add(logsFilePath);
                    }
                }
                #endregion
                #region Export different file per pack
                else
                {
                    // Files follow the enumeration of LogsByPackDic. A grouping failure stops the
                    // remaining packs.
                    foreach (var keyValue in LogsByPackDic)
                    {
                        string fileNameWithoutExtension = Localization.GetString("globalConstantPack") + "_" + keyValue.Key;

                        string logsFileNameWithoutExtension = fileNameWithoutExtension + "_" + Localization.GetString("globalConstantLogs") + ".txt";
                        string logsFilePath = Path.Combine(DirectoryPath, logsFileNameWithoutExtension);

                        string barcodeFileNameWithoutExtension = fileNameWithoutExtension + "_" + Localization.GetString("globalConstantBarcode") + ".txt";
                        string barcodeFilePath = Path.Combine(DirectoryPath, barcodeFileNameWithoutExtension);
                        if (exportSettings.OptimiseAndGroup)
                        {
                            if (!GroupLogsForCuttingAndExportToFile(exportSettings, keyValue.Value, logsFilePath, barcodeFilePath))
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (InputOutputUtilities.CheckFilePathLength(logsFilePath, true))
                            {
                                using (var fs = new FileStream(logsFilePath, FileMode.Create))
                                {
                                    using (TextWriter tw = new StreamWriter(fs))
                                    {
                                        foreach (var log in keyValue.Value)
                                        {
                                            if (!string.IsNullOrWhiteSpace(log.CommandsString))
                                            {
                                                var line = log.CrownName + ",";
                                                //FM SortMark Must be Crown Name
                                                line += log.FM_SortMark;

                                                line += "," + log.CommandsString;
                                                // Uses the same remnant rule as the wall export:
                                                // stock minus one blade minus the cutting length,
                                                // with clearly negative values printed as 0.
                                                var remnant = exportSettings.LogLenght - exportSettings.SawBladeWidth - log.CuttingLenght;
                                                remnant = MyUnit.CovertFromApiWithRoundingLengthOnly(remnant, DocHolder.CurrentProjectDocument);

                                                if (remnant < 0 && !DoubleUtilities.IsDoublesEqual(remnant, 0))
                                                {
                                                    remnant = 0;
                                                }

                                                line += remnant.ToStringWithZeroDecimals() + ";;;;;;";
                                                tw.WriteLine(line);
                                            }
                                        }
                                    }
                                }
                            }

                            CreateBarCodeFile(keyValue.Value, barcodeFilePath);
                        }

                        if (File.Exists(logsFilePath))
                        {
                            exportedFiles.Add(logsFilePath);
                        }
                    }
                }
                #endregion
            }
            #endregion
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Packs logs into stock lengths with the cutting-stock solver, one priority group at a
        /// time, and writes the resulting bins to the logs and barcode files. Returns false for a
        /// blank path, an empty log list, no bins at all, a group whose solution maps to no bins,
        /// or an exception while writing bins.
        /// </summary>
        private bool GroupLogsForCuttingAndExportToFile(CNCExportSettings exportSettings, List<WallFrameElement> logs, string filePath, string barcodeFilePath)
        {
            if (!string.IsNullOrWhiteSpace(filePath))
            {
                if (logs is not null && logs.Count > 0)
                {
                    List<CuttingStock.BinPackingCuttingStock.Bin> groupedCutting = new List<CuttingStock.BinPackingCuttingStock.Bin>();
                    // Groups are keyed by Priority in default string order. When sorting by pack
                    // but not by wall, they are keyed by dummyString instead.
                    var groupedByPriority = logs.GroupBy(lg => lg.Priority).OrderBy(priorityLogsGroup => priorityLogsGroup.Key);

                    if (!exportSettings.SortByWall && exportSettings.SortByPack)
                    {
                        groupedByPriority = logs.GroupBy(lg => lg.dummyString).OrderBy(priorityLogsGroup => priorityLogsGroup.Key);
                    }

                    if (groupedByPriority != null && groupedByPriority.Count() > 0)
                    {
                        // The stock is the log length plus one blade width, and each item is its
                        // length plus one blade width, all converted and rounded to whole units.
                        // If the solver fills a stock up to its size, n pieces fit when their
                        // lengths plus (n − 1) blades fit the log. Example: log 6000, blade 5,
                        // pieces 2995 and 3000 give items 3000 + 3005 = 6005, exactly the stock.
                        var stockList = new List<CuttingStock.BinPackingCuttingStock.Stock>
                        {
                            new CuttingStock.BinPackingCuttingStock.Stock(DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(exportSettings.LogLenght + exportSettings.SawBladeWidth, DocHolder.CurrentProjectDocument)))
                        };

                        {
                            int index = 0;
                            // SortedIndex records each log's position in the incoming, already
                            // sorted list. It becomes the item index, which later orders the bins
                            // and the items inside each bin, so the output follows the earlier
                            // sort as far as the packing allows.
                            logs.ForEach(x => x.SortedIndex = index++);
                        }


                        foreach (var priorityGroup in groupedByPriority)
                        {
                            if (priorityGroup != null && priorityGroup.Count() > 0)
                            {
                                // The total is the sum of the rounded item sizes, passed to the
                                // solver with the items.
                                double total = priorityGroup.Sum(x => DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(x.memberLenght + exportSettings.SawBladeWidth, DocHolder.CurrentProjectDocument)));

                                var items = new List<CuttingStock.BinPackingCuttingStock.Item>();
                                priorityGroup.ToList().ForEach(x => items.Add(new CuttingStock.BinPackingCuttingStock.Item(x.SortedIndex, x, DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(x.memberLenght + exportSettings.SawBladeWidth, DocHolder.CurrentProjectDocument)))));
                                // Each priority group is solved on its own, so logs of different
                                // priorities never share a stock length.
                                var solver = new CuttingStock.BinPackingCuttingStock.CuttingStockSolver(stockList, items, total, false);
                                solver.SawBladeThickness = DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(exportSettings.SawBladeWidth, DocHolder.CurrentProjectDocument));
                                var groupStockCutsOptimization = solver.Solve();
                                // A group whose solve returns nothing is skipped without notice.
                                // One whose solution maps to no bins fails the whole grouping.
                                if (groupStockCutsOptimization != null && groupStockCutsOptimization.Count > 0)
                                {
                                    var bins = solver.GetBinByPriority(groupStockCutsOptimization);
                                    if (bins != null && bins.Count > 0)
                                    {
                                        groupedCutting.AddRange(bins);
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    if (groupedCutting != null && groupedCutting.Count > 0)
                    {
                        ExportBinsToFile(groupedCutting, filePath, DoubleUtilities.ZeroDecimals(MyUnit.CovertFromApiWithRoundingLengthOnly(exportSettings.SawBladeWidth, DocHolder.CurrentProjectDocument)), barcodeFilePath);
                        // False here means ExportBinsToFile hit an exception, so the files may be
                        // partly written.
                        return !_binsExportFailed;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reorders one bin's items in place. Items with end cuts (EndAorV) move to the end, then
        /// items with start cuts (StartAorV) move to the front; each group keeps its relative
        /// order. An item with both moves to the front, because the start pass runs second. Bins
        /// with a single item are left alone.
        /// </summary>
        private static CuttingStock.BinPackingCuttingStock.Bin OrderBinByCuts(CuttingStock.BinPackingCuttingStock.Bin bin)
        {
            #region Put end cuts on last position in bin
            if (bin.ItemsAssigned.Count > 1)
            {
                if (bin.ItemsAssigned.Any(x => x.CNCELEMENT.EndAorV()))
                {
                    var endCutElements = bin.ItemsAssigned.FindAll(x => x.CNCELEMENT.EndAorV());
                    bin.ItemsAssigned.RemoveAll(x => x.CNCELEMENT.EndAorV());
                    bin.ItemsAssigned.AddRange(endCutElements);
                }
            }
            #endregion

            #region Put start cuts on first position in bin
            if (bin.ItemsAssigned.Count > 1)
            {
                if (bin.ItemsAssigned.Any(x => x.CNCELEMENT.StartAorV()))
                {
                    var startCutElements = bin.ItemsAssigned.FindAll(x => x.CNCELEMENT.StartAorV());
                    bin.ItemsAssigned.RemoveAll(x => x.CNCELEMENT.StartAorV());
                    bin.ItemsAssigned.InsertRange(0, startCutElements);
                }
            }
            #endregion

            return bin;
        }

        /// <summary>
        /// Writes one line per bin, with the items in index order after OrderBinByCuts, then the
        /// barcode file for the logs written. Any exception sets _binsExportFailed instead of
        /// propagating.
        /// </summary>
        private void ExportBinsToFile(List<CuttingStock.BinPackingCuttingStock.Bin> groupedCutting, string logsFilePath, double sawBladeWidth, string barcodeFilePath)
        {
            _binsExportFailed = false;
            try
            {
                if (groupedCutting != null && groupedCutting.Count > 0)
                {
                    #region Order bins
                    // Bins are ordered by their lowest item index, so the bin holding the first
                    // sorted log is written first.
                    groupedCutting = groupedCutting.OrderBy(x => x.ItemsAssigned.Min(index => index.Index)).ToList();
                    #endregion

                    List<WallFrameElement> exportedLogs = new List<WallFrameElement>();

                    #region Logs payload
                    if (InputOutputUtilities.CheckFilePathLength(logsFilePath, true))
                    {
                        using (var fs = new FileStream(logsFilePath, FileMode.Create))
                        {
                            using (TextWriter tw = new StreamWriter(fs))
                            {
                                foreach (var bin in groupedCutting)
                                {
                                    if (bin.ItemsAssigned != null && bin.ItemsAssigned.Count > 0)
                                    {
                                        bin.ItemsAssigned = bin.ItemsAssigned.OrderBy(x => x.Index).ToList();
                                        OrderBinByCuts(bin);

                                        string outputString = string.Empty;
                                        // Each item with commands adds CrownName, sort mark and
                                        // commands, with no separator between items, e.g.
                                        // "K1,L-1,<cmdA>K1,L-2,<cmdB>".
                                        foreach (var item in bin.ItemsAssigned)
                                        {
                                            if (!string.IsNullOrWhiteSpace(item.CNCELEMENT.CommandsString))
                                            {
                                                exportedLogs.Add(item.CNCELEMENT);
                                                outputString += item.CNCELEMENT.CrownName;
                                                outputString += "," + item.CNCELEMENT.FM_SortMark;
                                                outputString += "," + item.CNCELEMENT.CommandsString;
                                            }
                                        }
                                        // The line ends with the bin's Reject minus one blade
                                        // width, matching the extra blade width added to the stock
                                        // length. It is written even when no item in the bin had
                                        // commands.
                                        outputString += (bin.Reject - sawBladeWidth).ToStringWithZeroDecimals() + ";;;;;;";

                                        if (!string.IsNullOrWhiteSpace(outputString))
                                        {
                                            tw.WriteLine(outputString);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    // Only logs that had commands go into the barcode file here.
                    CreateBarCodeFile(exportedLogs, barcodeFilePath);
                }
            }
            catch
            {
                _binsExportFailed = true;
            }
        }

        /// <summary>
        /// Writes one line per non-null log: FM sort mark, project information name, then GetBeamB,
        /// GetBeamH and GetBeamVolume of its element, each passed through the length conversion and
        /// printed with no decimals, then Type_Specification. Every field ends in ";". Nothing is
        /// written for a null or empty list or when the path length check fails, and an existing
        /// file is overwritten.
        /// </summary>
        public void CreateBarCodeFile(List<WallFrameElement> logs, string barcodeFilePath)
        {
            if (logs is not null && logs.Count > 0)
            {
                if (InputOutputUtilities.CheckFilePathLength(barcodeFilePath, true))
                {
                    using (var fs = new FileStream(barcodeFilePath, FileMode.Create))
                    {
                        using (TextWriter tw = new StreamWriter(fs))
                        {
                            foreach (var item in logs)
                            {
                                if (item is not null)
                                {
                                    string str = item.FM_SortMark + ";" + DocHolder.ProjectInformationName + ";";
                                    var lenght = item.InstanceElement.GetBeamB();
                                    var widht = item.InstanceElement.GetBeamH();
                                    var volume = item.InstanceElement.GetBeamVolume();

                                    lenght = MyUnit.CovertFromApiWithRoundingLengthOnly(lenght, DocHolder.CurrentProjectDocument);
                                    str += lenght.ToStringWithZeroDecimals() + ";";

                                    widht = MyUnit.CovertFromApiWithRoundingLengthOnly(widht, DocHolder.CurrentProjectDocument);
                                    str += widht.ToStringWithZeroDecimals() + ";";

                                    volume = MyUnit.CovertFromApiWithRoundingLengthOnly(volume, DocHolder.CurrentProjectDocument);
                                    str += volume.ToStringWithZeroDecimals() + ";";

                                    str += item.Type_Specification + ";";

                                    tw.WriteLine(str);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Sort methods

        /// <summary>
        /// Removes every element with a blank FM sort mark from the list it is given and reports
        /// them. The warning names the parameter, the host's family and type, its DOOR_NUMBER
        /// parameter value and its id, and lists each distinct family and type of the removed
        /// elements on its own line. Returns false if any were removed; returns true otherwise,
        /// including for an empty list.
        /// </summary>
        public static bool EnsureAllElementsWithFmSortMarkParameter<T>(List<T> frameElements, Element hostElement) where T : CNCElement
        {
            var firstCount = frameElements.Count;
            var elementsMissingFmSortMark = frameElements.FindAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark)).ToList();
            frameElements.RemoveAll(x => string.IsNullOrWhiteSpace(x.FM_SortMark));
            var secondCount = frameElements.Count;

            if (firstCount != secondCount)
            {
                var wrongTypes = string.Empty;
                elementsMissingFmSortMark.Select(x => ElementInfoUtils.GetFamilyAndTypeName(x.InstanceElement, false)).Distinct().ForEachExt(x => wrongTypes += x + "\n");
                MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMarkWall"), "FM SortMark", ElementInfoUtils.GetFamilyAndTypeName(hostElement, false),
                    ParameterUtilsAc.GetParameterValueString(hostElement, BuiltInParameter.DOOR_NUMBER), hostElement.Id, wrongTypes), MessageBoxIcon.Warning, true, false);
                return false;
            }

            return true;
        }

        #endregion
    }
}
