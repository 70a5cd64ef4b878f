/*
 * Picks, for a parsed host, the function that turns its bounding planes into the transform that
 * rotates the frame for machining.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.CncWood.Service.Frame.CncFrameAnalysis.Interfaces
{
    public interface IRotationCalculatorProvider : IValueProvider<IParsedHost, Func<BoundingPlanes, Transform>>
    {
    }
}
