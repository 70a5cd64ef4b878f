/*
 * Turns parsed frames into line-based Spida saw text files. FormatDataForPersistance runs the BTLx
 * format engine, prunes each resulting job's parts, swaps the path extension for the Spida one and
 * stores the jobs. PersistData, which must run afterwards because it only reads those stored jobs,
 * writes one file per job. Each file has header records (APP, DTE, COM, VER, UNT, JOB, PAN), then
 * for each part a MEM line followed by indented operation and PEC corner-point lines. Lengths go
 * through one of two converters, depending on whether they are already BTLx millimetres or Revit
 * internal feet. Most record writers catch their own exceptions, so a failing record is dropped
 * and the file still gets written.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ac.Mui;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Spida.Dto;
using LanmeNo.CncWood.Service.CncDataFormat;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using BTLxXml;
using PartType = BTLxXml.PartType;
using LanmeNo.Revit.Extentions.Common;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Implementations.BoundaryPointsCalculators;
using LanmeNo.Utilities;
using System.IO;
using System;
using System.Globalization;
using LanmeNo.CncWood.Utils;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.Spida
{
    public class SpidaFormat : ICncFormat
    {
        /// <summary>
        /// Shared by the point provider and both unit converters, which need its current project
        /// document.
        /// </summary>
        private DocumentContainer _docH;
        private FileNameAndFolderCachedProvider _fileNameAndFolderCachedProvider;

        /// <summary>
        /// Filled by FormatDataForPersistance and read by PersistData. Nothing in this class clears
        /// it, so repeated formatting calls append more jobs.
        /// </summary>
        private List<BTLx> JobsForPersistance { get; set; } = new List<BTLx>();

        public DocumentContainer DocH
        {
            get => _docH;
            set => _docH = value;
        }

        /// <summary>
        /// Maps model points into frame coordinates for the PEC records. It is built from the same
        /// document container.
        /// </summary>
        private PointByFrameBoundigPlanesProviderSpida _pointByFrameBoundigPlanesProvider;

        public SpidaFormat(DocumentContainer docH, FileNameAndFolderCachedProvider fileNameAndFolderCachedProvider)
        {
            _docH = docH;
            _fileNameAndFolderCachedProvider = fileNameAndFolderCachedProvider;
            _pointByFrameBoundigPlanesProvider = new PointByFrameBoundigPlanesProviderSpida(_docH);
        }

        public bool FormatDataForPersistance(List<IParsedHost> parsedFrames)
        {
            try
            {
                // The BTLx engine computes the parts and their processings. The loop below relies
                // on the factory returning a BtlxFormat for CncType.Btlx, because it reads
                // JobsForPersistance through an as-cast.
                ICncFormat engine = CncFormatUtils.CreateMachineCncDataFormat(CncType.Btlx, _fileNameAndFolderCachedProvider.ExportedHostType, DocH);
                engine.FormatDataForPersistance(parsedFrames);
                foreach (var job in (engine as BtlxFormat).JobsForPersistance)
                {
                    // Pruning happens before the job is stored, so PersistData never sees parts
                    // without parsed geometry or processing-plane parts.
                    RemoveInvalidParts(job);
                    // string.Replace swaps every occurrence of the old extension text in the path,
                    // not only the trailing one, for the extension from the job's file-name
                    // provider.
                    job.Path = job.Path.Replace(System.IO.Path.GetExtension(job.Path), _fileNameAndFolderCachedProvider.Provide(job.ConfigApplied).FileNameProvider.FileExtention());
                    JobsForPersistance.Add(job);
                }
            }
            catch (Exception)
            {
                throw;
            }
            // True when at least one job has been stored, counting jobs from earlier calls as
            // well.
            return JobsForPersistance.Any();
        }

        private void RemoveInvalidParts(BTLx job)
        {
            job.Project.Parts.Part.RemoveAll(IsNotValidPartForExport);
        }

        /// <summary>
        /// A part is dropped if it is a processing plane, or if it has neither a parsed beam nor a
        /// parsed sheathing. WritePart and the fence-length code need a parsed element.
        /// </summary>
        private bool IsNotValidPartForExport(PartType part)
        {
            return part.IsProcessingPlane() || (part.ParsedBeam == null && part.ParsedSheat == null);
        }

        public bool PersistData()
        {
            var isPersistanceDone = false;
            // The logger is initialised before any written path is logged for this run.
            LoggerByDataTable.Init(false, false, false);
            // Nothing increments this value, so every PAN and MRK record in this run carries 0.
            int panelIndex = 0;
            foreach (BTLx job in JobsForPersistance)
            {
                // The folder is resolved per job config. A blank path skips the job silently. A
                // path that does not exist shows the warning in the else branch.
                string folderPath = _fileNameAndFolderCachedProvider.Provide(job.ConfigApplied).FolderCreator.Create();
                if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
                {
                    string fileName = FileNameUtils.FixFileNameValid(job.Path);
                    string path = System.IO.Path.Combine(folderPath, fileName);
                    // Culture is switched to invariant so doubles concatenated into records use
                    // '.' as the decimal separator. The finally block restores it even when
                    // writing throws.
                    var previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                    try
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                        // If the path-length check fails, no file is written for this job and it
                        // does not count as success.
                        if (InputOutputUtilities.CheckFilePathLength(path, true))
                        {
                            // The false argument overwrites any existing file rather than
                            // appending to it.
                            using (StreamWriter writer = new StreamWriter(path, false))
                            {
                                int currentNestNumber = 1;

                                writer.WriteLine($"APP,\"{DocH.UiApp.Application.VersionName} {DocH.UiApp.Application.VersionNumber}\"");
                                // The DTE record is month/day/year, a comma, then 24-hour
                                // hours:minutes, both taken from the local clock.
                                writer.WriteLine("DTE," + DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) +
                                                 "," +
                                                 DateTime.Now.ToString("HH:mm", CultureInfo.InvariantCulture));
                                writer.WriteLine("COM,Spida Saw Format file");
                                writer.WriteLine("COM,PROJECTNUMBER: \"" + job.ConfigApplied.ExportConfig.ObjectNumberValue + "\"");
                                writer.WriteLine("COM,PROJECTNAME: \"" + job.ConfigApplied.ExportConfig.ProjectNameValue + "\"");
                                writer.WriteLine("VER,2.0");
                                // Only Inches maps to INCH. Every other unit writes MM, which
                                // matches the converters returning millimetres by default.
                                switch (job.ConfigApplied.GetExportUnits())
                                {
                                    case ExportUnits.Inches:
                                        writer.WriteLine("UNT,INCH");
                                        break;
                                    default:
                                        writer.WriteLine("UNT,MM");
                                        break;
                                }

                                // The job name is the path with the Spida extension text removed.
                                // It is used as the name in both the JOB and PAN records.
                                var joshName = job.Path.Replace(_fileNameAndFolderCachedProvider.Provide(job.ConfigApplied).FileNameProvider.FileExtention(), "");

                                writer.WriteLine("JOB," + joshName);
                                writer.WriteLine($"PAN,{joshName},{panelIndex},{currentNestNumber}");

                                // Nailing-plane parts survive RemoveInvalidParts but are kept out
                                // of the file here.
                                foreach (var part in job.Project.Parts.Part)
                                {
                                    if (part.MemberRole != ComponentType.NailingPlane)
                                    {
                                        WritePart(writer, job, part, panelIndex);
                                    }
                                }
                            }
                            // Success is counted only when the file exists after the writer is
                            // disposed. That path is logged.
                            if (InputOutputUtilities.FileExists(path))
                            {
                                isPersistanceDone = true;
                                LoggerByDataTable.WriteLine(path);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure on one job is reported and the loop moves on to the next job.
                        MessageBoxUtilities.ShowMessage1(ex.ToString(), MessageBoxIcon.Error, true, true);
                    }
                    finally
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = previousCulture;
                    }
                }
                else if (!string.IsNullOrWhiteSpace(folderPath) && !Directory.Exists(folderPath))
                {
                    // The progress UI is hidden, then a warning names the missing folder, and the
                    // job is skipped.
                    ProgressUtilities.Hide(false);
                    MessageBox.Show(string.Format(Localization.GetString("messageCustomFolderNotFoundRunConfig"), folderPath),
                        Localization.GetString("commandExportToCnc"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // True if at least one job's file was written.
            return isPersistanceDone;
        }

        /// <summary>
        /// Writes one part as a MEM line, then its Line saw cuts, then its other processings, then
        /// its PEC corner points. An exception shows a message box and drops the rest of that
        /// part's records; lines already written stay in the file.
        /// </summary>
        private void WritePart(StreamWriter wr, BTLx btlxJob, PartType part, int panelId)
        {
            try
            {
                // The element type is derived from the parsed element and the layer whose index
                // equals part.Layer. The layer is null when no layer matches.
                var cncType = part.GetParsedElement().E.DefineCncElementType(btlxJob.LayersAndParts.FirstOrDefault(l => l.Layer.LayerIndex == part.Layer)?.Layer);
                // The marking rule for this element type supplies the member type name used in the
                // MEM line.
                var markingRule = btlxJob.ConfigApplied.MarkingConfig.GetMarkingConfigForElementType(cncType);
                // MEM field order: UID, designation, member type name with spaces removed, length,
                // height, width, timber grade, fence length, count, and a literal P.
                wr.WriteLine("     MEM," + part.UID + "," + part.Designation + "," + 
                    markingRule.GenerateMemberTypeIdName(part.GetParsedElement().E, "0", _docH)?.Replace(" ","") + "," +
                    ConvertFromBtlxMillimiters(part.Length, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                    ConvertFromBtlxMillimiters(part.Height, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                    ConvertFromBtlxMillimiters(part.Width, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," + part.TimberGrade + "," +
                    DefineFenceLength(btlxJob, part) + ","+ part.Count + "," +  "P");
                if (part.Processings != null && part.Processings.Items != null &&
                    part.Processings.Items.Count > 0)
                {
                    // Line cuts are collected first so their ECT lines come before the others.
                    // RemoveAll changes the part's own Processings list, so these cuts are no
                    // longer on the part after this call.
                    var toBeWrittenFirst = part.Processings.Items.FindAll(x=>x?.ProcessedCut?.Type== CutType.Line);
                    part.Processings.Items.RemoveAll(x=>x?.ProcessedCut?.Type == CutType.Line);

                    // Only JackRafterCutType line cuts produce ECT. Other Line-type processings
                    // are neither written nor kept.
                    foreach (var processing in toBeWrittenFirst)
                    {
                        if (processing is JackRafterCutType sawCut)
                        {
                            WriteSawCutOperation(wr, btlxJob, part, sawCut);
                        }
                    }

                    // The remaining items are dispatched by type: text gives PRT, marking gives
                    // MRK, and the rest go by cut type.
                    foreach (var processing in part.Processings.Items)
                    {
                        if (processing == null)
                            continue;
                        if (processing is TextType)
                        {
                            if (processing is TextType textOperatin )
                            {
                                WriteTextTypeOperation(wr, btlxJob, part, textOperatin);
                            }
                        }
                        else if (processing is MarkingType)
                        {
                            if (processing is MarkingType markingOperation)
                            {
                                WriteMarkingLabelTypeOperation(wr, btlxJob, part, markingOperation, panelId);
                            }
                        }
                        else if (processing.ProcessedCut != null)
                        {
                            // Drill types give HCD, housing, pocket and mortise types give HCR,
                            // and seat and lap types give TRN. Any other cut type, or a processing
                            // whose class does not match its cut type, writes nothing.
                            switch (processing.ProcessedCut.Type)
                            {
                                case CutType.DrillByDetail:
                                case CutType.RoundHole:
                                case CutType.RoundOpening:
                                    if (processing is DrillingType drillingType)
                                    {
                                        WriteDrillCut(wr, btlxJob, part, drillingType);
                                    }
                                    break;
                                case CutType.HousingByDetail:
                                case CutType.Housing:
                                case CutType.PocketBTL:
                                case CutType.MortiseShoulder:
                                    if (processing is MortiseType mortiseType)
                                    {
                                        WriteHousing(wr, btlxJob, part, mortiseType);
                                    }
                                    break;
                                case CutType.SeatCut:
                                case CutType.LapByDetail:
                                    if (processing is LapType lapType)
                                    {
                                        WriteSeathingTypeCut(wr, btlxJob, part, lapType);
                                    }
                                    break;
                            }
                        }
                    }
                }

                // Sheathing corners come from its profile contour. Every other element uses the
                // beam's fence edge lines.
                if (cncType == ElementUtils.StorageClasses.CNCElementType.sheathing)
                {
                    WriteMemberElevationViewPointsSheathing(wr, btlxJob, part);
                }
                else
                {
                    WriteMemberElevationViewPoints(wr, btlxJob, part);
                }
                
            }
            catch (Exception ex)
            {
                MessageBoxUtilities.ShowMessage1(ex.ToString(), MessageBoxIcon.Error, true, true);
            }
        }

        /// <summary>
        /// Measures the fence edge from geometry. It takes the distinct cut-face points lying on
        /// the fence-side plane within 0.0001 internal units, projects them onto the table side,
        /// and keeps the two most distant. Any exception in this search falls back to the BTLx part
        /// length.
        /// </summary>
        private double DefineFenceLength(BTLx btlxJob, PartType part)
        {
            try
            {
                var parsedElement = part.GetParsedElement();
                var fenceVerticies = FaceInfo.CollectAllCutFacesPoints(parsedElement.Faces).GetDistinctPoints().ToList()
                    .FindAll(p => parsedElement.BP.FenceSide.IsOnPlane(p, 0.0001));
                fenceVerticies = parsedElement.BP.TableSide.Project(fenceVerticies).GetMostDistantTwoPoints();
                // The distance is in internal feet, so it goes through the API-length converter,
                // not the millimetre one.
                return ConvertFromApiLength(fenceVerticies[0].DistanceTo(fenceVerticies[1]), btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
            }
            catch (Exception)
            {
            }

            return ConvertFromBtlxMillimiters(part.Length, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
        }

        private void WriteSawCutOperation(StreamWriter wr, BTLx btlxJob, PartType part, JackRafterCutType sawCut)
        {
            try
            {
                // Start-oriented cuts are flagged 1 and all others 2. The ECT fields are angle,
                // inclination, a literal 0 and this flag.
                int fenceOrPly = sawCut.Orientation == OrientationType.start ? 1 : 2;
                wr.WriteLine("         ECT," + ConvertToDegrees(sawCut.Angle) + ","+ ConvertToDegrees(sawCut.Inclination) +",0,"+ fenceOrPly);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// PRT fields: x, y, the first text entry, L, Arial, and text height. An empty Text array
        /// throws, and the error is swallowed so no line is written.
        /// </summary>
        private void WriteTextTypeOperation(StreamWriter wr, BTLx btlxJob, PartType part, TextType txt)
        {
            try
            {
                wr.WriteLine("         PRT," +
                             ConvertFromBtlxMillimiters(txt.StartX, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(txt.StartY, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             txt.Text[0] + "," +
                             $"L," +
                             "Arial" + "," +
                             ConvertFromBtlxMillimiters(txt.TextHeight, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes eight PEC points for a beam: the start and end of the table-fence line and the
        /// board-top fence line on the fence side, then the same four on the opposite side. The
        /// order is table start, board start, board end, table end.
        /// </summary>
        private void WriteMemberElevationViewPoints(StreamWriter wr, BTLx btlxJob, PartType part)
        {
            try
            {
                var parsedElement = part.GetParsedElement();
                XYZ fenceStart = parsedElement.BP.TableFenceL.GetEndPoint(0);
                XYZ boardFenceStart = parsedElement.BP.BoardTopFenceL.GetEndPoint(0);
                
                XYZ boardFenceEnd = parsedElement.BP.BoardTopFenceL.GetEndPoint(1);
                XYZ fenceEnd = parsedElement.BP.TableFenceL.GetEndPoint(1);

                XYZ fenceOppositeStart = parsedElement.BP.TableFenceOpositeL.GetEndPoint(0);
                XYZ boardFenceOppositeStart = parsedElement.BP.BoardTopOpositeFenceL.GetEndPoint(0);
                
                XYZ boardFenceOppositeEnd = parsedElement.BP.BoardTopOpositeFenceL.GetEndPoint(1);
                XYZ fenceOppositeEnd = parsedElement.BP.TableFenceOpositeL.GetEndPoint(1);

                List<XYZ> points = new List<XYZ>();
                points.Add(fenceStart);
                points.Add(boardFenceStart);
                points.Add(boardFenceEnd);
                points.Add(fenceEnd);
                
                points.Add(fenceOppositeStart);
                points.Add(boardFenceOppositeStart);
                points.Add(boardFenceOppositeEnd);
                points.Add(fenceOppositeEnd);

                foreach (var point in points)
                {
                    // Each point is mapped into the frame's bounding-plane coordinates. Points the
                    // provider returns null for are skipped, so fewer than eight lines can appear.
                    var projectedPoint = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(btlxJob.ParsedFrame, btlxJob.ParsedFrame.BP, point));
                    if (projectedPoint != null)
                    {
                        double x = ConvertFromApiLength(projectedPoint.X, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
                        double y = ConvertFromApiLength(projectedPoint.Y, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
                        double z = ConvertFromApiLength(projectedPoint.Z, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
                        wr.WriteLine($"         PEC,{x},{y},{z}");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For sheathing, each curve end point of the contour loop that starts at the left side is
        /// projected onto the layer's front plane. Those points are then projected onto the back
        /// plane. Back points are written first, followed by the front points.
        /// </summary>
        private void WriteMemberElevationViewPointsSheathing(StreamWriter wr, BTLx btlxJob, PartType part)
        {
            try
            {
                // If the parsed element is not a ParsedSheat the cast yields null, the next line
                // throws, and the swallowed exception leaves the part without PEC lines.
                var parsedElement = part.GetParsedElement() as LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers.ParsedSheat;
                var leftPointsOnFront = part.ParsedLayer.BP.Front.Project(parsedElement.ProfileContour.ContourLoopStartingFromLeftSide).Select(x => x.GetEndPoint(1)).ToList();
                
                var points = part.ParsedLayer.BP.Back.Project(leftPointsOnFront);
                
                points.AddRange(leftPointsOnFront);

                foreach (var point in points)
                {
                    var projectedPoint = _pointByFrameBoundigPlanesProvider.Provide(new PointByFrameBoundigPlanesProviderArgs(btlxJob.ParsedFrame, btlxJob.ParsedFrame.BP, point));
                    if (projectedPoint != null)
                    {
                        double x = ConvertFromApiLength(projectedPoint.X, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
                        double y = ConvertFromApiLength(projectedPoint.Y, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
                        double z = ConvertFromApiLength(projectedPoint.Z, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits());
                        wr.WriteLine($"         PEC,{x},{y},{z}");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// MRK fields: StartXLast, width, F, panel id, parent UID, parent designation, and a
        /// trailing comma-space. The parent is the part whose parsed beam has the same UniqueId as
        /// the marking's beam.
        /// </summary>
        private void WriteMarkingLabelTypeOperation(StreamWriter wr, BTLx btlxJob, PartType part, MarkingType txt, int panelId)
        {
            try
            {
                PartType parentBeam = null;
                if (txt.MarkingInfo != null && txt.MarkingInfo.Beam != null && txt.MarkingInfo.Beam.E != null)
                {
                    parentBeam = btlxJob.Project.Parts.Part.Find(x => x.ParsedBeam?.ParsedBeam?.E?.UniqueId == txt.MarkingInfo.Beam?.E?.UniqueId);
                }
                // If no parent is found, the null-conditional operators make the UID and
                // designation fields empty strings.
                wr.WriteLine("         MRK," +
                             ConvertFromBtlxMillimiters(txt.StartXLast, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(txt.Width, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             "F," +
                             panelId + "," +
                             parentBeam?.UID + "," +
                             parentBeam?.Designation +
                             ", ");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recomputes StartY as the distance from the fence-side plane to the cut's insertion
        /// point, in millimetres rounded to 2 places. It overwrites the value on the processing
        /// object itself. Parts without a parsed beam throw here, and no HCD line is written.
        /// </summary>
        private void WriteDrillCut(StreamWriter wr, BTLx btlxJob, PartType part, DrillingType drill)
        {
            try
            {
                var offset = part.ParsedBeam.ParsedBeam.BP.FenceSide.DistanceTo(drill.ProcessedCut.InsertionPoint);
                drill.StartY = offset.ConvertToMillimetersFromApiWithRoundingSpecified(_docH.CurrentProjectDocument, 2);
                // HCD fields: x, y, diameter, an empty field, Arial and 8.
                wr.WriteLine("         HCD," +
                             ConvertFromBtlxMillimiters(drill.StartX, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(drill.StartY, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(drill.Diameter, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) +
                             $",,Arial,8");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same fence-distance recomputation of StartY as WriteDrillCut before writing
        /// HCR. The HCR fields are x, y, width, length, shape radius, an empty field, Arial and 8.
        /// </summary>
        private void WriteHousing(StreamWriter wr, BTLx btlxJob, PartType part, MortiseType housing)
        {
            try
            {
                var offset = part.ParsedBeam.ParsedBeam.BP.FenceSide.DistanceTo(housing.ProcessedCut.InsertionPoint);
                housing.StartY = offset.ConvertToMillimetersFromApiWithRoundingSpecified(_docH.CurrentProjectDocument, 2);
                wr.WriteLine("         HCR," +
                             ConvertFromBtlxMillimiters(housing.StartX, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(housing.StartY, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(housing.Width, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(housing.Length, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(housing.ShapeRadius, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) +
                             $",,Arial,8");
            }
            catch (Exception)
            {
            }
        }

        private void WriteSeathingTypeCut(StreamWriter wr, BTLx btlxJob, PartType part, LapType seatCut)
        {
            try
            {
                // TRN fields: start x, length, depth, F, and two empty fields.
                wr.WriteLine("         TRN," +
                             ConvertFromBtlxMillimiters(seatCut.StartX, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(seatCut.Length, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             ConvertFromBtlxMillimiters(seatCut.Depth, btlxJob.ConfigApplied.GetRoundingPrecision(), btlxJob.ConfigApplied.GetExportUnits()) + "," +
                             $"F,," );
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Input is in Revit internal units (feet). It is converted to decimal inches or
        /// millimetres with the given rounding, using the current project document.
        /// </summary>
        private double ConvertFromApiLength(double val, int rounding, ExportUnits exportUnits)
        {
            switch (exportUnits)
            {
                case ExportUnits.Inches:
                    return val.ConvertToDecimalInchesFromApiWithRoundingSpecified(_docH.CurrentProjectDocument, rounding);
                default:
                    return val.ConvertToMillimetersFromApiWithRoundingSpecified(_docH.CurrentProjectDocument, rounding);
            }
        }

        /// <summary>
        /// Input is already in BTLx millimetres. For inches it is divided by 304.8 to get feet,
        /// then converted: 609.6 mm gives 2 ft, which gives 24 in. For millimetres the value is
        /// returned unchanged and unrounded.
        /// </summary>
        private double ConvertFromBtlxMillimiters(double val, int rounding, ExportUnits exportUnits)
        {
            switch (exportUnits)
            {
                case ExportUnits.Inches:
                    return (val/304.8).ConvertToDecimalInchesFromApiWithRoundingSpecified(_docH.CurrentProjectDocument, rounding);
                default:
                    return val;
            }
        }

        /// <summary>
        /// Returns the angle unchanged, so BTLx angles pass through to ECT as they are.
        /// </summary>
        private double ConvertToDegrees(double angle)
        {
            return angle;
        }


    }
}
