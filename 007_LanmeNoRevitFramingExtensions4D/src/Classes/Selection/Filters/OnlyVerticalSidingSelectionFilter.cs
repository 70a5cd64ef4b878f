/*
 * Accepts a picked framing member only when its panel frame lists it in a given role: vertical
 * noggings for siding, or vertical and cripple studs for the stud-or-joist filter. The siding
 * filter reads a host panel's frames once and caches them by the host's UniqueId, so later picks
 * in that panel are not read again.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class OnlyVerticalSidingSelectionFilter : CachedFramesFilter, ISelectionFilter
    {
        /// <summary>
        /// Default test: the member counts as siding when the frame finds a vertical nogging whose
        /// beam UniqueId matches the element's.
        /// </summary>
        public static readonly Func<TotalFrame, Element, bool> ExistInFrame =
           (frame, element) => frame.SearchVerticalNoggingsByBeamUid(element.UniqueId) != null;

        private readonly ISelectionFilter _frameStudFilter;
        public OnlyVerticalSidingSelectionFilter() : this(ExistInFrame) { }

        public OnlyVerticalSidingSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
            _frameStudFilter = new StudSelectionFilter();
        }
        
        public bool AllowElement(Element elem)
        {
            try
            {
                if (_frameStudFilter.AllowElement(elem))
                {
                    // A hit in the cache answers at once without rereading the host's frames.
                    if (CheckInCache(elem))
                        return true;

                    var frameHost = StudInfo.GetStudInfoFromElement(elem).GetFrameHost(elem.Document);

                    if (frameHost != null)
                    {
                        // Frames are read only for a host not cached yet; a cached host whose
                        // cache check failed falls through to false.
                        if (!IsInCache(frameHost.UniqueId))
                        {
                            var frames = TotalFrameUtils.GetTotalFramesFromElement(frameHost);

                            if (frames != null)
                            {
                                AddToCache(frameHost.UniqueId, frames);
                                // The first of the host's frames holding any segment with this
                                // element's UniqueId is the one tested.
                                var frame = frames.FirstOrDefault(x => x.FindAnySegmentByBeamUid(elem.UniqueId, out _) != null);

                                if (frame != null)
                                    return ExistInFramePredicate(frame, elem);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // Also reached when any call above throws, since the catch swallows the exception.
            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Only whole elements can be picked; references such as faces or edges are always
            // refused.
            return false;
        }
    }

    public class OnlyVerticalStudOrJoistSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        /// <summary>
        /// Accepts a member that the frame finds as a vertical stud or as a bottom or top cripple
        /// stud.
        /// </summary>
        public OnlyVerticalStudOrJoistSelectionFilter() :
            this((frame, element) =>                    frame.SearchVerticalStud(element.UniqueId) != null
                                                     || frame.SearchBottomCrippleStuds(element.UniqueId) != null
                                                     || frame.SearchTopCrippleStuds(element.UniqueId) != null)
        {
        }

        public OnlyVerticalStudOrJoistSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) : base(existInFrame)
        {
        }
    }
}
