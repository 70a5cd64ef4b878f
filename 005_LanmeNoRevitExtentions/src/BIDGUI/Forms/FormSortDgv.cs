/*
 * The dialog that picks the fields a bid data grid is sorted by: the grouping dialog over the
 * grid's columns (BidDataSortControler's filter); OK stores the chosen fields through the filter.
 */
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;
using LanmeNo.Revit.Extentions.Forms;

namespace LanmeNo.Revit.Extentions.BIDGUI.Forms
{
    public class FormSortDgv : FormConfgirueFilter
    {
        public FormSortDgv(ElementFilter filter, ElementFilterSelected filterSelected, string caption)
            : base(filter, filterSelected, caption)
        {
        }
    }
}
