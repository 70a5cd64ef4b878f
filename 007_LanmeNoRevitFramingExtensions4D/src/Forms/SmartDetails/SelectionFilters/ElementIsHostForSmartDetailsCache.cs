/*
 * Base for selection filters that remembers, per element UniqueId, the host info read by
 * GetPersisteDetailHost. It then tests that info with a predicate. IsValid reads the host only on
 * the first sight of an element. The predicate still runs on every call. A null predicate accepts
 * everything.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class ElementIsHostForSmartDetailsCache
    {
        private readonly Predicate<SmartDetailHost> _isValidPredicate;

        /// <summary>
        /// Entries are never removed or refreshed, so a null host or a later change to the element
        /// keeps its first value for the life of this object.
        /// </summary>
        protected readonly Dictionary<string, SmartDetailHost> Cache = new Dictionary<string, SmartDetailHost>();

        public ElementIsHostForSmartDetailsCache(Predicate<SmartDetailHost> isValidPredicate)
        {
            _isValidPredicate = isValidPredicate;
            if(_isValidPredicate==null)
            {
                _isValidPredicate = x => { return true; };
            }
        }

        protected void AddToCache(string elementUid, SmartDetailHost detailHost)
        {
            if (!Cache.ContainsKey(elementUid))
            {
                Cache.Add(elementUid, detailHost);
            }
        }

        protected bool IsInCache(string frameHostUid)
        {
            return Cache.ContainsKey(frameHostUid);
        }

        protected bool IsValid(Element e)
        {
            if (e!=null)
            {
                if (!IsInCache(e.UniqueId))
                {
                    // A duplicate id cannot reach Add here, and AddToCache also guards against
                    // one.
                    AddToCache(e.UniqueId,e.GetPersisteDetailHost());
                }
                return _isValidPredicate(Cache[e.UniqueId]);
            }
            return false;
        }
    }
}
