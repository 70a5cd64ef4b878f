/*
 * Sends each initial cutout of a parsed beam through the ParserRules chain, collects the cuts and
 * drops duplicates. A cutout that yields nothing gets one retry with cylindrical faces stripped,
 * only when it has more than two faces and exactly one is cylindrical.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CollectionExtensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing
{
	public class ChainedCutsParser : IChainedCutsParser
	{
		public List<ICut> Cuts { get; set; }

		public IChainedCutParser ParserRules { get; set; }

		public List<ICut> AnalyzeElementForCuts(IParsedElement parsedElement)
		{
			// Reset on each call, so it holds only the latest result; it stays empty for a null
			// element or one without cutouts.
			Cuts = new List<ICut>();
			if (parsedElement != null && !CollectionUtils.IsNullOrEmptyIList(parsedElement.InitialCutouts))
			{
				// Every cutout gets HostSolidData before the first Calculate call.
				parsedElement.InitialCutouts.ForEach(x => x.HostSolidData = parsedElement);

				parsedElement.InitialCutouts.ForEach(x =>
				{
					var cutInfoCuts = ParserRules.Calculate(parsedElement, x);
					if (!CollectionUtils.IsNullOrEmptyIList(cutInfoCuts))
					{
						Cuts.AddRange(cutInfoCuts);
					}
					else 
					{
						if (x.AllFaces.Count > 2)
						{
							// Holds the cylindrical faces: 5 faces with one cylinder qualify, 5
							// with two do not.
							var allFacesNoCyl = x.AllFaces.FindAll(fi => fi.F is Autodesk.Revit.DB.CylindricalFace);
							if (allFacesNoCyl.Count == 1)
							{
								// Trims CutFaces and CutFacesOnSamePlanes only; AllFaces keeps the
								// cylinder.
								x.CutFaces.RemoveAll(fi => fi.F is Autodesk.Revit.DB.CylindricalFace);
								x.CutFacesOnSamePlanes.RemoveAll(fi => fi.F is Autodesk.Revit.DB.CylindricalFace);
								Cuts.AddRange(ParserRules.Calculate(parsedElement, x));
							}
						}
					}
				});

				// filter
				var filteredCuts = new List<ICut>();
				if (!CollectionUtils.IsNullOrEmptyIList(Cuts))
				{
					foreach (var cut in Cuts)
					{
						// Keeps the first of any cuts that AreEqual, preserving order.
						if (!filteredCuts.Any(x => x.AreEqual(cut)))
						{
							filteredCuts.Add(cut);
						}
					}
					if (filteredCuts.IsNotEmpty())
					{
						Cuts = filteredCuts;
					}
				}
			}
			return Cuts;
		}
	}
}
