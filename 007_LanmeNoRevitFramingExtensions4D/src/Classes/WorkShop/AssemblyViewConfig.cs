using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement.IncludeInAssembly;
using Tallenex.Revit.Extensions.Forms.GravityPointErrorReport;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.WorkShop
{
    /// <summary>
    /// The workshop drawing of an assembly: the views, schedules and sheet it is made of (one item
    /// each) and the settings that apply to all of them.
    /// </summary>
    [Serializable]
    public class AssemblyViewConfig : IViewConfig, IRuleParameterExtendedProvider
    {
        /// <summary>Whether the workshop configurations are kept apart for metric and imperial projects.</summary>
        public static bool ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TAG { get; set; } = "AssemblyViewConfig";

        public string GroupName { get; set; } = "Drawing WorkShop";

        public string DisplayName { get; set; } = "Drawing WorkShop";

        public bool IsVisible { get; set; } = true;

        public StudType StudsType { get; set; }

        public List<AssemblyViewConfigItem> AssemblyViewConfigItems { get; set; } = new List<AssemblyViewConfigItem>();

        public bool TagWithLeaders { get; set; }

        public bool InsertGravityPoint { get; set; }

        public bool Sync3DViewsOrientationFromTemplate { get; set; }

        public bool TransferAnnotationsFromTemplateSheet { get; set; }

        public bool CreateDetailViewsLaterWithOtherCommand { get; set; }

        public bool ReverseFrontBackViews { get; set; }

        public IncludeInAssemblyType IncludeInAssembly { get; set; } = IncludeInAssemblyType.NestedAndHostedFamilies;

        public bool IncludeOpeningsToAssembly { get; set; }

        public List<string> LegendViewNames { get; set; } = new List<string>();

        /// <summary>The configuration item the view was made by (same view type, layer and layer number), or null.</summary>
        public AssemblyViewConfigItem GetViewParameters(View view)
        {
            if (view == null || AssemblyViewConfigItems == null)
                return null;
            List<AssemblyViewConfigItem> matching = AssemblyViewConfigItems.Where(x => x != null && UniqueComparer.IsEqual(x, view)).ToList();
            if (matching.Count <= 1)
                return matching.FirstOrDefault();
            AssemblyViewInfo info = AssemblyViewInfo.GetPersisted(view);
            return matching.FirstOrDefault(x => info != null && x.ViewTemplate?.ViewTemplateID == info.ViewTemplateId) ?? matching.First();
        }

        public IViewConfigItem GetIViewParameters(View view)
        {
            return GetViewParameters(view);
        }

        public bool GetReverseFrontBackViews(FramingHost frameHost)
        {
            return ReverseFrontBackViews;
        }

        public bool GetReverseFrontBackViews(Element frameHost)
        {
            return ReverseFrontBackViews;
        }

        /// <summary>Openings go into the assembly only with the hosted families.</summary>
        public bool DontIncludeOpeningsToAssembly(IncludeInAssemblyType includeInAssembly)
        {
            return includeInAssembly != IncludeInAssemblyType.HostedFamilies &&
                   includeInAssembly != IncludeInAssemblyType.NestedAndHostedFamilies;
        }

        /// <summary>The project's legend views named by the configuration.</summary>
        public List<View> GetLegendViewsTemplates(Document doc)
        {
            if (doc == null || LegendViewNames == null || !LegendViewNames.Any())
                return new List<View>();
            return new FilteredElementCollector(doc).OfClass(typeof(View)).Cast<View>()
                .Where(x => x.ViewType == ViewType.Legend && LegendViewNames.Contains(x.Name)).ToList();
        }

        /// <summary>Whether every item names a view no other item names, so a made view can be told to its item.</summary>
        public bool IsAllItemsUniquelyComparable(Document doc, string configurationName)
        {
            List<AssemblyViewConfigItem> items = AssemblyViewConfigItems?.Where(x => x != null).ToList() ?? new List<AssemblyViewConfigItem>();
            for (int i = 0; i < items.Count; i++)
                for (int j = i + 1; j < items.Count; j++)
                    if (UniqueComparer.IsEqual(items[i], items[j]) && items[i].ViewTemplate?.ViewTemplateID == items[j].ViewTemplate?.ViewTemplateID)
                        return false;
            return true;
        }

        /// <summary>
        /// Reports template sheets that hold the same view; true (stop) when any do, as the views can
        /// not be laid out by both.
        /// </summary>
        public static bool CheckSheetTemplates(Document doc, List<ViewSheet> templateSheets)
        {
            if (templateSheets == null)
                return false;
            bool sameViewFound = false;
            var seen = new HashSet<ElementId>();
            foreach (ViewSheet sheet in templateSheets.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()))
            {
                foreach (ElementId viewId in sheet.GetAllPlacedViews())
                {
                    if (!seen.Add(viewId))
                    {
                        sameViewFound = true;
                        AssemblyErrorLoger.Log(ReportItemType.SheetTemplatesContainsSameView, sheet, doc?.GetElement(viewId)?.Name ?? "");
                    }
                }
            }

            return sameViewFound;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
