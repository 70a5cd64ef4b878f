/*
 * Lets the user pick a member that a cached frame holds as a stud, cripple, nogging or other
 * vertical or horizontal segment beam, but not a plate; GetFrame gives back the frame holding it.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class ElementInFrameNoPlatesSelectionFilter : CachedFramesFilterWithExistsInFramePredicate
    {
        /// <summary>ContainsElement searches the frame's vertical and horizontal segments only, so plates never pass.</summary>
        private static readonly Func<TotalFrame, Element, bool> _existInFrame = (frame, element) =>
            frame.ContainsElement(element.UniqueId);

        public ElementInFrameNoPlatesSelectionFilter() : base(_existInFrame)
        {
        }
    }
}
