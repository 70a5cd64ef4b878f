/*
 * Chain link whose Calculate always returns a new empty list without consulting Predicate, Next or
 * CutParser, while VoidPredicate accepts every beam and cut info.
 */
using System;
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts
{
	public class VoidParser : IChainedCutParser
	{
		public Func<IParsedElement, CutInfo, bool> Predicate { get; set; }
		public IChainedCutParser Next { get; set; }
		public ICutParser CutParser { get; set; }

		public List<ICut> Calculate(IParsedElement beam, CutInfo cutInfo)
		{
			return new List<ICut>();
		}

		public static bool VoidPredicate(IParsedElement beam, CutInfo cutInfo)
		{
			return true;
		}
	}
}
