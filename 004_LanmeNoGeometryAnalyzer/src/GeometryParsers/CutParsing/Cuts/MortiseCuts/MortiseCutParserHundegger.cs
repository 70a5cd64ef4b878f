/*
 * Runs a fresh GeneralMortiseCutParser on the cut and recomputes each resulting mortise's angle
 * for Hundegger output. The angle is measured from the mortise's length curve direction to its
 * left side plane normal, within the cut position plane. Only mortise cuts are returned, and a
 * failure gives an empty list.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

using LanmeNo.CollectionExtensions;
using LanmeNo.Common;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Utilities;


namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
	public class MortiseCutParserHundegger : ICutParser
	{
		public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
		{
			try
			{
				var generalparser = new GeneralMortiseCutParser();

				var cuts = generalparser.Calculate(beamM, cut);

				if (!cuts.IsNullOrEmptyIList())
				{
					var result = new List<ICut>();

					foreach (var item in cuts)
					{
						var mortise = item as MortiseCut;

						// Items that are not a MortiseCut are dropped here, unlike in the BTL
						// parser, which keeps them.
						if (mortise != null)
						{
							var vector = mortise.LengthCurve.GetVectorOfCurve();
							mortise.Angle = vector.GetAngleOnPlane(mortise.LeftSidePlane.Normal, mortise.CutPositionPlane.Normal, false, false, false);
							result.Add(mortise);
						}
					}

					return result;
				}
			}
			catch { }

			return new List<ICut>();
		}
	}
}
