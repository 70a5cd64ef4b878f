/*
 * Accepts a picked framing member when one of its host's frames holds it in the role the predicate
 * tests; the host's frames are read once and cached, and the frame of an accepted member is given
 * back from the cache.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CachedFramesFilterWithExistsInFramePredicate : CachedFramesFilter, ISelectionFilter, ICachedFramesGet
    {
        private readonly ISelectionFilter _frameStudFilter = new StudSelectionFilter();

        public CachedFramesFilterWithExistsInFramePredicate(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (!_frameStudFilter.AllowElement(elem))
                    return false;

                if (CheckInCache(elem))
                    return true;

                var frameHost = StudInfo.GetStudInfoFromElement(elem).GetFrameHost(elem.Document);
                if (frameHost != null && !IsInCache(frameHost.UniqueId))
                {
                    var frames = TotalFrameUtils.GetTotalFramesFromElement(frameHost);
                    AddToCache(frameHost.UniqueId, frames);
                    return frames.Any(x => ExistInFramePredicate(x, elem));
                }
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>The cached frame holding the element; null when none does.</summary>
        public TotalFrame GetFrame(Element element)
        {
            return Cache.Values.SelectMany(x => x).FirstOrDefault(x => x != null && ExistInFramePredicate(x, element));
        }
    }
}
