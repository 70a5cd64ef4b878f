/*
 * The constructor builds the fixture anew for each test: project info, wall W1 with its mark, a
 * truss along the wall, one profile symbol 89S41 with thickness and size parameters, and the two
 * members. Export runs one exporter into the temporary folder and reads the file back line by
 * line. Lengths are in feet, so 10 ft is written as 120.000 in the inch files and as 3048.0 in the
 * millimetre Pinnacle file. Dispose removes the folder after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using LanmeNo.CncUtils.HowickV2;
using LanmeNo.CncUtils.Pinnacle;
using LanmeNo.CncUtils.Royal_AMS_XL206;
using LanmeNo.CncUtils.ScottsdaleCnc.Model;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementExtentions.StorageClasses.CNC;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementUtils.StorageClasses;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.CncUtils
{
    /// <summary>
    /// The machine files 002 writes from a small imperial frame (wall W1 along X, 10 ft, project P-7):
    /// a 10 ft plate P1 along the bottom, facing up, and a 2 ft stud S1 standing at 1 ft, facing left. Each format has its own
    /// header, units and member line.
    /// </summary>
    public class MachineFileFormatTests : IDisposable
    {
        /// <summary>
        /// Overrides the element list so the exporters see only the two test members. Only the
        /// Dimple command is mapped to a command info (code DIMPLE); every other command gives
        /// null.
        /// </summary>
        private class Frame : CNCElementCollection
        {
            public readonly List<CNCElement> Members = new();

            public Frame(Element host, DocumentContainer docH) : base(host, null, null, command => command, false)
            {
                DocHolder = docH;
                // The exporters measure from these directions: left along X, like the wall, and up
                // along Z.
                LeftDirection = XYZ.BasisX;
                UpDirection = XYZ.BasisZ;
                GetCncCommandInfo = command => command == CncCommand.Dimple ? new CncCommandInfo { CommandCode = "DIMPLE" } : null;
            }

            public override List<CNCElement> GetAllCncElements() => Members;
        }

        /// <summary>
        /// A fresh temporary folder per test instance, deleted in Dispose.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("cnc").FullName;
        private readonly Document _doc = new Document("Frame") { DisplayUnitSystem = DisplayUnit.IMPERIAL };
        private readonly Frame _frame;
        private readonly FamilySymbol _profile;
        private readonly Truss _truss;

        public MachineFileFormatTests()
        {
            _doc.AddElement(new ProjectInfo { Number = "P-7", ClientName = "Acme" });
            var wall = _doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            wall.Category = Category.GetCategory(_doc, BuiltInCategory.OST_Walls);
            wall.WallType = _doc.AddElement(new WallType());
            Param(wall, "Mark", StorageType.String, "W1", BuiltInParameter.ALL_MODEL_MARK);
            _truss = _doc.AddElement(new Truss { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0))) });
            _profile = _doc.AddElement(new FamilySymbol { Name = "89S41" });
            // tf and tw are 0.003 ft, which is 0.036 in as in the HowickV2 line and 0.9144 mm, the
            // Pinnacle gauge 0.9. b, bf and h are 41 and 89 mm in feet, which are 1.614 and 3.504
            // in.
            Param(_profile, "tf", StorageType.Double, 0.003);
            Param(_profile, "tw", StorageType.Double, 0.003);
            Param(_profile, "FM Mils", StorageType.String, "33");
            Param(_profile, "b", StorageType.Double, 41 / 304.8);
            Param(_profile, "h", StorageType.Double, 89 / 304.8);
            Param(_profile, "bf", StorageType.Double, 41 / 304.8);
            _frame = new Frame(wall, new DocumentContainer(new UIApplication { ActiveUIDocument = new UIDocument(_doc) }));
            // P1 is a 10 ft plate facing up, with SWAGE at 1 ft and DIMPLE at 0.5 ft given out of
            // order. S1 is a 2 ft stud at x = 1 ft, facing along X, with NOTCH at 1 ft.
            Member("P1", XYZ.Zero, new XYZ(10, 0, 0), CNCElementType.plate, XYZ.BasisZ, (1, "SWAGE"), (0.5, "DIMPLE"));
            Member("S1", new XYZ(1, 0, 0), new XYZ(1, 0, 2), CNCElementType.stud, XYZ.BasisX, (1, "NOTCH"));
        }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Adds an instance of the shared profile carrying the member's sort marks. The
        /// CNCElement's length, lengthened line and raw commands all come from the given line.
        /// </summary>
        private void Member(string mark, XYZ start, XYZ end, CNCElementType type, XYZ facing, params (double distance, string command)[] commands)
        {
            var line = Line.CreateBound(start, end);
            var instance = _doc.AddElement(new FamilyInstance { Symbol = _profile, Location = new LocationCurve(line), FacingOrientation = facing });
            Param(instance, "FM SortMark", StorageType.String, mark);
            Param(instance, "FM HostSortMark", StorageType.String, "W1");
            _frame.Members.Add(new CNCElement(instance, line, type)
            {
                memberLenght = line.Length,
                LenghtenedLine = line,
                RawCommandsAndDistances = commands.Select(c => Tuple.Create(c.distance, c.command)).ToList(),
            });
        }

        /// <summary>
        /// ExportData takes the path by ref, so the file is read from whatever path the variable
        /// holds after the call.
        /// </summary>
        private string[] Export(ICncExporter exporter, string name)
        {
            var path = Path.Combine(_dir, name);
            exporter.ExportData(_frame.Members, ref path, "", CncType.Howick);
            return File.ReadAllLines(path);
        }

        [Fact]
        public void Howick_writes_inch_header_then_a_component_line_a_member_with_its_commands_in_order()
        {
            // Each member line holds the mark, then LABEL_NRM for the plate facing up or LABEL_INV
            // for the stud facing along X, then quantity 1. Next comes the length in inches (10 ft
            // to 120.000) and the commands sorted by distance: DIMPLE at 0.5 ft (6.000) before
            // SWAGE at 1 ft (12.000).
            var lines = Export(new HowickExporter(_frame, false, false, null, true), "W1.csv");

            Assert.Equal(new[]
            {
                "UNIT,INCH", "PROFILE,DEFAULT_PROFILE", "FRAMESET,W1,P-7",
                "COMPONENT,P1,LABEL_NRM,1,120.000,DIMPLE,6.000,SWAGE,12.000",
                "COMPONENT,S1,LABEL_INV,1,24.000,NOTCH,12.000",
            }, lines);
        }

        [Fact]
        public void Howick_exported_again_over_its_old_file_still_starts_with_its_header()
        {
            // Exporting twice to the same path gives the first lines again. The header is written
            // anew rather than after the old content.
            _frame.exportFileFormat = CncExportFileFormat.CSV_SINGLE;
            var first = Export(new HowickExporter(_frame, false, false, null, false), "W1.csv");

            Assert.Equal(first, Export(new HowickExporter(_frame, false, false, null, false), "W1.csv"));
        }

        [Fact]
        public void Howick_fails_the_export_when_its_file_cannot_be_written()
        {
            var path = Path.Combine(_dir, "W1.csv");
            new HowickExporter(_frame, false, false, null, false).ExportData(_frame.Members, ref path, "", CncType.Howick);
            // The written file is replaced by a directory of the same name. The next export to
            // that path lets UnauthorizedAccessException out of ExportData.
            File.Delete(path);
            Directory.CreateDirectory(path);

            path = Path.Combine(_dir, "W1.csv");
            Assert.Throws<UnauthorizedAccessException>(() => new HowickExporter(_frame, false, false, null, false).ExportData(_frame.Members, ref path, "", CncType.Howick));
        }

        [Fact]
        public void HowickV2_adds_its_version_and_each_members_profile_and_truss_coordinates()
        {
            // VERSION,2.0 is the file's second line. For S1, the length is followed by C, h 3.504,
            // b 1.614, thickness 0.036 and grade none, then the coordinates (12,0) to (12,24) in
            // inches, then the commands.
            var lines = Export(new HowickExporterV2(_frame, _truss, false, false, null, true), "W1.csv");

            Assert.Equal("VERSION,2.0", lines[1]);
            Assert.Equal("COMPONENT,S1,LABEL_INV,1,24.000,C,3.504,1.614,0.036,none,12.000,0.000,12.000,24.000,NOTCH,12.000", lines[5]);
        }

        [Fact]
        public void HowickV2_and_Royal_AMS_XL206_fail_the_export_when_a_members_coordinates_cannot_be_mapped()
        {
            // With S1's lengthened line removed, both coordinate-writing exporters throw from
            // ExportData.
            _frame.Members[1].LenghtenedLine = null;

            Assert.Throws<NullReferenceException>(() => Export(new HowickExporterV2(_frame, _truss, false, false, null, true), "W1.csv"));
            Assert.Throws<NullReferenceException>(() => Export(new RoyalAmsXL206Exporter(_frame, _truss), "W2.csv"));
        }

        [Fact]
        public void Royal_AMS_XL206_adds_coordinates_in_the_files_unit_and_the_member_width()
        {
            // S1's line gives the coordinates (12,0) to (12,24) in inches, then 1.614, which is
            // the 41 mm width in inches, then the commands.
            var lines = Export(new RoyalAmsXL206Exporter(_frame, _truss), "W1.csv");

            Assert.Equal("UNIT,INCH", lines[0]);
            Assert.Equal("COMPONENT,S1,LABEL_INV,1,24.000,12.000,0.000,12.000,24.000,1.614,NOTCH,12.000", lines[4]);
        }

        [Fact]
        public void Arkitech_coordinates_follow_the_documents_inch_units_like_its_lengths()
        {
            // The converter follows the document's imperial units: 1 ft becomes the text 12.000
            // and the coordinate 12.0.
            var units = new LengthToStringCncConverter(_doc);

            Assert.Equal("12.000", units.Convert(1));
            Assert.Equal(12.0, units.GetCoord(1));
        }

        [Fact]
        public void Pinnacle_writes_a_parts_list_in_millimetres_with_a_label_and_a_clean_cut_between_members()
        {
            // Member lines give the length in mm and the mark plus a side letter. Coordinates are
            // taken from the frame's bottom centre: P1 runs from -1524 to 1524, and S1 at 1 ft
            // sits at 304.8 - 1524 = -1219.2. The 50 mm FIL line from the clean-cut rule comes
            // between P1 and S1. Commands are in mm, and the label line's 76.2 mm equals the 0.25
            // ft passed here.
            var exporter = new PinnacleExporter(_frame.DocHolder, _frame, 0.25, false, false, "W1", null,
                new CleanCutBetweenLastStudAndFirstPlate(), null, null, true, false);

            var lines = Export(exporter, "ignored.txt");

            Assert.Equal(new[]
            {
                "1", "N/89S41/0.9",
                "IN=P-7 CU=Acme GA=0.9 PR=89S41 PA=W1 QT=1 MM=3048.0 DE=P1-D X1=-1524.0 Y1=0.0 X2=1524.0 Y2=0.0 HI=-41.0",
                " -1,76.2,P1-D", " DIMPLE,152.4", " SWAGE,304.8",
                "IN=P-7 CU=Acme GA=0.9 PR=89S41 PA=W1 QT=1 MM=50.0 DE=FIL",
                "IN=P-7 CU=Acme GA=0.9 PR=89S41 PA=W1 QT=1 MM=609.6 DE=S1-L X1=-1219.2 Y1=0.0 X2=-1219.2 Y2=609.6 HI=-41.0",
                " -1,76.2,S1-L", " NOTCH,304.8",
            }, lines);
        }
    }
}
