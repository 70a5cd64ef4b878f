/*
 * Turns wall-frame studs or truss members into CSV rows for a CNC machine. Two frame adapters move
 * model points into the frame's own plane: they first translate the frame origin to zero, then map
 * the frame's axes onto X, Y and Z. A factory builds four-corner beam outlines from a family
 * instance's location line, face offsets and lengthening parameters. The Arkitech exporter
 * collects the CNC elements, writes a header, then one COMPONENT row per member holding the
 * member's plane coordinates, height and its sorted command/distance pairs. A unit converter
 * chooses millimeters with two decimals or inches with three. The XL206 exporter writes the same
 * coordinate block through an override of its base class.
 */
using System.Linq;
using LanmeNo.CncUtils.OrcaCnc.Model;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using FamilyInstance = Autodesk.Revit.DB.FamilyInstance;

namespace LanmeNo.CncUtils.ScottsdaleCnc.Model
{
    using LanmeNo.ElementUtils;
    using LanmeNo.Geometry;
    using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
    using LanmeNo.Revit.FramingExtensions4D.Frame;

    /// <summary>
    /// Truss adapter. Its origin is the start point of the truss location curve, and its X axis
    /// runs along that curve.
    /// </summary>
    public class ScottsdaleTrussCncFrame : IScottsdaleCncFrame
    {
        /// <summary>
        /// Captured once in the constructor, so moving the truss afterwards does not move this
        /// origin.
        /// </summary>
        readonly XYZ Origin;
        private Document _doc;
        private readonly Truss _truss;

        public ScottsdaleTrussCncFrame(Document doc, Truss truss)
        {
            _truss = truss;
            _doc = doc;
            // GetOrigin reads _truss, so _truss must be assigned before this call.
            Origin = GetOrigin();
        }

        /// <summary>
        /// Translates before it rotates, so the frame origin sits at world zero when the axes are
        /// remapped. A point lying at Origin therefore enters the axis mapping as (0,0,0).
        /// </summary>
        public BeamModel PrepareBeamModelCoordinates(BeamModel beamModel)
        {
            var toZero = GetTransformToZero();
            var toXY = GetTransformToXY();

            return beamModel.TransformTo(toZero).TransformTo(toXY);
        }

        /// <summary>
        /// Applies the same translate-then-map steps to a single point. Both transforms are rebuilt
        /// on every call.
        /// </summary>
        public XYZ ApplyTransformToXY(XYZ p)
        {
            var toZero = GetTransformToZero();
            var toXY = GetTransformToXY();

            return toXY.OfPoint(toZero.OfPoint(p));
        }

        XYZ GetOrigin()
        {
            return LocationUtils.GetLocationCurveCurve(_truss).GetEndPoint(0);
        }

        Transform GetTransformToXY()
        {
            XYZ iHatNew = LocationUtils.GetVectorOfElementLocationCurve(_truss);
            XYZ kHatNew = VectorUtils.GetPerpendicularVectorToCurveUp(LocationUtils.GetLocationCurveLine(_truss));
            // The lateral axis is the cross product of the curve direction and the up vector. In
            // both adapters, the up direction is the second argument passed to
            // GetTransformToXYZPlane.
            XYZ jHatNew = iHatNew.CrossProduct(kHatNew);
            return TransformUtils.GetTransformToXYZPlane(iHatNew, kHatNew, jHatNew);
        }

        Transform GetTransformToZero()
        {
            return Transform.CreateTranslation(-Origin);
        }

        /// <summary>
        /// Classifies members only by truss member type. Top and bottom chords are "Chord", and
        /// every other type is "Web".
        /// </summary>
        public string GetWebChord(Element beam)
        {
            TrussMemberType type = TrussUtils.GetTrussMemberType(_truss, beam as FamilyInstance);
            if (type == TrussMemberType.BottomChord || type == TrussMemberType.TopChord)
            {
                return "Chord";
            }

            return "Web";
        }
    }

    /// <summary>
    /// Wall-frame adapter. Its origin and axes come from the wall framing manager and the frame's
    /// stored vectors instead of a location curve.
    /// </summary>
    public class ScottsdaleCncFrame : IScottsdaleCncFrame
    {
        readonly XYZ _origin;
        private Document _doc;
        private readonly TotalFrame _frame;
        private readonly WallFramingManager _wallFramingManager;

