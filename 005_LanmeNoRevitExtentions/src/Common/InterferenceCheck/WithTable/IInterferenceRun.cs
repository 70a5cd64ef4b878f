using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.InterferenceCheck.WithTable
{
    /// <summary>
    /// Finds the elements that interfere with one element (a sprinkler within a radius, or any
    /// element), using the space each element lies in.
    /// </summary>
    public interface IInterferenceRun
    {
        void RunInterferenceCheckForSelectedSprinkler(Element element, ref List<Element> intersectingElements, double defaultRadius,
            Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary);

        void RunInterferenceCheckForElement(Element element, ref List<Element> intersectingElements,
            Dictionary<long, long> elementSpaceDictionary, Dictionary<long, List<ElementId>> spaceElementsDictionary);
    }
}
