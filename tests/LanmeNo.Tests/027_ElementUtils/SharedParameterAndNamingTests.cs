/*
 * Round-trips a shared parameter file through the helpers, then checks how the earliest type
 * suffix of a family is chosen. WriteFile writes a temporary file with one group, "Timber", and
 * one parameter, "Grade", and Lookup reads that file's definitions and looks up a definition by
 * name and spec. The GUID tests read the file again after a change to see the new value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using Xunit;

namespace LanmeNo.Tests.ElementUtils
{
    public class SharedParameterAndNamingTests
    {
        private readonly Document _doc = new Document();

        private static string WriteFile(Guid guid)
        {
            // A new random file name for each call keeps tests from reading each other's files.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
            File.WriteAllText(file, SharedParameterUtils.CreateSharedParametersFileContent(
                new Dictionary<int, string> { { 1, "Timber" } },
                new List<SharedParameterEntry> { new SharedParameterEntry(guid, "Grade", "TEXT", 1, 1, 1) }));
            return file;
        }

        /// <summary>
        /// The "as" cast yields null if the found definition is not an ExternalDefinition.
        /// </summary>
        private ExternalDefinition Lookup(string file, string name) =>
            SharedParameterUtils.LookUpForDefinitionInInformationFile(SharedParameterUtils.GetSharedParameterDefinition(file, _doc), name, new ForgeTypeId("TEXT")) as ExternalDefinition;

        [Fact]
        public void A_written_shared_parameter_file_is_read_back_by_group_and_name()
        {
            var guid = Guid.NewGuid();
            string file = WriteFile(guid);

            Assert.Equal(new[] { "Timber" }, SharedParameterUtils.GetGroupsFromSharedParameterFile(file, _doc));
            Assert.Equal(guid, Lookup(file, "Grade").GUID);
            Assert.Equal(string.Empty, _doc.Application.SharedParametersFilename);
        }

        [Fact]
        public void A_parameters_guid_is_replaced_only_when_the_parameter_is_in_the_file()
        {
            string file = WriteFile(Guid.NewGuid());
            var newGuid = Guid.NewGuid();

            // A name that is not in the file gives false; "Grade" gives true, and reading the file
            // again shows the new GUID.
            Assert.False(SharedParameterUtils.ChangeGuidForParameter(newGuid, file, "Missing"));
            Assert.True(SharedParameterUtils.ChangeGuidForParameter(newGuid, file, "Grade"));
            Assert.Equal(newGuid, Lookup(file, "Grade").GUID);
        }

        [Fact]
        public void A_definition_is_found_by_name_alone()
        {
            var guid = Guid.NewGuid();
            var definitions = SharedParameterUtils.GetSharedParameterDefinition(WriteFile(guid), _doc);

            // This overload takes no spec and still finds "Grade" by name.
            Assert.Equal(guid, ((ExternalDefinition)SharedParameterUtils.LookUpForDefinitionInInformationFile(definitions, "Grade")).GUID);
        }

        /// <summary>
        /// Each row gives the expected suffix, then the type names. In row 1 the suffixes 3, b and
        /// 1 give "1"; in row 2 c, a and b give "a"; in row 3 "W" has no "-" and is not counted, so
        /// C and B give "B".
        /// </summary>
        [Theory]
        [InlineData("1", "W-3", "W-b", "W-1")]
        [InlineData("a", "W-c", "W-a", "W-b")]
        [InlineData("B", "W-C", "W-B", "W")]
        public void The_earliest_type_suffix_ranks_numbers_and_letters_alike(string expected, params string[] typeNames)
        {
            // The types are linked to the family through their Family property, which is what
            // getEarliestSymbol reads them from.
            var family = _doc.AddElement(new Family { Name = "Window" });
            foreach (var name in typeNames)
                _doc.AddElement(new FamilySymbol { Name = name, Family = family });

            Assert.Equal(expected, ElementNamingUtils.getEarliestSymbol("-", family));
        }
    }
}
