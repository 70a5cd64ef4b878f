/*
 * Writes members to parts-list files, one per thickness group, each named from the wall name or
 * the name provider plus the group's thickness text. Each file starts with a header unless it
 * already existed. For every member it then gets an optional clean-cut line, a member line with
 * gauge, profile, length, description, coordinates and offset, and one line per tool command. Each
 * member's command list is changed in place: a label is added, the list is sorted and
 * deduplicated, the dimple helpers adjust it, and it may be reversed. The clean-cut tracker is
 * shared with callers, so the order in which members and files are exported decides where clean
 * cuts appear.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LanmeNo.CncUtils.HowickV2;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

namespace LanmeNo.CncUtils.Pinnacle
{
    public class PinnacleExporter : ICncExporter
    {
        protected readonly CNCElementCollection _cncElementCollection;
        protected ForgeTypeId _dutForExport;
        protected int _numberOfDigitsAfterSeparator;
        private bool _appendToExistingFile;
        private readonly HowickDimpleToCustomCommandReplacer _dimpleToCustomCommandReplacer;
        private readonly HowickAdditionalStartEndDimpleOffset _startEndDimpleOffseter;
        private readonly CncElementsByTfGrouper _byTfGrouper = new CncElementsByTfGrouper();
        private readonly HowickMemberCommandsReverser _commandsReverser = new HowickMemberCommandsReverser();
        /// <summary>
        /// This separator goes between the command code and the distance in command lines. A
        /// CncConfig default separator replaces it.
        /// </summary>
        protected string Separator = ",";
        private readonly string _labelCommandCode = "LABEL";
        private readonly bool _isInverseLabels;
        private readonly bool _isInverseCommands;
        private readonly PinnacleCoordinateSystem _coordinateSystem;
        private readonly double _labelDistance;
        private readonly string _wallFileName;
        private readonly string _dimpleCommandCode;
        private readonly Lazy<Func<Element, DocumentContainer, string, string>> _exportFileNameProvider;
        private readonly CleanCutBetweenLastStudAndFirstPlate _lastStudCleanCutManager;
        private readonly DocumentContainer _docH;
        /// <summary>
        /// The length is written as text in clean-cut lines. A non-blank constructor argument
        /// replaces it.
        /// </summary>
        private readonly string _cleanCutLength = "50.0";
        private readonly bool _deleteFileIfExists;
        /// <summary>
        /// This tolerance, in API length units, decides which command distances count as the same
        /// first or last position.
        /// </summary>
        private readonly  double _detectCleanCutTolerance = 0.0001;

        public PinnacleExporter(DocumentContainer docH, CNCElementCollection cncElementCollection ,double labelDistance, bool isInverseLabels,
            bool isInverseCommands, string wallFileName, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider, 
            CleanCutBetweenLastStudAndFirstPlate lastStudCleanCutManager, string pinnacleClearCutLength, double? detectCleanCutTolerance, 
            bool deleteFileIfExists, bool recalculateOrigin)
        {
            _deleteFileIfExists = deleteFileIfExists;
            if (!string.IsNullOrWhiteSpace(pinnacleClearCutLength))
            {
                _cleanCutLength = pinnacleClearCutLength;
            }
            _docH = docH;
            _exportFileNameProvider = exportFileNameProvider;
            _wallFileName = wallFileName;
            _labelDistance = labelDistance;
            _cncElementCollection = cncElementCollection;
            _isInverseLabels = isInverseLabels;
            _isInverseCommands = isInverseCommands;
            if (detectCleanCutTolerance != null)
            {
                _detectCleanCutTolerance = detectCleanCutTolerance.Value;
            }
            // The dimple code is left out of clean-cut detection and is handed to both dimple
            // helpers. It is null when no dimple command info is returned.
            _dimpleCommandCode = _cncElementCollection?.GetCncCommandInfo.Invoke(CncCommand.Dimple)?.CommandCode;
            _dimpleToCustomCommandReplacer = new HowickDimpleToCustomCommandReplacer(_dimpleCommandCode);
            _startEndDimpleOffseter = new HowickAdditionalStartEndDimpleOffset(_dimpleCommandCode);
            SetSeparatorAndDefaultProfile();
            // The origin comes from the whole collection, not from each thickness group, so all
            // files of one exporter share it.
            _coordinateSystem = new PinnacleCoordinateSystem(cncElementCollection, recalculateOrigin);
            _lastStudCleanCutManager = lastStudCleanCutManager;
        }

        private void SetSeparatorAndDefaultProfile()
        {
            // Only a CncConfig behind the command-info delegate can change the separator;
            // otherwise the comma stays.
            if (_cncElementCollection.GetCncCommandInfo.Target is CncConfig config && !string.IsNullOrEmpty(config.DefaultSeparator))
            {
                Separator = config.DefaultSeparator;
            }
        }

        public virtual void ExportData<T>(List<T> trussMembers, ref string filePath, string exportFolderName, CncType cncType) where T : CNCElement
        {
            // Only the folder of the incoming path is kept; the wall file name becomes the base
            // name.
            filePath = Path.Combine(Path.GetDirectoryName(filePath), _wallFileName + ".Parts List");
            var retval = filePath;
            InitUnits();
            // After the loop, filePath holds the last file written, or the base path when there
            // are no groups.
            foreach (var groupedMembersByTf in _byTfGrouper.Group(trussMembers))
            {
                var fn = Path.GetFileNameWithoutExtension(filePath);
                if (_exportFileNameProvider?.Value != null)
                {
                    // A blank result from the provider keeps the current base name.
                    var newFileNameName = _exportFileNameProvider.Value.Invoke(this._cncElementCollection.ParentElement, _docH, string.Empty);
                    if (!string.IsNullOrWhiteSpace(newFileNameName))
                    {
                        fn = newFileNameName;
                    }
                }
                // For example, base W1 and thickness text T give folder\W1-T.Parts List.
                var fp = Path.Combine(Path.GetDirectoryName(filePath), fn) + "-" + groupedMembersByTf.TfTextRepresentation + Path.GetExtension(filePath);
                ExportDataInner(groupedMembersByTf.CncElements, ref fp, cncType, GetProfileFullName(groupedMembersByTf.CncElements.FirstOrDefault()), GetTf(groupedMembersByTf.CncElements.FirstOrDefault()));
                retval = fp;
            }
            filePath = retval;
        }

        public virtual void ExportDataInner<T>(List<T> cncElements, ref string filePath, CncType cncType, string profile, string tfPanel) where T : CNCElement
        {
            // Any exception ends the rest of this file and is swallowed. The using blocks still
            // flush the lines already written.
            try
            {
                // An All format becomes ANSI parts list, which also makes GetFileMode append.
                SetExportFileFormat();
                SetFilePath(ref filePath);
                // Deleting first means the file is absent, so the header is written even in append
                // mode.
                if (_deleteFileIfExists)
                {
                    InputOutputUtilities.DeleteFile(filePath);
                }

                // The header is skipped only when an existing file is opened for appending.
                _appendToExistingFile = File.Exists(filePath) && GetFileMode() == FileMode.Append;
                var data = new PinnacleData(_cncElementCollection.ParentElement.Document);
                using (var fs = new FileStream(filePath, GetFileMode()))
                using (TextWriter writer = new StreamWriter(fs))
                {
                    WriteHeader(writer, profile, tfPanel);
                    var equalityComperator = new TupleDoubleStringComparer();
                    CNCElement prevMember = null;
                    foreach (var member in cncElements)
                    {
                        var m = (CNCElement)member;
                        // Skipped members never become prevMember, so the clean-cut check compares
                        // across them.
                        if (string.IsNullOrWhiteSpace(m?.FM_SortMark)) continue;
                        if (m?.RawCommandsAndDistances == null) continue;
                        var d = ToOutupUnitsRoundedAsString(m.memberLenght);
                        var p = GetProfileFullName(m);
                        var t = GetTf(m);
                        // At this point the previous member's list has already been processed
                        // below (label, dimple changes, possible reversal), while this member's
                        // list is still raw. The call also records this member in the shared
                        // tracker.
                        if (IsCleanCut(m, prevMember))
                        {
                            // The clean-cut line reuses this member's gauge, profile and host
                            // mark, with the configured length and the description FIL. It has no
                            // coordinates or commands.
                            var ccLine =
                                $"IN={data.Invoice} CU={data.Customer} GA={t} PR={p} PA={m.FM_HostMemberSortMark} QT=1 MM={_cleanCutLength} DE=FIL";
                            writer.WriteLine(ccLine);
                        }
                        var b = GetB(m);
                        var mac = GetElementAdditionalMarkCode(m);
                        // Only members facing right or down can be flipped.
                        var needConsiderInverse = mac is "R" or "D";
                        bool inverse = (_isInverseLabels || _isInverseCommands) && needConsiderInverse;
                        // When inverse is true, the two end points swap places in the output.
                        var co = GetCoordinates(m, inverse);
                        var de = m.FM_SortMark + "-" + mac;
                        var line = $"IN={data.Invoice} CU={data.Customer} GA={t} PR={p} PA={m.FM_HostMemberSortMark} QT=1 MM={d} DE={de} {co} HI={b}";
                        writer.WriteLine(line);
                        // The label sits at a fixed distance from the member start. It is added
                        // before sorting so that it lands in order; distances are still in API
                        // units here.
                        m.RawCommandsAndDistances.Add(new Tuple<double, string>(_labelDistance, _labelCommandCode));
                        // Distinct keeps the first of any pairs the comparer treats as equal,
                        // after sorting by distance.
                        m.RawCommandsAndDistances = m.RawCommandsAndDistances.OrderBy(X => X.Item1).Distinct(equalityComperator).ToList();
                        try
                        {
                            // Commands named none, in any letter case, are dropped. A null command
                            // name makes the predicate throw, and the catch lets the export
                            // continue.
                            m.RawCommandsAndDistances.RemoveAll(x => x.Item2.ToLower() == "none");
                        }
                        catch
                        {
                            // ignored
                        }
                        // When reversal is applied below, it works on the list these helpers have
                        // already changed.
                        _startEndDimpleOffseter.Offset(m);
                        _dimpleToCustomCommandReplacer.Replace(m);
                        if (_isInverseCommands && needConsiderInverse)
                        {
                            // Only command inversion reverses the list. Label inversion alone
                            // flips the coordinates and leaves the commands as they are.
                            m.RawCommandsAndDistances = _commandsReverser.Reverse(m);
                        }
                        var commands = new List<string>();
                        foreach (Tuple<double, string> commandAndDistance in m.RawCommandsAndDistances)
                        {
                            if (commandAndDistance.Item2 == _labelCommandCode)
                            {
                                // A label line uses -1 as its code and carries the description.
                                // For example, a label at 300 mm on member S1 facing left gives "
                                // -1,300.0,S1-L".
                                commands.Add($" -1,{ToOutupUnitsRoundedAsString(commandAndDistance.Item1)},{de}");
                            }
                            else
                            {
                                var dist = ToOutupUnitsRoundedAsString(commandAndDistance.Item1);
                                // With the comma separator, a command at 150 mm gives "
                                // CODE,150.0".
                                commands.Add($" {commandAndDistance.Item2}{Separator}{dist}");
                            }
                        }

                        // Lines are compared after rounding, so commands closer together than 0.1
                        // mm with the same code collapse into one.
                        commands = commands.Distinct().ToList();
                        commands.ForEach(x => {
                            writer.WriteLine(x);
                        });
                        prevMember = m;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private string GetCoordinates<T>(T member, bool inverse) where T : CNCElement
        {
            var result = _coordinateSystem.GetCoordinates(member);
            string retval;
            if (inverse)
            {
                retval = $"X1={ToOutupUnitsRoundedAsString(result.X2)} Y1={ToOutupUnitsRoundedAsString(result.Y2)} X2={ToOutupUnitsRoundedAsString(result.X1)} Y2={ToOutupUnitsRoundedAsString(result.Y1)}";
            }
            else
            {
                retval = $"X1={ToOutupUnitsRoundedAsString(result.X1)} Y1={ToOutupUnitsRoundedAsString(result.Y1)} X2={ToOutupUnitsRoundedAsString(result.X2)} Y2={ToOutupUnitsRoundedAsString(result.Y2)}";
            }
            return retval;
        }

        private string GetB<T>(T member) where T : CNCElement
        {
            var b = member.InstanceElement.GetB();
            // HI is the instance's B value. It is negated when the member faces exactly left, or,
            // if the member is not along left at all, when it points toward up. For example, B =
            // 50 mm facing left gives -50.0, and facing right gives 50.0.
            if (member.InstanceElement.FacingOrientation.IsVectorsEqualAnySide(_cncElementCollection.LeftDirection))
            {
                if (member.InstanceElement.FacingOrientation.IsVectorsEqual(_cncElementCollection.LeftDirection))
                {
                    b = -b;
                }
            }
            else if (member.InstanceElement.FacingOrientation.IsVectorPointingToSide(_cncElementCollection.UpDirection))
            {
                b = -b;
            }
            return ToOutupUnitsRoundedAsString(b);
        }

        /// <summary>
        /// The first match wins: exact left or right, then exact up or down, then the normal, then
        /// the looser side test. Anything else gets L. Facing up and facing the normal both give D.
        /// </summary>
        public string GetElementAdditionalMarkCode(CNCElement member)
        {
            string retval = "L";
            var vector = member.InstanceElement.FacingOrientation;
            if (vector.IsVectorsEqual(_cncElementCollection.LeftDirection))
            {
                return "L";
            }
            if (vector.Negate().IsVectorsEqual(_cncElementCollection.LeftDirection))
            {
                return "R";
            }
            if (vector.IsVectorsEqual(_cncElementCollection.UpDirection))
            {
                return "D";
            }
            if (vector.Negate().IsVectorsEqual(_cncElementCollection.UpDirection))
            {
                return "U";
            }
            if (vector.IsVectorsEqual(_cncElementCollection.Normal))
            {
                return "D";
            }
            if (vector.Negate().IsVectorsEqual(_cncElementCollection.Normal))
            {
                return "U";
            }
            if (vector.IsVectorPointingToSide(_cncElementCollection.LeftDirection))
            {
                return "L";
            }
            if (vector.Negate().IsVectorPointingToSide(_cncElementCollection.LeftDirection))
            {
                return "R";
            }
            return retval;
        }
        private string GetProfileFullName<T>(T member) where T : CNCElement
        {
            // The CNC Profile Name parameter is read from the instance or the type; when it is
            // blank, the type name is used.
            var retVal = member.InstanceElement.GetParameterValueInstaceOrTypeAsStringNotNullable("CNC Profile Name");
            if (string.IsNullOrWhiteSpace(retVal))
            {
                retVal = member.InstanceElement.Symbol.Name;
            }
            return retVal;
        }

        /// <summary>
        /// The result starts from the CNC Clean Cut parameter, and a true value is returned as is.
        /// Otherwise the member's first valid commands (lowest distance, within tolerance, label
        /// and dimple left out) are compared with the previous member's last valid commands. A cut
        /// is added when their codes differ or when either end has more than one command. For
        /// example, a previous member ending with one X and a member starting with one X gives no
        /// cut; a member starting with X and Y at 0 gives a cut.
        /// </summary>
        public bool IsCleanCut(CNCElement member, CNCElement previousMember)
        {
            bool isCleanCut =
                member.InstanceElement.GetParameterValueInstaceOrTypeBooleanNotNulable("CNC Clean Cut");
            try
            {
                var validCommands = new Predicate<string>(c => c != _labelCommandCode && c != _dimpleCommandCode);
                // With no previous member in this file, the member tracked from an earlier call
                // stands in, so the first member of a file can also get a clean cut.
                var isFirstPlateCommand = previousMember == null && _lastStudCleanCutManager.HasLastElement();
                // Min throws when only label or dimple commands remain. The catch then returns the
                // parameter value, and this member is not tracked.
                var firstCommandDist = member.RawCommandsAndDistances.Where(x => validCommands(x.Item2))
                    .Min(x => x.Item1);
                var firstCommands =
                    member.RawCommandsAndDistances.FindAll(x =>
                        DoubleUtilities.IsDoublesEqualWithTolerance(x.Item1, firstCommandDist,
                            _detectCleanCutTolerance) && validCommands(x.Item2));
                if (isFirstPlateCommand)
                {
                    previousMember = _lastStudCleanCutManager.GetLastElement();
                }
                // Tracking happens after the lookup above, so the next call sees this member and
                // not the one it replaced.
                _lastStudCleanCutManager?.TrackLastCncElement(member);
                if (!isCleanCut && previousMember != null)
                {
                    var lastCommandDist = previousMember.RawCommandsAndDistances.Where(x => validCommands(x.Item2))
                        .Max(x => x.Item1);
                    var lastCommands = previousMember.RawCommandsAndDistances.FindAll(x =>
                        DoubleUtilities.IsDoublesEqualWithTolerance(x.Item1, lastCommandDist,
                            _detectCleanCutTolerance) && validCommands(x.Item2));
                    if (firstCommands.Any() && lastCommands.Any())
                    {
                        // Both lists keep the sorted order of the command lists, so these are the
                        // outermost commands at each end.
                        isCleanCut = firstCommands.FirstOrDefault().Item2 != lastCommands.LastOrDefault().Item2;
                        if (!isCleanCut)
                        {
                            if (firstCommands.Count > 1 || lastCommands.Count > 1)
                            {
                                isCleanCut = true;
                            }
                        }
                    }
                }
                
            }
            catch
            {
                // ignored
            }

            return isCleanCut;
        }

        private string GetTf<T>(T member) where T : CNCElement
        {
            return ToOutupUnitsRoundedAsString(BeamUtils.GetTF(member.InstanceElement));
        }

        protected double ToOutupUnitsRounded(double apiLength)
        {
            // This converts to millimetres, as set by InitUnits, and rounds with Math.Round, so
            // midpoints go to the even value. For example, 2400.04 mm becomes 2400.
            return Math.Round(MyUnit.CovertFromAPI(_dutForExport, apiLength), _numberOfDigitsAfterSeparator);
        }

        protected string ToOutupUnitsRoundedAsString(double apiLength)
        {
            return To3DigitsDecimalPlace(ToOutupUnitsRounded(apiLength));
        }

        /// <summary>
        /// One or two decimals are used as configured, and any other count gives three. Formatting
        /// always uses a dot as the decimal mark.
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

        private void WriteHeader(TextWriter writer, string profile, string tf)
        {
            if(_appendToExistingFile) return;
            writer.WriteLine("1");
            writer.WriteLine("N/" + profile + "/" + tf);
        }

        private void InitUnits()
        {
            // This is reset at the start of every ExportData call.
            _numberOfDigitsAfterSeparator = 1;
            _dutForExport = UnitTypeId.Millimeters;
        }

        protected void SetFilePath(ref string filePath)
        {
            // Only the parts-list formats get this extension; other formats keep the path they
            // were given.
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.Parts_List || _cncElementCollection.exportFileFormat == CncExportFileFormat.Parts_List_Ansi)
            {
                filePath = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)) + ".Parts List";
            }
        }
        protected void SetExportFileFormat()
        {
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.All)
            {
                _cncElementCollection.exportFileFormat = CncExportFileFormat.Parts_List_Ansi;
            }
        }

        protected FileMode GetFileMode()
        {
            // ANSI parts list and Letter append; every other format recreates the file.
            var fileMode = FileMode.Create;
            if (_cncElementCollection.exportFileFormat == CncExportFileFormat.Parts_List_Ansi || 
                _cncElementCollection.exportFileFormat == CncExportFileFormat.Letter)
            {
                fileMode = FileMode.Append;
            }
            return fileMode;
        }
    }
}
