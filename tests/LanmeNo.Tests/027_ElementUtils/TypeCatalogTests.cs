/*
 * Tests writing a type catalog from a family document's types and parameter values, and reading
 * catalog files back. GenerateTypeCatalog collects the information and Export writes a .txt file
 * with the family file's base name beside it. The extract method splits the header and rows into
 * type names and catalog parameters, and accepts either semicolons or commas as separators.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils.TypeCatalogUtilities;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class TypeCatalogTests
    {
        [Fact]
        public void A_type_catalog_is_written_from_the_family_types_and_read_back()
        {
            string rfa = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rfa");
            // The family path names a temporary .rfa that does not exist yet; only its directory
            // and base name matter for where the catalog goes.
            var familyDoc = new Document { IsFamilyDocument = true, PathName = rfa };
            var fm = familyDoc.FamilyManager;
            var group = new ForgeTypeId("autodesk.parameter.group:dimensions-1.0.0");
            var width = fm.AddParameter("Width", group, SpecTypeId.Length, false);
            // Width is shown in millimetres, so its header reads LENGTH##MILLIMETERS and its
            // values are written as 100 and 200.
            width.UnitTypeId = UnitTypeId.Millimeters;
            var note = fm.AddParameter("Note", group, SpecTypeId.String.Text, false);
            note.StorageType = StorageType.String;
            var area = fm.AddParameter("Area", group, SpecTypeId.Area, false);
            // Area has a formula and is missing from the expected header, so parameters driven by
            // a formula are left out of the catalog.
            area.Formula = "Width * Width";
            foreach (var (name, mm, wood) in new[] { ("B100", 100.0, "pine"), ("B200", 200.0, "spruce") })
            {
                fm.NewType(name);
                // 100 mm is stored in internal units through ConvertToInternalUnits and exported
                // as 100 again.
                fm.Set(width, UnitUtils.ConvertToInternalUnits(mm, UnitTypeId.Millimeters));
                fm.Set(note, wood);
                fm.Set(area, 0.1);
            }

            Assert.True(TypeCatalogInfo.GenerateTypeCatalog(familyDoc).Export());

            string txt = Path.ChangeExtension(rfa, ".txt");
            // The header's first column is empty because the type names fill that column in each
            // row; Note has no unit, so its header ends in an empty part after "OTHER##".
            Assert.Equal(new[] { ";Width##LENGTH##MILLIMETERS;Note##OTHER##", "B100;100;pine", "B200;200;spruce" }, File.ReadAllLines(txt));
            var read = TypeCatalogInfo.ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(txt);
            Assert.Equal(new[] { "B100", "B200" }, read.Types);
            Assert.Equal(new[] { "Width", "Note" }, read.CatalogParameters.Select(p => p.Name));
            Assert.Equal("MILLIMETERS", read.CatalogParameters[0].UnitsDescription);
        }

        [Fact]
        public void A_catalog_is_written_beside_an_RFA_family_and_a_value_with_a_semicolon_is_quoted()
        {
            string rfa = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".RFA");
            File.WriteAllText(rfa, "family");
            var familyDoc = new Document { IsFamilyDocument = true, PathName = rfa };
            var fm = familyDoc.FamilyManager;
            var note = fm.AddParameter("Note", new ForgeTypeId("autodesk.parameter.group:data-1.0.0"), SpecTypeId.String.Text, false);
            note.StorageType = StorageType.String;
            fm.NewType("B100");
            fm.Set(note, "pine; dry");

            Assert.True(TypeCatalogInfo.GenerateTypeCatalog(familyDoc).Export());

            // The family file keeps its content, and the catalog for an upper-case .RFA path goes
            // to a .txt file beside it.
            Assert.Equal("family", File.ReadAllText(rfa));
            // The value "pine; dry" holds the separator, so it is written in double quotes to keep
            // it in one column.
            Assert.Equal("B100;\"pine; dry\"", File.ReadAllLines(Path.ChangeExtension(rfa, ".txt"))[1]);
        }

        [Fact]
        public void A_catalog_with_commas_is_read_and_a_header_without_parameters_gives_nothing()
        {
            string txt = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            // A comma-separated catalog is read as well, and the blank line adds no type.
            File.WriteAllLines(txt, new[] { ",Depth##LENGTH##FEET", "D1,1.5", "", "D2,2" });
            var read = TypeCatalogInfo.ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(txt);
            Assert.Equal(new[] { "D1", "D2" }, read.Types);
            Assert.Equal("FEET", read.CatalogParameters.Single().UnitsDescription);

            // A header whose column has no "##" parts gives null instead of an empty result.
            File.WriteAllLines(txt, new[] { ";Depth", "D1;1.5" });
            Assert.Null(TypeCatalogInfo.ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(txt));
        }
    }
}
