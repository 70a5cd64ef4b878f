/*
 * Tests the element-insertion rules in four areas. It loads the list of rule types from a library
 * folder and finds ceilings stacked over each other. It copies chosen fields from a related
 * element onto an inserted one, and splits a pipe for fittings. The field list is passed through
 * an AppDomain data slot, which each test clears in a finally block so it cannot leak into other
 * tests. The split rule is a private method, invoked by reflection after the rule's fields are
 * filled and a transaction is started.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.Extentions.InsertElements.InsertElements;
using LanmeNo.Revit.Extentions.VB;
using Xunit;
using Parameter = Autodesk.Revit.DB.Parameter;
using Rule = LanmeNo.Revit.Extentions.VB.Rule;

namespace LanmeNo.Tests.RevitExtentionsVB
{
    public class InsertRuleTests
    {
        [Fact]
        public void The_rule_types_come_from_the_library_list_or_else_from_the_built_in_list()
        {
            // A unique, empty temp folder serves as the library, and the finally block deletes it
            // again.
            string library = Path.Combine(Path.GetTempPath(), "InsertRuleTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(library);
            try
            {
                // With no RulesList.xml in the folder, the built-in list of 18 rule types is
                // returned.
                DataTable builtIn = Rule.GetElementInserRulesTypes(library);
                Assert.Equal(18, builtIn.Rows.Count);
                Assert.Contains(builtIn.Rows.Cast<DataRow>(), r => (int)r["Id"] == (int)ElementInserRulesType.ElementsInWall);

                File.WriteAllText(Path.Combine(library, "RulesList.xml"),
                    "<RulesList><Rules>" +
                    "<RulesListItem><Rule>PowerLines</Rule><mlCode>labelUnderWindowsPower</mlCode></RulesListItem>" +
                    "<RulesListItem><Rule>Floor_Plinth</Rule><mlCode>labelPlinth</mlCode></RulesListItem>" +
                    "</Rules></RulesList>");
                // Once the file exists, it replaces the built-in list entirely. Only its two rules
                // come back, in file order, each mapped by name to its enum id.
                DataTable fromLibrary = Rule.GetElementInserRulesTypes(library);
                Assert.Equal(new[] { (int)ElementInserRulesType.PowerLines, (int)ElementInserRulesType.Floor_Plinth },
                    fromLibrary.Rows.Cast<DataRow>().Select(r => (int)r["Id"]));
            }
            finally
            {
                Directory.Delete(library, true);
            }
        }

        [Fact]
        public void Of_stacked_ceilings_only_a_lower_one_has_a_ceiling_operating_above_it()
        {
            // The ceiling rule takes, of several ceilings over a point, the one with another above it.
            var doc = new Document("Ceilings");
            // Each ceiling is 10 by 10 in plan and 0.1 thick, with its lower corner at x and
            // height z.
            Ceiling Add(double x, double z) => doc.AddElement(new Ceiling { BoundingBox = new BoundingBoxXYZ { Min = new XYZ(x, 0, z), Max = new XYZ(x + 10, 10, z + 0.1) } });
            Ceiling lower = Add(0, 8), upper = Add(5, 9), aside = Add(20, 10);

            // lower spans x 0 to 10 at height 8, and upper spans x 5 to 15 at height 9. They
            // overlap over x 5 to 10, so upper is found above lower. aside, at x 20 to 30 and
            // height 10, overlaps neither of them.
            Assert.Equal(new[] { upper.Id }, lower.GetRelationships<CeilingAndFloor>(RelationshipTypes.OperatingAbove).Select(c => c.Id));
            Assert.Empty(upper.GetRelationships<CeilingAndFloor>(RelationshipTypes.OperatingAbove));
            Assert.Empty(aside.GetRelationships<CeilingAndFloor>(RelationshipTypes.OperatingAbove));
        }

        [Fact]
        public void Inserting_copies_the_selected_fields_from_the_related_element_and_records_its_id()
        {
            const string key = "AppConfig.InsertElementsSelectedFields.";
            var doc = new Document("Insert");
            var related = doc.AddElement(new FamilyInstance());
            related.AddParameter(new Parameter(new InternalDefinition("Comments", SpecTypeId.String.Text), StorageType.String)).Set("Room 12");
            var inserted = doc.AddElement(new FamilyInstance());
            var comments = inserted.AddParameter(new Parameter(new InternalDefinition("Comments", SpecTypeId.String.Text), StorageType.String));
            var hostId = inserted.AddParameter(new Parameter(new InternalDefinition("HostID", SpecTypeId.Int.Integer), StorageType.Integer));

            // The names of the fields to copy are read from this AppDomain key, so it must be set
            // before Change runs.
            AppDomain.CurrentDomain.SetData(key, new List<string> { "Comments" });
            try
            {
                new ParameterChanger(null).Change(related, inserted, true);
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(key, null);
            }

            // After the call, Comments holds the related element's text and HostID holds the
            // related element's id as an integer.
            Assert.Equal("Room 12", comments.AsString());
            Assert.Equal((int)related.Id.Value, hostId.AsInteger());
        }

        [Fact]
        public void A_selected_field_of_another_storage_type_is_not_copied_as_text()
        {
            const string key = "AppConfig.InsertElementsSelectedFields.";
            var doc = new Document("Insert");
            var related = doc.AddElement(new FamilyInstance());
            // The source Comments holds the integer 12 while the target expects text, so nothing
            // is written and the target stays null.
            related.AddParameter(new Parameter(new InternalDefinition("Comments", SpecTypeId.Int.Integer), StorageType.Integer)).Set(12);
            var inserted = doc.AddElement(new FamilyInstance());
            var comments = inserted.AddParameter(new Parameter(new InternalDefinition("Comments", SpecTypeId.String.Text), StorageType.String));

            AppDomain.CurrentDomain.SetData(key, new List<string> { "Comments" });
            try
            {
                new ParameterChanger(null).Change(related, inserted);
            }
            finally
            {
                AppDomain.CurrentDomain.SetData(key, null);
            }

            Assert.Null(comments.AsString());
        }

        [Fact]
        public void The_split_rule_splits_a_pipe_also_when_it_has_a_start_and_end_extension()
        {
            var doc = new Document("Split");
            doc.GetUnits().SetFormatOptions(SpecTypeId.Length, new FormatOptions(UnitTypeId.Millimeters));
            var pipe = Autodesk.Revit.DB.Plumbing.Pipe.Create(doc, null, null, null, XYZ.Zero, new XYZ(10, 0, 0));
            pipe.Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeCurves);
            var fitting = doc.AddElement(new FamilySymbol { Category = Category.GetCategory(doc, BuiltInCategory.OST_PipeFitting) });
            var rows = new DataTable();
            rows.Columns.Add("ElementObject", typeof(object));
            rows.Rows.Add(pipe);
            var parameters = new LanmeNo.Revit.Extentions.Common.Serializations.RuleParameters.RuleParameterSet();
            // The rule reads its settings by name: an extension of 100 at the start and the end,
            // layout by count with 3 points, and centred justification.
            parameters.AddRuleParameterDouble("SEExtension", "", 100);
            parameters.AddRuleParameterDouble("LayoutRule", "", (int)LanmeNo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration.LayoutRule.DistByLayoutCount);
            parameters.AddRuleParameterDouble("LayoutRuleValue", "", 3);
            parameters.AddRuleParameterDouble("Justification", "", (int)Justification.Center);
            var uiApp = new Autodesk.Revit.UI.UIApplication { ActiveUIDocument = new Autodesk.Revit.UI.UIDocument(doc) };
            // The related rows and parameter set are assigned straight into the rule's fields
            // before the split method is invoked.
            var rules = new LanmeNo.Revit.Extentions.VB.ElementInserRules(uiApp, null) { _relatedElements1 = rows, _ruleParameterSet = parameters };

            // Three points over the pipe stretched 100 mm at each end: only the middle one is on it.
            new Transaction(doc, "Insert").Start();
            // The transaction is started and left uncommitted, so the split can change the
            // document during the invoked call.
            typeof(LanmeNo.Revit.Extentions.VB.ElementInserRules).GetMethod("InsetElementsSplit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(rules, new object[] { uiApp, parameters, fitting, new LanmeNo.ElementExtentions.StorageClasses.InsertedElementData() });

            // The pipe runs from x 0 to 10 and is cut at x 5, which leaves the original pipe 5
            // long.
            Assert.Equal(5, ((LocationCurve)pipe.Location).Curve.Length, 6);
        }
    }
}
