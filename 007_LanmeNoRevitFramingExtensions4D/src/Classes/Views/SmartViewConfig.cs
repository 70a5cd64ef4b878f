/*
 * Holds the serializable settings for the smart (free detail) views of a frame host and answers
 * IViewConfig lookups from them. A made view is traced back to its item through UniqueComparer,
 * and the front/back reversal is one flag shared by every host.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views
{
    /// <summary>
    /// The smart (free detail) views made for selected elements of a frame host: the views, how they
    /// are named and whether they isolate the selection.
    /// </summary>
    [Serializable]
    public class SmartViewConfig : IViewConfig
    {
        public List<SmartViewConfigItem> AssemblyViewConfigItems { get; set; } = new List<SmartViewConfigItem>();

        public DetailViewNameModel DetailViewNameSettings { get; set; } = new DetailViewNameModel();

        public bool CropRegionVisible { get; set; }

        public bool IsolateSelected { get; set; }

        public bool IsolateSelectedCategories { get; set; }

        public bool IncludeHostedElements { get; set; }

        public bool ReverseFrontBackViews { get; set; }

        public IViewConfigItem GetIViewParameters(View view)
        {
            // Takes the first non-null item UniqueComparer matches to the view; gives null when
            // the list is null or nothing matches, so callers must handle a missing item.
            return AssemblyViewConfigItems?.FirstOrDefault(x => x != null && UniqueComparer.IsEqual(x, view));
        }

        public bool GetReverseFrontBackViews(FramingHost frameHost)
        {
            return ReverseFrontBackViews;
        }
    }
}
