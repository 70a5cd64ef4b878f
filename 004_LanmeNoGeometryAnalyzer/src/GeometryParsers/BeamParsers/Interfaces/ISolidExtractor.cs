/*
 * Returns an element's solids under a transform. The extraction routine is a parameter, so the
 * strategy can vary per call.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface ISolidExtractor
{
    List<Solid> Get(Element e, Transform t, Func<Element, Transform, List<Solid>>  solidExtractor);
}