        public ScottsdaleCncFrame(Document doc, TotalFrame frame, WallFramingManager frameManager)
        {
            _wallFramingManager = frameManager;
            _frame = frame;
            _doc = doc;
            // GetOrigin uses _wallFramingManager, which is assigned first.
            _origin = GetOrigin();
        }

        public BeamModel PrepareBeamModelCoordinates(BeamModel beamModel)
        {
            var toZero = GetTransformToZero();
            var toXY = GetTransformToXY();

            return beamModel.TransformTo(toZero).TransformTo(toXY);
        }

        public XYZ ApplyTransformToXY(XYZ p)
        {
            var toZero = GetTransformToZero();
            var toXY = GetTransformToXY();

            return toXY.OfPoint(toZero.OfPoint(p));
        }

        XYZ GetOrigin()
        {
            // Measures from the left side of the wall frame, so left-end studs get X near zero.
            return TotalFrameUtils.GetLeftRightOrigin(_wallFramingManager, FrameSide.Left);
        }

        Transform GetTransformToXY()
        {
            var frameVectors = _frame.CommonWallFrameInfo.FrameV;
            // Left-to-right becomes X and bottom-to-top is the up argument, in the same argument
            // order as the truss adapter.
            return TransformUtils.GetTransformToXYZPlane(frameVectors.LeftToRight, frameVectors.BottomToTop, frameVectors.Normal);
        }

        Transform GetTransformToZero()
        {
            return Transform.CreateTranslation(-_origin);
        }

        public string GetWebChord(Element beam)
        {
            StudType studType = default;
            // A beam is "Chord" only if the frame contains a segment for it and that segment is a
            // king, wall-end or regular stud. Beams not found in the frame, and all other stud
            // types, are "Web".
            if (_frame.FindAnySegmentByBeamUid(beam.UniqueId, out studType) != null && (studType == StudType.KingStud || studType == StudType.WallEndStud || studType == StudType.RegularStud))
            {
                return "Chord";
            }

            return "Web";
        }
    }
}

namespace LanmeNo.CncUtils.ScottsdaleCnc.Controller
{
    using Model;
    using ElementExtentions;
    using System;
    using LanmeNo.ElementUtils;
    using LanmeNo.Geometry;
    using Autodesk.Revit.DB;
    using LanmeNo.Revit.FramingExtensions4D;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

    public class ScottsdaleCncBeamModelFactory
    {
        public ScottsdaleCncBeamModelFactory()
        {
        }

        /// <summary>
        /// Lengthens the location line at both ends, then shifts copies of it along the facing
        /// direction: forward by the face offset and backward by the opposite offset. The beam
        /// width is therefore the sum of the two offsets. Any exception yields null.
        /// </summary>
        public BeamModel BeamToBeamModel(FamilyInstance beam)
        {
            try
            {
                Line locLine = LocationUtils.GetLocationCurveLine(beam);
                // Both offsets are measured from the location line, in internal units.
                BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double offsetLocLineToFaceLine, out double offsetLocLineToFaceOppLine);
                double lengthenStart = CalculateLengthenStart(beam);
                double lengthenEnd = CalculateLengthenEnd(beam);
                Line lengthenedLocLine = LineUtils.LengthenLine(locLine, lengthenStart, lengthenEnd);
                XYZ faceNormal = GetBeamFacingOrientation(beam);

                Line faceLine = lengthenedLocLine.CreateTransformed(Transform.CreateTranslation(faceNormal * offsetLocLineToFaceLine)) as Line;
                Line faceOppLine = lengthenedLocLine.CreateTransformed(Transform.CreateTranslation(faceNormal.Negate() * offsetLocLineToFaceOppLine)) as Line;

                // Corner order is face start, opposite start, opposite end, face end.
                return new BeamModel(faceLine.GetEndPoint(0), faceOppLine.GetEndPoint(0), faceOppLine.GetEndPoint(1), faceLine.GetEndPoint(1));
            }
            catch
            {
            }

            // Callers must handle null, because every failure inside the try ends up here.
            return null;
        }

