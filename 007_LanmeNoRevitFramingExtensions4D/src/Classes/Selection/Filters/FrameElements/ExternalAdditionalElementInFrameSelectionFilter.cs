/*
 * Lets users pick only beams of external horizontal additional elements in cached frames. The
 * static predicate goes to the base filter, and GetFrame reuses it to find the owning frame.
 */
using System;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
    public class ExternalAdditionalElementInFrameSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        private static readonly Func<TotalFrame, Element, bool> _existInFrame = (frame, element) =>
            frame?.AdditionalElementsManager?.Horizontal != null && GetAdditionalExternal(frame, element) != null;

        /// <summary>
        /// Returns the first external horizontal whose segment's beam manager holds the element's
        /// UniqueId, or null if the frame, manager or list is null or nothing matches.
        /// </summary>
        public static AdditionalElementCreateData GetAdditionalExternal(TotalFrame frame, Element element)
        {
            if (frame == null)
                return null;

            AdditionalElementManager additionalElementsManager = frame.AdditionalElementsManager;
            if (additionalElementsManager == null)
                return null;

            var horizontals = additionalElementsManager.GetAllHorizontal();
            if (horizontals == null)
                return null;

            // Drops horizontals with no segment, profile curve or beam manager, so the lookup
            // below needs no null checks.
            return horizontals
                .Where(x => x.HorizontalAdditionalElementType.IsExternal() &&
                            x.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null)

                .FirstOrDefault(x => x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(element.UniqueId));
        }

        public ExternalAdditionalElementInFrameSelectionFilter() : this(_existInFrame) { }

        public ExternalAdditionalElementInFrameSelectionFilter(Func<TotalFrame, Element, bool> existInFrame) :
            base(existInFrame)
        {
        }

        /// <summary>
        /// Searches every frame in all cached collections using only the static predicate, even
        /// when another predicate was passed in, and returns null if none matches.
        /// </summary>
        public TotalFrame GetFrame(
            Element element) => Cache.Values.SelectMany(x => x).FirstOrDefault(x => _existInFrame.Invoke(x, element));
    }
}
