/*
 * Collects framing data from a Revit document. A multi-category collector finds the candidate host
 * elements. Each HostObject is turned into TotalFrame objects, and those frames are expanded into
 * beam FamilyInstances grouped by FramingHost. Parts can also be gathered per host through a
 * SheathingManager. GetAllFrameElements runs this path in order (collector, frames, beams, then
 * parts), with GetAllProjectFramesGroupedByHost as a separate host-centred route. The loops poll
 * the static Progress state so a user cancel returns partial lists, and exceptions are swallowed
 * so callers get partial or empty lists rather than errors.
 */
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Settings;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection
{
    public static class AllProjectFrames
    {
        /// <summary>
        /// Returns the flat beam list, and through the out lists gives beams per host and parts per
        /// host. Each stage runs only if the previous one was not cancelled.
        /// </summary>
        public static List<FamilyInstance> GetAllFrameElements(Document doc,
            out List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost,
            out List<Tuple<FramingHost, List<Part>>> allFramesPartsByHost)
        {
            // Set before the try so that an early return or a swallowed exception still hands the
            // caller empty lists.
            allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
            allFramesPartsByHost = new List<Tuple<FramingHost, List<Part>>>();
            List<FamilyInstance> allElements = new List<FamilyInstance>();
            try
            {
                List<TotalFrame> allProjectFrames = GetAllProjectFrames(doc);

                // A cancel at this point returns the still-empty beam list, and both out lists
                // stay empty.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return allElements;
                }

                allElements = GetAllElemets(allProjectFrames, doc, out allFramesElementsByHost);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return allElements;
                }
                // The host list is built from every frame, including frames whose beams came back
                // null. A null host is passed on and skipped inside GetFramePartsByHost. If
                // GetFrameHost throws for any one frame, the whole Select fails and the parts list
                // stays empty while the beams are kept.
                try
                {
                    List<FramingHost> allHosts = allProjectFrames.Select(frame => frame.CommonWallFrameInfo.GetFrameHost(doc)).ToList();
                    allFramesPartsByHost = GetFramePartsByHost(allHosts, doc);
                }
                catch { }
            }
            catch { }
            return allElements;
        }
        /// <summary>
        /// Lighter variant that discards the per-host grouping and skips the parts step entirely.
        /// </summary>
        public static List<FamilyInstance> GetAllFrameElements(Document doc)
        {
            try
            {
                List<TotalFrame> allProjectFrames = GetAllProjectFrames(doc);
                return GetAllElemets(allProjectFrames, doc, out _);
            }
            catch { }
            return new List<FamilyInstance>();
        }
        /// <summary>
        /// Gets a list of Tuples.  Tuple{Host,List{Parts})
        /// </summary>
        /// <param name="allFrameHosts"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<Tuple<FramingHost, List<Part>>> GetFramePartsByHost(IEnumerable<FramingHost> allFrameHosts, Document doc)
        {
            // A null or empty host sequence or a null document gives an empty list without
            // creating a SheathingManager.
            List<Tuple<FramingHost, List<Part>>> allPartsByHost = new List<Tuple<FramingHost, List<Part>>>();
            if (allFrameHosts != null && allFrameHosts.Any() && doc != null)
            {
                // One SheathingManager is reused for every host. Its three layer lists are read
                // straight after CalculateExternalInternalParts for the current host, so that call
                // must stay before the reads.
                SheathingManager sh = new SheathingManager(doc);
                foreach (FramingHost fh in allFrameHosts)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return allPartsByHost;
                    }
                    if (fh != null)
                    {
                        try
                        {
                            sh.CalculateExternalInternalParts(fh.ParentHost);
                            List<Part> partsInHost = new List<Part>();
                            // External, internal and non-sheathing parts are merged, in that
                            // order, into one list per host.
                            sh.ExternalSheathingLayersAndParts.ForEach(x => partsInHost.AddRange(x.Parts));
                            sh.InternalSheathingLayersAndParts.ForEach(x => partsInHost.AddRange(x.Parts));
                            sh.NonSheathingLayersAndParts.ForEach(x => partsInHost.AddRange(x.Parts));
                            // A host that throws is skipped with no tuple, so the result can hold
                            // fewer entries than the hosts passed in.
                            allPartsByHost.Add(new Tuple<FramingHost, List<Part>>(fh, partsInHost));

                        }
                        catch { }
                    }
                }
            }
            return allPartsByHost;
        }
        /// <summary>
        /// Each frame adds its own tuple. A host carrying two frames therefore appears twice with
        /// separate beam lists. A frame whose host lookup returns null or throws still adds its
        /// beams to the flat list but gets no tuple.
        /// </summary>
        public static List<FamilyInstance> GetAllElemets(List<TotalFrame> allProjectFrames,
            Document doc,
            out List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost)
        {
            List<FamilyInstance> allElements = new List<FamilyInstance>();
            allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
            foreach (TotalFrame totalFrame in allProjectFrames)
            {
                try
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return allElements;
                    }
                    // The null-conditional makes a null frame yield null, so it is skipped like a
                    // frame without beams.
                    List<FamilyInstance> elements = totalFrame?.GetAllFrameBeams(doc, true);
                    if (elements != null)
                    {
                        allElements.AddRange(elements);
                        try
                        {
                            FramingHost fh = totalFrame.CommonWallFrameInfo.GetFrameHost(doc);
                            if (fh != null)
                            {
                                allFramesElementsByHost.Add(new Tuple<FramingHost, List<FamilyInstance>>(fh, elements));
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }
            return allElements;
        }
        /// <summary>
        /// Same loop as the overload above, with a parallel list of frames per host. Each entry
        /// wraps a one-item list holding only the current frame; entries are not merged by host.
        /// </summary>
        public static List<FamilyInstance> GetAllElemets(List<TotalFrame> allProjectFrames,
        Document doc,
        out List<Tuple<FramingHost, List<FamilyInstance>>> allFramesElementsByHost,
        out List<Tuple<FramingHost, List<TotalFrame>>> allFramesByHost)
        {
            List<FamilyInstance> allElements = new List<FamilyInstance>();
            allFramesElementsByHost = new List<Tuple<FramingHost, List<FamilyInstance>>>();
            allFramesByHost = new List<Tuple<FramingHost, List<TotalFrame>>>();
            foreach (TotalFrame totalFrame in allProjectFrames)
            {
                try
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return allElements;
                    }
                    List<FamilyInstance> elements = totalFrame?.GetAllFrameBeams(doc, true);
                    if (elements != null)
                    {
                        allElements.AddRange(elements);
                        try
                        {
                            FramingHost fh = totalFrame.CommonWallFrameInfo.GetFrameHost(doc);
                            if (fh != null)
                            {
                                allFramesElementsByHost.Add(new Tuple<FramingHost, List<FamilyInstance>>(fh, elements));
                                allFramesByHost.Add(new Tuple<FramingHost, List<TotalFrame>>(fh, new List<TotalFrame> { totalFrame }));
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }
            return allElements;
        }

        /// <summary>
        /// Only HostObject elements from the collector are expanded. An exception partway through
        /// the enumeration returns the frames gathered so far.
        /// </summary>
        public static List<TotalFrame> GetAllProjectFrames(Document doc)
        {
            List<TotalFrame> allProjectFrames = new List<TotalFrame>();
            try
            {
                foreach (Element e in GetCollector(doc))
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return allProjectFrames;
                    }
                    if (e is HostObject)
                    {
                        List<TotalFrame> wallFrames = TotalFrameUtils.GetAllTotalFramesFromElement(e as HostObject);
                        if (wallFrames != null && wallFrames.Count > 0)
                        {
                            allProjectFrames.AddRange(wallFrames);
                        }
                    }
                }
            }
            catch { }
            return allProjectFrames;
        }
        /// <summary>
        /// Gets all project elements of the valid frame host categories, also those without a frame.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private static FilteredElementCollector GetCollector(Document doc)
        {
            // The category filter comes from the valid frame host types, so elements with no frame
            // are collected too.
            ElementMulticategoryFilter filter = new ElementMulticategoryFilter(ValidFrameHostTypes.GetValidFrameHostTypes().GetBuiltInCategoriesFromHostObjectType());
            var collector = new FilteredElementCollector(doc);
            // Excludes element types so only placed instances are returned.
            return collector.WherePasses(filter).WhereElementIsNotElementType();
        }
        public static IEnumerable<Element> GetAllProjectFrameHostEvenNotFramedSingularCategory(Document doc)
        {
            // Uses the single category given by GLOBAL_STATE rather than the multi-category
            // filter. The collector is lazy and runs when the caller enumerates, and OfType drops
            // any element that is not a HostObject.
            return new FilteredElementCollector(doc).OfCategory(GLOBAL_STATE.GetBuiltinCategoryOfTool()).WhereElementIsNotElementType().OfType<HostObject>();
        }
        public static List<WallAndFrames> GetAllProjectFramesGroupedByHost(Document doc)
        {
            return GetAllProjectFramesGroupedByHost(doc, out _, out _);
        }
        /// <summary>
        /// Gets all HostObjects and WallAndFrame byHost (also those withoiut any frames).
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="allProjectFrames"></param>
        /// <param name="allFrameHostsEvenNotFramed"></param>
        /// <returns></returns>
        public static List<WallAndFrames> GetAllProjectFramesGroupedByHost(Document doc, out List<TotalFrame> allProjectFrames, out List<Element> allFrameHostsEvenNotFramed)
        {
            // Every HostObject goes into allFrameHostsEvenNotFramed. Hosts with frames from
            // GetTotalFramesFromElement get one WallAndFrames, and entries built from its parts
            // are appended as well. One element can therefore add several entries, and their
            // frames also go into allProjectFrames.
            List<WallAndFrames> allHosts = new List<WallAndFrames>();
            allProjectFrames = new List<TotalFrame>();
            allFrameHostsEvenNotFramed = new List<Element>();
            try
            {
                // Materialised up front so the whole host list is fetched before the loop starts.
                List<Element> allHostsInModel = GetCollector(doc).ToList();
                foreach (Element e in allHostsInModel)
                {
                    if (e is HostObject ho)
                    {
                        allFrameHostsEvenNotFramed.Add(e);
                        List<TotalFrame> wallTotalFrames = TotalFrameUtils.GetTotalFramesFromElement(e as HostObject);
                        if (wallTotalFrames != null && wallTotalFrames.Count > 0)
                        {
                            //Frame Hosts
                            allProjectFrames.AddRange(wallTotalFrames);
                            
                            WallAndFrames wa = new WallAndFrames(e as HostObject);
                            wallTotalFrames.ForEach(x => wa.AddFrame(x));
                            allHosts.Add(wa);
                        }

                        //Parts that we don't want to show a frame for
                        List<WallAndFrames> hostsAndFrameFromPart = TotalFrameUtils.GetHostAndFramesFromParts(e as HostObject);
                        allHosts.AddRange(hostsAndFrameFromPart);
                        allProjectFrames.AddRange(hostsAndFrameFromPart.SelectMany(x => x.Frames));

                    }
                    // Unlike the other loops this checks WasTerminatedByUser without IsShown, and
                    // only after the current element has been fully processed.
                    if (Progress.WasTerminatedByUser) { return allHosts; }
                }
            }
            catch { }
            return allHosts;
        }
        public static List<Element> GetAllHostsInProjectEvenNotFramed(Document doc)
        {
            return GetCollector(doc).ToList();
        }
        public static List<FramingHost> GetAllFrameHostsInProjectEvenNotFramed(Document doc)
        {
            // Wraps every collected element, not only HostObjects, in a FramingHost.
            return GetAllHostsInProjectEvenNotFramed(doc).Select(x => new FramingHost(x)).ToList();
        }
    }

}
