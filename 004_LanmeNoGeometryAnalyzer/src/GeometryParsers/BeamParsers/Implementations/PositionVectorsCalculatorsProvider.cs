/*
 * Chooses a position-vector calculator for an element by running the stored predicates in list
 * order, and falls back to the beam calculator when none matches.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using System.Collections.Generic;
using System.Linq;using System;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;

public class PositionVectorsCalculatorsProvider : IValueProvider<Element, IPositionVectorsCalculator>
{
    List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>> _positionVectorsParsers = new List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>>();
    public PositionVectorsCalculatorsProvider(List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>> positionVectorsParsers)
    {
        if(positionVectorsParsers == null)
        {
            throw new ArgumentNullException();
        }
        // Stores the caller's list itself, so later changes to it change the lookup.
        _positionVectorsParsers= positionVectorsParsers;
    }
    public IPositionVectorsCalculator Provide(Element item)
    {
        Tuple<Func<Element, bool>, IPositionVectorsCalculator> calculator
               = _positionVectorsParsers.Find(x => x.Item1.Invoke(item));
        if (calculator != null)
        {
            return calculator.Item2;
        }
        return new BeamPositionVectorsCalculator();
    }
}
