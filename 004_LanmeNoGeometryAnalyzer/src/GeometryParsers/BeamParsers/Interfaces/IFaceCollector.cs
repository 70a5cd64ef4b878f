/*
 * Generic contract that gathers faces of type T from a source of type TFrom.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IFaceCollector<T, TFrom>
{
    List<T> CollectFaces(TFrom element);
}
