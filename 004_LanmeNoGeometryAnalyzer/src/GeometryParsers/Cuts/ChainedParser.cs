/*
 * A link in a chain of cut parsers. Its CutParser runs only when Predicate accepts the element and
 * the cut, and if that gives null or no cuts, the same call is passed to Next. The last link
 * returns its own empty or null result.
 */
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;
using System;
using System.Collections.Generic;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts
{
    public class ChainedParser : IChainedCutParser
    {
        public Func<IParsedElement, CutInfo, bool> Predicate { get; set; }
        public IChainedCutParser Next { get; set; }
        public ICutParser CutParser { get; set; }

        public List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo)
        {
            List<ICut> result = new List<ICut>();
            if (Predicate.Invoke(beam, cutInfo))
            {
                result = CutParser.Calculate(beam, cutInfo);
            }
            if (result.IsNullOrEmptyIList() && Next != null)
            {
                result = Next.Calculate(beam, cutInfo);
            }
            return result;
        }
    }
}