        /// <summary>
        /// Only B_START is taken as an absolute value, so a negative Sh_Start or Start tf shortens
        /// the extension. Example: B_START -0.1, Sh_Start 0.05 and Start tf 0.02 give 0.1 + 0.05 +
        /// 0.02 = 0.17.
        /// </summary>
        double CalculateLengthenStart(FamilyInstance beam)
        {
            return Math.Abs(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, GLOBAL_PARAMETERS.B_START)) + ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, "Sh_Start") + ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, "Start tf");
        }

        /// <summary>
        /// Mirrors CalculateLengthenStart for the end, with the same sign rule.
        /// </summary>
        double CalculateLengthenEnd(FamilyInstance beam)
        {
            return Math.Abs(ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, GLOBAL_PARAMETERS.B_END)) + ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, "Sh_End") + ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(beam, "End tf");
        }

        /// <summary>
        /// Uses the same face offset as BeamToBeamModel, but on the unlengthened location line.
        /// </summary>
        public static Line GetFaceLine(FamilyInstance beam)
        {
            BeamOpenClosedFaceUtils.GetFaseSideOffset(beam, out double offsetLocLineToFaceLine, out _);

            return LocationUtils.GetLocationCurveLine(beam).CreateTransformed(Transform.CreateTranslation(GetBeamFacingOrientation(beam) * offsetLocLineToFaceLine)) as Line;
        }

        private static XYZ GetBeamFacingOrientation(FamilyInstance beam)
        {
            // The facing is flipped only when Left is false, Right is true and the beam runs along
            // +Z. Every other beam keeps its FacingOrientation.
            if (!ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(beam, "Left") && ParameterUtilsAc.GetParameterValueAsBooleanNotNullable(beam, "Right") && VectorUtils.IsVectorsEqual(LocationUtils.GetVectorOfElementLocationCurve(beam), XYZ.BasisZ))
            {
                return beam.FacingOrientation.Negate();
            }

            return beam.FacingOrientation;
        }

        /// <summary>
        /// Builds an outline from a given face line. The width is taken from FramingBeamUtils.GetB,
        /// not from the face offsets. The opposite line is shifted against the facing direction,
        /// and any exception yields null.
        /// </summary>
        public static BeamModel FromFaceLineToBeamModel(FamilyInstance beam, Line lineOnFace)
        {
            try
            {
                double B = FramingBeamUtils.GetB(beam);
                Line faceOppLine = lineOnFace.CreateTransformed(Transform.CreateTranslation(GetBeamFacingOrientation(beam).Negate() * B)) as Line;
                return new BeamModel(lineOnFace.GetEndPoint(0), faceOppLine.GetEndPoint(0), faceOppLine.GetEndPoint(1), lineOnFace.GetEndPoint(1));
            }
            catch
            {
            }

            return null;
        }
    }
}


