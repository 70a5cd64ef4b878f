/*
 * Same memoizing pattern as the host cache, but the stored value comes from
 * DetailsSelectionUtils.GetInsertedDetailInfo. That call is given the element and the document
 * container passed to the constructor. Results are keyed by UniqueId and are computed once per
 * element. The predicate, or accept-all when it is null, is run on the cached value each time
 * IsValid is called.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Model;
using LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Forms.SmartDetails.SelectionFilters
{
    public class ElementIsInsertedDetailCache
    {
        private readonly Predicate<SmartDetails.Model.InsertedDetailAndHost> _isValidPredicate;
        /// <summary>
        /// Passed unchanged to every GetInsertedDetailInfo call. It is not checked for null here.
        /// </summary>
        private readonly LanmeNo.ElementExtentions.DocumentContainer _documentContainer;

        /// <summary>
        /// Filled lazily by IsValid and never cleared. A null result from GetInsertedDetailInfo is
        /// cached too, and the predicate receives that null.
        /// </summary>
        protected readonly Dictionary<string, SmartDetails.Model.InsertedDetailAndHost> Cache = new Dictionary<string, SmartDetails.Model.InsertedDetailAndHost>();

        public ElementIsInsertedDetailCache(Predicate<SmartDetails.Model.InsertedDetailAndHost> isValidPredicate, LanmeNo.ElementExtentions.DocumentContainer documentContainer)
        {
            _isValidPredicate = isValidPredicate;
            _documentContainer = documentContainer;

            if (_isValidPredicate == null)
            {
                _isValidPredicate = x => { return true; };
            }
        }

        protected void AddToCache(string elementUid, SmartDetails.Model.InsertedDetailAndHost detailHost)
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
            if (e != null)
            {
                if (!IsInCache(e.UniqueId))
                {
                    AddToCache(e.UniqueId, DetailsSelectionUtils.GetInsertedDetailInfo(e, _documentContainer));
                }
                return _isValidPredicate(Cache[e.UniqueId]);
            }
            return false;
        }
    }
}
