/*
 * Checks that the active view is a schedule with at least one element accepted by the filter given
 * to the constructor, and returns that view as the only item to export. Every failed check returns
 * an empty list. A wrong view type, or a schedule with no accepted elements, also shows the user a
 * message.
 */
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.BimCore.Services.ElementProviders;
using LanmeNo.ElementExtentions;
using LanmeNo.Utilities;
using LanmeNo.CncWood.Service.ProgressMessages;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LanmeNo.BimCore.Models.BimElement;
using LanmeNo.BimCore.Filtering.SelectionFilters;
using System.Data.Common;
using Autodesk.Revit.DB.ExtensibleStorage;
using LanmeNo.ElementUtils;
using LanmeNo.BimCore.Filtering.ElementFilters;
using LanmeNo.Common.Filtering.Implementations;
using Ac.Mui;
using View = Autodesk.Revit.DB.View;

namespace LanmeNo.CncWood.Service.Frame.CncFrameDataProvider;

public class ScheduleViewDataProvider : ICncFrameDataProvider<View>
{
    /// <summary>
    /// Comes from the caller and alone decides which schedule elements count as exportable.
    /// </summary>
    private ISelectionFilter _scheduleElementsFilter;

    public ScheduleViewDataProvider(ISelectionFilter scheduleElementsFilter)
    {
        _scheduleElementsFilter = scheduleElementsFilter;
    }

    public List<View> Provide(DocumentContainer docH)
    {
        List<View> data = new();

        if (docH.Doc.ActiveView.ViewType != ViewType.Schedule)
        {
            MessageBoxUtilities.
                ShowMessage1(
                    Localization.GetString("messageNotAScheduleViewForFunction"),
                    MessageBoxIcon.Information);

            return data;
        }

        List<Element> elements =
            CollectorUtils.GetElementsOfView(docH.Doc.ActiveView);

        if (CollectionUtils.IsNullOrEmptyIList(elements))
        {
            // An empty view returns quietly, with no message shown.
            return data;
        }

        // Only the filter's result matters here; the filtered list is dropped after the check
        // because the view itself is what gets returned.
        elements.
            RemoveAll(x => !_scheduleElementsFilter.AllowElement(x));

        if (CollectionUtils.IsNullOrEmptyIList(elements))
        {
            MessageBoxUtilities.
                ShowMessage1(
                    Localization.GetString("messageScheduleDoesNotContainStructuralFramingElements"),
                    MessageBoxIcon.Information);

            return data;
        }

        // The result always holds either nothing or exactly this one schedule view.
        data.Add(docH.Doc.ActiveView);

        return data;
    }
}