namespace LanmeNo.CncUtils.Royal_AMS_XL206
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using LanmeNo.ElementExtentions;
	using LanmeNo.ElementExtentions.StorageClasses.CNC;
	using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
	using LanmeNo.ElementUtils;
	using LanmeNo.ElementUtils.StorageClasses;
	using LanmeNo.Geometry;
	using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
	using Autodesk.Revit.DB;

	/// <summary>
	/// Writes a single CSV per host: a header, then one row per member. Instead of a file it can
	/// run a screw calculation, depending on the exporter's destination.
	/// </summary>
	public class ArkitechExporter
	{
		private readonly CNCElementCollection _cncFrame;
		private readonly CncExporter _cncExporter;
		/// <summary>
		/// Set once at construction. When it is false, Export stops immediately without writing.
		/// </summary>
		private readonly bool _exportDirectoryCreated;
		private readonly ExportType _exportHostType;
		private readonly Element _frameHost;
		private readonly Document _doc;
		private readonly ScottsdaleCnc.Model.IScottsdaleCncFrame _scottsdaleCncFrame;
		/// <summary>
		/// When this is non-null, it alone decides the file name. The host-type prefix is not used
		/// then.
		/// </summary>
		private readonly Lazy<Func<Element, DocumentContainer, string, string>> _exportFileNameProvider;
		private LengthToStringCncConverter _units;

		public ArkitechExporter(Element frameHost, Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, Revit.FramingExtensions4D.Forms.CncExporter.DataClasses.CncConfig cncExportConfiguration, CncExporter cncExporter, ExportType exportType, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider)
			: this(cncExportConfiguration, cncExporter, exportType, frameHost, exportFileNameProvider)
		{
			// Runs after the private constructor, so _cncExporter and the directory check are
			// already in place.
			_cncFrame = cncExporter.InitAndCollectCncFrame(frameHost, frame, cncExportConfiguration, CNCElementType.Member);
			_scottsdaleCncFrame = new ScottsdaleCnc.Model.ScottsdaleCncFrame(frameHost.Document, frame, Revit.FramingExtensions4D.Classes.Framing.WallFramingManager.GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(frameHost.Document), frame));
		}

		public ArkitechExporter(Truss truss, Revit.FramingExtensions4D.Forms.CncExporter.DataClasses.CncConfig cncExportConfiguration, CncExporter cncExporter, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider)
			: this(cncExportConfiguration, cncExporter, ExportType.Truss, truss, exportFileNameProvider)
		{
			_frameHost = truss;
			// Truss members are collected here, at construction, rather than in Export.
			var trussMembers = new TrussMembers(truss, _cncExporter, cncExportConfiguration);
			trussMembers.CollectTrussMembers();
			_cncFrame = trussMembers;

			_scottsdaleCncFrame = new ScottsdaleCnc.Model.ScottsdaleTrussCncFrame(truss.Document, truss);
		}

		/// <summary>
		/// Used in the header, COMPONENT and command fields. The coordinate block in
		/// AfterComponentLineBeforeCommands writes literal commas.
		/// </summary>
		protected string Separator = ",";

		private ArkitechExporter(Revit.FramingExtensions4D.Forms.CncExporter.DataClasses.CncConfig cncExportConfiguration, CncExporter cncExporter, ExportType exportHostType, Element frameHost, Lazy<Func<Element, DocumentContainer, string, string>> exportFileNameProvider)
		{
			_frameHost = frameHost;
			_cncExporter = cncExporter;
			_exportHostType = exportHostType;
			_doc = cncExporter.DocHolder.CurrentProjectDocument;
			// The export directory is created here, when the exporter is built, not when Export
			// runs.
			_exportDirectoryCreated = _cncExporter.CreateDirectoryForExporting(exportHostType, "", true, cncExportConfiguration.CNC_Type, frameHost);
			_exportFileNameProvider = exportFileNameProvider;
			_units = new LengthToStringCncConverter(_doc);
		}

		/// <summary>
		/// Returns false if the directory is missing, if any member lacks an FM sort mark, or if
		/// any exception occurs; otherwise it returns true. An exception during writing can leave a
		/// partly written file.
		/// </summary>
		public bool Export(List<CommonControls.UI.ReportViews.SimpleReportItemViewModel> exportMessages)
		{
			try
			{
				if (!_exportDirectoryCreated)
				{
					return false;
				}

				var members = _cncFrame.GetAllCncElements();
				if (!CncExporter.EnsureAllElementsWithFmSortMarkParameter(members, _frameHost))
				{
					return false;
				}

				var hostSortMark = _cncFrame.FM_SortMark;
				var path = GetExportFilePath(hostSortMark);
				// Fills each member's RawCommandsAndDistances, which the write loop below depends
				// on.
				_cncFrame.CollectTrussFramingElementCommands(members, CNCElementType.Member, false);

				if (_cncExporter.ExportDestination == TypeOfCncExport.File)
				{
					// FileMode.Create overwrites an existing file with the same path.
					using (var stream = new FileStream(path, FileMode.Create))
					{
						using (TextWriter writer = new StreamWriter(stream))
						{
							WriteHeader(writer);
							TupleDoubleStringComparer comparer = new TupleDoubleStringComparer();
							XYZ vecOfHostElementLocationLine = CNCElementCollection.GetLeftToRightVectorOfParentElement(_cncFrame.ParentElement);

							foreach (CNCElement member in members)
							{
								// Members with no sort mark or no commands produce no row.
								if (member == null || string.IsNullOrWhiteSpace(member.FM_SortMark) || member.RawCommandsAndDistances == null)
								{
									continue;
								}

								// Despite its name, this holds the member length as a string. It
								// is written last, after the fixed quantity "1".
								var numberOfMembers = _units.ToOutputUnitsRoundedAsString(member.memberLenght);
								string label = GetLabel(member, vecOfHostElementLocationLine);
								// No newline is written here. The coordinate block and the
								// commands are appended to the same row, which ends at the NewLine
								// written after them.
								writer.Write(string.Format("COMPONENT" + Separator + "{0}" + Separator + "{1}" + Separator + "{2}" + Separator + "{3}" + Separator + "{4}" + Separator + "{5}",
									member.FM_SortMark, member.InstanceElement.Symbol.Name, member.FramingMember.ToUpper(), label,
									"1",
									numberOfMembers));
								AfterComponentLineBeforeCommands(writer, member);
								// Drops "none" commands (case-insensitive), sorts by distance
								// ascending and then command descending, and removes duplicates
								// using the comparer. Example: (12,"DIMPLE"), (3,"none"), (3,"LIP
								// CUT") become (3,"LIP CUT"), (12,"DIMPLE").
								member.RawCommandsAndDistances = member.RawCommandsAndDistances
									.Where(x => !string.Equals(x.Item2, "none", StringComparison.OrdinalIgnoreCase))
									.OrderBy(x => x.Item1).ThenByDescending(x => x.Item2).Distinct(comparer).ToList();
								var convertedRawCommandsAndDistances = new List<string>();
								foreach (var item in member.RawCommandsAndDistances)
								{
									var distance = _units.ToOutputUnitsRoundedAsString(item.Item1);
									convertedRawCommandsAndDistances.Add(Separator + item.Item2 + Separator + distance);
								}
								// Distances that differ internally can round to the same text.
								// Example: 100.001 mm and 100.004 mm both print as "100.00", so a
								// repeated pair is written only once.
								convertedRawCommandsAndDistances = convertedRawCommandsAndDistances.Distinct().ToList();
								convertedRawCommandsAndDistances.ForEach(x => writer.Write(x));
								writer.Write(writer.NewLine);
							}
						}
					}

					// A report message is added only for file exports.
					exportMessages.Add(new CommonControls.UI.ReportViews.SimpleReportItemViewModel(string.Empty, Ac.Mui.Localization.GetString("messageExportedFile"), path));
				}
				else
				{
					// In non-file mode nothing is written, and only the screw calculation runs.
					_cncFrame.ExportCalculateSrews(members);
				}
			}
			catch
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Example without a provider: a Floor host with sort mark "F1" gives "&lt;localized
		/// Floor&gt;_F1.csv" in the export directory. Any host type not listed uses the wall
		/// prefix.
		/// </summary>
		private string GetExportFilePath(string hostSortMark)
		{
			if (_exportFileNameProvider != null)
			{
				return Path.Combine(_cncExporter.DirectoryPath, _exportFileNameProvider.Value(_frameHost, _cncExporter.DocHolder, string.Empty)) + ".csv";
			}

			string prefix;
			switch (_exportHostType)
			{
				case ExportType.Floor: prefix = Ac.Mui.Localization.GetString("globalConstantFloor") + "_" + hostSortMark; break;
				case ExportType.Roof: prefix = Ac.Mui.Localization.GetString("globalConstantRoof") + "_" + hostSortMark; break;
				case ExportType.Truss: prefix = Ac.Mui.Localization.GetString("globalConstantTruss") + "_" + hostSortMark; break;
				default: prefix = Ac.Mui.Localization.GetString("globalConstantWall") + "_" + hostSortMark; break;
			}

			return Path.Combine(_cncExporter.DirectoryPath, prefix) + ".csv";
		}

		private void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
		{
			string height = _units.ToOutputUnitsRoundedAsString(BeamUtils.GetB(member.InstanceElement));

			// The model is built from the lengthened line's two end points, each used twice, so
			// its corners lie on that line. After the transform, its bottom corners give the
			// member's start and end in frame coordinates.
			OrcaCnc.Model.BeamModel bm = new OrcaCnc.Model.BeamModel(member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(1), member.LenghtenedLine.GetEndPoint(1));
			var bmTransformed = _scottsdaleCncFrame.PrepareBeamModelCoordinates(bm);

			// Converts to output units and rounds to the converter's digit count before
			// formatting.
			double startX = _units.GetCoord(bmTransformed.BottomLeft.X);
			double startY = _units.GetCoord(bmTransformed.BottomLeft.Y);
			double endX = _units.GetCoord(bmTransformed.BottomRight.X);
			double endY = _units.GetCoord(bmTransformed.BottomRight.Y);

			writer.Write(",{0},{1},{2},{3}", _units.To3DigitsDecimalPlace(startX),
				_units.To3DigitsDecimalPlace(startY), _units.To3DigitsDecimalPlace(endX),
				_units.To3DigitsDecimalPlace(endY));
			// The height column is the beam's B dimension in output units.
			writer.Write("," + height);
		}

		/// <summary>
		/// Compares the member's lateral direction (its line direction crossed with its facing,
		/// then negated) with the host's lateral direction (left-to-right crossed with up). If they
		/// match, the label is INVERTED; if they differ, it is NORMAL. An exception leaves the
		/// label INVERTED.
		/// </summary>
		private string GetLabel(CNCElement member, XYZ vecOfHostElementLocationLine)
		{
			string label = "INVERTED";
			try
			{
				XYZ hostLateralDirection = vecOfHostElementLocationLine.CrossProduct(_cncFrame.UpDirection);
				if (!VectorUtils.IsVectorsEqual(LocationUtils.GetVectorOfElementLocationLine(member.InstanceElement).CrossProduct(member.InstanceElement.FacingOrientation).Negate(),
						hostLateralDirection))
				{
					label = "NORMAL";
				}
			}
			catch
			{
			}

			return label;
		}

		private void WriteHeader(TextWriter writer)
		{
			// Only imperial documents get a UNIT,INCH line. Metric files start directly with
			// DETAILS.
			if (_doc.DisplayUnitSystem == DisplayUnit.IMPERIAL)
			{
				writer.WriteLine("UNIT" + Separator + "INCH");
			}

			// The DETAILS row leaves its second field empty, and the project name fills the third.
			writer.WriteLine(string.Format("DETAILS" + Separator + Separator + "{0}", ProjectInfoUtils.GetProjectNameOrTitle(_doc)));
		}
	}

	/// <summary>
	/// Converts internal lengths to millimeters or inches, rounded to the configured digit count,
	/// and formats them with a dot as the decimal separator.
	/// </summary>
	public class LengthToStringCncConverter : IConvertUnits<double, string>
	{
		private ForgeTypeId _dutForExport;
		protected int _numberOfDigitsAfterSeparator;

		public LengthToStringCncConverter(Document doc)
		{
			InitUnits(doc);
		}

		public string Convert(double apiLength)
		{
			return ToOutputUnitsRoundedAsString(apiLength);
		}

		public string ToOutputUnitsRoundedAsString(double apiLength)
		{
			// Example for a metric document: an internal length equal to 12.5 mm becomes 12.5
			// after rounding to two digits, then "12.50".
			return To3DigitsDecimalPlace(ToOutputUnitsRounded(apiLength));
		}

		private double ToOutputUnitsRounded(double apiLength)
		{
			var coordinate = Revit.UnitUtilities.MyUnit.CovertFromAPI(_dutForExport, apiLength);
			return Math.Round(coordinate, _numberOfDigitsAfterSeparator);
		}

		/// <summary>
		/// Despite the name, the number of decimals follows _numberOfDigitsAfterSeparator: 1 gives
		/// "0.0", 2 gives "0.00", and any other value gives "0.000". The invariant culture keeps
		/// the decimal point from clashing with the comma separator.
		/// </summary>
		public string To3DigitsDecimalPlace(double coordinate)
		{
			if (_numberOfDigitsAfterSeparator == 1)
			{
				return coordinate.ToString("0.0", CultureInfo.InvariantCulture);
			}

			if (_numberOfDigitsAfterSeparator == 2)
			{
				return coordinate.ToString("0.00", CultureInfo.InvariantCulture);
			}

			return coordinate.ToString("0.000", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Same conversion and rounding as ToOutputUnitsRounded, exposed publicly and returned as a
		/// number rather than text.
		/// </summary>
		public double GetCoord(double coord2d)
		{
			return Math.Round(Revit.UnitUtilities.MyUnit.CovertFromAPI(_dutForExport, coord2d), _numberOfDigitsAfterSeparator);
		}

		/// <summary>
		/// Called from the constructor, so a subclass override runs before that subclass's own
		/// constructor body has run. Metric documents get two digits in millimeters; imperial
		/// documents get three in inches.
		/// </summary>
		protected virtual void InitUnits(Document doc)
		{
			_numberOfDigitsAfterSeparator = 2;
			_dutForExport = UnitTypeId.Millimeters;

			if (DocumentUtils.GetDocumentDisplayUnits(doc) == DisplayUnit.IMPERIAL)
			{
				_numberOfDigitsAfterSeparator = 3;
				_dutForExport = UnitTypeId.Inches;
			}
		}
	}


	/// <summary>
	/// An XL206 exporter whose per-member coordinate block matches ArkitechExporter's, using the
	/// inherited unit settings.
	/// </summary>
	public class RoyalAmsXL206Exporter : XL206Exporter
	{
		private readonly ScottsdaleCnc.Model.IScottsdaleCncFrame _scottsdaleCncFrame;

		public RoyalAmsXL206Exporter(CNCElementCollection cncElementCollection, Document doc, Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame) :
			base(cncElementCollection)
		{
			_scottsdaleCncFrame = new ScottsdaleCnc.Model.ScottsdaleCncFrame(doc, frame, Revit.FramingExtensions4D.Classes.Framing.WallFramingManager.GetFrameManager(frame.CommonWallFrameInfo.GetFrameHost(doc), frame));
		}

		public RoyalAmsXL206Exporter(CNCElementCollection cncElementCollection, Truss truss) : base(cncElementCollection)
		{
			_scottsdaleCncFrame = new ScottsdaleCnc.Model.ScottsdaleTrussCncFrame(truss.Document, truss);
		}

		/// <summary>
		/// Writes start X, start Y, end X and end Y, then the height, right after the base class's
		/// component line and before its commands.
		/// </summary>
		protected override void AfterComponentLineBeforeCommands(TextWriter writer, CNCElement member)
		{
			string height = ToOutupUnitsRoundedAsString(BeamUtils.GetB(member.InstanceElement));

			OrcaCnc.Model.BeamModel bm = new OrcaCnc.Model.BeamModel(member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(0), member.LenghtenedLine.GetEndPoint(1), member.LenghtenedLine.GetEndPoint(1));
			var bmTransformed = _scottsdaleCncFrame.PrepareBeamModelCoordinates(bm);

			double leftX = GetCoord(bmTransformed.BottomLeft.X);
			double leftY = GetCoord(bmTransformed.BottomLeft.Y);
			double rightX = GetCoord(bmTransformed.BottomRight.X);
			double rightY = GetCoord(bmTransformed.BottomRight.Y);

			writer.Write($",{To3DigitsDecimalPlace(leftX)},{To3DigitsDecimalPlace(leftY)},{To3DigitsDecimalPlace(rightX)},{To3DigitsDecimalPlace(rightY)}");
			writer.Write($",{height}");
		}

		/// <summary>
		/// Rounds with the inherited unit and digit settings, so coordinates match the precision of
		/// the other numeric fields.
		/// </summary>
		private double GetCoord(double coord2d)
		{
			return Math.Round(Revit.UnitUtilities.MyUnit.CovertFromAPI(_dutForExport, coord2d), _numberOfDigitsAfterSeparator);
		}
	}

	/// <summary>
	/// Each overload selects the wall-frame or the truss adapter for the XL206 exporter.
	/// </summary>
	public static class RoyalAmsXL206ExporterFactory
	{
		public static HowickV2.ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Document doc, Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame)
		{
			return new RoyalAmsXL206Exporter(cncFrame, doc, frame);
		}

		public static HowickV2.ICncExporter Create(CNCElementCollection cncFrame, CncType cncType, Truss truss)
		{
			return new RoyalAmsXL206Exporter(cncFrame, truss);
		}
	}
}
