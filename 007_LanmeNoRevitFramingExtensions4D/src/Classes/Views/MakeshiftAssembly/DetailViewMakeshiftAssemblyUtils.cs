using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly
{
    /// <summary>Finds the free detail (makeshift assembly) views of a document and the elements they were made for.</summary>
    public static class DetailViewMakeshiftAssemblyUtils
    {
        /// <summary>The document's free detail views, grouped by the unique id of the element each was made for.</summary>
        public static Dictionary<string, List<ViewSection>> GroupMakeshiftViewsByHost(Document doc)
        {
            var grouped = new Dictionary<string, List<ViewSection>>();
            if (doc == null)
                return grouped;
            foreach (ViewSection view in new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>())
            {
                string hostUniqueId = MakeshiftAssemblyIdentity.GetHostUniqueId(view);
                if (string.IsNullOrWhiteSpace(hostUniqueId))
                    continue;
                if (!grouped.TryGetValue(hostUniqueId, out List<ViewSection> views))
                    grouped.Add(hostUniqueId, views = new List<ViewSection>());
                views.Add(view);
            }

            return grouped;
        }

        public static List<View> GetHostViews(Dictionary<string, List<ViewSection>> groupedViews, Element host)
        {
            if (host == null || groupedViews == null || !groupedViews.TryGetValue(host.UniqueId, out List<ViewSection> views))
                return new List<View>();
            return views.Where(x => x != null && x.IsValidObject).Cast<View>().ToList();
        }

        public static List<View> GetHostViews(Element host)
        {
            return host == null ? new List<View>() : GetHostViews(GroupMakeshiftViewsByHost(host.Document), host);
        }

        /// <summary>The first detail view type of the document, or the invalid id when it has none.</summary>
        public static ElementId GetDetailViewTypeId(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(x => x.ViewFamily == ViewFamily.Detail)?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>The frame hosts the user selected (or picks now).</summary>
        public static List<WallAndFrames> GetFrameHosts(UIDocument uiDoc)
        {
            return SelectionUtils.GetSelectedElementsOrPrompt(uiDoc, new HostObjectSelectionFilter(),
                    Ac.Mui.Localization.GetString("messageSelectFrameHosts", "Select frame hosts"))
                .OfType<HostObject>().Select(WallAndFrames.Get).Where(x => x != null).ToList();
        }

        /// <summary>
        /// The name of a free detail view: the mark (or the custom name) and, if asked, the type name of
        /// the element it is made for, then the configured view name, joined by the model's separator.
        /// </summary>
        public static string GetDetailViewName(DetailViewNameModel nameModel, Element mainElement, Element elementForPersistance,
            string viewName, string customElementViewName = null)
        {
            nameModel ??= new DetailViewNameModel();
            Element named = elementForPersistance ?? mainElement;
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(customElementViewName))
                parts.Add(customElementViewName);
            else if (nameModel.IncludeHostMark && named != null)
                parts.Add(named.get_Parameter(BuiltInParameter.ALL_MODEL_MARK)?.AsString());
            if (nameModel.IncludeHostTypeName && named != null)
                parts.Add(named.Document.GetElement(named.GetTypeId())?.Name);
            parts.Add(viewName);
            return string.Join(nameModel.Separator ?? " - ", parts.Where(x => !string.IsNullOrWhiteSpace(x)));
        }
    }
}
