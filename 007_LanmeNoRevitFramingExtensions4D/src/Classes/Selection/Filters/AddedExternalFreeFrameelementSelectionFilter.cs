/*
 * Lets through the external elements added to a frame as free frame elements (kept in the frame's
 * external additional elements); the frame they were added to is given back from the cache.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class AddedExternalFreeFrameelementSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        private static readonly Func<TotalFrame, Element, bool> _existInFrame = (frame, element) =>
            frame?.ExternalAdditionalFrameElements?.AddedExternalFrameElements?.ContainsElement(element) == true;

        public AddedExternalFreeFrameelementSelectionFilter() : base(_existInFrame)
        {
        }
    }
}
