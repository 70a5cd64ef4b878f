/*
 * Builds the provider that picks a position-vector calculator per element from an ordered list of
 * predicate and calculator pairs. DirectShape is checked first, then structural columns, generic
 * models and structural framing by category, with framing reusing the column calculator. Elements
 * matching none, including null, get the beam calculator from the provider.
 */
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.Common.ValueProviders.Interfaces;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.PositionVectorsCalculators;

public class PositionVectorsCalculatorProviderFactory : IProvider<IValueProvider<Element, IPositionVectorsCalculator>>
{
    public IValueProvider<Element, IPositionVectorsCalculator> Provide()
    {
        // Order matters because the first true predicate wins: a DirectShape in any of these
        // categories still gets the DirectShape calculator. Each Provide call builds new
        // calculator instances, shared across every element served by that provider.
        List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>> positionVectorsParsers = new List<Tuple<Func<Element, bool>, IPositionVectorsCalculator>>()
        {
            new Tuple<Func<Element, bool>, IPositionVectorsCalculator>(
                e => {if (e == null) { return false; } return e is DirectShape; },
                new PositionVectorsCalculatorForDirectShape()
                ),
            new Tuple<Func<Element, bool>, IPositionVectorsCalculator>(
                e => {if (e == null) { return false; } return e.Category?.Id.IntOrLong()== (int)BuiltInCategory.OST_StructuralColumns; },
                new PositionVectorsCalculatorStructuralColumns()
                ),
            new Tuple<Func<Element, bool>, IPositionVectorsCalculator>(
                e => {if (e == null) { return false; } return e.Category?.Id.IntOrLong()== (int)BuiltInCategory.OST_GenericModel; },
                new PositionVectorsCalculatorForDetailsInCncMachine()
                ),
            new Tuple<Func<Element, bool>, IPositionVectorsCalculator>(
                e => {if (e == null) { return false; } return e.Category?.Id.IntOrLong()== (int)BuiltInCategory.OST_StructuralFraming; },
                new PositionVectorsCalculatorStructuralColumns()
                )
        };
        return new PositionVectorsCalculatorsProvider(positionVectorsParsers);
    }
}
