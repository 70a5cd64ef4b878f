/*
 * Builds the element filter and grouping selection for quantity analysis from a parameter list
 * saved in an application-data XML file. When that list is missing or empty, it writes a default
 * of Category, Family and Type and resets the saved selection to match. GetFilter must run before
 * the three-output overload can hand back the list, because that list is cached in
 * _listParameters. The static SerializeSelected reruns GetFilter on a new instance, then
 * overwrites and saves only the chosen grouping fields.
 */
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Utilities.AppDomainUtils;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using ElementFilter = LanmeNo.Revit.Extentions.Common.Controls.DataSerializations.ElementFilter;

namespace LanmeNo.Revit.Extentions.BID.AnalyzeQuantities
{
    public class ElementInfoControlerAQ1 : ElementInfoControler
    {
        /// <summary>
        /// Name of the application-data file that holds the parameter list; DeleteFile removes it,
        /// so the next GetFilter call rebuilds the defaults.
        /// </summary>
        public static string ParametersFileName = "ElementInfoControlerAQ1_SelectedParameters.xml";
        /// <summary>
        /// Filled only by GetFilter; stays null on an instance where GetFilter has not run.
        /// </summary>
        private List<ParameterInfo> _listParameters;
        public void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected , out List<ParameterInfo> listParameters)
        {
            // Must run first: it sets _listParameters, which is read on the next line.
            GetFilter(out filter, out filterSelected);
            listParameters = _listParameters;
        }

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {


            filter = new ElementFilter();
            filter.Fields = new List<Field>();
            // Storage name that DeserializeSelected and SerializeSelected use for the grouping
            // selection, separate from ParametersFileName.
            filter.SerializationName = "_ElementInfoControlerAQ1.xml";
            filterSelected = null;

            // Sets filterSelected only when the defaults are created; a saved list leaves it null,
            // so the block below loads the saved selection.
            _listParameters = GetSelectedParameters(ref filter , ref filterSelected);

            foreach (var p in _listParameters)
            {
                bool canAdd = true;
                // res_Quantity stays in the returned parameter list but never becomes a filter
                // field.
                if (p.Name == "res_Quantity")
                {
                    canAdd = false;
                }

                if (canAdd)
                {
                    var f = new Field();
                    f.Name = p.Name;
                    f.mlCode = p.mlCode;
                    filter.Fields.Add(f);
                }
                    
            }

            // Non-null here means defaults were just written, so reading them back again is
            // skipped.
            if(filterSelected == null)
            {
                filterSelected = filter.DeserializeSelected();
                if(filterSelected == null)
                {
                    SetDefaultFilterSelected(ref filter, ref filterSelected);
                }

            }

        }

        /// <summary>
        /// Example: passing ["Category", "Type"] keeps the current filter setup and replaces only
        /// the saved selection fields with those two names.
        /// </summary>
        public static void SerializeSelected(List<string> groupingFields)
        {
            ElementInfoControlerAQ1 el = new ElementInfoControlerAQ1();
            ElementFilter ef;
            ElementFilterSelected fs;
            el.GetFilter(out ef, out fs);
            if (fs == null)
                fs = new ElementFilterSelected();
            fs.Fields = groupingFields;
            ef.SerializeSelected(fs);

        }

        public void DeleteFile()
        {
            ApplicationData.DeleteFile(ParametersFileName);
        }

        private List<ParameterInfo> GetSelectedParameters(ref ElementFilter filter , ref ElementFilterSelected filterSelected)
        {

            var pl = (List<ParameterInfo>)ApplicationData.DeserializeXml(typeof(List<ParameterInfo>), ParametersFileName);
            // A null result or an empty saved list both fall through to the defaults.
            if(pl != null && pl.Count > 0)
            {
                return pl;
            }
            pl = new List<ParameterInfo>();
            pl.Add(new ParameterInfo("Category", StorageType.String, "globalCaptionCategory"));
            pl.Add(new ParameterInfo("Family", StorageType.String, "globalCaptionFamily"));
            // Supplies the third default parameter; the default selection names it "Type".
            pl.Add(ParameterInfo.GetTypeParameterInfo());
            SaveSelectedParameters(pl);
            // Also saves this selection at once, replacing any earlier saved grouping.
            SetDefaultFilterSelected(ref filter, ref filterSelected);
            return pl;
        }

        private void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            ApplicationData.SerializeXml(selectedParameters, ParametersFileName);
        }

        private void SetDefaultFilterSelected(ref ElementFilter filter, ref ElementFilterSelected filterSelected)
        {
            filterSelected = new ElementFilterSelected();
            filterSelected.Fields = new List<string>();
            filterSelected.Fields.Add("Category");
            filterSelected.Fields.Add("Family");
            filterSelected.Fields.Add("Type");
            // Writes the selection under the filter's SerializationName.
            filter.SerializeSelected(filterSelected);
        }

    }
}
