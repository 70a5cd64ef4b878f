/*
 * Splits a flat list of items into groups, returned as a list of lists.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IElementsGrouper<T>
{
    List<List<T>> GroupElements(List<T> items);
}
