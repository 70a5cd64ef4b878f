/*
 * Implements ICutParser as a no-op: Calculate ignores its arguments and always returns a new empty
 * list.
 */
using System.Collections.Generic;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts
{
	public class VoidCutParser : ICutParser
	{
		public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
		{
			var cuts = new List<ICut>();
			return cuts;
		}
	}
}
