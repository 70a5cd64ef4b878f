/*
 * Gives the project's framing members their sort marks by one of the framing presets of the
 * component library: by id, by wall mark or by assembly name (the numbering setup's
 * SortStrFramingById, SortStrFramingByWallMark and SortStrFramingByAssemblyName steps). The preset
 * file is named as the library's other sort-mark presets ("PelreLia.Revit.BID.SortMark.Config.
 * SMConfig-<category>-<preset>.xml", as PartsSorter and FrameHostSorter read), the preset after
 * its step. The preset says what the members are sorted by; marking by wall mark first gives each
 * member and each part of a host that host's Mark (in "FM HostMemberSortMark"), so that they sort
 * with their wall. A preset that can't be read leaves the marks as they are, as PartsSorter does.
 * Written from its caller (SortFrameElementsBySortMarkConfig).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.MultiConfig;
using LanmeNo.Revit.Extentions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class FrameElementsSortMarker
    {
        private const string PresetFilePrefix = "PelreLia.Revit.BID.SortMark.Config.SMConfig-Structural Framing-";

        private readonly Document _doc;
        private readonly SMConfig _config;
        private readonly string _status;

        /// <summary>Whether each host's Mark is copied onto its members and parts before marking.</summary>
        private readonly bool _withHostMark;

        private FrameElementsSortMarker(Document doc, SMConfig config, string status, bool withHostMark)
        {
            _doc = doc;
            _config = config;
            _status = status;
            _withHostMark = withHostMark;
        }

        public static FrameElementsSortMarker GetStrFamingByIdSortMarker(Document doc, string libraryPath, string status)
        {
            return new FrameElementsSortMarker(doc, GetPreset(libraryPath, SortAndNumberingType.SortStrFramingById), status, false);
        }

        public static FrameElementsSortMarker GetStrFamingByMarkSortMarker(Document doc, string libraryPath, string status)
        {
            return new FrameElementsSortMarker(doc, GetPreset(libraryPath, SortAndNumberingType.SortStrFramingByWallMark), status, true);
        }

        public static FrameElementsSortMarker GetStrFamingByAssemblyNameSortMarker(Document doc, string libraryPath, string status)
        {
            return new FrameElementsSortMarker(doc, GetPreset(libraryPath, SortAndNumberingType.SortStrFramingByAssemblyName), status, false);
        }

        /// <summary>Marks all frame members by the preset; Failed when the user cancelled.</summary>
        public Result SortMark(List<Tuple<FramingHost, List<Part>>> partsByHost,
            List<Tuple<FramingHost, List<FamilyInstance>>> elementsByHost,
            List<FamilyInstance> allFrameElements)
        {
            if (_config == null)
                return Result.Succeeded;

            var marker = new FrameElementsSortMarkerBySmConfig(_config, BuiltInCategory.OST_StructuralFraming, _doc, _status);

            if (!_withHostMark)
            {
                ProgressUtilities.SetStatus(_status);
                marker.SortMark(allFrameElements.Cast<Element>().ToList());
                return ProgressBar.Progress.IsShown && ProgressBar.Progress.WasTerminatedByUser ? Result.Failed : Result.Succeeded;
            }

            foreach (var hostAndParts in partsByHost ?? new List<Tuple<FramingHost, List<Part>>>())
            {
                var host = hostAndParts.Item1?.ParentHost;
                if (host == null)
                    continue;

                var hostMark = FramingParameterUtils.GetParameterValueAsString(host, BuiltInParameter.ALL_MODEL_MARK);
                hostAndParts.Item2?.ForEach(x => FramingSortMarkUtils.SetFMHostMemberSortMark(hostMark, x));
            }

            return marker.SortMarkFramingElements(allFrameElements, elementsByHost);
        }

        /// <summary>The step's preset from the library folder; null when it can't be read.</summary>
        private static SMConfig GetPreset(string libraryPath, SortAndNumberingType step)
        {
            SMConfig smc = null;

            try
            {
                smc = new SMConfigRepository().DeserializeSingleSmConfigurationFromPath(
                    Path.Combine(libraryPath, PresetFilePrefix + step + ".xml"));
            }
            catch
            {
            }

            return smc;
        }
    }
}
