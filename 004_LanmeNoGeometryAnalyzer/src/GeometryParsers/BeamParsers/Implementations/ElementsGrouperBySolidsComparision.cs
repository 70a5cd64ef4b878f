/*
 * Implements the element grouper interface, but GroupElements returns null for any input,
 * including an empty list.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

using Autodesk.Revit.DB;

using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class ElementsGrouperBySolidsComparision : IElementsGrouper<Element> {
    public List<List<Element>> GroupElements(List<Element> items) {
        return null;
    }
}
