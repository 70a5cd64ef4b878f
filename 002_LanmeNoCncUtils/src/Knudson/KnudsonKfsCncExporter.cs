/*
 * Writes one wall frame's members to a comma-delimited text job file. Export builds the frame
 * through CncExporter and requires every member to carry an FM sort mark. It then creates the
 * export folder and takes the file path from the optional name provider, or else from the export
 * type and the host sort mark. Members are grouped by type name plus structural material, and each
 * group gets a J line. Identical members inside a group collapse into one P line, its O operation
 * lines and one B batch line carrying their count. Distances and lengths are treated as feet and
 * written as inches to three decimals.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CommonControls.UI.ReportViews;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementUtils.StorageClasses;
using CsvHelper;
using CsvHelper.TypeConversion;
using System;
using System.Windows.Media.Animation;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;

namespace LanmeNo.CncUtils.Knudson
{
    /// <summary>
    /// Bound at construction to a single exporter, host element, frame, configuration and export
    /// type, which Export and GetExportFilePath read.
    /// </summary>
    public class KnudsonKfsCncExporter
    {
        private const string FileExtension = ".txt";
        private const int InchesInFeet = 12; //1 foot = 12 inches
        /// <summary>
        /// Applied to every double CsvHelper writes, so 4 is written as 4.000.
        /// </summary>
        private const string ThreeDecimalsFormat = "F3";

        private readonly Document _document;
        private readonly CncExporter _cncExporter;
        private readonly Element _hostElement;
        private readonly LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame _totalFrame;
        private readonly CncConfig _cncConfig;
        private readonly ExportType _exportType;
        /// <summary>
        /// Optional; when null the file name falls back to the export type and host sort mark.
        /// Lazy, so the delegate itself is only created when Value is first read in
        /// GetExportFilePath.
        /// </summary>
        private readonly Lazy<Func<Element, DocumentContainer, string,string>> _exportFileNameProvider;

        public KnudsonKfsCncExporter(CncExporter cncExporter, Element hostElement, LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame totalFrame, CncConfig cncConfig,ExportType exportType, Lazy<Func<Element, DocumentContainer,string, string>> exportFileNameProvider)
        {
            // Taken from the exporter's holder, so the material lookup and the project information
            // read below use the exporter's document.
            _document = cncExporter.DocHolder.Doc;
            _cncExporter = cncExporter;
            _hostElement = hostElement;
            _totalFrame = totalFrame;
            _cncConfig = cncConfig;
            _exportType = exportType;
            _exportFileNameProvider = exportFileNameProvider;
        }

        /// <summary>
        /// Returns false when a member lacks a sort mark, when the folder step fails, or when any
        /// exception is thrown, including one during writing; only a true result adds the finished
        /// message.
        /// </summary>
        public bool Export(List<SimpleReportItemViewModel> exportFinishedMessages)
        {
            try
            {
                // Builds the frame model for the host as a wall; its members and sort mark feed
                // every step below.
                var cncWallFrame = _cncExporter.InitAndCollectCncFrame(_hostElement, _totalFrame, _cncConfig, CNCElementType.WALL);
                if (!CncExporter.EnsureAllElementsWithFmSortMarkParameter(cncWallFrame.AllFrameMembers, _hostElement))
                {
                    return false;
                }
                if (!_cncExporter.CreateDirectoryForExporting(_exportType, "",true, _cncConfig.CNC_Type, _hostElement))
                {
                    return false;
                }
                // Resolved only after the folder step has succeeded; the path is joined to the
                // exporter's DirectoryPath.
                var exportFilePath = GetExportFilePath(cncWallFrame.FM_SortMark);
                // Commands are collected for all members before they are grouped, compared and
                // written.
                cncWallFrame.CollectTrussFramingElementCommands(cncWallFrame.AllFrameMembers, CNCElementType.WALL);
                // The key is an anonymous type, so members share a group only when both the type
                // name and the material name match; members with no material all fall under
                // 'Material'.
                var frameMembersLookUp = cncWallFrame.AllFrameMembers.ToLookup(
                    member =>
                    {
                        var type = member.InstanceElement.Symbol;
                        // An invalid id makes GetElement return null, which sends the name to the
                        // 'Material' fallback.
                        var materialId = type.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM)?.AsElementId() ?? ElementId.InvalidElementId;
                        var material = _document.GetElement(materialId) as Material;
                        return new { SymbolName = type.Name, MaterialName = material?.Name ?? "Material" };
                    });

                // Members with the same sort mark and the same sequence of distances and codes
                // merge into one batch.
                var comparer = new WallFrameEqualityComparer();
                using (var sw = new StreamWriter(exportFilePath))
                using (var csvWriter = new CsvWriter(sw))
                {
                    csvWriter.Configuration.TypeConverterOptionsCache.AddOptions<double>(new TypeConverterOptions {Formats = new[] {ThreeDecimalsFormat}});
                    csvWriter.Configuration.Delimiter = ",";

                    foreach (var group in frameMembersLookUp)
                    {
                        // One job line per type and material group; empty project name or address
                        // become placeholders inside ImportJobCommand. The second NextRecord
                        // leaves a blank line after the job line.
                        var importJobCommand = new ImportJobCommand(_document.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_NAME).AsString(), group.Key.SymbolName, group.Key.MaterialName,_document.ProjectInformation.get_Parameter(BuiltInParameter.PROJECT_ADDRESS).AsString());
                        csvWriter.WriteRecord(importJobCommand);
                        csvWriter.NextRecord();
                        csvWriter.NextRecord();
                        // ToLookup keeps the order in which distinct members first appear, so
                        // parts are written in member order.
                        var distinctFrameMembersList = group.ToLookup(e => e, comparer);
                        foreach (var memberGroup in distinctFrameMembersList)
                        {
                            // A lookup group always holds at least one member; the first one
                            // stands in for all identical copies.
                            var frameMember = memberGroup.FirstOrDefault();
                            if (frameMember == null) continue;
                            var importPartCommand = new ImportPartCommand(frameMember.FM_SortMark);
                            csvWriter.WriteRecord(importPartCommand);
                            csvWriter.NextRecord();

                            // Cutting length is in feet and InchesToFeet(4) is about 0.333 ft, so
                            // members longer than 4 inches get operation 99 at 12 / 3.0 = 4.0
                            // inches, written before their own commands.
                            if (frameMember.CuttingLenght > InchesToFeet(4))
                            {
                                var trussFramingStandardOperationCommand = new ImportOperationCommand("99", InchesInFeet / 3.0);
                                csvWriter.WriteRecord(trussFramingStandardOperationCommand);
                                csvWriter.NextRecord();
                            }
                            foreach (var tuple in frameMember.RawCommandsAndDistances)
                            {
                                // Commands coded none, in any letter case, produce no line.
                                if (string.Equals(tuple.Item2, "none", StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }
                                // A distance of 2.5 ft is written as 30.000.
                                var importOperationCommand = new ImportOperationCommand(tuple.Item2, FeetToInches(tuple.Item1));
                                csvWriter.WriteRecord(importOperationCommand);
                                csvWriter.NextRecord();
                            }
                            // Quantity is the number of identical members; a cut length of 8 ft is
                            // written as 96.000. The extra NextRecord leaves a blank line between
                            // parts.
                            var importBatchCommand = new ImportBatchCommand(frameMember.FM_SortMark, memberGroup.Count(), FeetToInches(frameMember.CuttingLenght));
                            csvWriter.WriteRecord(importBatchCommand);
                            csvWriter.NextRecord();
                            csvWriter.NextRecord();
                        }
                    }
                }
                // Added only after both writers are disposed, so the file has been fully flushed
                // when the message is reported.
                exportFinishedMessages.Add(new SimpleReportItemViewModel(string.Empty, Ac.Mui.Localization.GetString("messageExportedFile"), exportFilePath));
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With a provider, its result for the host, the document holder and an empty string gets
        /// .txt appended. Otherwise the name is the localized kind word, an underscore and the host
        /// sort mark. Any other export type leaves the name empty, so Path.Combine returns just the
        /// directory.
        /// </summary>
        private string GetExportFilePath(string hostSortMark)
        {
            if (_exportFileNameProvider != null)
            {
                return Path.Combine(_cncExporter.DirectoryPath, _exportFileNameProvider.Value(_hostElement, _cncExporter.DocHolder, string.Empty) + FileExtension);
            }
            var fileName = string.Empty;
            switch (_exportType)
            {
                case ExportType.Wall: fileName = Ac.Mui.Localization.GetString("globalConstantWall") + "_" + hostSortMark + FileExtension; break;
                case ExportType.Floor: fileName = Ac.Mui.Localization.GetString("globalConstantFloor") + "_" + hostSortMark + FileExtension; break;
                case ExportType.Roof: fileName = Ac.Mui.Localization.GetString("globalConstantRoof") + "_" + hostSortMark + FileExtension; break;
            }
            return Path.Combine(_cncExporter.DirectoryPath, fileName);
        }

        private static double FeetToInches(double feet)
        {
            return feet * InchesInFeet;
        }
        private static double InchesToFeet(double inches)
        {
            return inches / InchesInFeet;
        }
    }

    /// <summary>
    /// Job line, written by CsvHelper's automatic mapping, so its public properties become the
    /// columns.
    /// </summary>
    internal class ImportJobCommand
    {
        public ImportJobCommand(string projectName, string familyTypeName, string structuralMaterial, string projectAddress)
        {
            ProjectName = string.IsNullOrEmpty(projectName) ? "Project Name" : projectName;
            FamilyTypeName = familyTypeName;
            StructuralMaterial = structuralMaterial;
            ProjectAddress = string.IsNullOrEmpty(projectAddress) ? "Location" : projectAddress;
        }
        public string ProjectName { get; set; }
        public string FamilyTypeName { get; set; }
        public string StructuralMaterial { get; set; }
        public string ProjectAddress { get; set; }

        public string CommandMark { get; set; } = "J";//Job command
        public string MachineName { get; set; } = "KFS-1420E";//Job command
    }


    /// <summary>
    /// Part line that opens one distinct member, keyed by its sort mark.
    /// </summary>
    internal class ImportPartCommand
    {
        public ImportPartCommand(string fmSortMarkParameter)
        {
            FmSortMarkParameter = fmSortMarkParameter;
        }
        public string FmSortMarkParameter { get; set; }

        public string CommandMark { get; set; } = "P";//Part command
        public string Part { get; set; } = "#";//Part command
    }


    /// <summary>
    /// Position is rounded to three decimals here as well as formatted, so 4.00049 becomes 4.0; the
    /// reference is always the leading edge.
    /// </summary>
    internal class ImportOperationCommand
    {
        public ImportOperationCommand(string operation, double position)
        {
            Operation = operation;
            Position = System.Math.Round(position, 3);
        }
        public string Operation { get; set; }
        public double Position { get; set; }

        public string CommandMark { get; set; } = "O";//Operation command
        public string Reference { get; set; } = "LEADING EDGE";
    }


    /// <summary>
    /// Batch line that closes a part; the sort mark fills two columns and the cut length is rounded
    /// to three decimals.
    /// </summary>
    internal class ImportBatchCommand
    {
        public ImportBatchCommand(string fmSortMarkParameter, int quantity, double cutLength)
        {
            FmSortMarkParameter = fmSortMarkParameter;
            UserFmSortMarkParameter = fmSortMarkParameter;
            Quantity = quantity;
            CutLength = System.Math.Round(cutLength, 3);
        }
        public string FmSortMarkParameter { get; set; }
        public int Quantity { get; set; }
        public double CutLength { get; set; }
        public string UserFmSortMarkParameter { get; set; }

        public string CommandMark { get; set; } = "B";//Batch command
        public string Part { get; set; } = "#";//Batch command
    }
    /// <summary>
    /// Equality requires the same runtime type, the same command count, pairwise equal commands
    /// under TupleDoubleStringComparer and the same sort mark.
    /// </summary>
    internal class WallFrameEqualityComparer : IEqualityComparer<WallFrameElement>
    {
        public bool Equals(WallFrameElement x, WallFrameElement y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;

            if (x.RawCommandsAndDistances.Count != y.RawCommandsAndDistances.Count) return false;
            return x.RawCommandsAndDistances.SequenceEqual(y.RawCommandsAndDistances, new TupleDoubleStringComparer()) && x.FM_SortMark == y.FM_SortMark;
        }

        /// <summary>
        /// Folds in each distance rounded to three decimals, then each code, then the sort mark, in
        /// order. A member with no commands hashes to 17 * 23 plus its sort mark's hash.
        /// </summary>
        public int GetHashCode(WallFrameElement wallFrameElement)
        {
            int hash = 17; // Choose a suitable prime number

            foreach (var tuple in wallFrameElement.RawCommandsAndDistances)
            {
                // Combine the hash code of the double, rounded to the third decimal
                hash = hash * 23 + Math.Round(tuple.Item1, 3).GetHashCode();

                // Combine the hash code of the string
                hash = hash * 23 + tuple.Item2.GetHashCode();
            }

            hash = hash * 23 + wallFrameElement.FM_SortMark.GetHashCode();

            return hash;
        }
        }
}
