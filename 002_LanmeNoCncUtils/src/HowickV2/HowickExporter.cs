/*
 * Turns a collection of framing members into separator-delimited machine files with one COMPONENT
 * line per member. Members are split into groups by the TF grouper, and each group goes to its own
 * file named after the group's text. For each file, the format gets a default, the path is forced
 * to .csv for CSV formats, units follow the document's display units, and the header is written
 * unless an existing file is appended to. Each member's command list is changed in place: cut
 * commands are added, the list is sorted and deduplicated, none entries are removed, dimple
 * offsets and replacements are applied, and the list is mirrored if needed. Subclasses add output
 * through two virtual hooks, one after the UNIT line and one after each COMPONENT line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.MaterialUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

// ReSharper disable AccessToModifiedClosure

namespace LanmeNo.CncUtils.HowickV2
{
    public class HowickExporter : ICncExporter
    {
        #region members
        /// <summary>
        /// Supplies the parent element, document holder, labels and command definitions for every
        /// file. SetExportFileFormat also writes the chosen format back into it.
        /// </summary>
        protected readonly CNCElementCollection _cncElementCollection;
        /// <summary>
        /// Set by InitUnits at the start of every file, so the conversion helpers below are valid
        /// only after that call.
        /// </summary>
        protected ForgeTypeId _dutForExport;
        protected int _numberOfDigitsAfterSeparator;
        /// <summary>
        /// These defaults are replaced in the constructor by any non-empty values from the command
        /// configuration.
        /// </summary>
        protected string Separator = ",";
        protected string DefaultProfile = "DEFAULT_PROFILE";
        private string _unitCode;
        /// <summary>
        /// True when the target file existed just before it was opened for appending. WriteHeader then writes
        /// nothing, so appended panels share the first header.
        /// </summary>
        private bool _appendToExistingFile;
        private readonly CncElementsByTfGrouper _byTfGrouper = new CncElementsByTfGrouper();
        private readonly HowickMemberCommandsReverser _commandsReverser = new HowickMemberCommandsReverser();
        private readonly HowickDimpleToCustomCommandReplacer _dimpleToCustomCommandReplacer;
        private readonly HowickAdditionalStartEndDimpleOffset _startEndDimpleOffseter;
        private readonly bool _isInverseLabels;
        private readonly bool _isInverseCommands;
        /// <summary>
        /// When the provider returns a non-blank name, that name replaces the base file name of
        /// every group. It is always called with an empty string as the third argument.
        /// </summary>
        private readonly Lazy<Func<Element, DocumentContainer, string, string>> _exportFileNameProvider;
        private bool _deleteFileIfExists;
        #endregion
        #region constructors
        public HowickExporter(CNCElementCollection cncElementCollection, bool isInverseLabels, bool isInverseCommands, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider, bool deleteFileIfExists)
        {
            _deleteFileIfExists = deleteFileIfExists;
            _exportFileNameProvider = exportFileNameProvider;
            _cncElementCollection = cncElementCollection;
            _isInverseLabels = isInverseLabels;
            _isInverseCommands = isInverseCommands;
            // The custom dimple code is null when the collection or its dimple entry is missing.
            // The replacer and the start/end offsetter share the same code.
            string customDimpleCommand = cncElementCollection?.GetCncCommandInfo(CncCommand.Dimple)?.CommandCode;
            _dimpleToCustomCommandReplacer = new HowickDimpleToCustomCommandReplacer(customDimpleCommand);
            _startEndDimpleOffseter = new HowickAdditionalStartEndDimpleOffset(customDimpleCommand);
            SetSeparatorAndDefaultProfile();
        }

        private void SetSeparatorAndDefaultProfile()
        {
            // GetCncCommandInfo is a delegate, and Target is the object whose method it wraps. The
            // separator and profile are therefore read only when that method belongs to a
            // CncConfig instance; for any other target the defaults stay.
            if (_cncElementCollection.GetCncCommandInfo.Target is CncConfig config)
            {
                if (!string.IsNullOrEmpty(config.DefaultSeparator))
                {
                    Separator = config.DefaultSeparator;
                }

                if (!string.IsNullOrEmpty(config.DefaultProfile))
                {
                    DefaultProfile = config.DefaultProfile;
                }
            }
        }
        #endregion
        #region public
        /// <summary>
        /// Writes one file per group. For out\frame.txt and a group whose text is A, the file is
        /// out\frame-A.txt, which SetFilePath turns into out\frame-A.csv for CSV formats. filePath
        /// returns the last group's resolved path, or stays unchanged when there are no groups.
        /// </summary>
        public virtual void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
            var resultFilePath = filePath;
            foreach (var groupedByTf in _byTfGrouper.Group(trussMembers))
            {
                var fileName = Path.GetFileNameWithoutExtension(filePath);
                if (_exportFileNameProvider?.Value != null)
                {
                    var generatedFileName = _exportFileNameProvider.Value?.Invoke(_cncElementCollection.ParentElement, _cncElementCollection.DocHolder, string.Empty);
                    if (!string.IsNullOrWhiteSpace(generatedFileName))
                    {
                        fileName = generatedFileName;
                    }
                }

                // The group text goes after a hyphen so each group gets its own file. The original
                // extension is kept here and may be replaced later.
                var fileNameResolvedFinal = Path.Combine(Path.GetDirectoryName(filePath), fileName) + "-" + groupedByTf.TfTextRepresentation + Path.GetExtension(filePath);
                ExportDataInner(groupedByTf.CncElements, ref fileNameResolvedFinal, cncType);
                resultFilePath = fileNameResolvedFinal;
            }

            filePath = resultFilePath;
        }

        /// <summary>
        /// The order of steps matters. The format must be set before SetFilePath and GetFileMode
        /// read it. The optional delete must come before the File.Exists check so a deleted file
        /// gets a new header. Units must be set before any length is formatted. Any exception
        /// reaches the caller.
        /// </summary>
        public virtual void ExportDataInner<T>(List<T> trussMembers, ref string filePath, CncType cncType) where T : CNCElement
        {
            SetExportFileFormat();
            SetFilePath(ref filePath);

            if (_deleteFileIfExists)
            {
                InputOutputUtilities.DeleteFile(filePath);
            }

            InitUnits();

            // If this is true, only COMPONENT lines are added and no second header is written.
            _appendToExistingFile = File.Exists(filePath) && GetFileMode() == FileMode.Append;

            // Create empties the file and Append writes at its end; GetFileMode makes the
            // choice.
            using (var fileStream = new FileStream(filePath, GetFileMode()))
            {
                using TextWriter writer = new StreamWriter(fileStream);
                WriteHeader(writer);
                var comparer = new TupleDoubleStringComparer();
                // Worked out once per file and passed to GetLabel for every member.
                var leftToRightVectorOfParentElement = CNCElementCollection.GetLeftToRightVectorOfParentElement(_cncElementCollection.ParentElement);
                foreach (var trussMember in trussMembers)
                {

                    var member = (CNCElement) trussMember;
                    // Members without a sort mark or without a command list produce no line at
                    // all.
                    if (member == null || string.IsNullOrWhiteSpace(member.FM_SortMark) || member.RawCommandsAndDistances == null)
                    {
                        continue;
                    }

                    var memberLenthAsString = ToOutupUnitsRoundedAsString(member.memberLenght);
                    var label = _cncElementCollection.GetLabel(member, leftToRightVectorOfParentElement, _isInverseLabels);
                    // Writes the sort mark, the label, the constant 1 and the length, for
                    // example COMPONENT,W12,label,1,2400.00 in metric. No line break is
                    // written yet, because the hook and the commands continue the same line.
                    writer.Write(
                        "COMPONENT" + Separator + "{0}" + Separator + "{1}" + Separator + "{2}" + Separator + "{3}",
                        member.FM_SortMark,
                        label,
                        "1",
                        memberLenthAsString);
                    AfterComponentLineBeforeCommands(writer, member);
                    // Only plates and studs get cut commands, and only at ends whose cut-angle
                    // parameter is non-zero. Both ends use the USER_DEFINED__2 entry. The
                    // start command sits at its DimensionFromStartEnd and the end command that
                    // far back from the length, so a length of 3000 with a dimension of 20
                    // gives 20 and 2980.
                    if (member.MemberType.IsPlate() || member.MemberType.IsStud())
                    {
                        if (ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(member.InstanceElement, GlobalSettings.CUT_ANGLE_START) !=0d)
                        {
                            var startCutCommandInfo=_cncElementCollection.GetCncCommandInfo(CncCommand.USER_DEFINED__2);
                            member.RawCommandsAndDistances.Add(new Tuple<double, string>(startCutCommandInfo.DimensionFromStartEnd, startCutCommandInfo.CommandCode));
                        }

                        if (ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(member.InstanceElement, GlobalSettings.CUT_ANGLE_END) !=0d)
                        {
                            var endCutCommandInfo=_cncElementCollection.GetCncCommandInfo(CncCommand.USER_DEFINED__2);
                            member.RawCommandsAndDistances.Add(new Tuple<double, string>(member.memberLenght - endCutCommandInfo.DimensionFromStartEnd, endCutCommandInfo.CommandCode));
                        }
                    }

                    // Sorting by distance comes before reversing and writing. Distinct keeps
                    // the first of any pairs that TupleDoubleStringComparer reports as equal.
                    member.RawCommandsAndDistances = member.RawCommandsAndDistances
                        .OrderBy(X => X.Item1)
                        .Distinct(comparer).ToList();
                    try
                    {
                        // Entries whose code is none, in any case, are dropped. Entries with
                        // a null code are kept, and any other exception is caught here
                        // instead of ending the file.
                        member.RawCommandsAndDistances.RemoveAll(x => x.Item2?.ToLower() == "none");
                    }
                    catch
                    {
                    }

                    // Offsetting and replacement both run on the sorted list before any
                    // reversal, so they see distances measured from the member's start.
                    _startEndDimpleOffseter.Offset(member);
                    _dimpleToCustomCommandReplacer.Replace(member);
                    // The member's own parameter can flip the exporter-wide setting; see
                    // IsInverseNeeded.
                    if (IsInverseNeeded(member, _isInverseCommands))
                    {
                        member.RawCommandsAndDistances = _commandsReverser.Reverse(member);
                    }

                    // Write commands
                    var collectedCommands = new List<string>();
                    foreach (var rawCommandAndDistance in member.RawCommandsAndDistances)
                    {
                        var commandDistance = ToOutupUnitsRoundedAsString(rawCommandAndDistance.Item1);
                        collectedCommands.Add(Separator + rawCommandAndDistance.Item2 + Separator + commandDistance);
                    }

                    // A second deduplication runs on the formatted text. With the same code,
                    // distances of 100.004 and 100.001 mm both become 100.00 and are written
                    // only once.
                    collectedCommands = collectedCommands.Distinct().ToList();
                    collectedCommands.ForEach(x => { writer.Write(x); });
                    // Each member's line ends with exactly one line break.
                    writer.Write(writer.NewLine);
                }
            }
        }

        /// <summary>
        /// Works as an exclusive-or of the global flag and the Inverse Commands parameter, read
        /// from the instance or the type. A global true with the parameter set gives false, and a
        /// global false with the parameter set gives true.
        /// </summary>
        private bool IsInverseNeeded(CNCElement member, bool isInverseCommands)
        {
            if (ParameterUtilsAc.GetParameterValueAsBooleanNotNullableInstanceOrType(member.InstanceElement, "Inverse Commands"))
            {
                isInverseCommands = !isInverseCommands;
            }

            return isInverseCommands;
        }
        #endregion
        #region protected
        /// <summary>
        /// Converts an API length into the unit chosen by InitUnits, then rounds to 2 decimals for
        /// millimetres or 3 for inches.
        /// </summary>
        protected double ToOutupUnitsRounded(double apiLength)
        {        
            var outputUnits = MyUnit.CovertFromAPI(_dutForExport, apiLength);
            var outputUnitsRounded = Math.Round(outputUnits, _numberOfDigitsAfterSeparator);
            return outputUnitsRounded;
        }
 
        protected string ToOutupUnitsRoundedAsString(double apiLength)
        {            
            var outputUnitsRounded = ToOutupUnitsRounded(apiLength);
            var outputUnitsFormatted = To3DigitsDecimalPlace(outputUnitsRounded);
            return outputUnitsFormatted;
        }

        /// <summary>
        /// Pads to match the rounding: 1 gives one place, 2 gives two, and any other value gives
        /// three. So 12.5 prints as 12.50 in metric and 12.500 in imperial. The format uses the
        /// invariant culture's decimal mark.
        /// </summary>
        protected string To3DigitsDecimalPlace(double coord)
        {
           if (_numberOfDigitsAfterSeparator == 1)
            {
                return coord.ToString("0.0", CultureInfo.InvariantCulture);
            }
            
            if (_numberOfDigitsAfterSeparator == 2)
            {
                return coord.ToString("0.00", CultureInfo.InvariantCulture);
            }
            
            return coord.ToString("0.000", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Called right after the COMPONENT fields and before the commands, on the same line. Any
        /// override must start each field with the separator.
        /// </summary>
        protected virtual void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
        {
            // virtual method
        }
        #endregion
        #region private
        /// <summary>
        /// Writes UNIT, the post-units hook, PROFILE, and FRAMESET with the collection's sort mark
        /// and the project number. All of this is skipped only when appending to a file that
        /// existed before.
        /// </summary>
        private void WriteHeader(TextWriter writer )
        {
            if (!_appendToExistingFile)
            {
                writer.WriteLine("UNIT" + Separator + _unitCode);
                AfterUnitsHeader(writer);
                writer.WriteLine("PROFILE" + Separator + DefaultProfile);
                writer.WriteLine("FRAMESET" + Separator + "{0}" + Separator + "{1}", _cncElementCollection.FM_SortMark, _cncElementCollection.DocHolder.GetProjectNumber());
            }
        }

        protected virtual void AfterUnitsHeader(TextWriter writer)
        {
            // virtual method
        }

        /// <summary>
        /// Starts with metric and two decimals, then switches to inches and three decimals for
        /// imperial display units. The display units are read again for every file.
        /// </summary>
        private void InitUnits()
        {
            _numberOfDigitsAfterSeparator = 2;
            _dutForExport = UnitTypeId.Millimeters;
            _unitCode = "MILLIMETRE";

            if (DocumentUtils.GetDocumentDisplayUnits(_cncElementCollection.DocHolder.CurrentProjectDocument) == DisplayUnit.IMPERIAL)
            {
                _numberOfDigitsAfterSeparator = 3;
                _dutForExport = UnitTypeId.Inches;
                _unitCode = "INCH";
            }
        }
        #endregion

        /// <summary>
        /// For both CSV formats the extension becomes .csv, so out\frame-A.txt becomes
        /// out\frame-A.csv. Other formats keep their path.
        /// </summary>
        protected void SetFilePath(ref string filePath)
        {
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.CSV_MULTI_PANEL
                || _cncElementCollection.exportFileFormat == CncExportFileFormat.CSV_SINGLE)
            {
                filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + ".csv";
            }
        }

        /// <summary>
        /// NONE is treated as multi-panel. The choice is stored on the collection, so GetFileMode
        /// and later files see it.
        /// </summary>
        protected void SetExportFileFormat()
        {
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.NONE)
            {
                _cncElementCollection.exportFileFormat = CncExportFileFormat.CSV_MULTI_PANEL;
            }
        }

        /// <summary>
        /// Multi-panel appends so many panels can share one file. Every other format empties the
        /// file when it is opened.
        /// </summary>
        protected FileMode GetFileMode()
        {
            var fileMode = FileMode.Create;
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.CSV_MULTI_PANEL)
            {
                fileMode = FileMode.Append;
            }

            return fileMode;
        }
    }
}
