/*
 * Gives the project's structural connections (details) their sort marks by the connections preset
 * of the component library (the numbering setup's SortStrConnectionsByMark step). The preset file
 * is named as the library's other per-category sort-mark presets ("PelreLia.Revit.BID.SortMark.
 * Config.SMConfig-Walls-FM SortMark.xml", as PartsSorter and FrameHostSorter read). A preset that
 * can't be read leaves the marks as they are, as PartsSorter does.
 * Written from its caller (SortFrameElementsBySortMarkConfig).
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using LanmeNo.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FrameDetailsSortMarker
    {
        private const string PresetFileName = "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Connections-FM SortMark.xml";

        private readonly Document _doc;
        private readonly IList<Element> _details;
        private readonly SMConfig _config;
        private readonly string _status;

        private FrameDetailsSortMarker(Document doc, IList<Element> details, SMConfig config, string status)
        {
            _doc = doc;
            _details = details;
            _config = config;
            _status = status;
        }

        public static FrameDetailsSortMarker GetFrameDetailsSortMarker(Document doc, IList<Element> details, string libraryPath, string status)
        {
            SMConfig smc = null;

            try
            {
                smc = new SMConfigRepository().DeserializeSingleSmConfigurationFromPath(Path.Combine(libraryPath, PresetFileName));
            }
            catch
            {
            }

            return new FrameDetailsSortMarker(doc, details, smc, status);
        }

        /// <summary>Marks the details by the preset; Failed when the user cancelled.</summary>
        public Result SortMark()
        {
            if (_config == null || _details == null)
                return Result.Succeeded;

            ProgressUtilities.SetStatus(_status);
            new FrameElementsSortMarkerBySmConfig(_config, BuiltInCategory.OST_StructConnections, _doc, _status)
                .SortMark(_details.ToList());

            return ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser ? Result.Failed : Result.Succeeded;
        }
    }
}
