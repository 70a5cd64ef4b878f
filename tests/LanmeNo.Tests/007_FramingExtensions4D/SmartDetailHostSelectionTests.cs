/*
 * Tests two host rules of smart details against an in-memory Document. The first builds two
 * instances whose records both name the first one's UniqueId and runs the copy filter over them.
 * The second switches a static tool setting, checks a floor part's category, and restores the
 * setting in a finally block.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils;
using Xunit;

namespace LanmeNo.Tests.FramingExtensions4D
{
    /// <summary>Which selected hosts of smart details count as their own hosts and which as copies of another.</summary>
    public class SmartDetailHostSelectionTests
    {
        [Fact]
        public void A_host_that_carries_the_record_of_another_host_is_filtered_out_as_a_copy()
        {
            var doc = new Document();
            var original = doc.AddElement(new FamilyInstance());
            var copy = doc.AddElement(new FamilyInstance());
            // The two records are the same and both name original's UniqueId, but only the element
            // behind the first entry has that id, so the entry whose element is copy is the one
            // expected to be dropped.
            var hosts = new List<SmartDetailHost>
            {
                new SmartDetailHost(new ElementOrLinkedElement(original, doc), new IHInfo { HostInfo = new InsertedHostElementInfo(original.UniqueId) }, doc),
                new SmartDetailHost(new ElementOrLinkedElement(copy, doc), new IHInfo { HostInfo = new InsertedHostElementInfo(original.UniqueId) }, doc),
            };

            var result = DetailsSelectionUtils.FilterOutCopiedElementsAndRemoveInsertedEntity(hosts);

            var host = Assert.Single(result);
            // Assert.Same checks that the kept entry wraps the very instance added as original,
            // not merely an equal one.
            Assert.Same(original, host.Host.Instance);
        }

        [Fact]
        public void In_the_hanger_tool_a_part_of_a_floor_is_no_host_of_details()
        {
            // The tool type is static and shared by every test in the process; it is saved here so
            // the finally block can put it back even when the assert fails.
            var tool = SmartDetailsGlobalSettings.SmartDetailsToolType;
            SmartDetailsGlobalSettings.SmartDetailsToolType = SmartDetailsToolType.MepHangers;
            try
            {
                var doc = new Document();
                var floor = doc.AddElement(new Floor { Category = Category.GetCategory(doc, BuiltInCategory.OST_Floors) });
                var part = doc.AddElement(new Part { Category = Category.GetCategory(doc, BuiltInCategory.OST_Parts) });
                // Giving the part the floor as its source element makes it a part of a floor, the
                // case the hanger tool is expected to reject.
                part.AddSourceElementId(floor.Id);

                Assert.False(SmartDetailSupportedCategories.IsCategorySupported(part));
            }
            finally
            {
                SmartDetailsGlobalSettings.SmartDetailsToolType = tool;
            }
        }
    }
}
