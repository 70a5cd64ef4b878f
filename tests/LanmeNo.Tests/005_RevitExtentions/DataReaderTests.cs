/*
 * Reads tab-separated data files whose header cells may carry a type and a unit as
 * "Name##TYPE##UNIT". The tests check how those headers are parsed, when a file is rejected, how a
 * table saved and read back keeps its values, and how rows are filtered by the project's ID. Each
 * test instance writes to its own temporary file, and Dispose deletes it afterwards.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.Extentions.Common.Controls.DataReader;
using Xunit;

namespace LanmeNo.Tests.RevitExtentions
{
    public class DataReaderTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance keeps test files apart. The name ends in
        /// ".OST_Rooms.txt".
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".OST_Rooms.txt");

        public void Dispose() => File.Delete(_file);

        private DataReaderData Read(params string[] lines)
        {
            // Overwrites the file with the given lines before each read, so the first line is
            // always the header.
            File.WriteAllLines(_file, lines);
            return new DataReaderData(_file);
        }

        [Fact]
        public void A_typed_header_gives_number_columns_in_their_unit_and_text_columns_and_each_row_an_id()
        {
            // Area has both a type and a unit, Note has a type with an empty unit, and Room ID has
            // neither. The quoted cell holds a comma, and the second row leaves Area empty.
            var data = Read("Room ID\tArea##AREA##SQUARE_METERS\tNote##OTHER##", "R1\t12.5\t\"a, b\"", "R2\t\tok");

            Assert.True(data.GoodFormat);
            Assert.Equal(UnitTypeId.SquareMeters, data.DataReaderParameterInfo["Area"].displayUnitType);
            Assert.Equal(SpecTypeId.Area, data.DataReaderParameterInfo["Area"].parameterType);
            Assert.Equal(SpecTypeId.String.Text, data.DataReaderParameterInfo["Note"].parameterType);
            // A column without a type has no parameter type.
            Assert.Null(data.DataReaderParameterInfo["Room ID"].parameterType);
            Assert.Equal(new[] { "Room ID", "Area", "Note" }, data.ControlerFields);

            DataTable table = data.ToDataTable(null);
            Assert.Equal(12.5, table.Rows[0]["Area"]);
            // The empty Area cell becomes DBNull, and the quotes around the Note cell are removed.
            Assert.Equal(DBNull.Value, table.Rows[1]["Area"]);
            Assert.Equal("a, b", table.Rows[0]["Note"]);
            // Every row gets its own generated ID in the GUID column.
            Assert.NotEqual(table.Rows[0][DataReaderGlobalParameters.columnName_Guid], table.Rows[1][DataReaderGlobalParameters.columnName_Guid]);
        }

        [Fact]
        public void Unknown_types_or_units_repeated_columns_and_overlong_rows_are_not_the_format()
        {
            // The four rejected files have, in order: an unknown type, an unknown unit, a repeated
            // column name, and a row with more cells than the header.
            Assert.False(Read("Area##SURFACE##SQUARE_METERS", "1").GoodFormat);
            Assert.False(Read("Area##AREA##ACRES_PER_HOUR", "1").GoodFormat);
            Assert.False(Read("A\tA", "1\t2").GoodFormat);
            Assert.False(Read("A\tB", "1\t2\t3").GoodFormat);
        }

        [Fact]
        public void A_saved_table_reads_back_with_its_headers_and_values()
        {
            var data = Read("Name\tWidth##LENGTH##MILLIMETERS", "Door\t900");
            DataTable table = data.ToDataTable(null);
            table.Rows[0]["Width"] = 1000.0;

            // The edited table is written back over the same file and read again from scratch.
            data.SaveToFile(table, _file);

            DataTable again = new DataReaderData(_file).ToDataTable(null);
            Assert.Equal(1000.0, again.Rows[0]["Width"]);
            Assert.Equal("Door", again.Rows[0]["Name"]);
        }

        [Fact]
        public void With_the_project_filter_only_the_rows_of_this_projects_ids_are_read()
        {
            File.WriteAllLines(_file, new[] { "Project ID\tArea##AREA##SQUARE_METERS", "P1\t10", "P2\t20" });
            var doc = new Document("Project");
            var info = doc.AddElement(new ProjectInfo());
            // The project's "Project ID" parameter is set to P2, so only that row's area of 20
            // comes through, as a double.
            info.AddParameter(new Parameter(new InternalDefinition("Project ID", SpecTypeId.String.Text), StorageType.String)).Set("P2");

            DataTable table = new DataReaderData(doc, _file).ToDataTable(doc);

            Assert.Equal(20.0, Assert.Single(table.Rows.Cast<DataRow>())["Area"]);
        }
    }
}
