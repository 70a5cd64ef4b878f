/*
 * Gives elements their sort marks by one sort-mark configuration of the user's (SMNumbering):
 * structural connections as they are; framing members after each has its host's Mark in its
 * "FM HostMemberSortMark" (as PartsSorter does for parts), so that members sort with their host.
 * Written from its caller (SortFrameElementsBySortMarkConfig).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.ElementExtentions;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controllers;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FrameElementsSortMarkerBySmConfig
    {
        private readonly SMConfig _config;
        private readonly BuiltInCategory _category;
        private readonly Document _doc;
        private readonly string _status;

        public FrameElementsSortMarkerBySmConfig(SMConfig config, BuiltInCategory category, Document doc, string status)
        {
            _config = config;
            _category = category;
            _doc = doc;
            _status = status;
        }

        /// <summary>Marks the elements of the configuration's category among those given.</summary>
        public void SortMark(List<Element> elements)
        {
            var ofCategory = elements.Where(x => x?.Category != null && x.Category.Id.Value == (long)_category).ToList();
            if (_config == null || !ofCategory.Any())
                return;

            SMNumbering.SortMarkElements(new DocumentContainer(new UIApplication(_doc.Application), false, true),
                ofCategory, _config, out _);
        }

        /// <summary>
        /// Copies each host's Mark onto its members, then marks all members; Failed when the user
        /// cancelled.
        /// </summary>
        public Result SortMarkFramingElements(List<FamilyInstance> allFrameElements,
            List<Tuple<FramingHost, List<FamilyInstance>>> elementsByHost)
        {
            ProgressUtilities.SetStatus(_status);

            foreach (var hostAndElements in elementsByHost ?? new List<Tuple<FramingHost, List<FamilyInstance>>>())
            {
                var host = hostAndElements.Item1?.ParentHost;
                if (host == null)
                    continue;

                var hostMark = FramingParameterUtils.GetParameterValueAsString(host, BuiltInParameter.ALL_MODEL_MARK);
                hostAndElements.Item2?.ForEach(x => FramingSortMarkUtils.SetFMHostMemberSortMark(hostMark, x));
            }

            if (ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser)
                return Result.Failed;

            SortMark(allFrameElements.Cast<Element>().ToList());

            return ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser ? Result.Failed : Result.Succeeded;
        }
    }
}
