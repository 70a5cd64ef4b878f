/*
 * Defines the columns the rules browser can group by and which of them are selected. GetFilter
 * lists nine fields, each pairing a column name with an mlCode, and then loads the saved selection
 * from the file named by SerializationName. When no selection has been saved, it selects
 * RelatedCategory, InsertFamilyType and Rule and saves that choice, so later calls read it back.
 */
using System;
using Ac.Mui;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using System.Collections.Generic;

namespace LanmeNo.Revit.Extentions.VB
{
    class GroupingConfiguration : BidBrowserControler
    {
        public GroupingConfiguration()
        {
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            // Both outputs start as null. If an exception is swallowed before the filter is
            // assigned, the caller gets null for both; a failure after that leaves the filter set
            // and the selection possibly null.
            filter = null;
            filterSelected = null;
            try
            {
                var oFilter = new ElementFilter();
                oFilter.Fields = new List<Field>();

                oFilter.Groups = new List<Group>();

                oFilter.SerializationName = "_InsertElementsGroupingConfiguration.xml";
                var f1 = new Field();
                f1.Name = "RelatedCategory";
                f1.mlCode = "labelRelatedCategory";
                oFilter.Fields.Add(f1);
                var f2 = new Field();
                f2.Name = "InsertFamilyType";
                f2.mlCode = "labelInsertFamilyType";
                oFilter.Fields.Add(f2);
                var f3 = new Field();
                f3.Name = "Rule";
                f3.mlCode = "labelFunctionName";
                oFilter.Fields.Add(f3);
                var f4 = new Field();
                f4.Name = "SEExtensionOption";
                f4.mlCode = "labelSEExtensionOption";
                oFilter.Fields.Add(f4);
                var f5 = new Field();
                f5.Name = "DistributionBy";
                f5.mlCode = "labelDistributionBy";
                oFilter.Fields.Add(f5);
                var f6 = new Field();
                f6.Name = "DistributionOn";
                f6.mlCode = "labelDistributionOn";
                oFilter.Fields.Add(f6);
                var f7 = new Field();
                f7.Name = "LayoutDirection";
                f7.mlCode = "labelLayoutDirection";
                oFilter.Fields.Add(f7);
                var f8 = new Field();
                f8.Name = "LayoutRule";
                f8.mlCode = "labelLayoutRule";
                oFilter.Fields.Add(f8);
                var f9 = new Field();
                f9.Name = "Justification";
                f9.mlCode = "labelJustification";
                oFilter.Fields.Add(f9);
                filter = oFilter;
                try
                {
                    filterSelected = filter.DeserializeSelected();
                }
                catch (Exception readEx)
                {
                    System.Diagnostics.Trace.TraceError(readEx.ToString());
                }
                // No saved selection could be read, so the three defaults are saved right away and the
                // next call reads them from the file.
                if (filterSelected is null)
                {
                    filterSelected = new ElementFilterSelected();
                    filterSelected.Fields = new List<string>();
                    filterSelected.Groups = new List<string>();
                    filterSelected.Fields.Add("RelatedCategory");
                    filterSelected.Fields.Add("InsertFamilyType");
                    filterSelected.Fields.Add("Rule");
                    filter.SerializeSelected(filterSelected);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }
    }
}
