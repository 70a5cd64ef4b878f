/*
 * The legend dialog's lookups: the views a legend component can show, and the category and view of
 * the legend components among a set of elements.
 */
using System.Data;

using Autodesk.Revit.DB;

using LanmeNo.ElementUtils;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.Revit.Extentions.VB
{
    internal static class LegendUtilities
    {
        /// <summary>
        /// The views a legend component can show, as rows of Name and Value (the component's
        /// LEGEND_COMPONENT_VIEW value); -8 is the plan, the dialog's default.
        /// </summary>
        public static DataTable GetLegenComponentViews()
        {
            var views = new DataTable("LegendComponentViews") { Columns = { "Name", { "Value", typeof(int) } } };
            views.Rows.Add("Floor Plan", -8);
            views.Rows.Add("Elevation: Front", -7);
            views.Rows.Add("Elevation: Back", -6);
            views.Rows.Add("Elevation: Left", -5);
            views.Rows.Add("Elevation: Right", -4);
            return views;
        }

        /// <summary>
        /// From the first legend component among the elements (one whose LEGEND_COMPONENT names an
        /// element of the document): the category id of the element it shows and the view it shows
        /// it in. Both stay as given when there is none.
        /// </summary>
        public static void GetLegendComponentCategoryData(Document document, ElementSet elements, ref long categoryId, ref int view)
        {
            foreach (Element element in elements)
            {
                Parameter component = element?.get_Parameter(BuiltInParameter.LEGEND_COMPONENT);
                Element shown = component == null ? null : CollectorUtils.GetElement(document, component.AsElementId());
                if (shown == null)
                    continue;
                if (shown.Category != null)
                    categoryId = shown.Category.Id.IntOrLong();
                Parameter componentView = element.get_Parameter(BuiltInParameter.LEGEND_COMPONENT_VIEW);
                if (componentView != null)
                    view = componentView.AsInteger();
                return;
            }
        }
    }
}
