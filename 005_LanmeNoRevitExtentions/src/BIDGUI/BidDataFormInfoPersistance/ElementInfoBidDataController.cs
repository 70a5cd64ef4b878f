/*
 * The content controller of a bid data window: the modify browser's controller (its columns the
 * selected-parameters file, its grouping the grouping file) plus saving the chosen columns and
 * asking the grouping with the grouping dialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Utilities.AppDomainUtils;

namespace LanmeNo.Revit.Extentions.BIDGUI.BidDataFormInfoPersistance
{
    public class ElementInfoBidDataController : ElementInfoControlerModify2
    {
        public ElementInfoBidDataController(string groupingFileName, string selectedParametersFileName, string libraryLocation)
            : base(groupingFileName, selectedParametersFileName, libraryLocation)
        {
        }

        /// <summary>Writes the chosen columns to the selected-parameters file.</summary>
        public void SaveSelectedParameters(List<ParameterInfo> selectedParameters)
        {
            if (!string.IsNullOrEmpty(selectedParametersFileName) && selectedParameters != null)
            {
                ApplicationData.SerializeXml(selectedParameters, selectedParametersFileName);
            }
        }

        /// <summary>Shows the grouping dialog under the caption; true when its choice was saved.</summary>
        public bool InvokeGroupingSelection(string caption, IWin32Window owner)
        {
            GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected);
            LanmeNo.Revit.Extentions.Forms.FormConfgirueFilter form = new LanmeNo.Revit.Extentions.Forms.FormConfgirueFilter(filter, filterSelected, caption);
            return form.ShowDialog(owner) == DialogResult.OK;
        }
    }
}
