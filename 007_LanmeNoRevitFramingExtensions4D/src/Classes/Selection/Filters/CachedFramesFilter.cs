/*
 * The frames a selection filter read, kept by their host's UniqueId so that the frames of a host are
 * read only once while the user picks, and the test whether an element belongs to a cached frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class CachedFramesFilter
    {
        private readonly Func<TotalFrame, Element, bool> _existInFrame;

        public CachedFramesFilter(Func<TotalFrame, Element, bool> existInFrame)
        {
            _existInFrame = existInFrame;
        }

        /// <summary>The frames read, by their host's UniqueId.</summary>
        protected Dictionary<string, List<TotalFrame>> Cache { get; } = new Dictionary<string, List<TotalFrame>>();

        protected Func<TotalFrame, Element, bool> ExistInFramePredicate => _existInFrame;

        /// <summary>Whether a cached frame holds the element.</summary>
        protected bool CheckInCache(Element element)
        {
            return element != null && Cache.Values.SelectMany(x => x).Any(x => x != null && _existInFrame(x, element));
        }

        protected bool IsInCache(string hostUniqueId)
        {
            return hostUniqueId != null && Cache.ContainsKey(hostUniqueId);
        }

        protected void AddToCache(string hostUniqueId, List<TotalFrame> frames)
        {
            if (hostUniqueId != null)
            {
                Cache[hostUniqueId] = frames ?? new List<TotalFrame>();
            }
        }
    }
}
