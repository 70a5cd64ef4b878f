/*
 * Writes Scottsdale-format CNC text files for a wall, floor or roof frame, or for a truss, or
 * passes the same members to a screw calculation when the exporter's destination is not Export.
 * Each public constructor chains to the private one, which stores the shared exporter,
 * configuration and document and records whether the export directory could be prepared.
 * ExportWall or ExportTruss then checks sort marks, collects each member's CNC commands and hands
 * the members to ExportData. ExportData orders them through SortMembers, trims each face line
 * against its end-connected neighbours, maps the outline to 2D through the supplied
 * IScottsdaleCncFrame and appends header, member, corner and operation lines in millimetres.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using LanmeNo.CncUtils;
using LanmeNo.CncUtils.OrcaCnc.Model;
using LanmeNo.CncUtils.ScottsdaleCnc.Controller;
using LanmeNo.CncUtils.ScottsdaleCnc.Model;
using LanmeNo.CncUtils.WallPlusExport;
using LanmeNo.CommonControls.UI.ReportViews;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Comparers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort.Number;
using LanmeNo.Revit.FramingExtensions4D.Forms.CncExporter.DataClasses;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CncConnectionType = LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections.CncConnectionType;

namespace LanmeNo.CncUtils.ScottsdaleCnc
{
    /// <summary>
    /// Each instance serves one host and holds that host's collected members and the directory
    /// result. ExportWall fits the wall constructor and ExportTruss fits the truss constructor,
    /// because ExportTruss needs _cncFrame to be TrussMembers and ExportWall reads _frame.
    /// </summary>
    public class ScottsdaleCncExporter
    {
        #region Variables and constructor

        /// <summary>
        /// Project document taken from the exporter's DocHolder at construction; it is passed to
        /// the Scottsdale frame objects and to the numbering sorter.
        /// </summary>
        private readonly Document _doc;

        /// <summary>
        /// Member collection for the host: filled by InitAndCollectCncFrame in the wall
        /// constructor, or a TrussMembers instance in the truss constructor. ExportTruss casts it
        /// back to TrussMembers, ExportData reads its FM_SortMark for the file header, and both
        /// export methods call ExportCalculateSrews on it when not writing a file.
        /// </summary>
        private readonly CNCElementCollection _cncFrame;

        private readonly CncExporter _cncExporter;

        /// <summary>
        /// Wall frame; it stays null when built from a truss, and SortMembers uses that null to
        /// keep purely geometric ordering.
        /// </summary>
        private readonly TotalFrame _frame;

        /// <summary>
        /// Result of CreateDirectoryForExporting at construction; when false, both export methods
        /// return false before doing any work.
        /// </summary>
        private readonly bool _exportDirectoryCreated;

        /// <summary>
        /// Wall, Floor or Roof from the caller, or Truss set by the truss constructor; ExportWall
        /// uses it to pick the default file name prefix.
        /// </summary>
        private readonly ExportType _exportHostType;

        private readonly CncConfig _cncExportConfiguration;

        private readonly Element _frameHost;

        /// <summary>
        /// Builds an exporter for a wall, floor or roof frame. The private constructor runs first,
        /// so the exporter, document and directory result are set before the members are gathered
        /// here with the plate element type.
        /// </summary>
        public ScottsdaleCncExporter(
                Element frameHost
              , TotalFrame wallFrame
              , CncConfig cncExportConfiguration
              , CncExporter cncExporter
              , ExportType exportHostType
              ) : this(cncExportConfiguration, cncExporter, exportHostType, frameHost)
        {
            _frameHost = frameHost;
            _frame = wallFrame;
            _cncFrame = cncExporter.InitAndCollectCncFrame(frameHost, wallFrame, cncExportConfiguration, CNCElementType.plate);
        }

        /// <summary>
        /// Builds an exporter for a truss and fixes the host type to Truss. The chained private
        /// constructor has already assigned _cncExporter by the time TrussMembers receives it, and
        /// _frame is left null.
        /// </summary>
        public ScottsdaleCncExporter(
                    Truss truss
                  , CncConfig cncExportConfiguration
                  , CncExporter cncExporter
                  ) : this(cncExportConfiguration, cncExporter, ExportType.Truss, truss)
        {
            _frameHost = truss;

            _cncFrame = new TrussMembers(truss, this._cncExporter, cncExportConfiguration);
        }

        /// <summary>
        /// Shared setup for both public constructors. The export directory is prepared here, at
        /// construction, so the outcome is known before any export call; a failure is not thrown
        /// but stored in _exportDirectoryCreated.
        /// </summary>
        private ScottsdaleCncExporter(CncConfig cncExportConfiguration, CncExporter cncExporter, ExportType exportHostType, Element frameHost)
        {
            _cncExporter = cncExporter;
            _cncExportConfiguration = cncExportConfiguration;
            this._exportHostType = exportHostType;
            _doc = cncExporter.DocHolder.CurrentProjectDocument;
            this._exportDirectoryCreated = _cncExporter.CreateDirectoryForExporting(exportHostType, "", true, cncExportConfiguration.CNC_Type, frameHost);
        }

        #endregion Variables and constructor

        /// <summary>
        /// Export process.
        /// </summary>
        /// <param name="exportFile"></param>
        /// <param name="exportMessages"></param>
        /// <returns></returns>
        public bool ExportWall(string exportFile, List<SimpleReportItemViewModel> exportMessages)
        {
            try
            {
                if (!this._exportDirectoryCreated)
                {
                    return false;
                }

                // Collects the frame afresh into a local that shadows the field of the same name,
                // so the plates and studs below reflect the model at call time; the header sort
                // mark written by ExportData still comes from the field.
                var _cncFrame = this._cncExporter.InitAndCollectCncFrame(this._frameHost, this._frame, this._cncExportConfiguration, CNCElementType.plate);

                // With no path given, the name is the localized host word, an underscore, the
                // frame sort mark and .txt; for a floor with sort mark F12 that is the floor
                // constant, then _F12.txt, placed in the exporter's DirectoryPath.
                if (string.IsNullOrWhiteSpace(exportFile))
                {
                    exportFile = $@"{Localization.GetString("globalConstantWall")}_{_cncFrame.FM_SortMark}.txt";

                    // Wall is the default prefix; Floor and Roof replace it, and any other host
                    // type keeps the wall prefix.
                    if (this._exportHostType == ExportType.Floor)
                    {
                        exportFile = $@"{Localization.GetString("globalConstantFloor")}_{_cncFrame.FM_SortMark}.txt";
                    }
                    else if (this._exportHostType == ExportType.Roof)
                    {
                        exportFile = $@"{Localization.GetString("globalConstantRoof")}_{_cncFrame.FM_SortMark}.txt";
                    }

                    exportFile = System.IO.Path.Combine(this._cncExporter.DirectoryPath, exportFile);
                }

                List<WallFrameElement> wallPlates = _cncFrame.Plates;

                // Each non-empty list must pass the sort-mark check; one failing list stops the
                // whole export before any commands are collected or any file is written.
                if (wallPlates != null && wallPlates.Count > 0)
                {
                    if (!CncExporter.EnsureAllElementsWithFmSortMarkParameter(wallPlates, this._frameHost))
                    {
                        return false;
                    }
                }

                List<WallFrameElement> trussWebs = _cncFrame.Studs;

                if (trussWebs != null && trussWebs.Count > 0)
                {
                    if (!CncExporter.EnsureAllElementsWithFmSortMarkParameter(trussWebs, this._frameHost))
                    {
                        return false;
                    }
                }

                // Plates go first and studs after them, though ExportData re-sorts the combined
                // list.
                var data = new List<WallFrameElement>();

                if (wallPlates != null && wallPlates.Count > 0)
                {
                    // Commands are collected per list only when it has members; a null or empty
                    // list is neither collected nor added.
                    _cncFrame.CollectTrussFramingElementCommands(wallPlates, CNCElementType.plate, false);
                    data.AddRange(wallPlates);
                }

                if (trussWebs != null && trussWebs.Count > 0)
                {
                    _cncFrame.CollectTrussFramingElementCommands(trussWebs, CNCElementType.plate, false);
                    data.AddRange(trussWebs);
                }

                // Only the Export destination writes a file and adds a report row; any other
                // destination sends the combined members to the screw calculation instead.
                if (_cncExporter.ExportDestination == TypeOfCncExport.Export)
                {
                    // The Scottsdale frame is built from the frame manager of the host found
                    // through the frame's common info, and the frame's own FrameV supplies the
                    // sort and trim directions.
                    ExportData(data, exportFile, new ScottsdaleCncFrame(_doc, this._frame, WallFramingManager.GetFrameManager(this._frame.CommonWallFrameInfo.GetFrameHost(_doc), this._frame)), this._frame.CommonWallFrameInfo.FrameV);

                    exportMessages.Add(new SimpleReportItemViewModel("", Localization.GetString("messageExportedFile"), exportFile));
                }
                else
                {
                    this._cncFrame.ExportCalculateSrews(data);
                }
            }
            catch
            {
                // Any exception, including one rethrown from ExportData, ends in false, so callers
                // see failure only through the return value.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Export process.
        /// </summary>
        /// <param name="exportFile"></param>
        /// <returns></returns>
        public bool ExportTruss(string exportFile = "")
        {
            try
            {
                if (!this._exportDirectoryCreated)
                {
                    return false;
                }

                // A failed cast and a missing truss sort mark take the same path: the
                // null-conditional yields null, IsNullOrWhiteSpace is true, and a warning names
                // the host's family, type and id.
                var _cncFrame = this._cncFrame as TrussMembers;

                if (string.IsNullOrWhiteSpace(_cncFrame?.FM_SortMark))
                {
                    var ci = ElementInfoUtils.GetFamilyAndTypeName(this._frameHost, false);
                    _ = MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), ci, this._frameHost.Id.ToString())
                        , MessageBoxIcon.Warning);
                    return false;
                }

                // Chords and webs are gathered here, after the truss sort mark is known; the
                // checks below need them filled in.
                _cncFrame.CollectTrussMembers();

                if (string.IsNullOrWhiteSpace(exportFile))
                {
                    exportFile = $@"{Localization.GetString("globalConstantTruss")}_{_cncFrame.FM_SortMark}.txt";
                    exportFile = System.IO.Path.Combine(this._cncExporter.DirectoryPath, exportFile);
                }

                // Members lacking their own or their host member sort mark are removed and
                // counted. Any change in count means at least one member failed, so the warning is
                // shown and nothing is exported; for example, 6 chords with one blank host mark
                // leave 5, 6 != 5, and the method returns false.
                if (_cncFrame.Chords != null && _cncFrame.Chords.Count > 0)
                {
                    var c1 = _cncFrame.Chords.Count;
                    _cncFrame.Chords.RemoveAll(
                        x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                    var c2 = _cncFrame.Chords.Count;
                    if (c1 != c2)
                    {
                        var ci = ElementInfoUtils.GetFamilyAndTypeName(this._frameHost, false);
                        _ = MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), ci, this._frameHost.Id.ToString())
                                                             , MessageBoxIcon.Warning);
                        return false;
                    }
                }

                // Same check for webs; it runs only if every chord passed.
                if (_cncFrame.Webs != null && _cncFrame.Webs.Count > 0)
                {
                    var c1 = _cncFrame.Webs.Count;
                    _cncFrame.Webs.RemoveAll(
                        x => string.IsNullOrWhiteSpace(x.FM_SortMark) || string.IsNullOrWhiteSpace(x.FM_HostMemberSortMark));
                    var c2 = _cncFrame.Webs.Count;
                    if (c1 != c2)
                    {
                        var ci = ElementInfoUtils.GetFamilyAndTypeName(this._frameHost, false);
                        _ = MessageBoxUtilities.ShowMessage1(string.Format(Localization.GetString("messageFrameElementsLacksSortMark"), ci, this._frameHost.Id.ToString())
                                                             , MessageBoxIcon.Warning);
                        return false;
                    }
                }

                if (_cncFrame.Chords != null && _cncFrame.Chords.Count > 0)
                {
                    _cncFrame.CollectTrussFramingElementCommands(_cncFrame.Chords, CNCElementType.plate, false);
                }

                if (_cncFrame.Webs != null && _cncFrame.Webs.Count > 0)
                {
                    _cncFrame.CollectTrussFramingElementCommands(_cncFrame.Webs, CNCElementType.plate, false);
                }

                // Chords come before webs here. ExportData re-sorts the list, and for a truss that
                // order is purely geometric because _frame is null.
                var trussMembers = new List<TrussMember>();
                trussMembers.AddRange(_cncFrame.Chords);
                trussMembers.AddRange(_cncFrame.Webs);

                if (_cncExporter.ExportDestination == TypeOfCncExport.Export)
                {
                    var trussHost = this._frameHost as Truss;

                    // Truss directions come from its location curve: LeftToRight is the curve
                    // direction, BottomToTop the perpendicular pointing up, and Normal their cross
                    // product, which ExportData uses as the trimming plane normal.
                    var fv = new FrameVectorBase();
                    fv.LeftToRight = this._frameHost.GetVectorOfElementLocationCurve();
                    fv.BottomToTop = this._frameHost.GetLocationCurveLine().GetPerpendicularVectorToCurveUp();
                    fv.Normal = fv.LeftToRight.CrossProduct(fv.BottomToTop);

                    this.ExportData(trussMembers
                         , exportFile
                         , new ScottsdaleTrussCncFrame(_doc, trussHost)
                         , fv);
                }
                else
                {
                    this._cncFrame.ExportCalculateSrews(trussMembers);
                }

                return true;
            }
            catch
            {
            }

            // Reached only when the try block threw, because every path inside it returns; the
            // exception is discarded.
            return false;
        }

        /// <summary>
        /// Export data to a file.
        /// </summary>
        /// <param name="trussMembers"></param>
        /// <param name="filePath"></param>
        public void ExportData<T>(List<T> trussMembers, string filePath, IScottsdaleCncFrame scottsdaleCncFrame
            , FrameVectorBase fv) where T : CNCElement
        {
            try
            {
                // The comparers rank points along the given directions, so members are ordered by
                // start point left to right, then bottom to top, before any numbering sort.
                var leftToRightComparer = new XYZ_ByDirectionComparer(fv.LeftToRight);
                var bottomToTopComparer = new XYZ_ByDirectionComparer(fv.BottomToTop);

                var normal = fv.Normal;

                trussMembers = SortMembers<T>(trussMembers, leftToRightComparer, bottomToTopComparer);

                List<BeamModel> transformedBeamModels = new List<BeamModel>();

                foreach (var trussMember in trussMembers)
                {
                    Line faceLineOfElement = ScottsdaleCncBeamModelFactory.GetFaceLine(trussMember.InstanceElement);

                    var connectedMembers = new List<CNCElement>();

                    if (trussMember.ConnectedElements != null && trussMember.ConnectedElements.Count > 0)
                    {
                        foreach (var m in trussMember.ConnectedElements)
                        {
                            if (m.TypeOfConnection.IsEndToEndConnection() ||
                                m.TypeOfConnection.IsEndPointToMiddleConnection() ||
                                m.TypeOfConnection == CncConnectionType.StudToBottomCap
                                )
                            {
                                var distFromStart = trussMember.CurveOfInstance.GetEndPoint(0).GetDistance(m.CurveOfInstance.GetPointProjected(trussMember.CurveOfInstance.GetEndPoint(0)), 99);
                                var distFromEnd = trussMember.CurveOfInstance.GetEndPoint(1).GetDistance(m.CurveOfInstance.GetPointProjected(trussMember.CurveOfInstance.GetEndPoint(1)), 99);

                                if (distFromStart < 0.05 ||
                                    distFromEnd < 0.05)
                                {
                                    connectedMembers.Add(m);
                                }
                            }
                        }
                    }

                    var otherMembers =
                        connectedMembers
                          .Select(x => ScottsdaleCncBeamModelFactory.GetFaceLine(x.InstanceElement)).ToList();

                    var limitedTrimmedLine = LineUtils.TrimmLineToCurvesV2(faceLineOfElement, otherMembers
                        , normal);

                    var beamModel = ScottsdaleCncBeamModelFactory.FromFaceLineToBeamModel(trussMember.InstanceElement, limitedTrimmedLine);

                    transformedBeamModels.Add(beamModel);
                }

                //mm
                const string measurementSystem = "mm";
                // Header values are fixed: unit tag mm, a decimals field of 10.2 and job number 1.
                // Only the sort mark varies, and it is read from the _cncFrame field.
                const string decimals = "10.2";
                var sortMark = this._cncFrame.FM_SortMark;
                var jobNumber = "1";

                // Each format writes one value per line; geometry and operation coordinate lines
                // are tab-indented, and identity lines are not.
                var newLine = Environment.NewLine;
                var headerFormat = "{0}" + newLine + "{1}" + newLine + "{2}" + newLine + "{3}" + newLine;
                var firstMemberInforFormat = "{0}" + newLine + "{1}" + newLine;
                var memberInforFormat = "{0}" + newLine + "{1}" + newLine + "{2}" + newLine;
                var geometryFormat = "\t{0}" + newLine + "\t{1}" + newLine + "\t{2}" + newLine + "\t{3}" + newLine
                    + "\t{4}" + newLine + "\t{5}" + newLine + "\t{6}" + newLine + "\t{7}" + newLine;
                var connectedMemberFormat = "{0}" + newLine + "{1}" + newLine + "{2}" + newLine;
                var connectedMemberGeometryFormat = "\t{0}" + newLine + "\t{1}" + newLine;

                // FileMode.Append keeps any existing content and creates the file if it is absent,
                // so two calls for the same path leave two complete blocks, each with its own
                // header.
                using (var fs = new FileStream(filePath, FileMode.Append))
                using (TextWriter tw = new StreamWriter(fs))
                {
                    var header = string.Format(headerFormat, measurementSystem, decimals, sortMark, jobNumber);

                    tw.Write(header);

                    // Counts written members only to tell the first member apart from the rest.
                    int output = 0;

                    foreach (var modelLine in trussMembers)
                    {
                        Line faceLineOfElement = ScottsdaleCncBeamModelFactory.GetFaceLine(modelLine.InstanceElement);

                        var connectedMembers = new List<CNCElement>();

                        // A connection qualifies only if it is end-to-end, end-point-to-middle or
                        // stud-to-bottom-cap, and only if one of this member's end points,
                        // projected onto the connected member's curve, lies within 0.05 internal
                        // length units of it. Members that meet this one away from its ends are
                        // not used for trimming.
                        if (modelLine.ConnectedElements != null && modelLine.ConnectedElements.Count > 0)
                        {
                            foreach (var m in modelLine.ConnectedElements)
                            {
                                if (m.TypeOfConnection.IsEndToEndConnection() ||
                                    m.TypeOfConnection.IsEndPointToMiddleConnection() ||
                                    m.TypeOfConnection == CncConnectionType.StudToBottomCap
                                    )
                                {
                                    var distFromStart = modelLine.CurveOfInstance.GetEndPoint(0).GetDistance(m.CurveOfInstance.GetPointProjected(modelLine.CurveOfInstance.GetEndPoint(0)), 99);
                                    var distFromEnd = modelLine.CurveOfInstance.GetEndPoint(1).GetDistance(m.CurveOfInstance.GetPointProjected(modelLine.CurveOfInstance.GetEndPoint(1)), 99);

                                    if (distFromStart < 0.05 ||
                                        distFromEnd < 0.05)
                                    {
                                        connectedMembers.Add(m);
                                    }
                                }
                            }
                        }

                        var otherMembers =
                            connectedMembers
                              .Select(x => ScottsdaleCncBeamModelFactory.GetFaceLine(x.InstanceElement)).ToList();

                        // The face line is trimmed against the qualifying neighbours' face lines
                        // in the plane given by normal, so the outline ends where the member meets
                        // them; with no neighbours the list is empty.
                        var unlimitedTrimmedLine = LineUtils.TrimmLineToCurvesV2(faceLineOfElement, otherMembers
                            , normal);

                        var beamModel = ScottsdaleCncBeamModelFactory.FromFaceLineToBeamModel(modelLine.InstanceElement, unlimitedTrimmedLine);

                        // The frame object maps the beam model's corners into its 2D coordinate
                        // system; the corners are then read in the order bottom left, bottom
                        // right, top right, top left.
                        var prepBeamModel = scottsdaleCncFrame.PrepareBeamModelCoordinates(beamModel);

                        // Each coordinate goes through GetCoord and then To3DigitsDecimalPlace,
                        // giving eight tab-indented lines: x1, y1 through x4, y4.
                        var x1 = GetCoord(prepBeamModel.BottomLeft.X);
                        var y1 = GetCoord(prepBeamModel.BottomLeft.Y);
                        var x2 = GetCoord(prepBeamModel.BottomRight.X);
                        var y2 = GetCoord(prepBeamModel.BottomRight.Y);
                        var x3 = GetCoord(prepBeamModel.TopRight.X);
                        var y3 = GetCoord(prepBeamModel.TopRight.Y);
                        var x4 = GetCoord(prepBeamModel.TopLeft.X);
                        var y4 = GetCoord(prepBeamModel.TopLeft.Y);

                        var geoString = string.Format(geometryFormat
                            , To3DigitsDecimalPlace(x1)
                            , To3DigitsDecimalPlace(y1)
                            , To3DigitsDecimalPlace(x2)
                            , To3DigitsDecimalPlace(y2)
                            , To3DigitsDecimalPlace(x3)
                            , To3DigitsDecimalPlace(y3)
                            , To3DigitsDecimalPlace(x4)
                            , To3DigitsDecimalPlace(y4)
                            );

                        // Later members get three lines: frame sort mark, member sort mark, then
                        // the web or chord value. The first member leaves out the frame sort mark,
                        // which the header just before it already holds.
                        var memberInfor = string.Format(memberInforFormat, sortMark, modelLine.FM_SortMark, scottsdaleCncFrame.GetWebChord(modelLine.InstanceElement));
                        if (output == 0)
                        {
                            memberInfor = string.Format(firstMemberInforFormat, modelLine.FM_SortMark, scottsdaleCncFrame.GetWebChord(modelLine.InstanceElement));
                        }

                        tw.Write(memberInfor);

                        tw.Write(geoString);

                        // Operations are written only for connected elements that carry a
                        // non-blank ExternalCommandCode; every connected element is checked here,
                        // not just those used for trimming.
                        if (modelLine.ConnectedElements != null)
                        {
                            // An unbound copy of the face line lets points beyond the member's
                            // ends still be projected, and the face line itself stays unchanged.
                            var centerline = faceLineOfElement.Clone() as Line;
                            centerline.MakeUnbound();
                            var distanceAlongTheBeam =
                                new List<Tuple<double, Tuple<XYZ, string>>>();

                            foreach (var m in modelLine.ConnectedElements.FindAll(x => !string.IsNullOrWhiteSpace(x.ExternalCommandCode)))
                            {
                                var beamVector = modelLine.CurveOfInstance.GetVectorOfCurve();

                                // The start point is moved back from the curve start by
                                // startLenght along the beam; with startLenght 0.2, the measuring
                                // origin sits 0.2 before the curve start, and distance is taken
                                // from there with respect to the beam vector.
                                var beamStartPoint = modelLine.CurveOfInstance.GetEndPoint(0)
                                    + beamVector.Negate() * modelLine.startLenght;

                                var distance = beamStartPoint.GetDistance(m.PointOfInstance, beamVector);

                                // The point at that distance along the beam is projected onto the
                                // unbound centerline and then transformed to 2D by the frame
                                // object.
                                var ptOnCenterline = beamStartPoint + beamVector * distance;

                                var p3d = centerline.GetPointProjected(ptOnCenterline);

                                var p2d = scottsdaleCncFrame.ApplyTransformToXY(p3d);

                                distanceAlongTheBeam.Add(new
                                Tuple<double, Tuple<XYZ, string>>(distance, new Tuple<XYZ, string>(p2d, m.ExternalCommandCode)));
                            }

                            // Commands equal to none in any letter case are dropped. The rest are
                            // ordered by distance, so operations appear in order from the beam
                            // start; equal distances keep their collection order because OrderBy
                            // is stable.
                            distanceAlongTheBeam = distanceAlongTheBeam
                                .Where(x => !string.Equals(x.Item2.Item2, "none", StringComparison.OrdinalIgnoreCase))
                                .OrderBy(x => x.Item1)
                                .ToList();

                            foreach (var item in distanceAlongTheBeam)
                            {
                                var point = item.Item2.Item1;
                                var command = item.Item2.Item2;

                                var x = GetCoord(point.X);
                                var y = GetCoord(point.Y);

                                // Each operation writes frame sort mark, member sort mark and
                                // command, followed by its x and y in millimetres with three
                                // decimals.
                                var member = string.Format(connectedMemberFormat, sortMark, modelLine.FM_SortMark, command);
                                var memberGeometry = string.Format(connectedMemberGeometryFormat
                                    , To3DigitsDecimalPlace(x)
                                    , To3DigitsDecimalPlace(y)
                                    );

                                tw.Write(member);

                                tw.Write(memberGeometry);
                            }
                        }

                        output++;
                    }
                }
            }
            catch
            {
                // Rethrows unchanged, so a failure reaches the caller; ExportWall turns it into
                // false.
                throw;
            }
        }

        /// <summary>
        /// Orders members for output: geometric order by start point first, then, for a wall frame,
        /// the frame numbering sequence wherever it covers a member.
        /// </summary>
        private List<T> SortMembers<T>(List<T> trussMembers, XYZ_ByDirectionComparer leftToRightComparer
            , XYZ_ByDirectionComparer bottomToTopComparer) where T : CNCElement
        {
            // Geometric order: start point along LeftToRight, with ties broken along BottomToTop.
            var trussMembersNew = trussMembers.OrderBy(x => x.CurveOfInstance.GetEndPoint(0), leftToRightComparer)
                .ThenBy(x => x.CurveOfInstance.GetEndPoint(0), bottomToTopComparer).ToList();

            try
            {
                var sorted = new List<T>();

                if (this._frame != null)
                {
                    // Numbering uses the wall frame's own FrameV directions, not the vectors
                    // passed to ExportData.
                    var numbersForSorter = new NumberByLeftThenByTopSpecialCaseKings(this._frame, this._doc
                        , this._frame.CommonWallFrameInfo.FrameV.LeftToRight
                        , this._frame.CommonWallFrameInfo.FrameV.BottomToTop);

                    var orderedByNewSystem = new SortNumberElementsInFrame(this._frame, this._doc
                        , numbersForSorter).SortNumber().OrderBy(x => x.NumberInt).ToList();

                    // Members are split by whether their element id appears in the numbering; both
                    // parts keep the geometric order.
                    var memebersBeingOn = trussMembersNew.Where(x => orderedByNewSystem.Any(y => y.Element.Id == x.InstanceElement.Id)).ToList();

                    var memebersNotBeingOn = trussMembersNew.Where(x => orderedByNewSystem.All(y => y.Element.Id != x.InstanceElement.Id)).ToList();

                    // Numbered members are emitted in number order, and unnumbered ones follow.
                    // For example, numbering C=1 and A=2 with B unnumbered, and geometric order A,
                    // B, C, yields C, A, B; a number whose element has no member is skipped.
                    foreach (var itemInNewSystem in orderedByNewSystem)
                    {
                        var member = memebersBeingOn.Find(x => x.InstanceElement?.Id == itemInNewSystem.Element.Id);

                        if (member != null)
                        {
                            sorted.Add(member);
                        }
                    }

                    sorted.AddRange(memebersNotBeingOn);

                    return sorted;
                }
            }
            catch
            {
            }

            // Reached for a truss, where _frame is null, or when the numbering step throws; the
            // geometric order is returned.
            return trussMembersNew;
        }

        /// <summary>
        /// To three decimal places.
        /// </summary>
        /// <param name="coord"></param>
        /// <returns></returns>
        private static string To3DigitsDecimalPlace(double coord)
        {
            // Invariant culture forces a period as decimal separator whatever the user's locale;
            // for example, 12.3456 becomes 12.346 and 5 becomes 5.000.
            return string.Format(CultureInfo.InvariantCulture, "{0:0.000}", coord);
        }

        /// <summary>
        /// Get the coordinate.
        /// </summary>
        /// <param name="coord2d"></param>
        /// <returns></returns>
        private static double GetCoord(double coord2d)
        {
            // Converts a value in internal length units to millimetres and rounds to three places;
            // a result of 152.40004 becomes 152.4, later written as 152.400.
            return Math.Round(MyUnit.ConvertFromInternalUnitsToMillimeters(coord2d), 3);
        }
    }
}
