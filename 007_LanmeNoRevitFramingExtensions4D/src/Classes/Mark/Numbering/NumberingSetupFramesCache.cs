/*
 * The element sets a numbering setup's steps all work on, collected once before the run: the
 * project's frames (alone and grouped by host), their members (all and by host), the parts of their
 * hosts and the project's structural connections (details). Written from its caller
 * (SortFrameElementsBySortMarkConfig).
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class NumberingSetupFramesCache
    {
        public NumberingSetupFramesCache(Document doc)
        {
            AllFramesByHost = AllProjectFrames.GetAllProjectFramesGroupedByHost(doc, out var allFrames, out _);
            AllFramesInProject = allFrames;
            AllFrameElementsInProject = AllProjectFrames.GetAllElemets(allFrames, doc, out var elementsByHost);
            AllFramesElementsByHost = elementsByHost;
            AllFramesPartsByHost = AllProjectFrames.GetFramePartsByHost(elementsByHost.ConvertAll(x => x.Item1), doc);
            AllProjectDetails = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructConnections)
                .WhereElementIsNotElementType().ToElements();
        }

        public List<WallAndFrames> AllFramesByHost { get; }

        public List<TotalFrame> AllFramesInProject { get; }

        public List<FamilyInstance> AllFrameElementsInProject { get; }

        public List<Tuple<FramingHost, List<FamilyInstance>>> AllFramesElementsByHost { get; }

        public List<Tuple<FramingHost, List<Part>>> AllFramesPartsByHost { get; }

        public IList<Element> AllProjectDetails { get; }
    }
}
