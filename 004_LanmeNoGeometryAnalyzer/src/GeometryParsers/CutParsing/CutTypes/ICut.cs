/*
 * Describes one detected cut: identity, source cut data, type, position, distances from the
 * element's ends, insertion point, and another cut linked as its alternative.
 */
using System;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.Enums;
using Autodesk.Revit.DB;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public interface ICut : IEquatable<ICut>
{
    string GUID { get; set; }
    CutInfo CutData { get; set; }

    CutType Type { get; set; }
    double DistanceFromStart1 { get; set; }
    double DistanceFromEnd1 { get; set; }

    CutPosition Position { get; set; }
     /// <summary>
     /// AreEqual sits beside the Equals from IEquatable, so implementations have two equality entry
     /// points.
     /// </summary>
     bool AreEqual(ICut other);

    XYZ InsertionPoint { get; set; }
    ICut AlternativeCut { get; set; }
}
