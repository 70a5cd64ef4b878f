/*
 * Puts every element into its own one-item group and keeps the input order. An empty input gives
 * an empty outer list.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ElementsGrouperEmpty : IElementsGrouper<Element> {
    public List<List<Element>> GroupElements(List<Element> items) {
        List<List<Element>> groupedElements = [];
        items.ForEach(e => groupedElements.Add([e]));
        return groupedElements;
    }
}
