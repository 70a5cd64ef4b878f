/*
 * Bundles a WallAndFrames value with a list of selected Revit elements. Both come in through the
 * constructor and stay settable afterwards.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.AddExternalAsAdditonal
{
    public class FrameAndSelectedElements
    {
        public WallAndFrames HostAndFrames { get; set; }
        public List<Element> SelectedElements { get; set; }

        /// <summary>
        /// Stores both arguments as given, with no null check; the list reference is kept, so later
        /// changes to the caller's list show here.
        /// </summary>
        public FrameAndSelectedElements(WallAndFrames hostAndFrames, List<Element> selectedElements)
        {
            HostAndFrames = hostAndFrames;
            SelectedElements = selectedElements;
        }
    }
}
