/*
 * Checks the round trip of CNC user attributes. A parameter-to-attribute pair shows up in the
 * structural framing editor, and an edit to its target comes back through ConvertViewModelsBack.
 * The pair then reads the parameter's value from a framing member.
 */
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using Xunit;
using static LanmeNo.Tests.BimCore.Model;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>The user attributes of the CNC export: parameter-to-attribute pairs edited in the settings and read from the members.</summary>
    public class CncUserAttributesTests
    {
        [Fact]
        public void Attribute_pairs_go_to_the_editor_come_back_edited_and_read_the_members_parameter()
        {
            var doc = new Document();
            var stud = Add(doc, BuiltInCategory.OST_StructuralFraming);
            Param(stud, "Zone", StorageType.String, "Z1");
            var attributes = new UserAttributesByText();
            attributes.StructuralFramingAttributes.Add(UserAttributeByText.Create("a1", "Zone", "ZONE"));

            var editor = attributes.StructuralFramingAttributesVm;
            Assert.Equal(("a1", "Zone", "ZONE"), (editor.Items.Single().Uid, editor.Items.Single().Source, editor.Items.Single().Target));
            // The panel list has no pairs, yet its editor shows a single blank row.
            var blank = attributes.PanelAttributesVm.Items.Single();
            Assert.Equal((string.Empty, string.Empty), (blank.Source, blank.Target));

            editor.Items[0].Target = "AREA";
            // An edit made in the editor reaches StructuralFramingAttributes only after this call.
            attributes.ConvertViewModelsBack();

            var pair = attributes.StructuralFramingAttributes.Single();
            Assert.Equal(("a1", "Zone", "AREA"), (pair.Uid, pair.SourceParameterName, pair.UserAttributeName));
            Assert.Equal("Z1", pair.GetValue(stud));
            // Reading a parameter the member lacks gives an empty string.
            Assert.Equal(string.Empty, UserAttributeByText.Create("a2", "Missing", "X").GetValue(stud));
        }
    }
}
